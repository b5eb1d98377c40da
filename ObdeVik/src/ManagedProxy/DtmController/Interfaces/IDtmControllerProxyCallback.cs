/*
 * Declares the operations on a drive controller. They cover its label, versions, path and a
 * picture as base64 text, and access to its axes through GetAxisCount and GetAxis by index. They
 * also cover saving and restoring parameters, resetting with an optional wait for reboot,
 * suspending and resuming communication, and entering and leaving a saved state.
 */
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.ManagedProxy.DtmController.Interfaces
{
    public interface IDtmControllerProxyCallback
    {
        bool                      GetLabel(ref string label);
        /// <summary>
        /// Four version numbers come back at once through ref ushort arguments.
        /// </summary>
        bool                      GetVersion(ref ushort hardwareVersion, ref ushort softwareVersion, ref ushort applicationNumber, ref ushort applicationVersion);
        bool                      GetControllerPath(ref string path);
        /// <summary>
        /// The picture arrives as a base64 string, so the caller must decode it to get the image
        /// bytes.
        /// </summary>
        bool                      GetControllerPicture(ref string base64PictureData);
        int                       GetAxisCount();
        /// <summary>
        /// GetAxis returns the axis proxy directly, so a failed lookup has no separate bool to
        /// report it.
        /// </summary>
        DtmAxisProxy              GetAxis(int index);
        bool                      SaveAllParameters(bool showMsg, bool checkState);
        bool                      RestoreDefaultParameters(bool showMsg);
        bool                      ResetDevice(bool oWaitForReboot, uint ulTimeout);
        bool                      WaitForReboot(uint ulTimeout);
        bool                      ClearDevice();
        bool                      Store();
        bool                      Restore();
        bool                      Upload();
        bool                      Download();
        bool                      SuspendCommunication(bool closeCommunication, bool forwardSuspendRefreshToRoot);
        bool                      ResumeCommunication(bool startRefreshing, bool forwardResumeRefreshToRoot);
        /// <summary>
        /// GotoSaveState and RestoreState each have an overload adding a forwardToRoot flag.
        /// </summary>
        bool                      GotoSaveState(bool backupState);
        bool                      GotoSaveState(bool backupState, bool forwardToRoot);
        bool                      RestoreState();
        bool                      RestoreState(bool forwardToRoot);
    }
}
