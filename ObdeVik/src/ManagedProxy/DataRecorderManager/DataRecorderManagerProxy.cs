using System;
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DataRecorderManager.Events;
using ObdeVik.ManagedProxy.DataRecorderManager.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;

namespace ObdeVik.ManagedProxy.DataRecorderManager
{
    /// <summary>
    /// Proxy class for accessing native C++ interface IDataRecorderManagerProxy
    /// </summary>
    public class DataRecorderManagerProxy : IInteropCallbackInit
    {

        #region Enums

        /// <summary>
        /// Data recorder manager states (must match IDataRecorderManager.h: Strings.Application.DataRecorderManager.DataRecorderManagerState)
        /// </summary>
        public enum DataRecorderManagerState : int
        {
            /// <summary>
            /// Undefined is never sent by the native side; GetState leaves it in place when the
            /// callback is missing or the native call fails.
            /// </summary>
            Undefined = -1,
            /// <summary>
            /// Recorder not active
            /// </summary>
            Stopped = 0,
            /// <summary>
            /// Recorder waiting for trigger
            /// </summary>
            Triggered = 1,
            /// <summary>
            /// Recorder active
            /// </summary>
            Running = 2
        }

        /// <summary>
        /// Export errors (must match IDataRecorderManager.h: Application.DataRecorderManager.Export.ErrorMessage)
        /// </summary>
        public enum DataRecorderExportError : int
        {
            /// <summary>
            /// Undefined stays in the out parameter whenever ExportRecorderDataToCsvFile returns
            /// false, so only read the error after a true return.
            /// </summary>
            Undefined = -1,
            Succeeded = 0,
            UnknownError = 1,
            FileInUse = 2,
            ExportAborted = 3
        }

        /// <summary>
        /// Import errors (must match IDataRecorderManager.h: Application.DataRecorderManager.Import.ErrorMessage)
        /// </summary>
        public enum DataRecorderImportError : int
        {
            /// <summary>
            /// Undefined stays in the out parameter whenever ImportRecorderDataFromCsvFile returns
            /// false.
            /// </summary>
            Undefined = -1,
            Succeeded = 0,
            UnknownError = 1,
            FileInUse = 2,
            ImportAborted = 3,
            FileCorrupt = 4
        }

        #endregion


        #region Member Variables

        /// <summary>
        /// Unmanaged to managed callback interface
        /// </summary>
        private IDataRecorderManagerProxyCallback _proxyCallback = null;

        #endregion


        #region Events

        /// <summary>
        /// Event for updated state 
        /// </summary>
        public event EventHandler<DataRecorderStateChangedEventArgs> StateChange;
        /// <summary>
        /// Event for new samples, if data recorder is configured to notify the new records event
        /// </summary>
        public event EventHandler NewSamples;
        /// <summary>
        /// Event for any update (e.g. sample set, configuration) 
        /// </summary>
        public event EventHandler Updated;

        #endregion


        #region IInteropCallbackInit

        /// <summary>
        /// Set the interface for the callback. The callback interface must be derived from IInteropCallbackGeneric
        /// </summary>
        /// <param name="callback">Interface for the callback. The callback interface must be derived from IInteropCallbackGeneric</param>
        /// <returns>TRUE if pointer to callback handler is valid, otherwise FALSE</returns>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool ret = false;

            // Any callback that does not implement IDataRecorderManagerProxyCallback is rejected,
            // and the stored handler is left as it was.
            IDataRecorderManagerProxyCallback proxyCallback = callback as IDataRecorderManagerProxyCallback;
            if (proxyCallback != null)
            {
                _proxyCallback = proxyCallback;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Reset the callback handler. This will set the IntPtr to Zero
        /// This method should always be called by the dispose method of the callback owner class to avoid dangling pointers.
        /// (Unmanaged C++ code may reference the stored callback handler.)
        /// </summary>
        public void ResetCallbackInterface()
        {
            // After this every public method returns false, and the callbacks still raise events
            // because they do not use the handler.
            _proxyCallback = null;
        }

        /// <summary>
        /// Returns the stored callback handler.
        /// </summary>
        /// <returns>Stored callback handler of null if no callback is stored</returns>
        public IInteropCallback GetCallbackInterface()
        {
            // Returns null when no handler is stored, since the field is null then.
            return _proxyCallback as IInteropCallback;
        }

        #endregion


        #region Interface

        /// <summary>
        /// Get configuration parameter list
        /// </summary>
        /// <param name="parametersList">Configuration parameters</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool GetConfigurationParameters( ref List<ParameterEntryProxy> parametersList )
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                // The list is passed by ref, so the native side may replace the caller's list
                // instead of filling it.
                ret = _proxyCallback.GetConfigurationParameters(ref parametersList);
            }

            return ret;
        }

        /// <summary>
        /// Start data recorder
        /// </summary>
        /// <param name="mode">Acquisition mode for start operation</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool Start(DataRecorderAcquisitionMode mode)
        {
            bool ret = false;
            
            if ( _proxyCallback != null )
            {
                // The enum is passed as its int value, so DataRecorderAcquisitionMode must keep
                // the numbering the native side expects.
                if (_proxyCallback.Start((int)mode))
                {
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Stop data recorder
        /// </summary>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool Stop()
        {
            bool ret = false;
            
            if ( _proxyCallback != null )
            {
                if (_proxyCallback.Stop())
                {
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Force trigger
        /// </summary>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool ForceTrigger()
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                if (_proxyCallback.ForceTrigger())
                {
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Get inhibit time
        /// </summary>
        /// <param name="inhibitTime">Inhibit time in [ms]</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool GetInhibitTime(out UInt32 inhibitTime)
        {
            bool ret = false;

            // The out value must be set on every path, so it is zero whenever false is returned.
            inhibitTime = 0;

            if (_proxyCallback != null)
            {
                // The native call writes into the same out parameter, so a failed call may still
                // leave a value other than zero.
                if (_proxyCallback.GetInhibitTime(out inhibitTime))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Set inhibit time
        /// </summary>
        /// <param name="inhibitTime">Inhibit time in [ms]</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool SetInhibitTime(UInt32 inhibitTime)
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                if (_proxyCallback.SetInhibitTime(inhibitTime))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Get data recorder manager state
        /// </summary>
        /// <param name="state">State to be returned</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool GetState(out DataRecorderManagerState state)
        {
            bool ret = false;
            
            // The state is preset so callers get Undefined rather than an arbitrary value when
            // false is returned.
            state = DataRecorderManagerState.Undefined;

            int stateTemp;
            if (_proxyCallback != null)
            {
                if (_proxyCallback.GetState(out stateTemp))
                {
                    // The int is cast without a range check; a native value that is not in the
                    // enum passes through as an unnamed value.
                    state = (DataRecorderManagerState)stateTemp;
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Get data recorder samples
        /// Internal method!!! Used by public GetSamples method.
        /// </summary>
        /// <param name="samples">Samples to be returned</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        private bool GetSamples(List<DataRecorderChannelSamplesProxy> samples)
        {
            bool ret = false;
            
            if (_proxyCallback != null)
            {
                // The native side fills the caller's list; those samples stay held natively until
                // ReleaseSamples is called.
                if (_proxyCallback.GetSamples(samples))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Get data recorder samples
        /// </summary>
        /// <param name="samples">Samples to be returned</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool GetSamples(out List<DataRecorderChannelSamples> samples)
        {
            // Both lists start empty, so on failure the caller gets an empty list rather than
            // null.
            List<DataRecorderChannelSamplesProxy> samplesProxy = new List<DataRecorderChannelSamplesProxy>();
            samples = new List<DataRecorderChannelSamples>();
            bool ret = GetSamples(samplesProxy);
            if (ret)
            {
                foreach (DataRecorderChannelSamplesProxy sampleProxy in samplesProxy)
                {
                    // Each proxy item is converted to the managed samples type before the native
                    // buffers are released.
                    samples.Add((DataRecorderChannelSamples)sampleProxy);
                }
                // Release happens only after a successful fetch, and its result becomes the return
                // value. The samples already copied stay in the list even if the release fails.
                ret = ReleaseSamples();
            }
            return ret;
        }

        /// <summary>
        /// Release previously fetched samples
        /// Internal method! Used by GetSamples method.
        /// </summary>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        private bool ReleaseSamples()
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                if (_proxyCallback.ReleaseSamples())
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Get data recorder configurations
        /// The passed list will contain all available configurations after this call (loaded from saved configuration file)
        /// </summary>
        /// <param name="configurations">Configurations</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool GetRecorderConfigurations(List<DataRecorderConfigurationProxy> configurations)
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                // The native side fills the passed list, so the caller must pass a list that is
                // not null.
                if (_proxyCallback.GetRecorderConfigurations(configurations))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Save recorder configuration.
        /// The passed configuration will be appended to all available configurations and stored to saved configuration file
        /// Use InsertRecorderConfiguration in order to insert at a specific position
        /// </summary>
        /// <param name="configuration">Configuration to be saved</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool SaveRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                if (_proxyCallback.SaveRecorderConfiguration(configuration))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Update custom recorder configuration.
        /// The configuration will be updated within all available configurations and stored to saved configuration file
        /// If the current recorder is running on this configuration, it will be stopped by this operation
        /// </summary>
        /// <param name="configuration">Updated configuration. 
        /// Unique ID of configuration items will be used to identify the items to be updated</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool UpdateCustomRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            bool ret = false;

            // Predefined configurations cannot be updated
            if (_proxyCallback != null)
            {
                // This dereferences configuration before any native call, so a null configuration
                // throws here.
                if (!configuration.Predefined)
                {
                    if (_proxyCallback.UpdateCustomRecorderConfiguration(configuration))
                    {
                        ret = true;
                    }
                }
                else
                {
                    // No error but no update into database
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Compare two data recorder configurations
        /// </summary>
        /// <param name="configuration1">Configuration #1</param>
        /// <param name="configuration2">Configuration #2</param>
        /// <param name="equal">True if configurations are equal, otherwise false</param>
        /// <returns>True if operation succeeds, otherwise false</returns>
        public bool CompareRecorderConfigurations( DataRecorderConfigurationProxy configuration1, DataRecorderConfigurationProxy configuration2, ref bool equal )
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                // The equal flag is only meaningful when true is returned; on failure it keeps
                // whatever the caller passed in.
                if (_proxyCallback.CompareRecorderConfigurations(configuration1, configuration2, ref equal))
                {
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Check if data recorder configuration is changed by comparing its parts with its source
        /// </summary>
        /// <param name="uniqueId">Unique ID (GUID) for identifying configuration</param>
        /// <param name="configuration">Configuration to be checked</param>
        /// <param name="changed">Set to true by this method if changed is detected otherwise false</param>
        /// <returns>True if operation succeeds, otherwise false</returns>
        public bool IsRecorderConfigurationChanged( string uniqueId, DataRecorderConfigurationProxy configuration, ref bool changed )
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                // The changed flag is only meaningful when true is returned; on failure it keeps
                // the caller's value.
                if (_proxyCallback.IsRecorderConfigurationChanged(uniqueId, configuration, ref changed))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Create new data recorder configuration based on unique ID
        /// </summary>
        /// <param name="uniqueId">Unique ID (GUID)</param>
        /// <param name="configuration">Configuration to be created</param>
        /// <returns>True if operation succeeds, otherwise false</returns>
        public bool CreateRecorderConfiguration( string uniqueId, ref DataRecorderConfigurationProxy configuration )
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                // On success the native side may replace the caller's configuration reference.
                if (_proxyCallback.CreateRecorderConfiguration(uniqueId, ref configuration))
                {
                    // This call avoid incomplete configuration caused by marshaling problems. See GetActiveTriggerGroup for details.
                    var trg = configuration.Trigger.ActiveTriggerGroup;
                    // This read of ActiveTriggerGroup is kept only for its side effect; the local
                    // value is unused.
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Load existing recorder configuration
        /// </summary>
        /// <param name="uniqueId">Unique ID (GUID)</param>
        /// <param name="configuration">Configuration to be created</param>
        /// <returns>True if operation succeeds, otherwise false</returns>
        public bool LoadRecorderConfiguration( string uniqueId, ref DataRecorderConfigurationProxy configuration )
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                // On success the native side may replace the caller's configuration reference.
                if (_proxyCallback.LoadRecorderConfiguration(uniqueId, ref configuration))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Get data recorder configuration
        /// </summary>
        /// <param name="uniqueId">Unique ID of the recorder configuration to be obtained</param>
        /// <param name="configuration">Configuration to be obtained</param>
        /// <returns>True if operation succeeds, otherwise false</returns>
        public bool GetRecorderConfiguration( string uniqueId, ref DataRecorderConfigurationProxy configuration )
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                if (_proxyCallback.GetRecorderConfiguration(uniqueId, ref configuration))
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Insert data recorder configuration.
        /// The passed configuration will be insert into list of all available configurations and stored to saved configuration file
        /// </summary>
        /// <param name="index">Index at which the passed configuration will be inserted into list of data recorder configurations</param>
        /// <param name="configuration">Configuration to be inserted</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool InsertRecorderConfiguration(int index, DataRecorderConfigurationProxy configuration)
        {
            bool ret = false;

            if (_proxyCallback != null)
            {
                // The index is passed unchecked; its valid range is decided on the native side.
                if (_proxyCallback.InsertRecorderConfiguration(index, configuration))
                {
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Delete data recorder configuration.
        /// The passed configuration will be deleted from database by searching for the configuration with help of its unique ID.
        /// </summary>
        /// <param name="configuration">Configuration to be deleted</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool DeleteRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            bool ret = false;
            
            if (_proxyCallback != null)
            {
                // The entry to delete is matched by the configuration's unique ID, not by object
                // identity.
                if (_proxyCallback.DeleteRecorderConfiguration(configuration))
                {
                    ret = true;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Export stored recorded data to CSV file
        /// </summary>
        /// <param name="fileName">File name of the CSV file to be exported</param>
        /// <param name="configuration">Recorder configuration</param>
        /// <param name="error">Error</param>
        /// <returns>TRUE if operation succeeds, otherwise FALSE</returns>
        public bool ExportRecorderDataToCsvFile(string fileName, DataRecorderConfigurationProxy configuration, out DataRecorderExportError error)
        {
            bool ret = false;

            // The error is preset so it reads Undefined when there is no handler or the native
            // call fails.
            error = DataRecorderExportError.Undefined;
            int errorTemp;
            if (_proxyCallback != null)
            {
                if (_proxyCallback.ExportRecorderDataToCsvFile(fileName, configuration, out errorTemp))
                {
                    // Only a true return carries a native error code, and that code may still be
                    // something other than Succeeded, such as FileInUse, so check both.
                    error = (DataRecorderExportError)errorTemp;
                    ret = true;
                }
            }

            return ret;
        }


        /// <summary>
        /// Import recorded data from CSV file
        /// </summary>
        /// <param name="fileName">File name of the CSV file to be imported</param>
        /// <param name="error">Error</param>
        /// <returns>TRUE if operation succeeds (the file could be imported), otherwise FALSE (the file is corrupted) 
        /// or the import of the file is aborted (due to CSV parser error)</returns>
        public bool ImportRecorderDataFromCsvFile(string fileName, out DataRecorderImportError error)
        {
            bool ret = false;

            // The error is preset so it reads Undefined when there is no handler or the native
            // call fails.
            error = DataRecorderImportError.Undefined;
            int errorTemp;
            if (_proxyCallback != null)
            {
                if (_proxyCallback.ImportRecorderDataFromCsvFile(fileName, out errorTemp))
                {
                    // A true return may still carry an error such as FileCorrupt or ImportAborted,
                    // so callers must check the error as well as the return value.
                    error = (DataRecorderImportError)errorTemp;
                    ret = true;
                }
            }

            return ret;
        }

        #endregion


        #region Callbacks from unmanaged to managed

        /// <summary>
        /// DataRecorderManager state changed
        /// </summary>
        /// <param name="oldState">Old state</param>
        /// <param name="newState">New state</param>
        public virtual void OnDataRecorderManagerStateChanged(int oldState, int newState)
        {
            // The delegate is copied to a local first, so a subscriber removed on another thread
            // cannot turn it null between the check and the call.
            EventHandler<DataRecorderStateChangedEventArgs> stateChange = StateChange;
            if (stateChange != null)
            {
                // The raw ints are cast unchecked, so the native state numbering must match
                // DataRecorderManagerState.
                stateChange(this, new DataRecorderStateChangedEventArgs((DataRecorderManagerState)oldState,
                                                                        (DataRecorderManagerState)newState));
            }
        }

        /// <summary>
        /// DataRecorderManager: New samples available
        /// </summary>
        public virtual void OnDataRecorderManagerNewSamplesRecorded()
        {
            // The delegate is copied to a local for the same reason as in the state change
            // handler.
            EventHandler newSamples = NewSamples;
            if (newSamples != null)
            {
                newSamples(this, new EventArgs());
            }
        }

        /// <summary>
        /// DataRecorderManager: Updated (e.g. sample set, configuration)
        /// </summary>
        public virtual void OnDataRecorderManagerUpdated()
        {
            // The delegate is copied to a local so the null check and the call see the same
            // delegate.
            EventHandler update = Updated;
            if (update != null)
            {
                update(this, new EventArgs());
            }
        }

        #endregion
          
    }
}
