/*
 * Builds and maintains the recorder panels of an axis dashboard container, one panel per data
 * recorder configuration. When initialized minimized, it fetches the configurations from the
 * axis's recorder manager into _configurations, marks the first one selected, and creates a panel
 * view for each through the panel manager on the container view's dispatcher thread. When a panel
 * switches to a custom configuration, the owner calls BeforeSwitchingToCustom and then
 * AfterSwitchingToCustom. The first records the current custom panel view model as obsolete. The
 * second removes that panel and puts a freshly loaded copy of the predefined configuration in the
 * switching panel's old slot. _configurations and _obsoleteCustomRecorderPanelViewModel carry
 * state between these calls.
 */
namespace ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using ObdeVik.Controls.Classes.UiElement;
    using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
    using ObdeVik.Controls.Panels.PanelContainer;
    using ObdeVik.Controls.Panels.RecorderPanel;
    using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
    using ObdeVik.ManagedProxy.DtmAxis;

    /// <summary>
    /// AxisRecorderPanelContainerViewModel
    /// </summary>
    public class RecorderPanelContainerViewModel : AxisPanelContainerViewModel
    {        
        #region Variables

        /// <summary>
        /// _configurations Values
        /// </summary>
        private List<DataRecorderConfigurationProxy> _configurations;

        /// <summary>
        /// _obsoleteCustomRecorderPanelViewModel Values
        /// </summary>
        private RecorderPanelViewModel _obsoleteCustomRecorderPanelViewModel;
        #endregion

        #region Consturctor
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderPanelContainerViewModel" /> class.
        /// </summary>
        /// <param name="panelManager">The panel manager.</param>
        /// <param name="parent">The parent.</param>
        public RecorderPanelContainerViewModel(
            AxisDashboardPanelManager panelManager, UiElementViewModel parent)
            : base(panelManager, parent, "AxisRecorderPanelContainerViewModel")
        {
        }
        #endregion

        /// <summary>
        ///  gets custom configuration
        /// </summary>
        private DataRecorderConfigurationProxy CustomConfiguration
        {
            get
            {
                // Reads _configurations, so CreateRecorderPanelsBasedOnConfigurations must have
                // filled the list before this property is used; the result is the first
                // non-predefined entry, or null when every entry is predefined.
                return GetCustomConfiguration(_configurations);
            }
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
                // Panels are only built for the minimized mode, and before the base initialization
                // runs.
                CreateRecorderPanelsBasedOnConfigurations();
            }
            return base.Initialize(mode);
        }

        /// <summary>
        /// resolves custom configuration
        /// </summary>
        /// <param name="configurations">configurations to converta </param>
        /// <returns>resolved Configuration</returns>
        private DataRecorderConfigurationProxy GetCustomConfiguration(IEnumerable<DataRecorderConfigurationProxy> configurations)
        {
            DataRecorderConfigurationProxy retConfiguration = null;
            // Linear scan that stops at the first entry whose Predefined flag is false, so with
            // several custom entries only the earliest in list order is returned.
            foreach (DataRecorderConfigurationProxy configuration in configurations)
            {
                if (!configuration.Predefined)
                {
                    retConfiguration = configuration;
                    break;
                }
            }

            return retConfiguration;
        }

        /// <summary>
        /// Creates the recorder panels based on configurations.
        /// </summary>
        private void CreateRecorderPanelsBasedOnConfigurations()
        {
            UserControl selectedView = null;
            DtmAxisProxy dtmAxisProxy = ((AxisDashboardViewModel)Parent).DtmAxis;            
            RecorderPanelView newUiElement = null;

            // Parent is cast to AxisDashboardViewModel without a check, so any other parent type
            // throws before this test is reached.
            if (this.PanelManager != null && dtmAxisProxy != null)
            {
                // A new list replaces any earlier one on every minimized initialization, and the
                // recorder manager fills it through the argument.
                _configurations = new List<DataRecorderConfigurationProxy>();
                dtmAxisProxy.DataRecorderManager.GetRecorderConfigurations(_configurations);

                int numberOfConfigurations = _configurations.Count;
                if (numberOfConfigurations > 0)
                {
                    // Only the first configuration is forced to Selected; entries that already
                    // arrive with Selected set stay that way.
                    _configurations[0].Selected = true;
                }

                // Each panel receives the same total count and the current custom configuration,
                // which is looked up again from _configurations on every iteration.
                foreach (DataRecorderConfigurationProxy dataRecorderConfigurationProxy in _configurations)
                {                                
                    newUiElement = CreateRecordersPanelView(dataRecorderConfigurationProxy, CustomConfiguration, numberOfConfigurations);
                    // There is no break, so the last selected configuration wins: with three
                    // entries where only entry 0 is selected, the view of entry 0 becomes the
                    // default. If entry 2 also came back selected, its view is chosen instead.
                    if (dataRecorderConfigurationProxy.Selected)
                    {
                        selectedView = newUiElement;
                    }                    
                }

                // Falls back to the last created view, which may itself be null if the panel
                // manager returned nothing for the last configuration.
                if (selectedView == null)
                {
                    selectedView = newUiElement;
                }

                if (selectedView != null)
                {
                    PanelContainerSimpleHeaderViewModel panelHeaderViewModel = this.HeaderViewModel as PanelContainerSimpleHeaderViewModel;
                    this.PanelManager.SelectDefaultRecorderPanel(panelHeaderViewModel, this.PanelContainer, selectedView);
                }
            }
        }

        /// <summary>
        /// Creates the recorders panel view.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="customConfiguration">The customConfiguration.</param>
        /// <param name="count">The count.</param>
        /// <returns>Instance of created recorder PanelView</returns>
        private RecorderPanelView CreateRecordersPanelView(DataRecorderConfigurationProxy configuration, DataRecorderConfigurationProxy customConfiguration, int count, int index = -1)
        {
            RecorderPanelView newUiElement = null;
            DtmAxisProxy dtmAxisProxy = ((AxisDashboardViewModel)Parent).DtmAxis;

            // Without a container view there is no dispatcher to marshal to, so the method returns
            // null and nothing is created.
            if (this.PanelContainer != null && this.PanelContainer.PanelContainerView != null && dtmAxisProxy != null)
            {
                System.Windows.Threading.Dispatcher dispatcher = this.PanelContainer.PanelContainerView.Dispatcher;
                // Panel creation and the PanelContainerUiElements collection are only touched on
                // the view's dispatcher thread; other callers take the else branch.
                if (dispatcher.CheckAccess())
                {                    
                    if (this.PanelManager != null)
                    {
                        newUiElement = this.PanelManager.CreateRecorderPanelView(configuration, customConfiguration, count, dtmAxisProxy, this, UiElementInitializeMode.Minimized, false);
                        if (newUiElement != null)
                        {
                            this.UpdatePanelHeader(configuration.Label);

                            // The index must fall in the range from zero up to but not including
                            // Count to be used as an insert position. Example: with two elements,
                            // index 1 inserts between them, while index 2 or the default -1
                            // appends at the end.
                            if (index < this.PanelContainer.PanelContainerUiElements.Count && index >= 0)
                            {
                                this.PanelContainer.PanelContainerUiElements.Insert(index, newUiElement);
                            }
                            else
                            {
                                this.PanelContainer.PanelContainerUiElements.Add(newUiElement);
                            }
                        }
                    }
                }
                else
                {
                    // Invoke blocks until the recursive call has run on the UI thread, so the
                    // closure has written newUiElement before it is returned below.
                    dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Send, new System.Action(
                        () =>
                        {
                            newUiElement = CreateRecordersPanelView(configuration, customConfiguration, count, index);
                        }));
                }
            }

            return newUiElement;
        }

        /// <summary>
        /// Update Panel Header
        /// </summary>
        /// <param name="panelLabel">The panel label.</param>
        private void UpdatePanelHeader(string panelLabel)
        {
            PanelContainerSimpleHeaderViewModel newPanelHeaderViewModel = this.HeaderViewModel as PanelContainerSimpleHeaderViewModel;
            if (newPanelHeaderViewModel != null)
            {
                // Every created panel overwrites the simple header's label, so after a loop of
                // creations it shows the most recently created configuration's label.
                newPanelHeaderViewModel.Label = panelLabel;
            }
        }

        /// <summary>
        /// Finds the panel configuration.
        /// </summary>
        /// <param name="uniqueId">The unique id.</param>
        /// <returns>Instance of data recoder configuration</returns>
        private DataRecorderConfigurationProxy FindPanelConfiguration(string uniqueId)
        {
            DataRecorderConfigurationProxy requestedConf = null;

            // Compares UniqueId by string equality and returns the first match, or null when no
            // loaded configuration has that id.
            foreach (DataRecorderConfigurationProxy dataRecorderConfigurationProxy in _configurations)
            {
                if (dataRecorderConfigurationProxy.UniqueId == uniqueId)
                {
                    requestedConf = dataRecorderConfigurationProxy;
                    break;
                }
            }           

           return requestedConf;
        }

        /// <summary>
        /// triggered before switching to custom configuration
        /// </summary>
        /// <param name="source">source viewmodel which is responsible for swithcing conf to custom</param>
        /// <param name="configurationId">switched config id</param>
        public void BeforeSwitchingToCustom(RecorderPanelViewModel source, string configurationId)
        {
            // Both parameters are ignored; the only effect is remembering the currently custom
            // panel view model for AfterSwitchingToCustom.
            RemoveCustomPanelViewModel();
        }

        private DataRecorderConfigurationProxy GetNotModifedPredefinedConfiguration(string configurationId)
        {
            DtmAxisProxy dtmAxisProxy = ((AxisDashboardViewModel)Parent).DtmAxis;
            DataRecorderConfigurationProxy notModifiedPredefinedConfig = null;

            if (dtmAxisProxy != null)
            {
                DataRecorderConfigurationProxy config = null;
                // The configuration is read again from the recorder manager rather than taken from
                // _configurations; a false return leaves the result null.
                if (dtmAxisProxy.DataRecorderManager.GetRecorderConfiguration(configurationId, ref config))
                {
                    notModifiedPredefinedConfig = config;
                }
            }
            return notModifiedPredefinedConfig;
        }

        /// <summary>
        /// triggered after switching recorder conf to custom
        /// </summary>
        /// <param name="source">source viewmodel which is responsible for swithcing conf to custom</param>
        /// <param name="configurationId">switched config id</param>
        public void AfterSwitchingToCustom(RecorderPanelViewModel source, string configurationId)
        {
            // first revert configuration back to not modified predefined configuration
            DataRecorderConfigurationProxy notModifiedPredefinedConfig = GetNotModifedPredefinedConfiguration(configurationId);

            // Nothing changes when the predefined configuration cannot be reloaded or its id is
            // not in _configurations.
            if (notModifiedPredefinedConfig != null)
            {
                // search for correct ui element to replace
                RecorderPanelView sourceView = this.SearchView(source);

                DataRecorderConfigurationProxy configToApply = this.FindPanelConfiguration(configurationId);
                if (configToApply != null)
                {                    
                    // The index is taken before any element is removed, so removing the obsolete
                    // custom view afterwards can shift positions. In that case the insert below
                    // falls back to appending.
                    int sourceIndex = this.PanelContainer.PanelContainerUiElements.IndexOf(sourceView);
                    this.PanelContainer.PanelContainerUiElements.Remove(sourceView);

                    // remove obsolete custom configuration view and viewmodel
                    string panelLabel = this._obsoleteCustomRecorderPanelViewModel != null ? this._obsoleteCustomRecorderPanelViewModel.Label : source.Label;
                    // This must run before DeleteObsoleteCustomRecorderPanelView, which clears
                    // _obsoleteCustomRecorderPanelViewModel; in the reverse order the view model
                    // would stay in ChildElements.
                    this.RemoveObsoleteViewModel();
                    this.DeleteObsoleteCustomRecorderPanelView();

                    // The freshly loaded predefined copy replaces the entry found in
                    // _configurations, and it is created unselected so it does not become the
                    // default. Example: with [A, B, C] where C is the obsolete custom panel and B
                    // switches, B is removed, C is removed, the restored copy is appended as [A,
                    // B'], and B is added back last.
                    configToApply = notModifiedPredefinedConfig;
                    configToApply.Selected = false;

                    int count = _configurations.Count;

                    // The count passed is the unchanged size of _configurations, since the list
                    // itself is not modified here.
                    this.CreateRecordersPanelView(configToApply, this.CustomConfiguration, count, sourceIndex);
                    this.UpdatePanelHeader(panelLabel);

                    // The switching panel, now holding the custom configuration, is placed at the
                    // end of the container.
                    this.PanelContainer.PanelContainerUiElements.Add(sourceView);
                }
            }
        }

        /// <summary>
        /// removes obsolete viewmodel
        /// </summary>
        private void RemoveObsoleteViewModel()
        {
            if (this._obsoleteCustomRecorderPanelViewModel != null)
            {
                // The field itself is left set here; DeleteObsoleteCustomRecorderPanelView uses it
                // afterwards to find the matching view.
                ChildElements.Remove(_obsoleteCustomRecorderPanelViewModel);
            }
        }

        /// <summary>
        /// removed custom panel ViewModel
        /// </summary>
        private void RemoveCustomPanelViewModel()
        {
            // Only records the first view model that reports a custom configuration. Removing it
            // happens later in AfterSwitchingToCustom, and the field keeps its old value when no
            // custom panel exists.
            foreach (UiElementViewModel viewModel in ChildElements)
            {
                RecorderPanelViewModel recorderViewModel = viewModel as RecorderPanelViewModel;
                if (recorderViewModel != null)
                {
                    if (recorderViewModel.IsConfigurationCustom)
                    {
                        this._obsoleteCustomRecorderPanelViewModel = recorderViewModel;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Search recorder panel view for given viewmodel
        /// </summary>
        /// <param name="viewModel">desired viewmodel</param>
        /// <returns>View for viewmodel (null if not found)</returns>
        private RecorderPanelView SearchView(RecorderPanelViewModel viewModel)
        {
            var uiElements = PanelContainer.PanelContainerUiElements;
            RecorderPanelView retView = null;    

            // Elements that are not RecorderPanelView are skipped, and null is returned when no
            // view is bound to the given view model.
            foreach (UserControl userControl in uiElements)
            {
                RecorderPanelView view = userControl as RecorderPanelView;
                if (view != null)
                {
                    // Views are matched by the reference of their layout root's data context, not
                    // by label or configuration id.
                    if (view.LayoutRoot.DataContext == viewModel)
                    {
                        retView = view;
                        break;
                    }
                }
            }
            return retView;
        }

        /// <summary>
        /// deletes obsolete custom configuration recorderPanelView
        /// </summary>
        /// <returns>index of removed view (returns -1 if not found)</returns>
        private int DeleteObsoleteCustomRecorderPanelView()
        {
            // Stays -1 when the view is not found, when the preconditions fail, or when
            // PanelManager is null.
            int retIndex = -1;

            if (this.PanelContainer != null && this.PanelContainer.PanelContainerView != null && _obsoleteCustomRecorderPanelViewModel != null)
            {
                System.Windows.Threading.Dispatcher dispatcher = this.PanelContainer.PanelContainerView.Dispatcher;
                if (dispatcher.CheckAccess())
                {
                    if (this.PanelManager != null)
                    {
                        RecorderPanelView obsoleteView = SearchView(_obsoleteCustomRecorderPanelViewModel);
                        if (obsoleteView != null)
                        {
                            retIndex = this.PanelContainer.PanelContainerUiElements.IndexOf(obsoleteView);
                            this.PanelContainer.PanelContainerUiElements.Remove(obsoleteView);
                        }
                        // Cleared whether or not the view was found, but only when PanelManager is
                        // set; otherwise the obsolete view model remains recorded.
                        this._obsoleteCustomRecorderPanelViewModel = null;
                    }
                }
                else
                {
                    // Marshals the whole operation to the UI thread and blocks until it finishes,
                    // so retIndex holds the inner call's result.
                    dispatcher.Invoke(
                        System.Windows.Threading.DispatcherPriority.Send, new System.Action(
                        () =>
                        {
                            retIndex = DeleteObsoleteCustomRecorderPanelView();
                        }));
                }
            }
            return retIndex;
        }
        #endregion
    }
}
