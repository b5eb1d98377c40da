/*
 * Builds and manages a parameter list for either one controller or one axis, depending on which
 * constructor received a non-null proxy. Load applies the filter to that proxy and flattens the
 * returned entries into _parameterModels, with structured entries contributing their inner items.
 * It then connects each entry through the proxy and passes the connected ones to InitModels.
 * ShowView starts auto update on the connected parameters and refreshes ParameterViewModels,
 * HideView stops auto update, and Close hides, disconnects and clears the view models. Load must
 * run first for the other calls to act on any parameter, and one static lock serializes filtering,
 * model building and auto-update start/stop across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
    public class ParameterListViewModel : ParameterGroupViewModel
    {
        /// <summary>
        /// True only after ShowView fully succeeded, and reset only when HideView stopped every
        /// parameter. It makes ShowView and HideView return true without work when the list is
        /// already in the requested state.
        /// </summary>
        private bool _isAutoUpdateActive;
        private readonly DtmAxisProxy _dtmAxisProxy;
        private readonly DtmControllerProxy _dtmControllerProxy;
        private List<IParameterModel> _connectedParameters;
        private List<ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy> _parameterModels;
        private ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterFilterProxy _parameterFilterProxy;
        /// <summary>
        /// Static, so all instances share this one lock rather than having one each.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// With a null controller proxy the filter is not stored either, so Load builds no models
        /// and the list stays empty.
        /// </summary>
        public ParameterListViewModel(DtmControllerProxy dtmControllerProxy, ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterFilterProxy parameterFilterProxy)
        {
            if (dtmControllerProxy != null)
            {
                _dtmControllerProxy = dtmControllerProxy;
                _parameterFilterProxy = parameterFilterProxy;
            }
        }

        public ParameterListViewModel(DtmAxisProxy dtmAxisProxy, ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterFilterProxy parameterFilterProxy)
        {
            if (dtmAxisProxy != null)
            {
                _dtmAxisProxy = dtmAxisProxy;
                _parameterFilterProxy = parameterFilterProxy;
            }
        }

        public event EventHandler LoadCompleted;
        protected virtual void OnLoadCompleted()
        {
            EventHandler handler = LoadCompleted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void CreateAxisParameterModels(ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterFilterProxy parameterFilterProxy)
        {
            bool locked = false;
            try
            {
                // Monitor.Enter with the ref flag lets the finally block release the lock only if
                // it was actually taken.
                System.Threading.Monitor.Enter(Lock, ref locked);
                // SetParameterFilter is always called first. Entries are read only if the proxy
                // accepted the filter and the filter lists at least one id, so a filter with no
                // ids leaves the list empty.
                if (_dtmAxisProxy.SetParameterFilter(parameterFilterProxy) && parameterFilterProxy.ParameterUniqueIds.Any())
                {
                    // The axis returns leaf entries, which CreateParameterModel takes as base
                    // entries through IEnumerable covariance.
                    IEnumerable<ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy> parameterModelList = _dtmAxisProxy.ParameterEntryItems;
                    CreateParameterModel(parameterModelList);
                }
            }
            finally
            {
                if (locked)
                    System.Threading.Monitor.Exit(Lock);
            }
        }

        private void CreateControllerParameterModels(ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterFilterProxy parameterFilterProxy)
        {
            bool locked = false;
            try
            {
                System.Threading.Monitor.Enter(Lock, ref locked);
                if (_dtmControllerProxy.SetParameterFilter(parameterFilterProxy) && parameterFilterProxy.ParameterUniqueIds.Any())
                {
                    // The controller returns base entries, which may mix plain and structured
                    // entries.
                    IEnumerable<ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryBaseProxy> parameterModelList = _dtmControllerProxy.ParameterEntryBaseItems;
                    CreateParameterModel(parameterModelList);
                }
            }
            finally
            {
                if (locked)
                    System.Threading.Monitor.Exit(Lock);
            }
        }

        /// <summary>
        /// Flattens one level: plain entries are added as they are, structured entries add each of
        /// their inner entries, and entries of any other type are dropped, with the checks made in
        /// that order. For example, [A, S{B, C}] yields [A, B, C]. _parameterModels must already
        /// exist, which Load ensures.
        /// </summary>
        private void CreateParameterModel(IEnumerable<ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryBaseProxy> parameterEntryItems)
        {
            foreach (var parameterEntry in parameterEntryItems)
            {

                if (parameterEntry is ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy)
                {
                    ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy parameterEntryProxy = parameterEntry as ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy;
                    _parameterModels.Add(parameterEntryProxy);
                }
                else if (parameterEntry is ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.StructuredParameterEntryProxy)
                {
                    ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary
                        .StructuredParameterEntryProxy
                        structuredParameterEntryProxy =
                        parameterEntry as
                            ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.
                                StructuredParameterEntryProxy;
                    foreach (var parameterEntryProxy in structuredParameterEntryProxy.ParameterEntryItems)
                    {
                        _parameterModels.Add(parameterEntryProxy);
                    }
                }
            }


        }

        public void Load()
        {
            // Recreated on each Load, so entries from an earlier Load are not kept.
            _parameterModels = new List<ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy>();
            if (_parameterFilterProxy != null)
            {
                // Each constructor sets only one proxy, so at most one of these branches applies.
                if (_dtmControllerProxy != null)
                {
                    CreateControllerParameterModels(_parameterFilterProxy);
                }
                else if (_dtmAxisProxy != null)
                {
                    CreateAxisParameterModels(_parameterFilterProxy);
                }
            }
            PrepareConnectedParameters();
            // InitModels is called only with a non-empty list.
            if (_connectedParameters != null && _connectedParameters.Count > 0)
            {
                InitModels(_connectedParameters);
            }

            // Raised on every Load, including when no parameter was found or connected.
            OnLoadCompleted();
        }

        /// <summary>
        /// Keeps only the entries the proxy could connect. Each kept item is the connection object,
        /// not the dictionary entry.
        /// </summary>
        private void PrepareConnectedParameters()
        {
            _connectedParameters = new List<IParameterModel>();
            foreach (var parameterModel in _parameterModels)
            {
                ViewConnectedParameterProxy connectedParameter;
                if (GetConnectedParameter(parameterModel, out connectedParameter))
                {
                    _connectedParameters.Add(connectedParameter);
                }
            }
        }

        /// <summary>
        /// Connects by Index and SubIndex and switches the connection to cache read access; only a
        /// true return with a non-null connection counts. Both proxies are checked, but only one is
        /// ever set, so at most one connect call happens.
        /// </summary>
        private bool GetConnectedParameter(IParameterModel model, out ViewConnectedParameterProxy connectedParameter)
        {
            bool ret = false;
            connectedParameter = null;
            if (_dtmAxisProxy != null)
            {
                if (_dtmAxisProxy.ConnectParameter(model.Index, model.SubIndex, out connectedParameter))
                {
                    if (connectedParameter != null)
                    {
                        connectedParameter.ReadAccessMode = ReadAccessMode.Cache;
                        ret = true;
                    }

                }

            }
            if (_dtmControllerProxy != null)
            {
                if (_dtmControllerProxy.ConnectParameter(model.Index, model.SubIndex, out connectedParameter))
                {
                    if (connectedParameter != null)
                    {
                        ret = true;
                        connectedParameter.ReadAccessMode = ReadAccessMode.Cache;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Stops auto update and disconnects only after Load has created _connectedParameters,
        /// while ParameterViewModels is cleared in every case. Close returns HideView's result, so
        /// calling it before Load returns false.
        /// </summary>
        public bool Close()
        {
            bool ret = false;

            if (_connectedParameters != null)
            {
                ret = HideView();
                // Disconnects even when HideView could not stop every parameter.
                DisconnectParameters();
            }
            ParameterViewModels.Clear();

            return ret;
        }

        private void DisconnectParameters()
        {
            foreach (var parameterModel in _connectedParameters)
            {
                ViewConnectedParameterProxy connectedParameter = parameterModel as ViewConnectedParameterProxy;
                // Every exception from a disconnect, native SEH exceptions included, is swallowed,
                // so the loop still reaches the remaining parameters.
                try
                {

                    if (connectedParameter != null)
                    {
                        if (_dtmAxisProxy != null)
                        {
                            _dtmAxisProxy.DisconnectParameter(connectedParameter);
                        }
                        else if (_dtmControllerProxy != null)
                        {
                            _dtmControllerProxy.DisconnectParameter(connectedParameter);
                        }
                    }

                }
                catch (System.Runtime.InteropServices.SEHException)
                {
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stops at the first view model whose InitModelData fails and returns false; an empty
        /// collection returns true.
        /// </summary>
        private bool RefreshParameterViewModelData()
        {
            bool ret = true;
            foreach (var parameterViewModel in ParameterViewModels)
            {
                ret = parameterViewModel.InitModelData();
                if (!ret)
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Example with three parameters: if the second StartAutoUpdate fails, the third is not
        /// started and the refresh is skipped. _isAutoUpdateActive stays false, so the next
        /// ShowView starts again from the first parameter.
        /// </summary>
        public bool ShowView()
        {
            bool ret = false;
            if (!_isAutoUpdateActive)
            {
                ret = ConnectParameters();
                if (ret)
                {
                    ret = RefreshParameterViewModelData();
                }
                // Marked active only when both connecting and refreshing succeeded.
                _isAutoUpdateActive = ret;
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Starts auto update on each connected proxy that supports it. Parameters without support
        /// leave ret unchanged, so they count as success. Returns true when Load has not run.
        /// </summary>
        private bool ConnectParameters()
        {
            bool ret = true;
            if (_connectedParameters != null)
            {
                foreach (var parameterModel in _connectedParameters)
                {
                    // The lock is taken for each parameter, not around the whole loop, so other
                    // instances can run between parameters.
                    lock (Lock)
                    {
                        if (parameterModel is ViewConnectedParameterProxy)
                        {
                            ViewConnectedParameterProxy connectedParameterProxy = parameterModel as ViewConnectedParameterProxy;
                            if (connectedParameterProxy.IsAutoUpdateSupported)
                                ret = connectedParameterProxy.StartAutoUpdate(1);
                        }
                    }
                    if (!ret)
                        break;
                }

            }
            return ret;
        }

        /// <summary>
        /// Stops auto update on each connected parameter, counting items that are not proxies as
        /// stopped, and breaks at the first failure. Returns true without work when auto update is
        /// inactive or Load has not run.
        /// </summary>
        public bool HideView()
        {
            bool ret = false;
            if (_isAutoUpdateActive && _connectedParameters != null)
            {
                foreach (var parameterModel in _connectedParameters)
                {
                    lock (Lock)
                    {
                        if (parameterModel is ViewConnectedParameterProxy)
                        {
                            ViewConnectedParameterProxy connectedParameterProxy =
                            parameterModel as ViewConnectedParameterProxy;
                            ret = connectedParameterProxy.StopAutoUpdate();


                        }
                        else
                        {
                            ret = true;
                        }
                    }
                    if (!ret)
                        break;

                }
                // If any stop failed, the list stays marked active, so a later HideView or Close
                // tries again, while ShowView returns true without restarting anything.
                _isAutoUpdateActive = !ret;
            }
            else
            {
                ret = true;
            }
            return ret;
        }

    }
}
