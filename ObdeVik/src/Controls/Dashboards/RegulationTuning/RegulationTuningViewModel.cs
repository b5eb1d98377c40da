/*
 * Hosts the regulation tuning wizard inside an axis dashboard and ties the wizard's lifetime to
 * the dashboard's. InitView builds a RegulationWizardViewModel and its WizardView inside the named
 * transition control. Show then binds the wizard to the axis parameter dictionary, reads a
 * tuning-filtered snapshot of the axis parameters online, and initializes and shows the wizard,
 * stopping at the first step that fails. Finishing saves all axis parameters and cancelling only
 * sets a flag; both then navigate back to the axis dashboard. Hide and Release free both
 * dictionaries, and while the dashboard is shown a Cia402 fault opens a status dialog on the UI
 * thread.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CommonNetLib.Common;
using CommonNetLib.Controls.Transition;
using CommonNetLib.Controls.WaitCursor;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Services;
using CommonNetLib.MvvmFramework.Services.Dialogs;
using ObdeVik.Controls.Classes.StatusWindow;
using ObdeVik.Controls.Dashboards.AxisDashboard.BaseClasses;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.Controls.Dashboards.RegulationTuning.Pages;
using ObdeVik.Themes;
using ManagedParameterDictionaryProxy =
    ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionaryProxy;
using ManagedParameterEntryProxy =
             ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy;

namespace ObdeVik.Controls.Dashboards.RegulationTuning
{
    internal class RegulationTuningViewModel : AxisDashboardViewModelBase
    {
        #region Member Variables

        /// <summary>
        /// Wizard created in InitView; it stays null when the parent has no transition control,
        /// which makes Show return false and turns most wizard calls here into no-ops.
        /// </summary>
        private RegulationWizardViewModel _viewModel;

        /// <summary>
        /// Dictionary handed to the wizard; it is created lazily by ParameterDictionary and set
        /// back to null only when the axis accepts its release.
        /// </summary>
        private ManagedParameterDictionaryProxy _parameterDictionary;

        /// <summary>
        /// Second dictionary, restricted to the tuning filter and filled by an online read in Show;
        /// it is kept apart from the wizard's dictionary.
        /// </summary>
        private ManagedParameterDictionaryProxy _parameterDictionarySnapShot;

        private readonly IDialogService _dialogService = ServiceLocator.Resolve<IDialogService>();

        /// <summary>
        /// Dispatcher of the thread that constructs this object; ShowStatusDialog checks access
        /// against it and moves itself onto that thread when needed.
        /// </summary>
        private readonly Dispatcher _uiDispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Non-null only while ShowStatusDialog is inside ShowDialog; it prevents a second dialog
        /// and gives CloseStatusDialog a handle to close the open one.
        /// </summary>
        private StatusWindowViewModel _statusWindowModel;

        #endregion // Member Variables

        #region Constructor

        public RegulationTuningViewModel(UiElementViewModel parent,
                                         AxisDashboardPanelManager panelManager)
            : base(parent, "RegulationTuning")
        {
            DashboardType = DashboardType.Axis;
            DashboardPanelManager = panelManager;
        }

        #endregion // Constructor

        #region Properties

        public DtmControllerProxy DtmController { get; set; }

        /// <summary>
        /// Set by Finish. Hide checks it together with IsCanceled so that a wizard left open by the
        /// user is cancelled before teardown; Show resets both flags.
        /// </summary>
        public bool IsFinished { get; private set; }

        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Header text of the form "controller label - axis label"; the label-change handlers push
        /// it into the wizard header again whenever either device is renamed.
        /// </summary>
        public string Description
        {
            get
            {
                if (DtmAxis != null)
                {
                    return string.Format("{0} - {1}", DtmController.Label, DtmAxis.Label);
                }

                return "Unknown";
            }
        }

        /// <summary>
        /// The first access with an axis set creates the dictionary; after
        /// ReleaseParameterDictionaries clears the field, the next access creates a fresh one.
        /// </summary>
        public ManagedParameterDictionaryProxy ParameterDictionary
        {
            get
            {
                if (_parameterDictionary == null && DtmAxis != null)
                {
                    _parameterDictionary = DtmAxis.CreateParameterDictionary();
                }

                return _parameterDictionary;
            }
        }

        public Dispatcher UiDispatcher
        {
            get { return _uiDispatcher; }
        } 

        #endregion //Properties

        #region Event Handling

        /// <summary>
        /// Cancel only marks the state; NavigateBack then returns the container to the axis
        /// dashboard.
        /// </summary>
        private void ViewModelOnWizardCanceled(object sender, EventArgs eventArgs)
        {
            Cancel();

            NavigateBack();
        }

        /// <summary>
        /// Parameters are saved before navigating, so the save has returned before the container
        /// switches back to the axis dashboard.
        /// </summary>
        private void ViewModelOnWizardFinished(object sender, EventArgs eventArgs)
        {
            Finish();

            NavigateBack();
        }

        private void OnAxisLabelChanged(object sender, LabelChangedEventArgs arg)
        {
            if (_viewModel != null)
            {
                _viewModel.HeaderDescription = Description;
            }
        }

        private void OnControllerLabelChanged(object sender, LabelChangedEventArgs arg)
        {
            if (_viewModel != null)
            {
                _viewModel.HeaderDescription = Description;
            }
        }

        /// <summary>
        /// Subscribed only between Show and Hide. Any status other than Fault closes the dialog, so
        /// leaving the fault state clears it without user action.
        /// </summary>
        public void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs e)
        {
            if (e.NewStatus == Cia402Status.Fault)
            {
                ShowStatusDialog();
            }
            else
            {
                CloseStatusDialog();
            }
        }
        #endregion // Event Handling

        #region Methods

        /// <summary>
        /// Releases both dictionaries without writing the snapshot back, then runs the base
        /// release.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            ReleaseParameterDictionaries(false);

            return base.Release(mode);
        }

        /// <summary>
        /// Walks the page tree: a page that is a PageViewModelBase gets CleanUp and its sub-pages
        /// are not visited, while any other page is treated as a container whose SubPages are
        /// searched recursively.
        /// </summary>
        private static void CleanUpPages(System.Collections.Generic.IEnumerable<WizardPageViewModel> pageList)
        {
            foreach (var entry in pageList)
            {
                // hack to cast typed view model
                if (entry is PageViewModelBase)
                {
                    var viewModel = entry as PageViewModelBase;
                    viewModel.CleanUp();
                }
                else
                {
                    CleanUpPages(entry.SubPages);
                }
            }
        }

        /// <summary>
        /// Returns true only when an axis exists, the snapshot exists, the tuning filter is applied
        /// and the online read succeeds. On any false the snapshot is kept for later release, and
        /// an existing snapshot is reused rather than recreated.
        /// </summary>
        private bool MakeParameterDictionarySnaphot()
        {
            var resultValue = false;

            if (DtmAxis != null)
            {
                if (_parameterDictionarySnapShot == null)
                {
                    _parameterDictionarySnapShot = DtmAxis.CreateParameterDictionary();
                }

                if (_parameterDictionarySnapShot != null)
                {
                    if (_parameterDictionarySnapShot.SetParameterFilter(DtmAxis.TuningFilter, true))
                    {
                        var parameterEntryList = _parameterDictionarySnapShot.ParameterEntryItems;

                        var parameters = new System.Collections.Generic.List<ManagedParameterEntryProxy>(parameterEntryList);

                        resultValue = DtmAxis.ReadParameters(parameters, ReadAccessMode.Online);
                    }
                }
            }

            return resultValue;
        }

        /// <summary>
        /// With write true, the snapshot entries are written online to the axis before release.
        /// Each field is cleared only when its release succeeds, so a failed release keeps the
        /// reference and the next call tries again. Without an axis nothing is released.
        /// </summary>
        private void ReleaseParameterDictionaries(bool write)
        {
            if (DtmAxis != null)
            {
                if (_parameterDictionarySnapShot != null)
                {
                    if (write)
                    {
                        var parameterEntryList = _parameterDictionarySnapShot.ParameterEntryItems;

                        var parameters = new System.Collections.Generic.List<ManagedParameterEntryProxy>(parameterEntryList);

                        DtmAxis.WriteParameters(parameters, WriteAccessMode.Online);
                    }
                }

                if (_parameterDictionarySnapShot != null)
                {
                    if (DtmAxis.ReleaseParameterDictionary(_parameterDictionarySnapShot))
                    {
                        _parameterDictionarySnapShot = null;
                    }
                }

                if (_parameterDictionary != null)
                {
                    if (DtmAxis.ReleaseParameterDictionary(_parameterDictionary))
                    {
                        _parameterDictionary = null;
                    }
                }
            }
        }
        
        #endregion // Methods

        #region UIElementViewModel methods

        public override bool InitView(FrameworkElement parentControl)
        {
            // The base result is returned even when the wizard cannot be built here.
            var resultValue = base.InitView(parentControl);

            if (parentControl != null)
            {
                // The dialog service finds the owner window of the status dialog through this view.
                if (_dialogService != null)
                {
                    _dialogService.Register(parentControl);
                }
                // The wizard is built only when the parent contains the transition control;
                // otherwise _viewModel stays null.
                var transitionControl = parentControl.FindName(TransitionControlName) as TransitionCtrl;
                if (transitionControl != null)
                {
                    // Create and fill viewmodel
                    _viewModel = new RegulationWizardViewModel();
                    // Init receives the axis and controller before the view exists; parameters are
                    // bound later, in Show.
                    _viewModel.Init(DtmAxis, DtmController);

                    // Create view and set viewmodel
                    var view = new WizardView
                    {
                        DataContext = _viewModel
                    };

                    _viewModel.InitPageTransition(view);

                    _viewModel.WizardFinished += ViewModelOnWizardFinished;
                    _viewModel.WizardCanceled += ViewModelOnWizardCanceled;

                    _viewModel.HeaderLabel = (string)ResourceDictionary[ResourceKeys.LabelRegulationKey];
                    _viewModel.HeaderDescription = Description;
                    _viewModel.IsVisibleAxisStatusHeader = true;

                    _viewModel.HeaderImage = new BitmapImage(new Uri("pack://application:,,,/ResourcesNetLib;component/Resources/ico/wizard_tune.png"));

                    // Maximize and minimize requests from the wizard reach the panel manager
                    // through the overridden handlers below.
                    _viewModel.MaximizeParentView += OnMaximizeParentView;
                    _viewModel.MinimizeParentView += OnMinimizeParentView;

                    _viewModel.IsVisibleHelp = false;
                    _viewModel.IsEnabledHelp = false;

                    // These label subscriptions keep the header Description current when either
                    // device is renamed.
                    if (DtmController != null)
                    {
                        DtmController.LabelChanged += OnControllerLabelChanged;
                    }
                    if (DtmAxis != null)
                    {
                        DtmAxis.LabelChanged += OnAxisLabelChanged;
                    }

                    transitionControl.ShowPage(view);
                }
            }

            return resultValue;
        }

        /// <summary>
        /// Tells the wizard its parent is no longer minimized and asks the panel manager to
        /// maximize the dashboard, both before the base call.
        /// </summary>
        public override bool Maximize(FrameworkElement source)
        {
            if (_viewModel != null)
            {
                _viewModel.IsParentMinimized = false;
            }

            if (DashboardPanelManager != null)
            {
                DashboardPanelManager.MaximizeDashboard();
            }

            return base.Maximize(source);
        }

        /// <summary>
        /// Mirrors Maximize: the wizard is told its parent is minimized, then the panel manager
        /// minimizes the dashboard.
        /// </summary>
        public override bool Minimize(FrameworkElement source)
        {
            if (_viewModel != null)
            {
                _viewModel.IsParentMinimized = true;
            }

            if (DashboardPanelManager != null)
            {
                DashboardPanelManager.MinimizeDashboard();
            }

            return base.Minimize(source);
        }

        /// <summary>
        /// After the base handler runs, reports this dashboard to the panel manager as not
        /// selected.
        /// </summary>
        protected override void OnMinimizeParentView(object sender, EventArgs eventArgs)
        {
            base.OnMinimizeParentView(sender, eventArgs);

            if (DashboardPanelManager != null)
            {
                DashboardPanelManager.UpdateSelectedDashboard(this, false);
            }
        }

        /// <summary>
        /// After the base handler runs, reports this dashboard to the panel manager as selected.
        /// </summary>
        protected override void OnMaximizeParentView(object sender, EventArgs eventArgs)
        {
            base.OnMaximizeParentView(sender, eventArgs);

            if (DashboardPanelManager != null)
            {
                DashboardPanelManager.UpdateSelectedDashboard(this, true);
            }
        }

        /// <summary>
        /// Runs under a wait cursor, and each step runs only if all earlier ones succeeded.
        /// Example: with the wizard built and its dictionary bound, a failed online snapshot read
        /// makes MakeParameterDictionarySnaphot return false, so wizard Initialize, wizard Show and
        /// base.Show are skipped and false is returned.
        /// </summary>
        public override bool Show()
        {
            bool resultValue;

            using (new WaitCursor())
            {
                // Resetting both flags makes Hide treat this session as open until the wizard
                // finishes or is cancelled.
                IsCanceled = false;
                IsFinished = false;

                // Fault monitoring starts before the wizard is initialized.
                InitEvents();

                // Reading ParameterDictionary here creates the dictionary on the first Show and
                // again after each release.
                resultValue = (_viewModel != null) && _viewModel.Init(ParameterDictionary);

                if (resultValue)
                {
                    resultValue = MakeParameterDictionarySnaphot();
                }

                if (resultValue)
                {
                    resultValue = _viewModel.Initialize();
                }

                if (resultValue)
                {
                    resultValue = _viewModel.Show();
                }

                if (resultValue)
                {
                    resultValue = base.Show();
                }
            }

            return resultValue;
        }

        /// <summary>
        /// Order: mark the session cancelled if still open, stop fault monitoring, clean up the
        /// pages, release the dictionaries without writing, hide the wizard, then run base.Hide.
        /// </summary>
        public override bool Hide()
        {
            if (!IsCanceled && !IsFinished)
            {
                Cancel();
            }

            ReleaseEvents();

            if (_viewModel != null)
            {
                CleanUpPages(_viewModel.Pages);
            }

            ReleaseParameterDictionaries(false);

            if (_viewModel != null)
            {
                _viewModel.Hide();
            }

            return base.Hide();
        }

        private void InitEvents()
        {
            if (DtmAxis != null)
            {
                DtmAxis.Cia402StateChanged += OnCia402StateChanged;
            }
        }

        private void ReleaseEvents()
        {
            if (DtmAxis != null)
            {
                DtmAxis.Cia402StateChanged -= OnCia402StateChanged;
            }
        }

        #endregion // UIElementViewModel methods

        #region Wizard methods

        /// <summary>
        /// Only sets the flag; no parameters are written or restored here.
        /// </summary>
        public void Cancel()
        {
            IsCanceled = true;
        }

        /// <summary>
        /// Saves all axis parameters under a wait cursor; IsFinished is set only after the save
        /// call returns.
        /// </summary>
        public void Finish()
        {
            using (new WaitCursor())
            {
                SaveParameters();

                IsFinished = true;
            }
        }

        private void SaveParameters()
        {
            if (DtmAxis != null)
            {
                DtmAxis.SaveAllParameters(false, true);
            }
        }

        /// <summary>
        /// Does nothing unless the parent is an AxisDashboardContainerViewModel.
        /// </summary>
        private void NavigateBack()
        {
            if (Parent is AxisDashboardContainerViewModel)
            {
                var parent = Parent as AxisDashboardContainerViewModel;
                parent.NavigateToAxisDashboard();
            }
        }

        /// <summary>
        /// Does nothing while a dialog is already tracked. On another thread it queues itself on
        /// UiDispatcher with BeginInvoke and returns at once. On the UI thread it creates the
        /// status window for the axis, shows it through the dialog service, and clears the field
        /// when ShowDialog returns.
        /// </summary>
        private void ShowStatusDialog()
        {
            if (_dialogService != null && UiDispatcher != null && _statusWindowModel == null)
            {
                if (UiDispatcher.CheckAccess())
                {
                    _statusWindowModel = new StatusWindowViewModel(this);

                    _statusWindowModel.Init(DtmAxis);

                    _dialogService.ShowDialog(this, _statusWindowModel);

                    _statusWindowModel = null;
                }
                else
                {
                    UiDispatcher.BeginInvoke(new Action(ShowStatusDialog));
                }
            }
        }

        /// <summary>
        /// Closes the tracked status window by setting its DialogResult to true, then clears the
        /// field so that a later fault can open a new dialog.
        /// </summary>
        private void CloseStatusDialog()
        {
            if (_statusWindowModel != null)
            {
                _statusWindowModel.DialogResult = true;
                _statusWindowModel = null;
            }
        }

        #endregion // Wizard methods


    }
}
