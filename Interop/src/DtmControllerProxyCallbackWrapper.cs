/*
 * Forwards controller-level operations to a native object: identity and version queries, access to
 * its axes by index, parameter save and restore, reset and reboot waits, store, restore, upload
 * and download, communication suspend and resume, and entering or leaving a saved state. Delegates
 * come from CIDtmControllerProxyCallback. When Fn returns null, bool methods return false, the
 * axis count 0 and GetAxis null.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.DtmAxis;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DtmController.Interfaces;

/// <summary>Callback Wrapper Class for IDtmControllerProxyCallback</summary>
internal unsafe class DtmControllerProxyCallbackWrapper : InteropCallbackWrapper, IDtmControllerProxyCallback {
  /// <summary>Constructor</summary>
  public DtmControllerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetLabel(ref string label) {
    return Fn<BoolCallbackRefString>(Table<CIDtmControllerProxyCallback>().m_pFnGetLabel)?.Invoke(Self, ref label) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetVersion(ref ushort hardwareVersion, ref ushort softwareVersion, ref ushort applicationNumber, ref ushort applicationVersion) {
    // Four ushort version fields come back by ref in the order hardware, software, application
    // number, application version.
    return Fn<BoolCallbackRefUShortRefUShortRefUShortRefUShort>(Table<CIDtmControllerProxyCallback>().m_pFnGetVersion)?.Invoke(Self, ref hardwareVersion, ref softwareVersion, ref applicationNumber, ref applicationVersion) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetControllerPath(ref string path) {
    return Fn<BoolCallbackRefString>(Table<CIDtmControllerProxyCallback>().m_pFnGetControllerPath)?.Invoke(Self, ref path) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetControllerPicture(ref string base64PictureData) {
    // The picture is relayed as the string the native side writes; this wrapper doesn't decode it.
    return Fn<BoolCallbackRefString>(Table<CIDtmControllerProxyCallback>().m_pFnGetControllerPicture)?.Invoke(Self, ref base64PictureData) ?? false;
  }
  /// <inheritdoc/>
  public virtual int GetAxisCount() {
    // With no delegate the count is 0, so a caller indexing GetAxis from 0 to this count minus one
    // fetches nothing.
    return Fn<IntCallback>(Table<CIDtmControllerProxyCallback>().m_pFnGetAxisCount)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual DtmAxisProxy GetAxis(int index) {
    PtrCallbackInt fn = Fn<PtrCallbackInt>(Table<CIDtmControllerProxyCallback>().m_pFnGetAxis);
    if (fn == null) { return null; }
    IntPtr result = fn(Self, index);
    // The index is passed unchecked. The returned pointer is cast to CInteropWrapper* and handed
    // to Module1.GetDtmAxisFromWrapper with no zero check, unlike the getters that test for
    // IntPtr.Zero.
    return Module1.GetDtmAxisFromWrapper((CInteropWrapper*)result);
  }
  /// <inheritdoc/>
  public virtual bool SaveAllParameters(bool showMsg, bool checkState) {
    // SaveAllParameters and RestoreDefaultParameters mirror the axis wrapper's signatures but read
    // the controller table.
    return Fn<BoolCallbackBoolBool>(Table<CIDtmControllerProxyCallback>().m_pFnSaveAllParameters)?.Invoke(Self, showMsg, checkState) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool RestoreDefaultParameters(bool showMsg) {
    return Fn<BoolCallbackBool>(Table<CIDtmControllerProxyCallback>().m_pFnRestoreDefaultParameters)?.Invoke(Self, showMsg) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResetDevice(bool oWaitForReboot, uint ulTimeout) {
    // oWaitForReboot and ulTimeout go together to the reset slot; WaitForReboot offers the wait
    // alone with its own timeout.
    return Fn<BoolCallbackBoolUInt>(Table<CIDtmControllerProxyCallback>().m_pFnResetDevice)?.Invoke(Self, oWaitForReboot, ulTimeout) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool WaitForReboot(uint ulTimeout) {
    // ulTimeout is passed as a uint with no conversion here.
    return Fn<BoolCallbackUInt>(Table<CIDtmControllerProxyCallback>().m_pFnWaitForReboot)?.Invoke(Self, ulTimeout) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ClearDevice() {
    // ClearDevice, Store, Restore, Upload and Download each take no arguments and return only the
    // native bool.
    return Fn<BoolCallback>(Table<CIDtmControllerProxyCallback>().m_pFnClearDevice)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Store() {
    return Fn<BoolCallback>(Table<CIDtmControllerProxyCallback>().m_pFnStore)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Restore() {
    return Fn<BoolCallback>(Table<CIDtmControllerProxyCallback>().m_pFnRestore)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Upload() {
    return Fn<BoolCallback>(Table<CIDtmControllerProxyCallback>().m_pFnUpload)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Download() {
    return Fn<BoolCallback>(Table<CIDtmControllerProxyCallback>().m_pFnDownload)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SuspendCommunication(bool closeCommunication, bool forwardSuspendRefreshToRoot) {
    // Both flags are passed by value in declared order; swapping the arguments would still
    // compile.
    return Fn<BoolCallbackBoolBool>(Table<CIDtmControllerProxyCallback>().m_pFnSuspendCommunication)?.Invoke(Self, closeCommunication, forwardSuspendRefreshToRoot) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ResumeCommunication(bool startRefreshing, bool forwardResumeRefreshToRoot) {
    return Fn<BoolCallbackBoolBool>(Table<CIDtmControllerProxyCallback>().m_pFnResumeCommunication)?.Invoke(Self, startRefreshing, forwardResumeRefreshToRoot) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GotoSaveState(bool backupState) {
    // The one-flag overload uses m_pFnGotoSaveState and the two-flag one m_pFnGotoSaveState2.
    return Fn<BoolCallbackBool>(Table<CIDtmControllerProxyCallback>().m_pFnGotoSaveState)?.Invoke(Self, backupState) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GotoSaveState(bool backupState, bool forwardToRoot) {
    return Fn<BoolCallbackBoolBool>(Table<CIDtmControllerProxyCallback>().m_pFnGotoSaveState2)?.Invoke(Self, backupState, forwardToRoot) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool RestoreState() {
    // RestoreState likewise splits into an argument-less slot and a ...2 slot that takes
    // forwardToRoot.
    return Fn<BoolCallback>(Table<CIDtmControllerProxyCallback>().m_pFnRestoreState)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool RestoreState(bool forwardToRoot) {
    return Fn<BoolCallbackBool>(Table<CIDtmControllerProxyCallback>().m_pFnRestoreState2)?.Invoke(Self, forwardToRoot) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDtmControllerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDtmControllerProxyCallback {
  /// <summary>
  /// Twenty-one slots in method order; overloads take suffixed neighbours (GotoSaveState2,
  /// RestoreState2).
  /// </summary>
  public IntPtr m_pFnGetLabel;
  public IntPtr m_pFnGetVersion;
  public IntPtr m_pFnGetControllerPath;
  public IntPtr m_pFnGetControllerPicture;
  public IntPtr m_pFnGetAxisCount;
  public IntPtr m_pFnGetAxis;
  public IntPtr m_pFnSaveAllParameters;
  public IntPtr m_pFnRestoreDefaultParameters;
  public IntPtr m_pFnResetDevice;
  public IntPtr m_pFnWaitForReboot;
  public IntPtr m_pFnClearDevice;
  public IntPtr m_pFnStore;
  public IntPtr m_pFnRestore;
  public IntPtr m_pFnUpload;
  public IntPtr m_pFnDownload;
  public IntPtr m_pFnSuspendCommunication;
  public IntPtr m_pFnResumeCommunication;
  public IntPtr m_pFnGotoSaveState;
  public IntPtr m_pFnGotoSaveState2;
  public IntPtr m_pFnRestoreState;
  public IntPtr m_pFnRestoreState2;
}
