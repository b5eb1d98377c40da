/*
 * Presents one controller to managed code by forwarding calls to a native-side callback and to
 * service proxies, each injected through its own Init method. Most members follow one pattern: if
 * the needed collaborator is set, delegate to it and return its result; otherwise return false,
 * null or a default. LoadControllerTopology builds the axis list from the callback.
 * LoadParameterDictionary then creates the dictionary, applies the default filter and loads each
 * axis's dictionary, so the topology must be loaded first for the axes to get dictionaries.
 * Status, user level and private parameter changes from the injected managers are re-raised as
 * this class's own events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Common;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.ManagedProxy.UserLevelManager.Events;
using ObdeVik.ManagedProxy.DtmController.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.OptionsManager;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Events;
using CommonNetLib.HelpFramework;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterFilterManager;
using System.Threading;
using ObdeVik.ManagedProxy.ParameterExportImport;
using ObdeVik.ManagedProxy.DownloadManager;
using ObdeVik.ManagedProxy.UserLevelManager;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.ManagedProxy.DtmController
{
    /// <summary>
    /// Acts as the managed side of an interop pair: the callback set through InitCallbackInterface
    /// supplies the label, versions, axes and device actions, while the other collaborators stay
    /// null until their Init methods are called.
    /// </summary>
    public class DtmControllerProxy : IInteropCallbackInit
    {
        #region Private Fields

        /// <summary>
        /// Unique ids of the private parameters this class reads and listens for;
        /// OnPrivateParameterEvent switches on the same constants, so renaming one changes both the
        /// getter and the event it raises.
        /// </summary>
        private const string PrivateParameterStationId = "StationId";
        private const string PrivateParameterPositionAddr = "PositionAddr";
        private const string PrivateParameterUserlevelLabel = "UserLevelLabel";

        /// <summary>
        /// Filled only by LoadControllerTopology and emptied by ResetControllerTopology; every axis
        /// in it has this controller as its DtmController and has its communication events
        /// forwarded through CommunicationStateChanged.
        /// </summary>
        private List<DtmAxisProxy> _axisProxyList = new List<DtmAxisProxy>();
        /// <summary>
        /// Set by InitCallbackInterface and cleared by ResetCallbackInterface; while it is null,
        /// every callback-backed member returns false or an empty string.
        /// </summary>
        private IDtmControllerProxyCallback _proxyCallback;
        /// <summary>
        /// Created on first access by the matching property and kept for the lifetime of this
        /// object.
        /// </summary>
        private DcsCanOpenCommunication _dcsCanopenCommunication;
        private DcsElvetraCommunication _dcsElvetraCommunication;
        private DcsElvetraController _dcsElvetraController;
        private ControllerStatusManagerProxy _statusManager;
        private OptionsProviderProxy _optionsProvider;
        private DtmPrivateParameterManagerProxy _dtmPrivateParameterManager;
        private HelpSinkProviderProxy _helpSinkProvider;
        private ParameterViewConnectionManagerProxy _parameterViewConnectionManager;
        private ParameterDictionaryProxy _parameterDictionary;
        private ParameterFilterProxy _parameterFilter;
        private ParameterFilterManagerProxy _parameterFilterManager;
        private ParameterExportImportManagerProxy _parameterExportImportManager;
        /// <summary>
        /// Serializes connect and disconnect calls on the view connection manager; it is created by
        /// the first Connect call, not by the constructor.
        /// </summary>
        private Mutex _parameterViewConnectionMutex;
        private DownloadManagerProxy _downloadManager;
        private ControllerUserLevelManagerProxy _userLevelManager;
        #endregion

        #region Public Methods

        /// <summary>
        /// Yields the callback's label, or an empty string when no callback is set or GetLabel
        /// returns false; it is read through the callback on every access and never cached.
        /// </summary>
        public string Label
        {
            get
            {
                var label = "";
                if (_proxyCallback != null)
                {
                    string controllerLabel = "";
                    if (_proxyCallback.GetLabel(ref controllerLabel))
                    {
                        label = controllerLabel;
                    }
                }
                return label;
            }
        }
        /// <summary>
        /// Uses the same fallback as Label: an empty string when there is no callback or the
        /// callback reports failure.
        /// </summary>
        public string ControllerPath
        {
            get
            {
                var path = "";
                if (_proxyCallback != null)
                {
                    string controllerPath = "";
                    if (_proxyCallback.GetControllerPath(ref controllerPath))
                    {
                        path = controllerPath;
                    }
                }
                return path;
            }
        }

        /// <summary>
        /// Uses the same fallback as Label: an empty string when there is no callback or the
        /// callback reports failure.
        /// </summary>
        public string ControllerPicture
        {
            get
            {
                var picture = "";
                if (_proxyCallback != null)
                {
                    string controllerPicture = "";
                    if (_proxyCallback.GetControllerPicture(ref controllerPicture))
                    {
                        picture = controllerPicture;
                    }
                }
                return picture;
            }
        }

        /// <summary>
        /// Lazily creates the instance on first access with ??, so each later read returns that
        /// same object.
        /// </summary>
        public DcsCanOpenCommunication DcsCanOpenCommunication
        {
            get { return _dcsCanopenCommunication ?? (_dcsCanopenCommunication = new DcsCanOpenCommunication()); }
        }
        public DcsElvetraCommunication DcsElvetraCommunication
        {
            get { return _dcsElvetraCommunication ?? (_dcsElvetraCommunication = new DcsElvetraCommunication()); }
        }
        public DcsElvetraController DcsElvetraController
        {
            get { return _dcsElvetraController ?? (_dcsElvetraController = new DcsElvetraController()); }
        }
        /// <summary>
        /// Exposes the live list, not a copy, so callers see axes added or removed by later
        /// topology loads.
        /// </summary>
        public IEnumerable<DtmAxisProxy> DtmAxes
        {
            get { return _axisProxyList; }
        }
        public CommunicationStatus CommunicationStatus
        {
            get
            {
                // Before a status manager is set, this reports Disconnected rather than throwing.
                CommunicationStatus status = CommunicationStatus.Disconnected;
                if (_statusManager != null)
                {
                    status = _statusManager.CommunicationStatus;
                }
                return status;
            }
        }
        /// <summary>
        /// Falls back to EthercatStatus.Init when no status manager has been set.
        /// </summary>
        public EthercatStatus EthercatStatus
        {
            get
            {
                EthercatStatus status = EthercatStatus.Init;
                if (_statusManager != null)
                {
                    status = _statusManager.EthercatStatus;
                }
                return status;
            }
        }
        /// <summary>
        /// Returns a new empty list when no status manager is set; otherwise it returns the
        /// manager's list itself.
        /// </summary>
        public List<HistoryMessage> HistoryMessageItems
        {
            get
            {
                List<HistoryMessage> statusChangesMessageItems = new List<HistoryMessage>();
                if (_statusManager != null)
                {
                    statusChangesMessageItems = _statusManager.HistoryMessageItems;
                }
                return statusChangesMessageItems;
            }
        }
        /// <summary>
        /// Returns whatever InitParameterFilter stored; SetDefaultParameterFilter applies this same
        /// filter to the dictionary.
        /// </summary>
        public ParameterFilterProxy ParameterFilter
        {
            get { return _parameterFilter; }
        }
        public ParameterViewConnectionManagerProxy ConnectionManager
        {
            get { return _parameterViewConnectionManager; }
        }
        /// <summary>
        /// Returns null rather than an empty sequence until LoadParameterDictionary has created a
        /// dictionary, and again after the dictionary is released.
        /// </summary>
        public IEnumerable<ParameterEntryBaseProxy> ParameterEntryBaseItems
        {
            get
            {
                if (_parameterDictionary != null)
                {
                    return _parameterDictionary.ParameterEntryBaseItems;
                }
                return null;
            }
        }
        /// <summary>
        /// Returns null until a dictionary exists, like ParameterEntryBaseItems.
        /// </summary>
        public IEnumerable<ParameterEntryProxy> ParameterEntryItems
        {
            get
            {
                if (_parameterDictionary != null)
                {
                    return _parameterDictionary.ParameterEntryItems;
                }
                return null;
            }
        }

        /// <summary>
        /// Success depends only on the argument being non-null; the stored value is the argument
        /// cast to IDtmControllerProxyCallback.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;
            var refCallback = callback as IDtmControllerProxyCallback;

            if (callback != null)
            {
                _proxyCallback = refCallback;
                result = true;
            }
            return result;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        /// <summary>
        /// Returns the stored callback as the general interop interface, or null after
        /// ResetCallbackInterface.
        /// </summary>
        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Raised only when another component calls OnLabelChanged or OnVersionChanged; nothing
        /// inside this class triggers them.
        /// </summary>
        public event EventHandler<LabelChangedEventArgs> LabelChanged;
        public event EventHandler<VersionChangedEventArgs> VersionChanged;
        public event EventHandler UpdateParameterDictionary;
        public event EventHandler UpdateParameterFilters;

        #endregion

        #region Public Methods

        /// <summary>
        /// Carries both the controller's own status changes and those forwarded from each loaded
        /// axis; handlers tell them apart by the sender.
        /// </summary>
        public event EventHandler<CommunicationStatusChangedEventArgs> CommunicationStateChanged;
        public event EventHandler<EthercatStatusChangedEventArgs> EthercatStateChanged;
        public event EventHandler MessageHistoryChanged;
        public event EventHandler<UserAccessLevelChangedEventArgs> UserAccessLevelChanged;

        /// <summary>
        /// Raised from OnPrivateParameterEvent when the private parameter manager reports a change
        /// to the matching unique id.
        /// </summary>
        public event EventHandler StationIdChanged;
        public event EventHandler PositionAddrChanged;
        public event EventHandler<GenericEventArgs<String>> UserLevelChanged;

        /// <summary>
        /// The Init methods below store their argument without checking it and always return true;
        /// only InitStatusManager and InitUserLevelManager reject null.
        /// </summary>
        public bool InitParameterViewConnectionManager(ParameterViewConnectionManagerProxy parameterViewConnectionManager)
        {
            _parameterViewConnectionManager = parameterViewConnectionManager;
            return true;
        }

        public bool InitParameterExportImportManager(ParameterExportImportManagerProxy parameterExportImportManager)
        {
            _parameterExportImportManager = parameterExportImportManager;
            return true;
        }

        public bool InitDownloadManager(DownloadManagerProxy downloadManager)
        {
            _downloadManager = downloadManager;
            return true;
        }

        public bool InitOptionsProvider(OptionsProviderProxy optionsProvider)
        {
            _optionsProvider = optionsProvider;
            return true;
        }

        /// <summary>
        /// Subscribes to private parameter changes so that the StationId, PositionAddr and
        /// UserLevelLabel events can be raised; each call adds one more subscription.
        /// </summary>
        public bool InitDtmPrivateParameterManager(DtmPrivateParameterManagerProxy dtmPrivateParameterManager)
        {
            _dtmPrivateParameterManager = dtmPrivateParameterManager;
            _dtmPrivateParameterManager.PrivateParameterChanged += HandlePrivateParameterEvent;
            return true;
        }

        public bool InitParameterFilterManager(ParameterFilterManagerProxy parameterFilterManager)
        {
            _parameterFilterManager = parameterFilterManager;
            return true;
        }

        public bool InitParameterFilter(ParameterFilterProxy parameterFilter)
        {
            _parameterFilter = parameterFilter;
            return true;
        }

        public bool InitHelpSinkProvider(HelpSinkProviderProxy helpSinkProvider)
        {
            _helpSinkProvider = helpSinkProvider;
            return true;
        }

        /// <summary>
        /// Hooks all three status events on the new manager. Calling it again with another manager
        /// adds new subscriptions and leaves the earlier ones in place.
        /// </summary>
        public bool InitStatusManager(ControllerStatusManagerProxy statusManager)
        {
            var result = false;
            if (statusManager != null)
            {
                _statusManager = statusManager;
	            _statusManager.CommunicationStatusChanged += HandleCommunicationStatusEvent;
                _statusManager.EthercatStatusChanged += HandleEthercatStatusEvent;
                _statusManager.MessageHistoryChanged += HandleMessageHistoryEvent;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// A null argument leaves the previous manager in place and returns false.
        /// </summary>
        public bool InitUserLevelManager(ControllerUserLevelManagerProxy userLevelManager)
        {
            var result = false;
            if (userLevelManager != null)
            {
                _userLevelManager = userLevelManager;
                _userLevelManager.UserAccessLevelChanged += HandleUserAccessLevelChanged;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The ref arguments are passed through to the callback unchanged; with no callback they
        /// keep their incoming values and the method returns false.
        /// </summary>
        public bool GetVersion(ref ushort hardwareVersion, ref ushort softwareVersion, ref ushort applicationNumber, ref ushort applicationVersion)
        {
            var result = false;

            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetVersion(ref hardwareVersion, ref softwareVersion, ref applicationNumber, ref applicationVersion);
            }
            return result;
        }

        /// <summary>
        /// The private parameter is read as a long and narrowed to ushort, which keeps only the low
        /// 16 bits: a stored 70000 comes back as 4464. On failure stationId is left unchanged.
        /// </summary>
        public bool GetStationId(ref ushort stationId)
        {
            var result = false;
            if (_dtmPrivateParameterManager != null)
            {
                var data = 0L;
                result = _dtmPrivateParameterManager.GetPrivateParameter(PrivateParameterStationId, ref data);
                if (result)
                {
                    stationId = (ushort)data;
                }
            }
            return result;
        }

        /// <summary>
        /// Same read-and-narrow path as GetStationId, using the PositionAddr private parameter.
        /// </summary>
        public bool GetPositionAddr(ref ushort positionAddress)
        {
            var result = false;
            if (_dtmPrivateParameterManager != null)
            {
                var data = 0L;
                result = _dtmPrivateParameterManager.GetPrivateParameter(PrivateParameterPositionAddr, ref data);
                if (result)
                {
                    positionAddress = (ushort)data;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the user level label as a string private parameter; the caller's value is
        /// overwritten only when the read succeeds.
        /// </summary>
        public bool GetUserLevel(ref string userLevelLabel)
        {
            var result = false;
            if (_dtmPrivateParameterManager != null)
            {
                var data = String.Empty;
                result = _dtmPrivateParameterManager.GetPrivateParameter(PrivateParameterUserlevelLabel, ref data);
                if (result)
                {
                    userLevelLabel = data;
                }
            }
            return result;
        }

        /// <summary>
        /// Delegates filter construction to the user level manager and returns null when none is
        /// set.
        /// </summary>
        public ParameterFilterProxy CreateParameterFilter(int functionId, string functionData)
        {
            ParameterFilterProxy parameterFilter = null;
            if (_userLevelManager != null)
            {
                parameterFilter = _userLevelManager.CreateParameterFilter(functionId, functionData);
            }
            return parameterFilter;
        }

        /// <summary>
        /// Only empties the local list; it does not remove the CommunicationStateChanged handlers
        /// attached to the axes it held.
        /// </summary>
        public bool ResetControllerTopology()
        {
            var result = false;
            if (_axisProxyList != null)
            {
                _axisProxyList.Clear();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the axis list by asking the callback for the count and then each axis in index
        /// order, wiring each one to this controller before adding it.
        /// </summary>
        public bool LoadControllerTopology()
        {
            var result = false;
            if ((_proxyCallback != null) && (_axisProxyList != null))
            {
                // The list is cleared first, so a repeated load does not add the axes twice.
                result = ResetControllerTopology();
                var axisCount = _proxyCallback.GetAxisCount();
                for (var axisNumber = 0; axisNumber < axisCount; axisNumber++)
                {
                    // A null axis stops the loop and makes the result false. Axes already added
                    // stay in the list; with a count of 3 and a null at index 1, the list ends
                    // with only axis 0.
                    var axisProxy = _proxyCallback.GetAxis(axisNumber);
                    if (axisProxy != null)
                    {
                        axisProxy.DtmController = this;
                        axisProxy.CommunicationStateChanged += OnRaiseCommunicationStateEvent;

                        _axisProxyList.Add(axisProxy);
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces the dictionary, applies the default filter, replays the current statuses as
        /// events and then loads each axis's own dictionary.
        /// </summary>
        public bool LoadParameterDictionary()
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                // A new dictionary is created only if the old one was deleted, or there was none.
                // If deletion fails, the old one stays and the result is false.
                if (ReleaseParameterDictionary())
                {
                    _parameterDictionary = _parameterViewConnectionManager.CreateParameterDictionary();
                    result = SetDefaultParameterFilter();
                }
            }
            // The status replay runs even when the dictionary load failed, so subscribers get the
            // current communication and EtherCAT state after every call.
            if (_statusManager != null)
            {
                var commStatus = _statusManager.CommunicationStatus;
                var ethStatus = _statusManager.EthercatStatus;
                UpdateCommunicationStatus(commStatus);
                UpdateEthercatStatus(ethStatus);
            }
            // Axes are loaded only after the controller dictionary and filter succeeded. Every
            // axis is tried even after one fails, and any failure makes the overall result false.
            if ((result) && (_axisProxyList != null))
            {
                foreach (var axisProxy in _axisProxyList)
                {
                    if (!axisProxy.LoadParameterDictionary())
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Raises a change event whose old and new values are both the current status, so handlers
        /// get a refresh rather than a real transition.
        /// </summary>
        private void UpdateCommunicationStatus(CommunicationStatus commStatus)
        {
            OnRaiseCommunicationStatusEvent(new CommunicationStatusChangedEventArgs(commStatus, commStatus));
        }
        /// <summary>
        /// Reports the current EtherCAT state as a change from Init, whatever the state was before.
        /// </summary>
        private void UpdateEthercatStatus(EthercatStatus ethStatus)
        {
            OnRaiseEthercatStatusEvent(new EthercatStatusChangedEventArgs(EthercatStatus.Init, ethStatus));
        }
        /// <summary>
        /// Returns true when there was nothing to delete. It returns false when there is no
        /// connection manager, or when the manager refuses to delete the dictionary, which is then
        /// kept.
        /// </summary>
        private bool ReleaseParameterDictionary()
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                if (_parameterDictionary != null)
                {
                    if (_parameterViewConnectionManager.DeleteParameterDictionary(_parameterDictionary))
                    {
                        _parameterDictionary = null;
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Every connect and disconnect goes through the shared mutex, so only one thread at a time
        /// talks to the connection manager. The out argument is null unless the manager sets it.
        /// </summary>
        public bool ConnectStructVariable(ViewConnectedParameterProxy connectedParameter, ParameterStructVariableProxy structVariable, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var result = false;
            connectedStructVariable = null;
            if (_parameterViewConnectionMutex == null)
            {
                _parameterViewConnectionMutex = new Mutex();
            }
            // The mutex is released on the normal path only; the manager call is not wrapped in
            // try/finally.
            _parameterViewConnectionMutex.WaitOne();
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.ConnectStructVariable(connectedParameter, structVariable,
                    out connectedStructVariable);
            }
            _parameterViewConnectionMutex.ReleaseMutex();
            return result;
        }
        /// <summary>
        /// Overload that identifies the struct variable by its unique id string instead of by
        /// proxy.
        /// </summary>
        public bool ConnectStructVariable(ViewConnectedParameterProxy connectedParameter, string variableUniqueId, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var result = false;
            connectedStructVariable = null;
            if (_parameterViewConnectionMutex == null)
            {
                _parameterViewConnectionMutex = new Mutex();
            }
            _parameterViewConnectionMutex.WaitOne();
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.ConnectStructVariable(connectedParameter, variableUniqueId, out connectedStructVariable);
            }
            _parameterViewConnectionMutex.ReleaseMutex();
            return result;
        }
        /// <summary>
        /// Before any Connect call has created the mutex, this returns false without calling the
        /// manager.
        /// </summary>
        public bool DisconnectStructVariable(ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var result = false;
            if (_parameterViewConnectionMutex != null)
            {
                _parameterViewConnectionMutex.WaitOne();
                if (_parameterViewConnectionManager != null)
                {
                    result = _parameterViewConnectionManager.DisconnectStructVariable(connectedStructVariable);
                }
                _parameterViewConnectionMutex.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// Connects to a parameter by its index and sub-index pair under the shared mutex;
        /// connectedParameter is null if there is no connection manager.
        /// </summary>
        public bool ConnectParameter(UInt16 index, byte subIndex, out ViewConnectedParameterProxy connectedParameter)
        {
            var result = false;
            connectedParameter = null;
            if (_parameterViewConnectionMutex == null)
            {
                _parameterViewConnectionMutex = new Mutex();
            }
            _parameterViewConnectionMutex.WaitOne();
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.ConnectParameter(index, subIndex, out connectedParameter);
            }
            _parameterViewConnectionMutex.ReleaseMutex();
            return result;
        }
        /// <summary>
        /// Like DisconnectStructVariable, this returns false if no Connect call has created the
        /// mutex yet.
        /// </summary>
        public bool DisconnectParameter(ViewConnectedParameterProxy connectedParameter)
        {
            var result = false;
            if (_parameterViewConnectionMutex != null)
            {
                _parameterViewConnectionMutex.WaitOne();
                if (_parameterViewConnectionManager != null)
                {
                    result = _parameterViewConnectionManager.DisconnectParameter(connectedParameter);
                }
                _parameterViewConnectionMutex.ReleaseMutex();
            }
            return result;
        }
        /// <summary>
        /// Unlike the connect methods, this read does not take the mutex; it defaults to online
        /// access.
        /// </summary>
        public bool ReadParameter(ParameterEntryProxy parameter, ReadAccessMode accessMode = ReadAccessMode.Online)
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.ReadParameter(parameter, accessMode);
            }
            return result;
        }
        /// <summary>
        /// Does no work and always reports success.
        /// </summary>
        public bool InitParameterConnections()
        {
            return true;
        }
        /// <summary>
        /// Disconnects the controller's parameters, then every axis's. The result is true only if
        /// the manager exists, its disconnect succeeds and every axis succeeds; all axes are still
        /// attempted when an earlier step fails.
        /// </summary>
        public bool ReleaseParameterConnections()
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                if (_parameterViewConnectionManager.DisconnectAllParameters())
                {
                    result = true;
                }
            }
            if (_axisProxyList != null)
            {
                foreach (var axisProxy in _axisProxyList)
                {
                    if (!axisProxy.ReleaseParameterConnections())
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Forwards both flags to the callback; this class does not interpret them.
        /// </summary>
        public bool SaveAllParameters(bool showMsg, bool checkState)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SaveAllParameters(showMsg, checkState);
            }
            return result;
        }

        public bool RestoreDefaultParameters(bool showMsg)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.RestoreDefaultParameters(showMsg);
            }
            return result;
        }

        /// <summary>
        /// Returns null when no dictionary is loaded or the dictionary finds no match.
        /// </summary>
        public ParameterEntryBaseProxy SearchParameter(String uniqueId)
        {
            ParameterEntryBaseProxy parameterEntryBaseProxy = null;
            if (_parameterDictionary != null)
            {
                parameterEntryBaseProxy = _parameterDictionary.SearchParameter(uniqueId);
            }
            return parameterEntryBaseProxy;
        }

        /// <summary>
        /// Applies the filter stored by InitParameterFilter; if none was stored, null is passed on
        /// to the dictionary.
        /// </summary>
        public bool SetDefaultParameterFilter()
        {
            return SetParameterFilter(_parameterFilter);
        }

        /// <summary>
        /// Passes false as the dictionary's second argument; this overload takes no handle, unlike
        /// the handle-based SetParameterFilter below.
        /// </summary>
        public bool SetParameterFilter(ParameterFilterProxy parameterFilter)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                result = _parameterDictionary.SetParameterFilter(parameterFilter, false);
            }
            return result;
        }

        #endregion

        #region Public Methods for Filters

        /// <summary>
        /// Named filter selection goes through the filter manager, while the handle-based methods
        /// further down act on the loaded dictionary.
        /// </summary>
        public bool GetSelectedParameterFilter(ref String selectedFilterName)
        {
            var result = false;
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.GetSelectedParameterFilter(ref selectedFilterName);
            }
            return result;
        }

        public bool SetSelectedParameterFilter(String filterName)
        {
            var result = false;
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.SetSelectedParameterFilter(filterName);
            }
            return result;
        }

        /// <summary>
        /// filterName is passed by ref, so the manager may change the name the caller supplied.
        /// </summary>
        public bool DefineParameterFilter(ref String filterName)
        {
            var result = false;
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.DefineParameterFilter(ref filterName);
            }
            return result;
        }

        /// <summary>
        /// parameterFilterProxy is always assigned: null when there is no filter manager, otherwise
        /// whatever the manager leaves in it.
        /// </summary>
        public bool GetParameterFilter(String filterName, out ParameterFilterProxy parameterFilterProxy)
        {
            var result = false;
            parameterFilterProxy = null;
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.GetParameterFilter(filterName, ref parameterFilterProxy);
            }
            return result;
        }

        /// <summary>
        /// Fetches all filter names, then builds one filter proxy per name. The out list is never
        /// null; it is empty when there is no filter manager.
        /// </summary>
        public bool GetParameterFilters(out List<ParameterFilterProxy> parameterFilterProxies)
        {
            var result = false;
            List<String> parameterFilterNames = new List<String>();
            parameterFilterProxies = new List<ParameterFilterProxy>();
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.GetParameterFilterNames(parameterFilterNames);
                if (result)
                {
                    foreach (String parameterFilterName in parameterFilterNames)
                    {
                        var parameterFilterProxy = new ParameterFilterProxy();
                        // Stops at the first name whose filter cannot be fetched and returns
                        // false, with the filters fetched so far left in the list.
                        if (_parameterFilterManager.GetParameterFilter(parameterFilterName, ref parameterFilterProxy))
                        {
                            parameterFilterProxies.Add(parameterFilterProxy);
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Handle-based filters live in the loaded dictionary, so these four methods fail while no
        /// dictionary exists; the handle comes back through the ref argument.
        /// </summary>
        public bool AddParameterFilter(ParameterFilterProxy parameterFilter, ref int parameterFilterHandle)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                result = _parameterDictionary.AddParameterFilter(parameterFilter, ref parameterFilterHandle);
            }
            return result;
        }

        public bool SetParameterFilter(int parameterFilterHandle, ParameterFilterProxy parameterFilter)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                result = _parameterDictionary.SetParameterFilter(parameterFilterHandle, parameterFilter);
            }
            return result;
        }

        public bool GetParameterFilter(int parameterFilterHandle, ref ParameterFilterProxy parameterFilter)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                result = _parameterDictionary.GetParameterFilter(parameterFilterHandle, ref parameterFilter);
            }
            return result;
        }

        /// <summary>
        /// Returns true only when a dictionary exists and resets the filter with that handle.
        /// </summary>
        public bool ResetParameterFilter(int parameterFilterHandle)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                if (_parameterDictionary.ResetParameterFilter(parameterFilterHandle))
                {
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region Public Methods for Helps
        /// <summary>
        /// Both help methods return false when no help sink provider has been set.
        /// </summary>
        public bool ShowHelp(uint helpId)
        {
            var result = false;
            if (_helpSinkProvider != null)
            {
                result = _helpSinkProvider.ShowHelp(helpId);
            }
            return result;
        }
        public bool RefreshDynamicHelp(uint helpId)
        {
            var result = false;
            if (_helpSinkProvider != null)
            {
                result = _helpSinkProvider.RefreshDynamicHelp(helpId);
            }
            return result;
        }
        #endregion

        #region Event raising methods
        /// <summary>
        /// These four raisers are public and virtual and are the only places the label, version and
        /// update events are raised; outside callers invoke them.
        /// </summary>
        public virtual void OnLabelChanged(String label)
        {
            // The handler is copied to a local first so a concurrent unsubscribe cannot null it
            // between the check and the call.
            var handler = LabelChanged;
            if (handler != null)
            {
                handler(this, new LabelChangedEventArgs(label));
            }
        }
        public virtual void OnVersionChanged(ushort hwVersion, ushort swVersion, ushort appNumber, ushort appVersion)
        {
            var handler = VersionChanged;
            if (handler != null)
            {
                handler(this, new VersionChangedEventArgs(hwVersion, swVersion, appNumber, appVersion));
            }
        }
        public virtual void OnUpdateParameterDictionary()
        {
            var handler = UpdateParameterDictionary;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        public virtual void OnUpdateParameterFilters()
        {
            var handler = UpdateParameterFilters;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// These private handlers are the targets subscribed in the Init methods. Each passes the
        /// arguments on to the matching raiser, which uses this controller as the sender.
        /// </summary>
        private void HandlePrivateParameterEvent(object sender, PrivateParameterChangedEventArgs e)
        {
            OnPrivateParameterEvent(e);
        }
        private void HandleCommunicationStatusEvent(object sender, CommunicationStatusChangedEventArgs e)
        {
            OnRaiseCommunicationStatusEvent(e);
        }
        private void HandleEthercatStatusEvent(object sender, EthercatStatusChangedEventArgs e)
        {
            OnRaiseEthercatStatusEvent(e);
        }
        private void HandleMessageHistoryEvent(object sender, EventArgs e)
        {
            OnRaiseMessageHistoryEvent(e);
        }
        private void HandleUserAccessLevelChanged(object sender, UserAccessLevelChangedEventArgs e)
        {
            OnRaiseUserAccessLevelEvent(e);
        }
        /// <summary>
        /// Protected virtual raisers let a subclass intercept the forwarded manager events before
        /// they reach subscribers.
        /// </summary>
        protected virtual void OnRaiseUserAccessLevelEvent(UserAccessLevelChangedEventArgs e)
        {
            var handler = UserAccessLevelChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnRaiseCommunicationStatusEvent(CommunicationStatusChangedEventArgs e)
        {
            var handler = CommunicationStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnRaiseEthercatStatusEvent(EthercatStatusChangedEventArgs e)
        {
            var handler = EthercatStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnRaiseMessageHistoryEvent(EventArgs e)
        {
            var handler = MessageHistoryChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Subscribed to each axis during topology load; it keeps the axis as the sender, unlike
        /// OnRaiseCommunicationStatusEvent, which uses this controller.
        /// </summary>
        private void OnRaiseCommunicationStateEvent(object sender, CommunicationStatusChangedEventArgs e)
        {
            var handler = CommunicationStateChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
        /// <summary>
        /// Turns a generic private parameter change into a specific event by unique id; ids other
        /// than the three constants are ignored.
        /// </summary>
        private void OnPrivateParameterEvent(PrivateParameterChangedEventArgs e)
        {
            switch (e.UniqueId)
            {
                case PrivateParameterStationId:
                {
                    var handler = StationIdChanged;
                    if (handler != null)
                    {
                        // The original private parameter event args are passed on, so handlers of
                        // this plain EventHandler event can cast them back to read the data.
                        handler(this, e);
                    }
                    break;
                }
                case PrivateParameterUserlevelLabel:
                    {
                        var handler = UserLevelChanged;
                        if (handler != null)
                        {
                            // Wraps the changed data as the new user level label and then passes
                            // the same label to each loaded axis's OnUserLevelChanged.
                            handler(this, new GenericEventArgs<String>(e.Data));
                            if (_axisProxyList != null)
                            {
                                foreach (var axisProxy in _axisProxyList)
                                {
                                    axisProxy.OnUserLevelChanged(e.Data);
                                }
                            }
                        }
                        break;
                    }
                case PrivateParameterPositionAddr:
                {
                    var handler = PositionAddrChanged;
                    if (handler != null)
                    {
                        handler(this, e);
                    }
                    break;
                }
            }
        }
        #endregion

        #region Options methods
        /// <summary>
        /// The options methods all delegate to the options provider by group and name and return
        /// false when no provider has been set; the getters leave the ref value unchanged in that
        /// case.
        /// </summary>
        public bool GetOptionValue(String group, String name, ref bool value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.GetOptionValue(group, name, ref value);
            }
            return result;
        }
        public bool GetOptionValue(String group, String name, ref long value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.GetOptionValue(group, name, ref value);
            }
            return result;
        }
        public bool GetOptionValue(String group, String name, ref String value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.GetOptionValue(group, name, ref value);
            }
            return result;
        }
        public bool GetOptionValueMin(String group, String name, ref long valueMin)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.GetOptionValueMin(group, name, ref valueMin);
            }
            return result;
        }
        public bool GetOptionValueMax(String group, String name, ref long valueMax)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.GetOptionValueMax(group, name, ref valueMax);
            }
            return result;
        }
        /// <summary>
        /// enumEntries is passed by ref, so the provider may replace the caller's list with another
        /// instance.
        /// </summary>
        public bool GetOptionEnumEntries(String group, String name, ref List<String> enumEntries)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.GetOptionEnumEntries(group, name, ref enumEntries))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// The three parent values are filled by the provider only; with no provider they keep
        /// their incoming values.
        /// </summary>
        public bool GetParentOptionInfo(String group, String name, ref String parentGroup, ref String parentName, ref String parentType)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.GetParentOptionInfo(group, name, ref parentGroup, ref parentName, ref parentType))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Each SetOptionValue overload forwards a different value type, so the provider receives
        /// the type it stores for that option.
        /// </summary>
        public bool SetOptionValue(String group, String name, bool value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.SetOptionValue(group, name, value))
                {
                    result = true;
                }
            }
            return result;
        }
        public bool SetOptionValue(String group, String name, long value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.SetOptionValue(group, name, value))
                {
                    result = true;
                }
            }
            return result;
        }
        public bool SetOptionValue(String group, String name, String value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.SetOptionValue(group, name, value))
                {
                    result = true;
                }
            }
            return result;
        }
        public bool SetOptionValueMin(String group, String name, long valueMin)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.SetOptionValueMin(group, name, valueMin))
                {
                    result = true;
                }
            }
            return result;
        }
        public bool SetOptionValueMax(String group, String name, long valueMax)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.SetOptionValueMax(group, name, valueMax))
                {
                    result = true;
                }
            }
            return result;
        }
        public bool SetOptionEnumEntries(String group, String name, List<String> enumEntries)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                if (_optionsProvider.SetOptionEnumEntries(group, name, enumEntries))
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// ResetDevice, WaitForReboot and the device actions below go straight to the callback and
        /// return false when no callback is set; the timeout value is passed on uninterpreted.
        /// </summary>
        public bool ResetDevice(bool oWaitForReboot, uint ulTimeout)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.ResetDevice(oWaitForReboot, ulTimeout);
            }
            return result;
        }
        public bool WaitForReboot(uint ulTimeout)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.WaitForReboot(ulTimeout);
            }
            return result;
        }
        public bool ClearDevice()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.ClearDevice();
            }
            return result;
        }
        public bool Store()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.Store();
            }
            return result;
        }
        public bool Restore()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.Restore();
            }
            return result;
        }
        public bool Upload()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.Upload();
            }
            return result;
        }
        public bool Download()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.Download();
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Both flags go to the callback; the second controls whether the suspend is forwarded
        /// toward the root.
        /// </summary>
        public bool SuspendCommunication(bool closeCommunication, bool forwardSuspendRefreshToRoot)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SuspendCommunication(closeCommunication, forwardSuspendRefreshToRoot);
            }
            return result;
        }

        public bool ResumeCommunication(bool startRefreshing, bool forwardResumeRefreshToRoot)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.ResumeCommunication(startRefreshing, forwardResumeRefreshToRoot);
            }
            return result;
        }

        /// <summary>
        /// GotoSaveState and RestoreState each have an overload with a forwardToRoot flag; the
        /// shorter overloads leave any forwarding choice to the callback.
        /// </summary>
        public bool GotoSaveState(bool backupState)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GotoSaveState(backupState);
            }
            return result;
        }

        public bool GotoSaveState(bool backupState, bool forwardToRoot)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GotoSaveState(backupState, forwardToRoot);
            }
            return result;
        }

        public bool RestoreState()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.RestoreState();
            }
            return result;
        }

        public bool RestoreState(bool forwardToRoot)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.RestoreState(forwardToRoot);
            }
            return result;
        }



        /// <summary>
        /// Installs the given filter in dictionary handle 0, resetting whatever filter that handle
        /// held first. The result reflects only the final set, so a failed reset does not make it
        /// false.
        /// </summary>
        public bool SetUserLevelFilter(ParameterFilterProxy userLevelFilter)
        {
            ParameterFilterProxy tempParameterFilter = null;
            bool result = false;

            // With no dictionary loaded, both the get and the set fail, so the method returns
            // false.
            if (this.GetParameterFilter(0, ref tempParameterFilter))
            {
                // If the retrieving the default user level filter was sucessfull,
                // reset the filter.
                if (tempParameterFilter != null)
                {
                    this.ResetParameterFilter(0);
                }
            }

            // Set the newly defined filter.
            if (this.SetParameterFilter(0, userLevelFilter))
            {
                result = true;
            }

            return result;
        }
    }
}
