namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using ObdeVik.Controls.Classes.UiElement;
    using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
    using ObdeVik.Controls.Panels.ParameterPanel;
    using ObdeVik.Controls.Panels.PanelContainer;
    using ObdeVik.Controls.Panels.PanelContainer.Classes;
    using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
    using ObdeVik.ManagedProxy.DtmAxis;

    /// <summary>
    /// AxisParameterPanelContainerViewModel
    /// </summary>
    public class ParameterPanelContainerViewModel : AxisPanelContainerViewModel
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterPanelContainerViewModel" /> class.
        /// </summary>
        /// <param name="panelManager">The panel manager.</param>
        /// <param name="parent">The parent.</param>
        public ParameterPanelContainerViewModel(
            AxisDashboardPanelManager panelManager, UiElementViewModel parent)
            : base(panelManager, parent, "AxisParameterPanelContainerViewModel")
        {
        }

        #region Methods
        /// <summary>
        /// Initializes the specified mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>True = success, False = failed</returns>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Minimized)
            {
                // The user level filter is set before the panels are built from the filters.
                this.SetCurrentUserLevelFilter();
                this.CreateParameterPanelsBasedOnFilters(this.HeaderViewModel as PanelContainerComboHeaderViewModel, this.PanelContainer);
            }
            return base.Initialize(mode);
        }

        /// <summary>
        /// Creates the parameter panels based on filters.
        /// </summary>
        /// <param name="newPanelHeaderViewModel">New panel header viewmodel</param>
        /// <param name="panelContainerFactoryItem"> panelContainer Factory Item </param>
        private void CreateParameterPanelsBasedOnFilters(
            PanelContainerComboHeaderViewModel newPanelHeaderViewModel, UiElementPanelContainer panelContainerFactoryItem)
        {
            UserControl selectedView = null;
            DtmAxisProxy dtmAxisProxy = ((AxisDashboardViewModel)Parent).DtmAxis;

            ParametersPanelView newUiElement = null;
            List<ParameterFilterProxy> allUserLevelFilters;
            // No panels are created when the filters cannot be read or the list is empty.
            if (this.PanelManager != null && dtmAxisProxy.GetParameterFilters(out allUserLevelFilters) && allUserLevelFilters.Count > 0)
            {
                string filterName = string.Empty;
                // filterName receives the currently selected filter. Without a selected filter the
                // method creates nothing.
                bool hasUserLvlFilter = dtmAxisProxy.GetSelectedParameterFilter(ref filterName);
                if (hasUserLvlFilter != false)
                {
                    // create parameter panels for all user level filters
                    foreach (ParameterFilterProxy applicationUserLevelFilter in allUserLevelFilters)
                    {
                        string panelLabel = applicationUserLevelFilter.Name;
                        // If the selected name is empty, the first filter's name is treated as
                        // selected.
                        if (string.IsNullOrEmpty(filterName))
                        {
                            filterName = panelLabel;
                        }

                        // Filters that list no parameter ids get no panel of their own.
                        if (applicationUserLevelFilter.ParameterUniqueIds.Any())
                        {
                            newUiElement = this.CreateParametersPanelView(
                                newPanelHeaderViewModel, panelContainerFactoryItem, panelLabel, filterName, dtmAxisProxy, applicationUserLevelFilter);
                        }

                        // The default view is chosen by comparing the panel label with the
                        // selected filter name.
                        if (panelLabel == filterName)
                        {
                            selectedView = newUiElement;
                        }
                    }

                    // create parameter panel for dtm user level filter
                    newUiElement = this.CreateParametersPanelView(
                        newPanelHeaderViewModel, panelContainerFactoryItem, LabelAllParameters, filterName, dtmAxisProxy, dtmAxisProxy.ParameterFilter);
                    // The all-parameters panel is always added last. It becomes the default when
                    // no filter label matched.
                    if (selectedView == null)
                    {
                        selectedView = newUiElement;
                    }

                    this.PanelManager.SelectDefaultParameterPanel(newPanelHeaderViewModel, panelContainerFactoryItem, selectedView);
                }
            }
        }

        /// <summary>
        /// Creates the parameters panel view.
        /// </summary>
        /// <param name="newPanelHeaderViewModel">New panel header viewmodel</param>
        /// <param name="panelContainerFactoryItem"> panelContainer Factory Item </param>
        /// <param name="panelLabel">The panel label.</param>
        /// <param name="selectedFilterName">The selected filter name.</param>
        /// <param name="dtmAxisProxy">The dtm axis proxy.</param>
        /// <param name="parameterFilterProxy">The parameterFilter proxy.</param>
        /// <returns>newly created parameter panel view</returns>
        private ParametersPanelView CreateParametersPanelView(
            PanelContainerComboHeaderViewModel newPanelHeaderViewModel,
            UiElementPanelContainer panelContainerFactoryItem,
            string panelLabel,
            string selectedFilterName,
            DtmAxisProxy dtmAxisProxy,
            ParameterFilterProxy parameterFilterProxy)
        {
            ParametersPanelView newUiElement = null;

            if (panelContainerFactoryItem != null && this.PanelManager != null)
            {
                PanelContainerView containerView = panelContainerFactoryItem.PanelContainerView;
                if (containerView != null && containerView.Dispatcher != null)
                {
                    // Off the dispatcher thread the method re-runs on it synchronously, and Invoke
                    // returns the nested result as object, so it is cast back.
                    if (panelContainerFactoryItem.PanelContainerView.Dispatcher.CheckAccess())
                    {
                        newUiElement = this.PanelManager.CreateParameterPanelView(panelLabel, selectedFilterName, dtmAxisProxy, parameterFilterProxy, this, UiElementInitializeMode.Minimized, false);
                        if (newUiElement != null)
                        {
                            UpdatePanelHeader(newPanelHeaderViewModel, panelLabel);

                            panelContainerFactoryItem.PanelContainerUiElements.Add(newUiElement);
                        }
                    }
                    else
                    {
                        newUiElement = (ParametersPanelView)panelContainerFactoryItem.PanelContainerView.Dispatcher.Invoke(
                            new Func<PanelContainerComboHeaderViewModel, UiElementPanelContainer, string, string, DtmAxisProxy, ParameterFilterProxy, ParametersPanelView>
                            (this.CreateParametersPanelView), newPanelHeaderViewModel, panelContainerFactoryItem, panelLabel, selectedFilterName, dtmAxisProxy, parameterFilterProxy);
                    }
                }
            }

            return newUiElement;
        }

        /// <summary>
        /// update panel header
        /// </summary>
        /// <param name="newPanelHeaderViewModel">new panel header viewmodel</param>
        /// <param name="panelLabel">panel label</param>
        private static void UpdatePanelHeader(PanelContainerComboHeaderViewModel newPanelHeaderViewModel, string panelLabel)
        {
            // add is true when the label is already present. Labels are appended only once, so a
            // combo item is never duplicated.
            bool add = false;
            foreach (string comboItem in newPanelHeaderViewModel.ComboItems)
            {
                if (comboItem == panelLabel)
                {
                    add = true;
                    break;
                }
            }

            if (!add)
            {
                newPanelHeaderViewModel.ComboItems.Add(panelLabel);
            }
        }

        /// <summary>
        /// Updates the navigation flag if navigation is allowed or not.
        /// </summary>
        /// <param name="maximized">if value set to <c>true</c> [maximized].</param>
        /// <returns>True = success, False = failed</returns>
        protected override bool UpdateNavigationAllowedFlag(bool maximized)
        {
            bool success = false;
            // The children are checked only when the base call succeeded and allowed navigation. A
            // single parameter panel not initialized minimized turns navigation off.
            if (base.UpdateNavigationAllowedFlag(maximized))
            {
                success = true;
                if (this.IsNavigationAllowed)
                {
                    foreach (UiElementViewModel viewModel in ChildElements)
                    {                    
                        if (viewModel is ParameterPanelViewModel)
                        {
                            // only navigate if all views are initialized in 
                            // minimized state
                            if (!viewModel.IsInitializedMinimized)
                            {
                                this.IsNavigationAllowed = false;
                                break;
                            }
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Gets the UserLevelfilter.
        /// </summary>
        /// <returns>valid parameter filter of null if none found</returns>
        protected override ParameterFilterProxy GetUserLevelFilter()
        {
            ParameterFilterProxy parameterFilter = null;
            if (this.DtmAxis != null)
            {
                ParameterFilterProxy panelFilter = this.DtmAxis.CreateParameterFilter(
                    0x01000000, ManagedProxy.UserLevelManager.Definitions.UserLevelManagerDefinitions.FunctionDataAxisDashboardParameterPanel);
                // The filter is returned only if it lists at least one parameter id. Otherwise the
                // result is null.
                if (panelFilter != null && panelFilter.ParameterUniqueIds.Any())
                {
                    parameterFilter = panelFilter;
                }
            }

            return parameterFilter;
        }
        #endregion

        /// <summary>
        /// Takes care of reiniting all child panels (must be implemented in a view model where reiniting child view models is expensive)
        /// </summary>
        protected override void ReinitializeChildPanels()
        {
            // we need to handle Parameter ViewModel somehow specific
            // dont know why, but the DataGrids are not drawn correctly when using the
            // ReinitializeChildPanels methods (the code is written to handle general cases (viewmodel implements new interface))
            // so add a specific solution for maximized panels for the All panel
            foreach (UiElementViewModel childVm in ChildElements)
            {
                ParameterPanelViewModel viewModel = childVm as ParameterPanelViewModel;
                if (viewModel != null)
                {
                    // Hidden panels are not reinitialized but are still released below.
                    if (viewModel.IsVisible)
                    {                        
                        // reinit only maximized all paraneter panel or all other parameter panels
                        if ((viewModel.Label == LabelAllParameters
                                                && viewModel.IsMaximized) || (viewModel.Label != LabelAllParameters))
                        {
                            viewModel.SetAfterInitVisibility(
                                viewModel.IsMaximized ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized, true);
                        }
                    }

                    // release viewmodel and uses garbage collect from time to time so no problem here for memory
                    // leaks
                    viewModel.Release(UiElementInitializeMode.Maximized);
                    // Both modes are released for every parameter child, whether or not it was
                    // reinitialized.
                    viewModel.Release(UiElementInitializeMode.Minimized);
                }
            }
        }
    }
}
