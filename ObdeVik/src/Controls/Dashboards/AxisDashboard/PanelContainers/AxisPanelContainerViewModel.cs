using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.ManagedProxy.DtmAxis;
using System;
using System.Windows;

namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers
{
    /// <summary>
    /// Axis specific version of panel containers.
    /// </summary>
    public class AxisPanelContainerViewModel : PanelContainerViewModel
    {
        /// <summary>
        /// Held so the setter can detach the handlers from the previous proxy before attaching to a
        /// new one.
        /// </summary>
        private DtmAxisProxy _dtmAxisProxy;

        public AxisPanelContainerViewModel(AxisDashboardPanelManager panelManager, UiElementViewModel parent,
                                           string uniqueId) : base(parent, uniqueId)
        {
            PanelManager = panelManager;
        }

        /// <summary>
        /// Panel manager via which this panel is associated.
        /// </summary>
        public AxisDashboardPanelManager PanelManager
        {
            get;
            private set;
        }

        /// <summary>
        /// DTM axis proxie.
        /// </summary>
        public DtmAxisProxy DtmAxis
        {
            get { return _dtmAxisProxy; }
            set
            {
                // Reassigning the same proxy is a no-op, so handlers are never removed and
                // re-added for an unchanged value.
                if (value != _dtmAxisProxy)
                {
                    // Unregister from old proxy
                    if (_dtmAxisProxy != null)
                    {
                        _dtmAxisProxy.CommunicationStateChanged -= OnCommunicationStateChanged;
                        _dtmAxisProxy.Cia402StateChanged -= OnCia402StateChanged;
                        _dtmAxisProxy.MessageHistoryChanged -= OnMessageHistoryChanged;
                        _dtmAxisProxy.UserLevelChanged -= OnUserLevelChanged;
                    }

                    // Set new proxy
                    _dtmAxisProxy = value;

                    // Register to new proxy
                    if (_dtmAxisProxy != null)
                    {
                        // Avoid multi registration.
                        _dtmAxisProxy.CommunicationStateChanged -= OnCommunicationStateChanged;
                        // Together with the removal just above, a proxy that is set again ends up
                        // with one communication handler, not two; the other three events rely
                        // only on the earlier unsubscribe from the old proxy.
                        _dtmAxisProxy.CommunicationStateChanged += OnCommunicationStateChanged;
                        _dtmAxisProxy.Cia402StateChanged += OnCia402StateChanged;
                        _dtmAxisProxy.MessageHistoryChanged += OnMessageHistoryChanged;
                        _dtmAxisProxy.UserLevelChanged += OnUserLevelChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Handle communication status change event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="communicationStatusChangedEventArgs"></param>
        protected virtual void OnCommunicationStateChanged(object sender,
                                                           CommunicationStatusChangedEventArgs communicationStatusChangedEventArgs)
        {
        }

        /// <summary>
        /// Handle CIA 402 status change event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="cia402StatusChangedEventArgs"></param>
        protected virtual void OnCia402StateChanged(object sender,
                                                    Cia402StatusChangedEventArgs cia402StatusChangedEventArgs)
        {
        }

        /// <summary>
        /// Handle message history changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        protected virtual void OnMessageHistoryChanged(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// Handle user level changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUserLevelChanged(object sender, CommonNetLib.Common.GenericEventArgs<string> e)
        {
            // The filter is pushed to the proxy before the children are rebuilt, so the rebuilt
            // panels are built after the new level's filter has been applied.
            SetCurrentUserLevelFilter();
            ReinitializeChildPanels();
        }

        /// <summary>
        /// Navigate to panel.
        /// </summary>
        /// <param name="panelViewModel"></param>
        /// <returns></returns>
        protected override bool NavigateToPanel(UiElementViewModel panelViewModel)
        {
            var navigateTo = false;

            // Without a panel manager no navigation happens and false tells the base class the
            // request was not handled.
            if (PanelManager != null)
            {
                PanelManager.NavigateTo(this, panelViewModel);
                navigateTo = true;
            }

            return navigateTo;
        }

        /// <summary>
        /// Update label and prefix.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="prefix"></param>
        public override void UpdateHeaderLabel(string label, string prefix)
        {
            // DO NOT REMOVE THIS RECURSION CONTROL!
            if (PanelManager != null)
            {
                // The flag stays set only while the base update runs, so the panel manager can
                // tell this change apart from one it should echo back; an exception in the base
                // call would leave the flag set. With no panel manager the label is not updated at
                // all.
                PanelManager.InternalUpdate = true;
                base.UpdateHeaderLabel(label, prefix);
                PanelManager.InternalUpdate = false;
            }
        }

        /// <summary>
        /// Gets user level filter, only override if supported.
        /// </summary>
        /// <returns></returns>
        protected virtual ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterFilterProxy GetUserLevelFilter()
        {
            // Override.
            return null;
        }

        /// <summary>
        /// ReInitializes child panels.
        /// Used to update panel bores when user level changes.
        /// </summary>
        protected virtual void ReinitializeChildPanels()
        {
            //Override.
        }

        /// <summary>
        /// Sets user level filter.
        /// </summary>
        /// <param name="userLevelFilter">Filter to set.</param>
        /// <returns>Operation success.</returns>
        private bool SetUserLevelFilter(ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterFilterProxy userLevelFilter)
        {
            // False when there is no filter or no proxy; otherwise the proxy's own result is
            // returned.
            var retValue = false;

            if (userLevelFilter != null && DtmAxis != null)
            {
                // Set filter to dtm.
                retValue = DtmAxis.SetUserLevelFilter(userLevelFilter);
            }

            return retValue;
        }

        /// <summary>
        /// Sets current user level filter.
        /// </summary>
        protected void SetCurrentUserLevelFilter()
        {
            // The success result is not used; a null filter or missing proxy simply leaves the
            // current filter in place.
            var filter = GetUserLevelFilter();

            if (filter != null)
            {
                SetUserLevelFilter(filter);
            }
        }
    }
}
