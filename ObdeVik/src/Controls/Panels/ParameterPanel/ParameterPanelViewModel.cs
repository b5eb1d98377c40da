/*
 * Hosts the parameter view of a dashboard panel for either a controller proxy or an axis proxy. It
 * uses a compact list view model when minimized and a tree grid view model when maximized.
 * Initialize builds the view model for the requested mode and starts its load. Show first applies
 * the parameter filter named by the panel label, then exposes the view model for the current size
 * through ParameterContentViewModel, raising a property change. Maximize and Minimize swap that
 * content while the panel is visible, and Release closes and drops the view model for the given
 * mode.
 */
using System;
using System.Linq;
using System.Windows;

using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.ViewModels;

using ObdeVik.Controls.Classes;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;

using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;

using ObdeVik.Controls.Panels.ParameterPanel.Classes;

using ObdeVik.Themes;

using System.Reflection;

namespace ObdeVik.Controls.Panels.ParameterPanel {
  /// <summary>
  /// ViewModel for displaying the parameter panel.
  /// </summary>
  public class ParameterPanelViewModel : PanelViewModelBase {
    #region Fields
    /// <summary>
    /// Theme dictionary loaded from this assembly's Themes/Generic.xaml; in this class it is read
    /// only by LabelAllParameters.
    /// </summary>
    private ResourceDictionary _resourceDictionary;  
    #endregion

    #region Constructors
    /// <summary>
    /// Controller variant: the axis proxy stays null, so view creation and filtering go through the
    /// controller. The base receives a name built from the label, e.g. label "Motor" gives
    /// "ParameterPanel_Motor".
    /// </summary>
    public ParameterPanelViewModel(IDashboardPanelManager dashboardPanelManager
                                  , UiElementViewModel parent
                                  , int priority
                                  , string label
                                  , string prefix
                                  , DtmControllerProxy dtmControllerProxy
                                  , ParameterFilterProxy parameterFilterProxy
                                  ) : base(dashboardPanelManager, parent, string.Format("ParameterPanel_{0}", label), priority) {
      Prefix = prefix;
      Label = label;
      _dtmControllerProxy = dtmControllerProxy;
      _parameterFilterProxy = parameterFilterProxy;


      // The relative "/AssemblyName;component/..." URI resolves the XAML resource inside the
      // assembly that contains this class.
      _resourceDictionary = new ResourceDictionary() {
        Source = new Uri(string.Format("/{0};component/Themes/Generic.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute)
      };

      SetHelpId(HelpTopics.FunctionalDiagram, HelpTopics.ParametersMain, 0, 0);
    }

    /// <summary>
    /// Axis variant: the controller proxy stays null, so view models are built from the axis and
    /// GetSourceItemId reports the axis.
    /// </summary>
    public ParameterPanelViewModel(IDashboardPanelManager dashboardPanelManager
                                  , UiElementViewModel parent
                                  , int priority
                                  , string label
                                  , string prefix
                                  , DtmAxisProxy dtmAxisProxy
                                  , ParameterFilterProxy parameterFilterProxy
                                  ) : base(dashboardPanelManager, parent, string.Format("ParameterPanel_{0}", label), priority) {
      _dtmAxisProxy = dtmAxisProxy;
      _parameterFilterProxy = parameterFilterProxy;
      Prefix = prefix;
      Label = label;

      _resourceDictionary = new ResourceDictionary() {
        Source = new Uri(string.Format("/{0};component/Themes/Generic.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute)
      };

      SetHelpId(HelpTopics.FunctionalDiagram, HelpTopics.ParametersMain, 0, 0);
    }
    #endregion

    /// <summary>
    /// Returns null when the theme has no entry for the key; SetParameterFilter then treats any
    /// non-null label as a named filter.
    /// </summary>
    public string LabelAllParameters{
      get{
        if ( _resourceDictionary.Contains(ResourceKeys.LabelAllParametersKey) ) {
          return (string)_resourceDictionary[ResourceKeys.LabelAllParametersKey];
        } 
        return null;
      }
    }

    #region interface IDashboardPanelManager
    /// <summary>
    /// Settable after construction. If both proxies are set, the Initialize methods use the
    /// controller, SetParameterFilter applies the filter to both, and GetSourceItemId reports the
    /// axis.
    /// </summary>
    public DtmControllerProxy DtmController {
      get { return _dtmControllerProxy; }
      set { _dtmControllerProxy = value; }
    }

    public DtmAxisProxy DtmAxis {
      get { return _dtmAxisProxy; }
      set { _dtmAxisProxy = value; }
    }
    #endregion

    #region interface IPanelViewModel
    /// <summary>
    /// Setting it notifies the view so it swaps the shown content; null clears it.
    /// </summary>
    public ViewModelBase ParameterContentViewModel {
      get {
        return _parameterContentViewModel;
      }
      set {
        _parameterContentViewModel = value;
        OnPropertyChanged("ParameterContentViewModel");
      }
    }
    
    public event EventHandler<ParameterFilterEventArgs> ParameterFilterChanged;

    /// <summary>
    /// The filter is applied before the content is chosen. The method returns the filter result,
    /// not the base result, though base.Show is still called.
    /// </summary>
    public override bool Show() {
      LoggingOpeningView("ParameterPanel-Show Before");
      bool retval = SetParameterFilter();
      ShowView();
      LoggingOpeningView("ParameterPanel-Show End");
      base.Show();
      return retval;
    }

    /// <summary>
    /// Chooses the content by the current size; if that mode's view model was never initialized,
    /// the content becomes null.
    /// </summary>
    private void ShowView() {
      if (IsMaximized)
      {
        if (_parameterTreeGridViewModel != null)
        {
          _parameterTreeGridViewModel.ShowView();
        }
        ParameterContentViewModel = _parameterTreeGridViewModel;
      }
      else
      {
        if (_parameterListViewModel != null)
        {
          _parameterListViewModel.ShowView();
        }
        ParameterContentViewModel = _parameterListViewModel;
      }
    } 
    
    /// <summary>
    /// Hides only the current content, found by casting it to the type for the current size; null
    /// or the other type is skipped.
    /// </summary>
    public override bool Hide() {
      LoggingOpeningView("ParameterPanel-Hide Before");
      if (IsMaximized)
      {
        ParameterTreeViewModel parameterTreeViewModel = ParameterContentViewModel as ParameterTreeViewModel;
        if (parameterTreeViewModel != null)
        {
          parameterTreeViewModel.HideView();
        }
      }
      else
      {
        ParameterListViewModel parameterListViewModel = ParameterContentViewModel as ParameterListViewModel;
        if (parameterListViewModel != null)
        {
         parameterListViewModel.HideView();
        }
      }
      LoggingOpeningView("ParameterPanel-Hide End");

      return base.Hide();
    }

    /// <summary>
    /// Occurs when the parameter filter was changed, this filter is used to hide parameters unwanted by the customer
    /// </summary>
    protected virtual void OnParameterFilterChanged(object sender, ParameterFilterEventArgs eventArgs) {
      // Re-raises the tree's event with this panel as sender, dropping the original sender.
      EventHandler<ParameterFilterEventArgs> handler = ParameterFilterChanged;
      if (handler != null) {
        handler(this, eventArgs);
      }
    }

    /// <summary>
    /// Called after if the Panel goes into a maximized state
    /// </summary>
    public override bool Maximize(FrameworkElement source){
      // Only a visible panel swaps content here; a hidden panel picks its content in ShowView when
      // it is next shown.
      if ( this.IsVisible ){
        ParameterContentViewModel = _parameterTreeGridViewModel;
      }
      
      return base.Maximize(source);
    }

    /// <summary>
    /// Called if the Panel goes into a minimized state
    /// </summary>
    public override bool Minimize(FrameworkElement source){
      if ( this.IsVisible ){
        ParameterContentViewModel = _parameterListViewModel;
      }

      return base.Minimize(source);
    }

    /// <summary>
    /// Only the view model for the released mode is closed and nulled, so the next Initialize for
    /// that mode creates and loads a new one.
    /// </summary>
    public override bool Release(UiElementInitializeMode mode) {
      LoggingOpeningView("ParameterPanel-Close Before");

      if (mode == UiElementInitializeMode.Maximized)
      {
        if (_parameterTreeGridViewModel != null)
        {
          _parameterTreeGridViewModel.Close();
        }
        _parameterTreeGridViewModel = null;
      }

      if (mode == UiElementInitializeMode.Minimized)
      {
        if (_parameterListViewModel != null)
        {
         _parameterListViewModel.Close();
        }
        _parameterListViewModel = null;
      } 

      // The content is cleared in every mode, even when the other mode's view model survives.
      ParameterContentViewModel = null;

      LoggingOpeningView("ParameterPanel-Close End");

      return base.Release(mode);
    }
    /// <summary>
    /// The load-completed handlers only log the event.
    /// </summary>
    private void OnListLoadCompleted(object sender, EventArgs eventArgs) {
      LoggingOpeningView(string.Format("ParameterPanel-ListLoaded"));
    }

    private void OnTreeLoadCompleted(object sender, EventArgs eventArgs) {
      LoggingOpeningView(string.Format("ParameterPanel-TreeLoaded"));
    }

    /// <summary>
    /// A view model is built only when the panel is configured visible in the requested mode; the
    /// two mode checks are independent.
    /// </summary>
    public override bool Initialize(UiElementInitializeMode mode) {
      LoggingOpeningView("ParameterPanel-Initialize Before");
      if ((mode == UiElementInitializeMode.Minimized) && this.IsVisibleMinimized){
        InitializeListView();
      }

      if ((mode == UiElementInitializeMode.Maximized) && this.IsVisibleMaximized){
        InitializeTreeView();
      }

      LoggingOpeningView("ParameterPanel-Initialize End");

      return base.Initialize(mode);
    }

    /// <summary>
    /// Does nothing if a list already exists, so repeated Initialize calls do not reload it; with
    /// neither proxy set, nothing is created.
    /// </summary>
    public void InitializeListView(){
      if (_parameterListViewModel == null) {
        if (DtmController != null) {
          _parameterListViewModel = new ParameterListViewModel(DtmController, _parameterFilterProxy);
        }
        else if (DtmAxis != null) {
          _parameterListViewModel = new ParameterListViewModel(DtmAxis, _parameterFilterProxy);
        }

        if (_parameterListViewModel != null) {
          _parameterListViewModel.LoadCompleted += OnListLoadCompleted;
          _parameterListViewModel.Load();
        }
      }
    }

    /// <summary>
    /// Follows the same reuse rule as the list, but it also forwards the tree's filter-change event
    /// through OnParameterFilterChanged.
    /// </summary>
    public void InitializeTreeView(){
      if (_parameterTreeGridViewModel == null) {
        if (DtmController != null){
          _parameterTreeGridViewModel = new ParameterTreeViewModel(DtmController, _parameterFilterProxy);
          _parameterTreeGridViewModel.LoadCompleted += OnTreeLoadCompleted;
          _parameterTreeGridViewModel.ParameterFilterChanged += OnParameterFilterChanged;
          _parameterTreeGridViewModel.Load();
        }else if (DtmAxis != null){
          _parameterTreeGridViewModel = new ParameterTreeViewModel(DtmAxis, _parameterFilterProxy);
          _parameterTreeGridViewModel.LoadCompleted += OnTreeLoadCompleted;
          _parameterTreeGridViewModel.ParameterFilterChanged += OnParameterFilterChanged;
          _parameterTreeGridViewModel.Load();
        }
      }
    }

    /// <summary>
    /// Entering maximized state hides the list view model; OnMinimized mirrors this for the tree.
    /// </summary>
    protected override void OnMaximized() {
      base.OnMaximized();
      if (_parameterListViewModel != null) {
        _parameterListViewModel.HideView();
      }
    }

    protected override void OnMinimized() {
      base.OnMinimized();
      if (_parameterTreeGridViewModel != null) {
        _parameterTreeGridViewModel.HideView();
      }
    }
    #endregion

    /// <summary>
    /// Returns false when neither proxy is set; otherwise it returns the last proxy's result. A
    /// label equal to LabelAllParameters sets the default filter, and any other label selects the
    /// filter of that name.
    /// </summary>
    private bool SetParameterFilter(){
      bool retval = false;

      if (DtmController != null) {
        //If the panelname equals the default parameter filter name, set default filter (show all parameters)
        retval = (Label != LabelAllParameters ? DtmController.SetSelectedParameterFilter(Label) : DtmController.SetDefaultParameterFilter());
      }
      if (DtmAxis != null) {
        //If the panelname equals the default parameter filter name, set default filter (show all parameters)
        retval = (Label != LabelAllParameters ? DtmAxis.SetSelectedParameterFilter(Label) : DtmAxis.SetDefaultParameterFilter());
      }

      return retval;
    }

    /// <summary>
    /// The axis takes precedence here, e.g. axis id 2 gives "Axis 2"; with neither proxy set the
    /// result is an empty string.
    /// </summary>
    protected override string GetSourceItemId()
    {
      string retval = "";
      if (_dtmAxisProxy != null)
      {
        retval = string.Format("Axis {0}", _dtmAxisProxy.AxisId);
      }
      else if (_dtmControllerProxy != null)
      {
        retval = "Controller";
      }
      return retval;
    }

    #region Members
    private DtmControllerProxy _dtmControllerProxy;

    private DtmAxisProxy _dtmAxisProxy;

    /// <summary>
    /// Created by InitializeTreeView and set back to null when Release is called for maximized
    /// mode.
    /// </summary>
    private ParameterTreeViewModel _parameterTreeGridViewModel;

    /// <summary>
    /// Created by InitializeListView and set back to null when Release is called for minimized
    /// mode.
    /// </summary>
    private ParameterListViewModel _parameterListViewModel;

    private ViewModelBase _parameterContentViewModel;

    /// <summary>
    /// Passed into every list and tree view model this panel creates.
    /// </summary>
    private readonly ParameterFilterProxy _parameterFilterProxy;
    #endregion
  }
}
