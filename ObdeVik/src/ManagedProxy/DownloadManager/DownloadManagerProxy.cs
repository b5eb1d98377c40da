using System;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DownloadManager.Events;
using ObdeVik.ManagedProxy.DownloadManager.Interfaces;

namespace ObdeVik.ManagedProxy.DownloadManager
{
    /// <summary>
    /// Holds the caller's callback and raises the download events. It adds no locking, so callers
    /// must order setting, resetting and reading the callback themselves.
    /// </summary>
    public class DownloadManagerProxy : IInteropCallbackInit
    {
        #region IInteropCallbackInit

        /// <summary>
        /// Initializes the callback interface.
        /// </summary>
        /// <param name="callback">Provides a callback proxy interface to the managed interop.</param>
        /// <returns>True, if the callback interface was successfully initialized.</returns>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;
            // "as" gives null both for a null callback and for one that does not implement
            // IDownloadManagerProxyCallback. Both cases fall through to a false result.
            IDownloadManagerProxyCallback proxyCallback = callback as IDownloadManagerProxyCallback;
            if (proxyCallback != null)
            {
                // A successful call replaces any callback stored before. A failed call leaves the
                // earlier callback in place, so a false result does not clear it.
                _proxyCallback = proxyCallback;
                result = true;
            }

            // The result is true only when a callback was stored by this call.
            return result;
        }

        /// <summary>
        /// Resets the callback interface.
        /// </summary>
        public void ResetCallbackInterface()
        {
            // After a reset, GetCallbackInterface returns null until InitCallbackInterface
            // succeeds again.
            _proxyCallback = null;
        }

        /// <summary>
        /// Gets the callback interface.
        /// </summary>
        /// <returns>The callback interface, if it was set.</returns>
        public IInteropCallback GetCallbackInterface()
        {
            // This returns null when no callback has been set or after ResetCallbackInterface.
            return _proxyCallback as IInteropCallback;
        }

        #endregion

        #region DownloadManager notification events

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a download started message.
        /// </summary>
        public event EventHandler DownloadStart;

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a download end message.
        /// </summary>
        public event EventHandler<DownloadEndEventArgs> DownloadEnd;

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a critical download sequence (like the
        /// firmware write process) start message.
        /// </summary>
        /// <remarks>
        /// Between this event and the next <seealso cref="CriticalDownloadSequenceStop"/>, device user interaction is
        /// supressed.
        /// </remarks>
        public event EventHandler CriticalDownloadSequenceStart;

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a critical download sequence (like the
        /// firmware write process) end message.
        /// </summary>
        public event EventHandler CriticalDownloadSequenceStop;

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a download progress update message.
        /// </summary>
        public event EventHandler<UpdateDownloadProgressEventArgs> UpdateDownloadProgress;

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a update process text message.
        /// </summary>
        /// <remarks>
        /// The text itself is available in the DownloadManager's attribute 'processText' and has to be read for display
        /// after receiving this event.
        /// </remarks>
        public event EventHandler<UpdateDownloadProcessTextEventArgs> UpdateDownloadProcessText;

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a update history text message.
        /// </summary>
        /// <remarks>
        /// The text itself is available in the DownloadManager's attribute 'historyText' and has to be read for display
        /// after receiving this event.
        /// </remarks>
        public event EventHandler<UpdateDownloadHistoryTextEventArgs> UpdateDownloadHistoryText;
        #endregion

        #region IDownloadManager components - download management

        /// <summary>
        /// Starts a download transaction.
        /// </summary>
        /// <returns>True, if a download transaction was successfully started.</returns>
        /// <remarks>
        /// After a successful return, a thread is started to perform the download transaction until end of download is
        /// reported. A false return indicates one of either communication thread restart, thread already running or
        /// mode (auto or manual) not valid for this process.
        /// </remarks>
        public bool StartDownload()
        {
            return false;
        }

        /// <summary>
        /// Stops a running download transaction.
        /// </summary>
        /// <returns>True, if a download transaction termination succeeded.</returns>
        /// <remarks>
        /// After successful return, the normal download procedure is terminated resulting in no update or installation
        /// actions.
        /// </remarks>
        public bool StopDownload()
        {
            return false;
        }

        /// <summary>
        /// Executes a previously set up download transaction.
        /// </summary>
        /// <returns>True, if a download transaction run succeeded.</returns>
        /// <remarks>
        /// This method has to be run in a seperated context from the calling thread, otherwise the UI may hang up.
        /// Communication is implemented via events with optional parameters, @see IDownloadManagerManagedReceiver.
        /// </remarks>
        public bool DoDownload()
        {
            return false;
        }

        /// <summary>
        /// Gets the download transaction result as boolean value (success / failure).
        /// </summary>
        /// <returns>True, if the download transaction succeeded.</returns>
        /// <remarks>
        /// This can be taken as a result indicator for most all (access, method, version, install, etc.) kinds of
        /// information. The current result of the download procedure.
        /// </remarks>
        public bool GetDownloadResult()
        {
            return false;
        }

        /// <summary>
        /// Gets the history status of a download transaction.
        /// </summary>
        /// <returns>True, if all history information succeeded.</returns>
        /// <remarks>
        /// Read and show information about backup of current firmware files, if available.
        /// </remarks>
        public bool GetDownloadHistory()
        {
            return false;
        }

        /// <summary>
        /// Gets the state of the running download transaction.
        /// </summary>
        /// <returns>True, if the running thread information is available.
        /// False, if download thread is idle.</returns>
        /// <remarks>
        /// This method is used to feed the UI with information about the transactions current state. This is typically
        /// performed by a timer in the UI-thread context.
        /// </remarks>
        public bool GetDownloadState()
        {
            return false;
        }

        /// <summary>
        /// Gets the process text of a running download transaction.
        /// </summary>
        /// <returns>True, if a process text information does exist.</returns>
        /// <remarks>
        /// This text information is updated by the download function and is retrieved to be shown in the UI on every
        /// progress update event cycle.
        /// </remarks>
        public bool GetProcessText()
        {
            return false;
        }

        /// <summary>
        /// Gets the history text of the current access transaction.
        /// </summary>
        /// <returns>True, if a history text information does exist.</returns>
        /// <remarks>
        /// This text information is updated by the download function and is retrieved to be shown in the UI on every
        /// history update event cycle.
        /// </remarks>
        public bool GetHistoryText()
        {
            return false;
        }

        #endregion

        #region IDownloadManager components - method handling

        /// <summary>
        /// Gets the available methods of the selected access sections.
        /// </summary>
        /// <returns>True, if methodSelection did successfully have been set.</returns>
        /// <remarks>
        /// To actually have any methods to detect, download, etc. one or move access sections have to be chosen,
        /// @see IDownloadManagerSettingsManagedReceiver.
        /// </remarks>
        public bool GetMethodSelection()
        {
            return false;
        }

        /// <summary>
        /// Sets the method for the next download method.
        /// </summary>
        /// <returns>True, if the active method was successfully set.</returns>
        /// <remarks>
        /// This method is applied to the next method detection and can be either be retrieved with the
        /// GetActiveMethod-method, @see DownloadManager.GetActiveMethod.
        /// </remarks>
        public bool SetActiveMethod()
        {
            return false;
        }

        /// <summary>
        /// Gets the current active method for the next download transaction.
        /// </summary>
        /// <returns>True, if the current method was successfully determined.</returns>
        /// <remarks>
        /// The active method has to be set first by using the SetActiveMethod-method, @see DownloadManager.SetActiveMethod.
        /// </remarks>
        public bool GetActiveMethod()
        {
            return false;
        }

        /// <summary>
        /// Detects the working method.
        /// </summary>
        /// <returns>True, if at least one method was found working.
        /// False, if autoMethodDetection is turned off or no working method is found.</returns>
        /// <remarks>
        /// Detects the working communication method for the current device interface.
        /// </remarks>
        public bool DetectMethod()
        {
            return false;
        }

        /// <summary>
        /// Resets the method detection information.
        /// </summary>
        /// <returns>True, if method detection information is reset.</returns>
        /// <remarks>
        /// After having a method detection done successfully, the last method used is hold in memory. To perform a fresh
        /// method look up the device configuration has to be physically reconnected.
        /// </remarks>
        public bool ResetMethodDetection()
        {
            return false;
        }

        /// <summary>
        /// Enables/disables the automatic method look up.
        /// </summary>
        /// <returns>True, if communication auto method detection are successfully turned on/off.</returns>
        /// <remarks>
        /// Turning method look up off makes the method setting available by using the SetActiveMethod-method only.
        /// @see DownloadManager.SetActiveMethod.
        /// </remarks>
        public bool EnableAutoMethodDetection()
        {
            return false;
        }

        /// <summary>
        /// Checks, if the method auto detection is switched on.
        /// </summary>
        /// <returns>True, if method auto detection is enabled.</returns>
        public bool IsEnabledAutoMethodDetection()
        {
            return false;
        }

        /// <summary>
        /// Checks, if standard methods are allowed to use for communication.
        /// </summary>
        /// <returns>True, if standard methods are allowed.</returns>
        /// <remarks>
        /// In some cases, there are restrictions for maximum message sizes etc. to the methods used for firmware upload.
        /// </remarks>
        public bool IsStandardCommunicationAllowed()
        {
            return false;
        }
        #endregion

        #region IDownloadManager components - serial number access

        /// <summary>
        /// Sets the serial number in decimal format for the next access.
        /// </summary>
        /// <returns>True, if the serial number in decimal format was successfully set.</returns>
        /// <remarks>
        /// This result depends on the decimal format flag being set and the inserted serial number bits being less 32
        /// (4.2 billion). This is due to the fact that 4E82BF00 being about 1318782208 is the greatest value not
        /// changing byte endianness.
        /// </remarks>
        public bool SetSerialNumberInDecFormat()
        {
            return false;
        }

        /// <summary>
        /// Sets the serial number in BCD format for the next access.
        /// </summary>
        /// <returns>True, if the serial number in BCD format was successfully set.</returns>
        /// <remarks>
        /// This result depends on the BCD format flag being set and the inserted serial number being less 9999999999.
        /// @see IDownloadManagerSettingsManagedReceiver.
        /// </remarks>
        public bool SetSerialNumberInBcdFormat()
        {
            return false;
        }

        /// <summary>
        /// Sets the serial number for the next access.
        /// </summary>
        /// <returns>True, if the serial number was successfully set.</returns>
        /// <remarks>
        /// This value will be used with on of the next but one coming accesses like the switch to firmware execution
        /// mode command etc. To retrieve a value, use the GetSerialNumber-method, @see DownloadManager.GetSerialNumber.
        /// @see DownloadManagerProxy.SetSerialNumberInBcdFormat and @see DownloadManagerProxy.SetSerialNumberInDecFormat
        /// </remarks>
        public bool SetSerialNumber()
        {
            return false;
        }

        /// <summary>
        /// Gets the serial number in hexadecimal or decimal formatted string.
        /// </summary>
        /// <returns>True, if the serial number was successfully formatted.</returns>
        /// <remarks>
        /// Depending on the selection of the radio button controls for hexadecimal or decimal representation the serial
        /// number attribute is formatted.
        /// </remarks>
        public bool GetSerialNumber()
        {
            return false;
        }

        /// <summary>
        /// Updates the serial number with the new value.
        /// </summary>
        /// <returns>True, if the serial number was successfully updated.</returns>
        /// <remarks>
        /// The serial number is updated in the DownloadManager with the format depending on the current decimal
        /// representation selection. Checks for minimum serial number length etc. are implemented, @see DownloadManager.SetSerialNumber.
        /// </remarks>
        public bool UpdateSerialNumber()
        {
            return false;
        }

        /// <summary>
        /// Enables/disables automatic serial number update.
        /// </summary>
        /// <returns>True, if automatic serial number update is successfully turned on/off.</returns>
        /// <remarks>
        /// The serial number update might be enabled/disabled to allow/disallow the UI update functionality to copy
        /// data into the DownloadManager. The update might also be marked as conditional when UpdateSerialNumber is
        /// called, @see DownloadManager.UpdateSerialNumber.
        /// </remarks>
        public bool EnableAutoUpdateSerialNumber()
        {
            return false;
        }

        /// <summary>
        /// Checks, if the automatic serial number update is turned on.
        /// </summary>
        /// <returns>True, if automatic serial number update functionality is enabled.</returns>
        /// <remarks>
        /// This is used if it is required to suppress user modifications to the serial number.
        /// </remarks>
        public bool IsEnabledAutoUpdateSerialNumber()
        {
            return false;
        }
        #endregion

        #region IDownloadManager components - firmware file access

        /// <summary>
        /// Checks the firmware file, if firmware file handling is not done in UI, it is done in DownloadManager !!!.
        /// </summary>
        /// <returns>True, if firmware file handling (file set/read) succeeded.</returns>
        /// <remarks>
        /// This path takes care for reading the firmware update file into memory, checks size, file format, hardware
        /// and software compatibility to the device. If anything fails the signal TMsg.DownloadFwCancel is queued, @see
        /// IDownloadManagerManagedReceiver.
        /// </remarks>
        public bool CheckFirmwareFile()
        {
            return false;
        }
        #endregion

        #region IDownloadManager components - hardware / software version access

        /// <summary>
        /// Checks, if the current hardware fits the hardware required by the firmware to update.
        /// </summary>
        /// <returns>True, if the hardware version demands are met.</returns>
        /// <remarks>
        /// This path takes care for reading the firmware update file into memory, checks size, file format, hardware
        /// and software compatibility to the device. If anything fails the signal IDownloadManagerProxy.DownloadFwCancel is queued, @see
        /// DownloadManager.
        /// </remarks>
        public bool CheckHardwareVersion()
        {
            return false;
        }

        /// <summary>
        /// Checks, if the current software fits the software required by the firmware to update.
        /// </summary>
        /// <returns>True, if the software version demands are met.</returns>
        /// <remarks>
        /// This path takes care for reading the firmware update file into memory, checks size, file format, hardware
        /// and software compatibility to the device. If anything fails the signal IDownloadManagerProxy.DownloadFwCancel is queued, @see
        /// DownloadManager.
        /// </remarks>
        public bool CheckSoftwareVersion()
        {
            return false;
        }

        /// <summary>
        /// Enables/disables automatic hardware version check.
        /// </summary>
        /// <returns>True, if hardware version check is successfully turned on/off.</returns>
        /// <remarks>
        /// Although the hardware test is marked with 'auto' it is performed together with the software check when parsing the
        /// firmware file, @see DownloadManager.CheckServerVersion.
        /// </remarks>
        public bool EnableAutoHardwareVersionCheck()
        {
            return false;
        }

        /// <summary>
        /// Enables/disables automatic software version check.
        /// </summary>
        /// <returns>True, if software version check is successfully turned on/off.</returns>
        /// <remarks>
        /// Although the software test is marked with 'auto' it is performed together with the hardware check when parsing the
        /// firmware file, @see DownloadManager.CheckServerVersion.
        /// </remarks>
        public bool EnableAutoSoftwareVersionCheck()
        {
            return false;
        }

        /// <summary>
        /// Checks, if the hardware version check is turned on.
        /// </summary>
        /// <returns>True, if hardware version check is enabled.</returns>
        /// <remarks>
        /// This is used to control the firmware download functionality with software version check.
        /// </remarks>
        public bool IsEnabledAutoHardwareVersionCheck()
        {
            return false;
        }

        /// <summary>
        /// Checks, if the software version check is turned on.
        /// </summary>
        /// <returns>True, if software version check is enabled.</returns>
        /// <remarks>
        /// This is used to control the firmware download functionality with hardware version check.
        /// </remarks>
        public bool IsEnabledAutoSoftwareVersionCheck()
        {
            return false;
        }

        /// <summary>
        /// Reads the hardware and software version information from the cloosely connected device.
        /// </summary>
        /// <returns>True, if version retrieval succeedes.</returns>
        /// <remarks>
        /// The hardware version is composed of a global byte (e.g. HDW_0) and a CPU related hardware version byte (e.g.
        /// HDW_1 or HDW_3). Both components are present in the firmware file also, @see DownloadManager.CheckFwFile.
        /// The software version indicates the firmware version or is 000.000.00000.000 when the device in bootloader
        /// mode.
        /// </remarks>
        public bool GetDeviceVersion()
        {
            return false;
        }
        #endregion

        #region DownloadManager notification events

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a download started message.
        /// </summary>
        /// <remarks>
        /// Used by the UI to indicate the start of a download process. The UI is informed by the download thread to be
        /// allowed to update the UI wiht the new values like serial number.
        /// </remarks>
        public virtual void OnDownloadStart()
        {
            // The handler list is copied to a local first. If the last subscriber is removed on
            // another thread between the null check and the call, the copy still holds the old
            // list, so the call cannot throw a NullReferenceException.
            EventHandler h = DownloadStart;
            if (h != null)
            {
                // Handlers run one after another on the thread that called this method, and
                // nothing here moves the call to another thread. A handler that touches WPF
                // controls while this runs on a background thread must go through the dispatcher
                // itself. An exception from a handler goes back to the caller, and the handlers
                // after it do not run.
                h(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a download end message.
        /// </summary>
        /// <param name="result">Download result true, if download succeeded.</param>
        /// <remarks>
        /// Used by the UI to indicate the end of a download process. The UI is also informed by the result flag as a
        /// result of the whole download transaction.
        /// </remarks>
        public virtual void OnDownloadEnd(bool result)
        {
            // Copied to a local for the same reason as in OnDownloadStart. New event args are
            // built only when a handler is attached.
            EventHandler<DownloadEndEventArgs> h = DownloadEnd;
            if (h != null)
            {
                // The result flag is passed through unchanged. True means the whole download
                // transaction succeeded.
                h(this, new DownloadEndEventArgs(result));
            }
        }

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a critical download sequence (like the
        /// firmware write process) start message.
        /// </summary>
        public virtual void OnCriticalDownloadSequenceStart()
        {
            // Copied to a local for the same reason as in OnDownloadStart. This call and
            // OnCriticalDownloadSequenceStop are not checked against each other. A caller that
            // raises a start without a matching stop leaves subscribers in the critical state.
            EventHandler h = CriticalDownloadSequenceStart;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a critical download sequence (like the
        /// firmware write process) end message.
        /// </summary>
        public virtual void OnCriticalDownloadSequenceStop()
        {
            // Copied to a local for the same reason as in OnDownloadStart.
            EventHandler h = CriticalDownloadSequenceStop;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a download progress update message.
        /// </summary>
        /// <param name="progressPerMille">The current device access progress per mille.</param>
        public virtual void OnUpdateDownloadProgress(UInt32 progressPerMille)
        {
            // Copied to a local for the same reason as in OnDownloadStart.
            EventHandler<UpdateDownloadProgressEventArgs> h = UpdateDownloadProgress;
            if (h != null)
            {
                // The value is in per mille and is passed without a range check. For example, 250
                // means 25 % done and 1000 means complete. Values above 1000 reach handlers
                // unchanged.
                h(this, new UpdateDownloadProgressEventArgs(progressPerMille));
            }
        }

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a update process text message.
        /// </summary>
        /// <param name="processId">The process id to synchronize text event triggering and text update.</param>
        /// <remarks>
        /// The text itself is available in the DownloadManager's attribute 'processText' and has to be read for display
        /// after receiving this event. The process id is used to synchronize between text setting in background
        /// context and reading in UI-foreground context.
        /// </remarks>
        public virtual void OnUpdateDownloadProcessText(UInt32 processId)
        {
            // Copied to a local for the same reason as in OnDownloadStart.
            EventHandler<UpdateDownloadProcessTextEventArgs> h = UpdateDownloadProcessText;
            if (h != null)
            {
                // Only the id is passed, not the text. Handlers read the text separately and use
                // the id to match this event with the text that was set in the background.
                h(this, new UpdateDownloadProcessTextEventArgs(processId));
            }
        }

        /// <summary>
        /// This event is triggered by the DownloadManager's reporting function on a update history text message.
        /// </summary>
        /// <param name="historyId">The history id to synchronize text event triggering and text update.</param>
        /// <remarks>
        /// The text itself is available in the DownloadManager's attribute 'historyText' and has to be read for display
        /// after receiving this event. The history id is used to synchronize between text setting in background
        /// context and reading in UI-foreground context.
        /// </remarks>
        public virtual void OnUpdateDownloadHistoryText(UInt32 historyId)
        {
            // Copied to a local for the same reason as in OnDownloadStart.
            EventHandler<UpdateDownloadHistoryTextEventArgs> h = UpdateDownloadHistoryText;
            if (h != null)
            {
                // As with the process text, only the id travels with the event. Handlers read the
                // history text after receiving it.
                h(this, new UpdateDownloadHistoryTextEventArgs(historyId));
            }
        }
        #endregion

        #region private data
        /// <summary>
        /// Holds the DownloadManager proxy callback interface for synchronuos retrieval of data.
        /// </summary>
        private IDownloadManagerProxyCallback _proxyCallback = null;
        #endregion private data
    }
}
