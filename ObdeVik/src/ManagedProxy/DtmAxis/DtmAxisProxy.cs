/*
 * Forms the managed face of one drive axis. A native callback set through InitCallbackInterface
 * handles device state, moves, homing, parameter storage and device objects. Separately injected
 * managers handle status, user levels, options, filters, recording, tuning, sequences and
 * diagnostics. Parameter access runs through the connection manager and a dictionary that
 * LoadParameterDictionary creates and filters with the filter stored by InitParameterFilter.
 * Status and option events of the injected managers are subscribed in their Init methods and
 * raised again with this proxy as sender, while connect and disconnect calls are serialised by one
 * mutex.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CommonNetLib.Common;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DiagnosticsManager;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.DtmAxis.Interfaces;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.OptionsManager;
using ObdeVik.ManagedProxy.ParameterFilterManager;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.RegulationTuningManager;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.UserLevelManager;

namespace ObdeVik.ManagedProxy.DtmAxis
{
    /// <summary>
    /// Managed side of one axis of a controller. Device state, moves, homing and parameter storage
    /// go through the callback set by InitCallbackInterface; each manager of the axis is handed in
    /// by its own Init method, as for DtmControllerProxy. Every member checks its collaborator for
    /// null and returns false, null, an empty value or a default status when it is absent, so calls
    /// made before initialisation do nothing instead of throwing.
    /// </summary>
    public class DtmAxisProxy : IInteropCallbackInit
    {
        #region Private Fields

        /// <summary>
        /// Null until InitCallbackInterface; every device, move, storage and device-object method
        /// returns false or null while it is null.
        /// </summary>
        private IDtmAxisProxyCallback _proxyCallback;
        /// <summary>
        /// Only stored and handed back by the DtmController property; no method here calls through
        /// it.
        /// </summary>
        private DtmControllerProxy _dtmController;
        /// <summary>
        /// Both drive objects are built on first access and then kept, so later changes of the axis
        /// id do not reach them.
        /// </summary>
        private DcsCanOpenDrive _dcsCanOpenDrive;
        private DcsElvetraDrive _dcsElvetraDrive;
        /// <summary>
        /// Source of CommunicationStatus, Cia402Status and the history, and of the three status
        /// events forwarded further down.
        /// </summary>
        private AxisStatusManagerProxy _statusManager;
        private AxisUserLevelManagerProxy _userLevelManager;
        private OptionsProviderProxy _optionsProvider;
        private ParameterViewConnectionManagerProxy _parameterViewConnectionManager;
        /// <summary>
        /// The dictionary this axis works on: created by LoadParameterDictionary and deleted by the
        /// private ReleaseParameterDictionary. SearchParameter, the handle-based filter methods and
        /// both ParameterEntry properties all read it.
        /// </summary>
        private ParameterDictionaryProxy _parameterDictionary;
        /// <summary>
        /// These three are stored by their Init methods; only _parameterFilter is applied here, the
        /// startup and tuning filters are just handed out by their properties.
        /// </summary>
        private ParameterFilterProxy _parameterFilter;
        private ParameterFilterProxy _startupFilter;
        private ParameterFilterProxy _tuningFilter;
        /// <summary>
        /// Holds filter names and the selected filter, apart from the dictionary, so named filters
        /// can be listed before any dictionary is loaded.
        /// </summary>
        private ParameterFilterManagerProxy _parameterFilterManager;
        private DataRecorderManagerProxy _dataRecorderManager;
        private RegulationTuningManagerProxy _regulationTuningManager;
        private TargetSequenceManagerProxy _targetSequenceManager;
        private DiagnosticsManagerProxy _diagnosticsManager;
        /// <summary>
        /// Cache for the InputsOutputs property; no method here releases or clears it.
        /// </summary>
        private InputsOutputsProxy _inputsOutputs;
        /// <summary>
        /// Created lazily by the first Connect call, and only connect and disconnect calls use it,
        /// as in DtmControllerProxy.
        /// </summary>
        private Mutex _parameterViewConnectionMutex;
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns an empty string when no callback is set or the host reports failure.
        /// </summary>
        public string Label
        {
            get
            {
                // The callback writes into a separate local so a failed call leaves the empty
                // string, not a partly written value.
                var label = "";
                if (_proxyCallback != null)
                {
                    string axisLabel = "";
                    if (_proxyCallback.GetLabel(ref axisLabel))
                    {
                        label = axisLabel;
                    }
                }
                return label;
            }
        }

        /// <summary>
        /// 0 without a callback.
        /// </summary>
        public ushort AxisId
        {
            get
            {
                ushort axisId = 0;
                if (_proxyCallback != null)
                {
                    axisId = _proxyCallback.GetAxisId();
                }
                return axisId;
            }
        }

        /// <summary>
        /// Set by DtmControllerProxy.LoadControllerTopology.
        /// </summary>
        public DtmControllerProxy DtmController
        {
            get { return _dtmController; }
            set { _dtmController = value; }
        }

        /// <summary>
        /// The CiA-402 objects of this axis, created on first access for the axis id read then.
        /// </summary>
        public DcsCanOpenDrive DcsCanOpenDrive
        {
            // An instance created before the callback is set keeps axis id 0, because AxisId reads
            // 0 then and the cached object is never rebuilt.
            get { return _dcsCanOpenDrive ?? (_dcsCanOpenDrive = new DcsCanOpenDrive(AxisId)); }
        }
        public DcsElvetraDrive DcsElvetraDrive
        {
            // Same caching rule as DcsCanOpenDrive, with a separate instance.
            get { return _dcsElvetraDrive ?? (_dcsElvetraDrive = new DcsElvetraDrive(AxisId)); }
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
        public Cia402Status Cia402Status
        {
            get
            {
                // default(Cia402Status) is the zero value of the type and is what callers get
                // before a status manager is set.
                Cia402Status status = default(Cia402Status);
                if (_statusManager != null)
                {
                    status = _statusManager.Cia402Status;
                }
                return status;
            }
        }

        /// <summary>
        /// The axis's status history; an empty list before a status manager is set.
        /// </summary>
        public List<ObdeVik.ManagedProxy.StatusManager.Definitions.HistoryMessage> HistoryMessageItems
        {
            get
            {
                // The empty list is made up front and replaced only when a manager exists, so
                // without a manager the caller gets an empty list rather than null.
                var historyMessageItems = new List<ObdeVik.ManagedProxy.StatusManager.Definitions.HistoryMessage>();
                if (_statusManager != null)
                {
                    historyMessageItems = _statusManager.HistoryMessageItems;
                }
                return historyMessageItems;
            }
        }

        public ParameterViewConnectionManagerProxy ConnectionManager
        {
            // Null until InitParameterViewConnectionManager. This and the following getters hand
            // out whatever the matching Init method stored, null included.
            get { return _parameterViewConnectionManager; }
        }
        public ParameterFilterProxy ParameterFilter
        {
            get { return _parameterFilter; }
        }
        public ParameterFilterProxy StartupFilter
        {
            get { return _startupFilter; }
        }
        public ParameterFilterProxy TuningFilter
        {
            get { return _tuningFilter; }
        }
        public DataRecorderManagerProxy DataRecorderManager
        {
            get { return _dataRecorderManager; }
        }
        public RegulationTuningManagerProxy RegulationTuningManager
        {
            get { return _regulationTuningManager; }
        }
        public TargetSequenceManagerProxy TargetSequenceManager
        {
            get { return _targetSequenceManager; }
        }
        public DiagnosticsManagerProxy DiagnosticsManager
        {
            get { return _diagnosticsManager; }
        }

        /// <summary>
        /// The axis's own inputs and outputs, made through the callback on first access and kept.
        /// Null while the callback makes none.
        /// </summary>
        public InputsOutputsProxy InputsOutputs
        {
            // The ?? makes the callback try again on every read while it returns null; once an
            // object is returned, it is cached.
            get { return _inputsOutputs ?? (_inputsOutputs = CreateInputsOutputs()); }
        }

        /// <summary>
        /// Null, not an empty sequence, while no dictionary is loaded.
        /// </summary>
        public IEnumerable<ParameterEntryBaseProxy> ParameterEntryBaseItems
        {
            get
            {
                if (_parameterDictionary != null)
                {
                    // Both entry properties return the loaded dictionary's sequences; a caller
                    // that keeps one still holds the old dictionary's entries after
                    // LoadParameterDictionary replaces it.
                    return _parameterDictionary.ParameterEntryBaseItems;
                }
                return null;
            }
        }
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

        #endregion

        #region IInteropCallbackInit

        /// <summary>
        /// The cast result, not the argument, is stored. A callback that does not implement
        /// IDtmAxisProxyCallback still returns true but leaves _proxyCallback null.
        /// </summary>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;
            var refCallback = callback as IDtmAxisProxyCallback;

            if (callback != null)
            {
                _proxyCallback = refCallback;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Drops only the callback; injected managers, cached drive objects and the loaded
        /// dictionary stay in place.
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

        #region Events

        /// <summary>
        /// LabelChanged and UserLevelChanged are raised through the public On* methods that other
        /// code calls; the other four only forward events of the status manager and options
        /// provider.
        /// </summary>
        public event EventHandler<LabelChangedEventArgs> LabelChanged;
        public event EventHandler<CommunicationStatusChangedEventArgs> CommunicationStateChanged;
        public event EventHandler<Cia402StatusChangedEventArgs> Cia402StateChanged;
        public event EventHandler MessageHistoryChanged;
        public event EventHandler<GenericEventArgs<String>> UserLevelChanged;
        public event EventHandler OptionChanged;

        #endregion

        #region Init Methods

        /// <summary>
        /// This and the following plain Init methods store the argument as given, null included,
        /// and always return true; storing null turns the dependent methods back into no-ops.
        /// </summary>
        public bool InitParameterViewConnectionManager(ParameterViewConnectionManagerProxy parameterViewConnectionManager)
        {
            _parameterViewConnectionManager = parameterViewConnectionManager;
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

        public bool InitStartupFilter(ParameterFilterProxy startupFilter)
        {
            _startupFilter = startupFilter;
            return true;
        }

        public bool InitTuningFilter(ParameterFilterProxy tuningFilter)
        {
            _tuningFilter = tuningFilter;
            return true;
        }

        public bool InitDataRecorderManager(DataRecorderManagerProxy dataRecorderManager)
        {
            _dataRecorderManager = dataRecorderManager;
            return true;
        }

        public bool InitRegulationTuningManager(RegulationTuningManagerProxy regulationTuningManager)
        {
            _regulationTuningManager = regulationTuningManager;
            return true;
        }

        public bool InitTargetSequenceManager(TargetSequenceManagerProxy targetSequenceManager)
        {
            _targetSequenceManager = targetSequenceManager;
            return true;
        }

        public bool InitDiagnosticsManager(DiagnosticsManagerProxy diagnosticsManager)
        {
            _diagnosticsManager = diagnosticsManager;
            return true;
        }

        /// <summary>
        /// Returns false and keeps the previous provider when given null. Its Update event is
        /// raised again as OptionChanged.
        /// </summary>
        public bool InitOptionsProvider(OptionsProviderProxy optionsProvider)
        {
            var result = false;
            if (optionsProvider != null)
            {
                _optionsProvider = optionsProvider;
                // Handlers are only added here, never removed: a provider passed twice forwards
                // each Update twice, and a replaced provider keeps forwarding, so call this once
                // per provider.
                _optionsProvider.Update += HandleOptionUpdateEvent;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns false and keeps the previous manager when given null. Its events are raised
        /// again by this proxy.
        /// </summary>
        public bool InitStatusManager(AxisStatusManagerProxy statusManager)
        {
            var result = false;
            if (statusManager != null)
            {
                _statusManager = statusManager;
                // As with the options provider, subscriptions are only added; each call attaches
                // all three handlers to the given manager again.
                _statusManager.CommunicationStatusChanged += HandleCommunicationStatusEvent;
                _statusManager.Cia402StatusChanged += HandleCia402StatusEvent;
                _statusManager.MessageHistoryChanged += HandleMessageHistoryEvent;
                result = true;
            }
            return result;
        }

        public bool InitUserLevelManager(AxisUserLevelManagerProxy userLevelManager)
        {
            var result = false;
            if (userLevelManager != null)
            {
                // Used only by CreateParameterFilter; no user-level events are taken from it.
                _userLevelManager = userLevelManager;
                result = true;
            }
            return result;
        }

        #endregion

        #region Public Methods for Parameters

        public bool SaveAllParameters(bool showMsg, bool checkState)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                // Both flags go to the callback unchanged, and its result is returned as is.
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
        /// Delegates to the user level manager. Returns null when it is not set.
        /// </summary>
        public ParameterFilterProxy CreateParameterFilter(int functionId, string functionData)
        {
            ParameterFilterProxy parameterFilter = null;
            if (_userLevelManager != null)
            {
                // functionId and functionData are passed unchanged. The new filter is not applied
                // here; hand it to SetParameterFilter or SetUserLevelFilter.
                parameterFilter = _userLevelManager.CreateParameterFilter(functionId, functionData);
            }
            return parameterFilter;
        }

        /// <summary>
        /// Deletes any old dictionary, creates a new one through the connection manager and
        /// applies the default filter.
        /// </summary>
        public bool LoadParameterDictionary()
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                // Release comes first: if the old dictionary cannot be deleted, no new one is
                // created and false is returned, so the old one stays loaded.
                if (ReleaseParameterDictionary())
                {
                    // The return value is that of SetDefaultParameterFilter, which is false when
                    // creation gave null, because no dictionary is then set.
                    _parameterDictionary = _parameterViewConnectionManager.CreateParameterDictionary();
                    result = SetDefaultParameterFilter();
                }
            }
            return result;
        }

        /// <summary>
        /// Succeeds trivially when no dictionary exists. If deletion fails, the reference is kept
        /// so a later call can retry.
        /// </summary>
        private bool ReleaseParameterDictionary()
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                if (_parameterDictionary != null)
                {
                    // Trace: with a dictionary loaded and a manager that refuses deletion, the
                    // field keeps the dictionary and false goes back to LoadParameterDictionary,
                    // which then stops.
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
        /// A further dictionary of this axis (for example a snapshot a dashboard works on); give
        /// it back with ReleaseParameterDictionary. Null without a connection manager.
        /// </summary>
        public ParameterDictionaryProxy CreateParameterDictionary()
        {
            ParameterDictionaryProxy parameterDictionary = null;
            if (_parameterViewConnectionManager != null)
            {
                // Not stored in _parameterDictionary, so it neither replaces the loaded dictionary
                // nor is touched by LoadParameterDictionary; the caller owns it.
                parameterDictionary = _parameterViewConnectionManager.CreateParameterDictionary();
            }
            return parameterDictionary;
        }

        public bool ReleaseParameterDictionary(ParameterDictionaryProxy parameterDictionary)
        {
            var result = false;
            if (_parameterViewConnectionManager != null && parameterDictionary != null)
            {
                // Deletes only the given object and never clears _parameterDictionary, so pass
                // only dictionaries from CreateParameterDictionary here.
                result = _parameterViewConnectionManager.DeleteParameterDictionary(parameterDictionary);
            }
            return result;
        }

        /// <summary>
        /// A working copy of one parameter; give it back with DeleteParameter.
        /// </summary>
        public ParameterEntryProxy CreateParameter(ushort index, byte subIndex)
        {
            ParameterEntryProxy parameterEntry = null;
            if (_parameterViewConnectionManager != null)
            {
                parameterEntry = _parameterViewConnectionManager.CreateParameter(index, subIndex);
            }
            return parameterEntry;
        }

        public bool DeleteParameter(ParameterEntryProxy parameterEntry)
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                // Unlike the dictionary release, a null entry is not screened out and goes to the
                // connection manager as is.
                result = _parameterViewConnectionManager.DeleteParameter(parameterEntry);
            }
            return result;
        }

        public ParameterEntryBaseProxy SearchParameter(String uniqueId)
        {
            ParameterEntryBaseProxy parameterEntryBaseProxy = null;
            if (_parameterDictionary != null)
            {
                // Searches only the loaded dictionary, so it returns null until
                // LoadParameterDictionary has succeeded; the index and subindex overload below
                // follows the same rule.
                parameterEntryBaseProxy = _parameterDictionary.SearchParameter(uniqueId);
            }
            return parameterEntryBaseProxy;
        }

        public ParameterEntryProxy SearchParameter(ushort index, byte subIndex)
        {
            ParameterEntryProxy parameterEntryProxy = null;
            if (_parameterDictionary != null)
            {
                parameterEntryProxy = _parameterDictionary.SearchParameter(index, subIndex);
            }
            return parameterEntryProxy;
        }

        /// <summary>
        /// Reads and writes are not serialised by the connection mutex. Online access is the
        /// default.
        /// </summary>
        public bool ReadParameter(ParameterEntryProxy parameter, ReadAccessMode accessMode = ReadAccessMode.Online)
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                // The parameter and accessMode go to the manager unchanged; the list overloads
                // below do the same in one call for the whole list.
                result = _parameterViewConnectionManager.ReadParameter(parameter, accessMode);
            }
            return result;
        }

        public bool ReadParameters(List<ParameterEntryProxy> parameterList, ReadAccessMode accessMode = ReadAccessMode.Online)
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.ReadParameters(parameterList, accessMode);
            }
            return result;
        }

        public bool WriteParameter(ParameterEntryProxy parameter, WriteAccessMode accessMode = WriteAccessMode.Online)
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.WriteParameter(parameter, accessMode);
            }
            return result;
        }

        public bool WriteParameters(List<ParameterEntryProxy> parameterList, WriteAccessMode accessMode = WriteAccessMode.Online)
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.WriteParameters(parameterList, accessMode);
            }
            return result;
        }

        public bool ConnectParameter(UInt16 index, byte subIndex, out ViewConnectedParameterProxy connectedParameter)
        {
            var result = false;
            connectedParameter = null;
            // Struct-variable connects create it too, so whichever connect runs first makes the
            // one mutex all connects and disconnects share.
            if (_parameterViewConnectionMutex == null)
            {
                _parameterViewConnectionMutex = new Mutex();
            }
            // A Mutex is owned by the waiting thread, so ReleaseMutex must run on this same
            // thread, as the straight-line code here does; the owning thread can also wait again
            // without blocking.
            _parameterViewConnectionMutex.WaitOne();
            if (_parameterViewConnectionManager != null)
            {
                // connectedParameter stays null and false is returned when there is no manager.
                result = _parameterViewConnectionManager.ConnectParameter(index, subIndex, out connectedParameter);
            }
            _parameterViewConnectionMutex.ReleaseMutex();
            return result;
        }

        /// <summary>
        /// Returns false while the mutex has not been created by a connect call.
        /// </summary>
        public bool DisconnectParameter(ViewConnectedParameterProxy connectedParameter)
        {
            var result = false;
            // Trace: a disconnect before any connect finds no mutex and returns false even when a
            // manager is set.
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

        public bool ConnectStructVariable(ViewConnectedParameterProxy connectedParameter, ParameterStructVariableProxy structVariable, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var result = false;
            connectedStructVariable = null;
            if (_parameterViewConnectionMutex == null)
            {
                _parameterViewConnectionMutex = new Mutex();
            }
            // Uses the same mutex as ConnectParameter, so parameter and struct-variable connects
            // never run at the same time.
            _parameterViewConnectionMutex.WaitOne();
            if (_parameterViewConnectionManager != null)
            {
                result = _parameterViewConnectionManager.ConnectStructVariable(connectedParameter, structVariable, out connectedStructVariable);
            }
            _parameterViewConnectionMutex.ReleaseMutex();
            return result;
        }

        /// <summary>
        /// Selects the struct variable by unique id instead of by object; the locking and result
        /// are the same as in the overload above.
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

        public bool DisconnectStructVariable(ViewConnectedStructVariableProxy connectedStructVariable)
        {
            var result = false;
            // Like DisconnectParameter, this returns false until a connect call has created the
            // mutex.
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
        /// Disconnects every parameter of this axis; false without a connection manager.
        /// </summary>
        public bool ReleaseParameterConnections()
        {
            var result = false;
            if (_parameterViewConnectionManager != null)
            {
                // Runs without the connection mutex, so it does not wait for a connect or
                // disconnect in progress.
                result = _parameterViewConnectionManager.DisconnectAllParameters();
            }
            return result;
        }

        #endregion

        #region Public Methods for Filters

        /// <summary>
        /// Reapplies the filter stored by InitParameterFilter, which may be null.
        /// </summary>
        public bool SetDefaultParameterFilter()
        {
            // When InitParameterFilter was never called, null is what gets passed to the
            // dictionary.
            return SetParameterFilter(_parameterFilter);
        }

        public bool SetParameterFilter(ParameterFilterProxy parameterFilter)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                // Applies only to the loaded dictionary; dictionaries from
                // CreateParameterDictionary are not touched.
                result = _parameterDictionary.SetParameterFilter(parameterFilter, false);
            }
            return result;
        }

        /// <summary>
        /// Handle 0 is the user level filter slot in the loaded dictionary, as in
        /// DtmControllerProxy.SetUserLevelFilter.
        /// </summary>
        public bool SetUserLevelFilter(ParameterFilterProxy userLevelFilter)
        {
            ParameterFilterProxy tempParameterFilter = null;
            bool result = false;

            // Handle 0 is reset first only when a filter is present there; a failed read or an
            // empty slot skips the reset.
            if (this.GetParameterFilter(0, ref tempParameterFilter))
            {
                if (tempParameterFilter != null)
                {
                    this.ResetParameterFilter(0);
                }
            }

            // The result comes from this set alone, and a failed reset above is not reported;
            // without a dictionary every step fails and false is returned.
            if (this.SetParameterFilter(0, userLevelFilter))
            {
                result = true;
            }

            return result;
        }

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

        public bool DefineParameterFilter(ref String filterName)
        {
            var result = false;
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.DefineParameterFilter(ref filterName);
            }
            return result;
        }

        public bool GetParameterFilter(String filterName, out ParameterFilterProxy parameterFilterProxy)
        {
            var result = false;
            // The out value is set to null first, so callers see null whenever false comes back
            // because no manager is set.
            parameterFilterProxy = null;
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.GetParameterFilter(filterName, ref parameterFilterProxy);
            }
            return result;
        }

        /// <summary>
        /// Expands the list of names into filter objects. The first name that cannot be resolved
        /// stops the loop and returns false.
        /// </summary>
        public bool GetParameterFilters(out List<ParameterFilterProxy> parameterFilterProxies)
        {
            var result = false;
            List<String> parameterFilterNames = new List<String>();
            // Created before the manager check, so callers always get a list, which is empty when
            // the manager is missing or the name lookup fails.
            parameterFilterProxies = new List<ParameterFilterProxy>();
            if (_parameterFilterManager != null)
            {
                result = _parameterFilterManager.GetParameterFilterNames(parameterFilterNames);
                if (result)
                {
                    foreach (String parameterFilterName in parameterFilterNames)
                    {
                        // A fresh object per name is passed by ref; the manager may fill it or put
                        // another object in its place, and whichever it leaves is added.
                        var parameterFilterProxy = new ParameterFilterProxy();
                        if (_parameterFilterManager.GetParameterFilter(parameterFilterName, ref parameterFilterProxy))
                        {
                            parameterFilterProxies.Add(parameterFilterProxy);
                        }
                        else
                        {
                            // Filters resolved before the failing name stay in the list: names A,
                            // B and C with B unknown give a list holding only A, and false.
                            result = false;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        public bool AddParameterFilter(ParameterFilterProxy parameterFilter, ref int parameterFilterHandle)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                // The new handle comes back through the ref and is what the handle-based Set, Get
                // and Reset methods take.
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

        public bool ResetParameterFilter(int parameterFilterHandle)
        {
            var result = false;
            if (_parameterDictionary != null)
            {
                result = _parameterDictionary.ResetParameterFilter(parameterFilterHandle);
            }
            return result;
        }

        #endregion

        #region Public Methods for Device Objects

        /// <summary>
        /// Made by the native core; give it back with ReleaseInputsOutputs. Null without a callback.
        /// </summary>
        public InputsOutputsProxy CreateInputsOutputs()
        {
            InputsOutputsProxy inputsOutputs = null;
            if (_proxyCallback != null)
            {
                // Each call asks for a new object; unlike the InputsOutputs property, nothing is
                // cached here.
                inputsOutputs = _proxyCallback.CreateInputsOutputs();
            }
            return inputsOutputs;
        }
        public bool ReleaseInputsOutputs(InputsOutputsProxy inputsOutputs)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                // Passes any object through, the one cached by InputsOutputs included; after that
                // one is released, the property still returns the same reference.
                result = _proxyCallback.DeleteInputsOutputs(inputsOutputs);
            }
            return result;
        }
        /// <summary>
        /// Made by the native core; give it back with ReleaseConnectors. Null without a callback.
        /// </summary>
        public ConnectorsProxy CreateConnectors()
        {
            ConnectorsProxy connectors = null;
            if (_proxyCallback != null)
            {
                connectors = _proxyCallback.CreateConnectors();
            }
            return connectors;
        }
        public bool ReleaseConnectors(ConnectorsProxy connectors)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.DeleteConnectors(connectors);
            }
            return result;
        }
        /// <summary>
        /// Made by the native core; give it back with ReleaseUnits. Null without a callback.
        /// </summary>
        public ParameterUnitsProxy CreateUnits()
        {
            ParameterUnitsProxy units = null;
            if (_proxyCallback != null)
            {
                units = _proxyCallback.CreateUnits();
            }
            return units;
        }
        public bool ReleaseUnits(ParameterUnitsProxy units)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.DeleteUnits(units);
            }
            return result;
        }
        #endregion

        #region Public Methods for Device State and Moves

        /// <summary>
        /// This and the following device methods forward one call each; without a callback they
        /// return false and leave ref arguments unchanged.
        /// </summary>
        public bool ClearDevice()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.ClearDevice();
            }
            return result;
        }
        public bool GotoSafeState()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GotoSafeState();
            }
            return result;
        }
        public bool SetDeviceState(Cia402DeviceState eState)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SetDeviceState(eState);
            }
            return result;
        }
        public bool GetDeviceState(ref Cia402DeviceState eState)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                // eState keeps the caller's value when there is no callback or the call fails, so
                // check the return value before reading it.
                result = _proxyCallback.GetDeviceState(ref eState);
            }
            return result;
        }
        public bool SetOperationMode(Cia402OperationMode eOperationMode)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.SetOperationMode(eOperationMode);
            }
            return result;
        }
        public bool GetOperationMode(ref Cia402OperationMode eOperationMode)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetOperationMode(ref eOperationMode);
            }
            return result;
        }
        public bool GetMovementState(ref bool targetReached)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetMovementState(ref targetReached);
            }
            return result;
        }
        public bool SetHomingParameter(uint homingAcceleration, uint speedSwitch, uint speedIndex, int homeOffset, ushort currentThreshold, int homePosition)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                // All six homing values go to the callback in one call, so they are always set
                // together from here.
                result = _proxyCallback.SetHomingParameter(homingAcceleration, speedSwitch, speedIndex, homeOffset, currentThreshold, homePosition);
            }
            return result;
        }
        public bool GetHomingParameter(ref uint homingAcceleration, ref uint speedSwitch, ref uint speedIndex, ref int homeOffset, ref ushort currentThreshold, ref int homePosition)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.GetHomingParameter(ref homingAcceleration, ref speedSwitch, ref speedIndex, ref homeOffset, ref currentThreshold, ref homePosition);
            }
            return result;
        }
        public bool FindHome(Cia402HomingMethod p_bMethod)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.FindHome(p_bMethod);
            }
            return result;
        }
        public bool StopHoming()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.StopHoming();
            }
            return result;
        }
        public bool MoveToPosition(int targetPosition, bool absolute, bool immediately)
        {
            var result = false;
            if (_proxyCallback != null)
            {
                // targetPosition and both flags reach the callback unchanged.
                result = _proxyCallback.MoveToPosition(targetPosition, absolute, immediately);
            }
            return result;
        }
        public bool HaltVelocityMovement()
        {
            var result = false;
            if (_proxyCallback != null)
            {
                result = _proxyCallback.HaltVelocityMovement();
            }
            return result;
        }
        /// <summary>
        /// Store and Restore, like Upload and Download below, take no arguments and report only
        /// success or failure.
        /// </summary>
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

        #region Options methods
        /// <summary>
        /// The three getter overloads are chosen by the ref type; a missing provider returns false
        /// and leaves value untouched.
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
        /// <summary>
        /// If the provider raises Update in response to a set, that event comes back from this
        /// proxy as OptionChanged.
        /// </summary>
        public bool SetOptionValue(String group, String name, bool value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.SetOptionValue(group, name, value);
            }
            return result;
        }
        public bool SetOptionValue(String group, String name, long value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.SetOptionValue(group, name, value);
            }
            return result;
        }
        public bool SetOptionValue(String group, String name, String value)
        {
            var result = false;
            if (_optionsProvider != null)
            {
                result = _optionsProvider.SetOptionValue(group, name, value);
            }
            return result;
        }
        #endregion

        #region Event raising methods

        /// <summary>
        /// Called by the native core when the axis label changed.
        /// </summary>
        public virtual void OnLabelChanged(String label)
        {
            // The handler is copied to a local, so an unsubscribe between the null check and the
            // call cannot turn it into a null call.
            var handler = LabelChanged;
            if (handler != null)
            {
                handler(this, new LabelChangedEventArgs(label));
            }
        }

        /// <summary>
        /// Called by DtmControllerProxy when the user level label changed.
        /// </summary>
        public virtual void OnUserLevelChanged(String userLevel)
        {
            var handler = UserLevelChanged;
            if (handler != null)
            {
                // The label is wrapped in GenericEventArgs<String> and raised with this axis as
                // sender.
                handler(this, new GenericEventArgs<String>(userLevel));
            }
        }

        private void HandleOptionUpdateEvent(object sender, EventArgs e)
        {
            // The provider's EventArgs is forwarded unchanged, but subscribers see this axis proxy
            // as sender instead of the provider; the three status handlers below do the same.
            OnRaiseOptionChangedEvent(e);
        }
        private void HandleCommunicationStatusEvent(object sender, CommunicationStatusChangedEventArgs e)
        {
            OnRaiseCommunicationStatusEvent(e);
        }
        private void HandleCia402StatusEvent(object sender, Cia402StatusChangedEventArgs e)
        {
            OnRaiseCia402StatusEvent(e);
        }
        private void HandleMessageHistoryEvent(object sender, EventArgs e)
        {
            OnRaiseMessageHistoryEvent(e);
        }
        /// <summary>
        /// Protected virtual, so a derived class can change how a forwarded event is raised; the
        /// snapshot of the handler guards against an unsubscribe during the call.
        /// </summary>
        protected virtual void OnRaiseOptionChangedEvent(EventArgs e)
        {
            var handler = OptionChanged;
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
        protected virtual void OnRaiseCia402StatusEvent(Cia402StatusChangedEventArgs e)
        {
            var handler = Cia402StateChanged;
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
        #endregion
    }
}
