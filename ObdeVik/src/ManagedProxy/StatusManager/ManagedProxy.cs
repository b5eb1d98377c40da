/*
 * Two proxy classes that let managed code reach a callback object handed in through
 * IInteropCallbackInit. Each class keeps one callback reference, which InitCallbackInterface sets
 * and ResetCallbackInterface clears. The status proxy asks that callback again on every property
 * read, for communication status, EtherCAT status and history messages. With no callback set,
 * those reads fall back to default values and an empty list. Both classes raise their events only
 * through public virtual On… methods, which copy the handler and wrap the arguments for
 * subscribers.
 */
using System;
using System.Collections.Generic;

using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;


namespace ObdeVik.ManagedProxy.StatusManager
{
    using CommonNetLib.ManagedProxy.StatusManager.Events;
    using ObdeVik.ManagedProxy.StatusManager.Definitions;
    using ObdeVik.ManagedProxy.StatusManager.Interfaces;

    public class ControllerStatusManagerProxy 
        : IInteropCallbackInit
    {
        #region members

        /// <summary>
        /// Every query in this class goes through this reference, and each one checks it for null
        /// first, so the getters can be used before a callback is set and after it is cleared.
        /// </summary>
        IControllerStatusManagerProxyCallback _proxyCallback = null;

        #endregion


        #region properties

        public CommunicationStatus CommunicationStatus
        {
            get
            {
                // The status starts at its default value and the callback fills it through ref, so
                // with no callback the caller gets that default back rather than an exception.
                CommunicationStatus status = default(CommunicationStatus);

                if (_proxyCallback != null)
                {
                    _proxyCallback.GetCommunicationStatus(ref status);
                }

                return status;
            }
        }

        public EthercatStatus EthercatStatus
        {
            get
            {
                // Works the same way as CommunicationStatus: the default value is returned
                // whenever no callback is set.
                EthercatStatus status = default(EthercatStatus);

                if (_proxyCallback != null)
                {
                    _proxyCallback.GetEthercatStatus(ref status);
                }

                return status;
            }
        }

        /// <summary>
        /// Builds a new list on each read, so changing the returned list never changes the source,
        /// and two reads can differ if the callback's history changes between them.
        /// </summary>
        public List<HistoryMessage> HistoryMessageItems
        {
            get
            {
                List<HistoryMessage> items = new List<HistoryMessage>();

                // The count is read once up front, and indices 0 to count-1 are then fetched one
                // by one; a count of zero or less skips the loop and returns an empty list.
                int count = GetHistoryMessageCount();

                for (int i = 0; i < count; i ++)
                {
                    // The locals are reset on every pass, so a message whose fetch leaves a field
                    // untouched never inherits the value from the previous message.
                    HistoryMessageType type = HistoryMessageType.Info;
                    string source = string.Empty;
                    string message = string.Empty;
                    string description = string.Empty;
                    // The list is not passed by ref, so the callback has to fill this same
                    // instance in place, and that instance becomes SolutionItems of the new entry.
                    List<HistoryMessageSolution> solutions = new List<HistoryMessageSolution>();
                    ushort errorCode = 0;

                    // An index whose fetch returns false is skipped. For example, a count of 3
                    // with index 1 failing yields a list of 2 items, so list positions need not
                    // match callback indices.
                    if (GetHistoryMessage(i, ref type, ref source, ref message, ref description, solutions, ref errorCode))
                    {
                        items.Add(new HistoryMessage()
                                        {
                                            Type = type,
                                            Source = source,
                                            Message = message,
                                            Description = description,
                                            SolutionItems = solutions,
                                            ErrorCode = errorCode
                                        });
                    }

                }

                return items;
                

            }
        }

        #endregion


        #region fkt


        #region [IInteropCallbackInit]

        /// <summary>
        /// Stores the argument cast to IControllerStatusManagerProxyCallback and returns true for
        /// any non-null argument. A null argument leaves the current callback in place and returns
        /// false.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;

            IControllerStatusManagerProxyCallback _callback = callback as IControllerStatusManagerProxyCallback;

            if (callback != null)
            {
                _proxyCallback = _callback;
                result = true;
            }
            
            return result;
        }

        /// <summary>
        /// After this, every property falls back to its default value or an empty list until
        /// InitCallbackInterface is called again.
        /// </summary>
        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }



        /// <summary>
        /// Returns the stored callback as the base interface, or null when none is set.
        /// </summary>
        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }




        #endregion


        #region [methods]

        /// <summary>
        /// Returns 0 when no callback is set, which makes HistoryMessageItems empty.
        /// </summary>
        int GetHistoryMessageCount()
        {
            int count = 0;

            if (_proxyCallback != null)
            {
                
                count = _proxyCallback.GetHistoryMessageCount();

            }

            return count;
        }

        /// <summary>
        /// With no callback this returns false and leaves all ref arguments and the solutions list
        /// as the caller passed them.
        /// </summary>
        bool GetHistoryMessage(int index, ref HistoryMessageType type, 
                                            ref string source,
                                            ref string message,
                                            ref string description,
                                            List<HistoryMessageSolution> solutions,
                                            ref ushort errorCode)
        {
            bool result = false;

            if ((_proxyCallback != null) &&
                (_proxyCallback != null))
            {
                result = _proxyCallback.GetHistoryMessage(index, ref type, ref source, ref message, ref description, solutions, ref errorCode);
            }

            return result;
        }


        #endregion


        #endregion


        #region events


        public event EventHandler<CommunicationStatusChangedEventArgs> CommunicationStatusChanged;

        public event EventHandler<EthercatStatusChangedEventArgs> EthercatStatusChanged;

        public event EventHandler MessageHistoryChanged;


        /// <summary>
        /// No member of this class calls this method; it raises the event only when invoked from
        /// outside. It passes both the old and the new status, so handlers can compare them without
        /// keeping a copy of their own.
        /// </summary>
        public virtual void OnCommunicationStatusChanged(CommunicationStatus oldStatus, CommunicationStatus newStatus)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler<CommunicationStatusChangedEventArgs> handler = CommunicationStatusChanged;
            if (handler != null)
                handler(this, new CommunicationStatusChangedEventArgs(oldStatus, newStatus));
        }


        /// <summary>
        /// Same pattern as OnCommunicationStatusChanged, for the EtherCAT status pair.
        /// </summary>
        public virtual void OnEthercatStatusChanged(EthercatStatus oldStatus, EthercatStatus newStatus)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler<EthercatStatusChangedEventArgs> handler = EthercatStatusChanged;
            if (handler != null)
                handler(this, new EthercatStatusChangedEventArgs(oldStatus, newStatus));
        }



        /// <summary>
        /// Carries no data. Handlers are expected to read HistoryMessageItems again, which queries
        /// the callback afresh.
        /// </summary>
        public virtual void OnMessageHistoryChanged()
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler handler = MessageHistoryChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }


        #endregion
    }
}


namespace ObdeVik.ManagedProxy.ParameterExportImport
{
    using ObdeVik.ManagedProxy.ParameterExportImport.Interfaces;
    using ObdeVik.ManagedProxy.ParameterExportImport.Events;

    /// <summary>
    /// Forwards the start, end, progress and process-text notifications of an export/import run to
    /// subscribers through the same callback-holding pattern as the status proxy.
    /// </summary>
    public class ParameterExportImportManagerProxy
        : IInteropCallbackInit
    {
        #region members

        /// <summary>
        /// Set and cleared only through the IInteropCallbackInit members, and read only by
        /// GetCallbackInterface.
        /// </summary>
        IParameterExportImportManagerProxyCallback _proxyCallback = null;

        #endregion


        #region events


        public event EventHandler ExportImportStart;

        public event EventHandler<ExportImportEndEventArgs> ExportImportEnd;

        public event EventHandler<UpdateExportImportProgressEventArgs> UpdateExportImportProgress;

        public event EventHandler<UpdateExportImportProcessTextEventArgs> UpdateExportImportProcessText;

        /// <summary>
        /// Like the other On… methods, nothing in this class calls it; a subscriber only hears of a
        /// run when outside code invokes these methods.
        /// </summary>
        public virtual void OnExportImportStart()
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler handler = ExportImportStart;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }



        /// <summary>
        /// Both flags are passed into the event args unchanged, so their meaning is whatever the
        /// caller supplies.
        /// </summary>
        public virtual void OnExportImportEnd(bool result, bool stopped)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler<ExportImportEndEventArgs> handler = ExportImportEnd;
            if (handler != null)
                handler(this, new ExportImportEndEventArgs(result, stopped));
        }



        /// <summary>
        /// The value is forwarded as given, with no range check or scaling.
        /// </summary>
        public virtual void OnUpdateExportImportProgress(uint progressPerMille)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler<UpdateExportImportProgressEventArgs> handler = UpdateExportImportProgress;
            if (handler != null)
                handler(this, new UpdateExportImportProgressEventArgs(progressPerMille));
        }



        /// <summary>
        /// Only the numeric id reaches subscribers; no text is resolved here.
        /// </summary>
        public virtual void OnUpdateExportImportProcessText(uint processId)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler<UpdateExportImportProcessTextEventArgs> handler = UpdateExportImportProcessText;
            if (handler != null)
                handler(this, new UpdateExportImportProcessTextEventArgs(processId));
        }


        #endregion


        #region fkt


        #region [IInteropCallbackInit]

        /// <summary>
        /// Same contract as the status proxy: the argument is stored cast to
        /// IParameterExportImportManagerProxyCallback, and the method returns true for any non-null
        /// argument.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool result = false;

            IParameterExportImportManagerProxyCallback _callback = callback as IParameterExportImportManagerProxyCallback;

            if (callback != null)
            {
                _proxyCallback = _callback;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Clears the stored callback, so GetCallbackInterface returns null until
        /// InitCallbackInterface is called again.
        /// </summary>
        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }



        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }




        #endregion



        #region [methods]


        public bool StartExport() { return false; }
        
        public bool StopExport() { return false; }

        public bool Export() { return false; }
        
        public bool StartImport() { return false; }

        public bool StopImport() { return false; }

        public bool Import() { return false; }

        public bool StartConversion() { return false; }

        public bool StopConversion() { return false; }

        public bool Convert() { return false; }

        public bool RestoreDefault() { return false; }


        public bool GetExportImportState() { return false; }

        public bool GetExportImportResult() { return false;}
        
        public bool GetExportImportProcessText() { return false;}


        public bool GetExportFormatSelection() { return false;}
        
        public bool GetImportFormatSelection() { return false;}
        
        public bool GetConversionFormatSelection() { return false;}


        public bool SelectExportParameterFile() { return false;}
        
        public bool SelectImportParameterFile() { return false;}
        
        public bool SelectConversionParameterFile() { return false;}


        public bool IsReportAvailable() { return false;}

        public bool ShowReport() { return false;}

        public bool StoreReport() { return false;}

        public bool GetReport() { return false;}

        public bool ShowParameterFile() { return false;}
        
        public bool PrintParameterFile() { return false;}


        public bool SetLabel() { return false; }

        public bool SetUserID() { return false; }

        public bool SetComment() { return false; }

        public bool GetUserID() { return false; }

        public bool GetComment() { return false; }

        public bool GetParameterDirectory() { return false;}


        #endregion



        #endregion


    }
}
