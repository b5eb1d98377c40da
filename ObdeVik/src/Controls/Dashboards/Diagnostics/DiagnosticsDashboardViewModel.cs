using System;
using System.Collections.Generic;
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
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.BaseClasses;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Dashboards.RegulationTuning.Pages;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.Diagnostics
{
    /// <summary>
    /// The view model of a dashboard for diagnostics of an axis.
    /// </summary>
    /// <since>1.0.12.0</since>
    internal class DiagnosticsDashboardViewModel : AxisDashboardViewModelBase
    {
        #region Fields

        /// <summary>
        /// The dialog service.
        /// </summary>
        /// <since>1.0.12.0</since>
        private readonly IDialogService _dialogService = ServiceLocator.Resolve<IDialogService>();

        /// <summary>
        /// The dispatcher of the UI thread.
        /// </summary>
        /// <since>1.0.12.0</since>
        private readonly Dispatcher _uiDispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// The view model of the shown data.
        /// </summary>
        /// <since>1.0.12.0</since>
        private DiagnosticsViewModel _viewModel;

        /// <summary>
        /// The parameter dictionary used to store all required data (e.g. user input).
        /// </summary>
        /// <since>1.0.12.0</since>
        private ParameterDictionaryProxy _parameterDictionary;

        /// <summary>
        /// The snapshot of all parameters used to cancel this dialog.
        /// </summary>
        /// <since>1.0.12.0</since>
        private ParameterDictionaryProxy _parameterDictionarySnapShot;

        /// <summary>
        /// The view model of the status window.
        /// </summary>
        /// <since>1.0.12.0</since>
        private StatusWindowViewModel _statusWindowModel;

        #endregion

        #region  Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticsDashboardViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent element.</param>
        /// <param name="panelManager">The panel manager.</param>
        /// <since>1.0.12.0</since>
        public DiagnosticsDashboardViewModel(UiElementViewModel parent, AxisDashboardPanelManager panelManager)
            : base(parent, "Diagnostics")
        {
            // Marks this as a per-axis dashboard. The panel manager passed in is used for
            // maximizing, minimizing and tracking which dashboard is selected.
            DashboardType = DashboardType.Axis;
            DashboardPanelManager = panelManager;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the DtM controller.
        /// </summary>
        /// <value>The DtM controller.</value>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public DtmControllerProxy DtmController { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is finished.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is finished; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is canceled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is canceled; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public string Description
        {
            get
            {
                // Falls back to "Unknown" while no axis is attached. The label handlers rebuild
                // this text when the controller or the axis is renamed.
                if (DtmAxis != null)
                {
                    return string.Format("{0} - {1}", DtmController.Label, DtmAxis.Label);
                }

                return "Unknown";
            }
        }

        /// <summary>
        /// Gets the parameter dictionary that contains copies of some drive parameters for local manipulation.
        /// </summary>
        /// <value>The parameter dictionary.</value>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public ParameterDictionaryProxy ParameterDictionary
        {
            get
            {
                // Created on first access and then kept. It stays null while no axis is attached,
                // and the field is cleared only when the axis accepts its release.
                if ((_parameterDictionary == null) && (DtmAxis != null))
                {
                    _parameterDictionary = DtmAxis.CreateParameterDictionary();
                }

                return _parameterDictionary;
            }
        }

        /// <summary>
        /// Gets the dispatcher of the UI thread.
        /// </summary>
        /// <value>The UI dispatcher.</value>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public Dispatcher UiDispatcher
        {
            get
            {
                return _uiDispatcher;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Called when the wizard is canceled.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void ViewModelOnWizardCanceled(object sender, EventArgs eventArgs)
        {
            // The flag is set before navigating back, so a later Hide finds the wizard ended and
            // does not cancel it a second time.
            Cancel();

            NavigateBack();
        }

        /// <summary>
        /// Called when the wizard is finished.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void ViewModelOnWizardFinished(object sender, EventArgs eventArgs)
        {
            // Parameters are saved and the flag is set before navigating back, so a later Hide
            // does not treat the finished wizard as canceled.
            Finish();

            NavigateBack();
        }

        /// <summary>
        /// Called when the axis label changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="arg">The <see cref="LabelChangedEventArgs"/> instance containing the event data.</param>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void OnAxisLabelChanged(object sender, LabelChangedEventArgs arg)
        {
            // Ignored until InitView has created the wizard view model. InitView sets the header
            // itself.
            if (_viewModel != null)
            {
                _viewModel.HeaderDescription = Description;
            }
        }

        /// <summary>
        /// Called when the controller label changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="arg">The <see cref="LabelChangedEventArgs"/> instance containing the event data.</param>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void OnControllerLabelChanged(object sender, LabelChangedEventArgs arg)
        {
            // Description combines both labels, so a controller rename changes the header just
            // like an axis rename.
            if (_viewModel != null)
            {
                _viewModel.HeaderDescription = Description;
            }
        }

        /// <summary>
        /// Called when the drive state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Cia402StatusChangedEventArgs"/> instance containing the event data.</param>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs e)
        {
            // Only the Enabled state opens the status window. Every other state, including a drop
            // out of Enabled, closes it.
            if (e.NewStatus == Cia402Status.Enabled)
            {
                ShowStatusDialog();
                return;
            }

            CloseStatusDialog();
        }

        /// <summary>
        /// Releases the dashboard / UI element.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns><c>true</c> if succeeded; otherwise, <c>false</c>.</returns>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public override bool Release(UiElementInitializeMode mode)
        {
            // Both dictionaries are released without writing anything back to the drive, and this
            // happens before the base release runs.
            ReleaseParameterDictionaries(false);

            return base.Release(mode);
        }

        /// <summary>
        /// Cleans up all pages (and sub pages).
        /// </summary>
        /// <param name="pageList">The page list.</param>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private static void CleanUpPages(IEnumerable<WizardPageViewModel> pageList)
        {
            // A page deriving from PageViewModelBase cleans itself up, and its sub pages are not
            // visited. Any other page only acts as a container and is descended into.
            foreach (var page in pageList)
            {
                if (page is PageViewModelBase)
                {
                    var pageViewModelBase = page as PageViewModelBase;
                    pageViewModelBase.CleanUp();
                }
                else
                {
                    // Recursion
                    CleanUpPages(page.SubPages);
                }
            }
        }

        /// <summary>
        /// Create snapshot of the required parameters.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private bool MakeParameterDictionarySnaphot()
        {
            // Returns false when no axis is attached, the snapshot cannot be created, the tuning
            // filter cannot be applied, or the online read fails. An existing snapshot is reused
            // and read again.
            var result = false;

            if (DtmAxis != null)
            {
                if (_parameterDictionarySnapShot == null)
                {
                    _parameterDictionarySnapShot = DtmAxis.CreateParameterDictionary();
                }

                if ((_parameterDictionarySnapShot != null) &&
                    (_parameterDictionarySnapShot.SetParameterFilter(DtmAxis.TuningFilter, true)))
                {
                    var parameterItems = _parameterDictionarySnapShot.ParameterEntryItems;
                    // The entry items are copied into a new list and filled with current values
                    // read online from the drive.
                    result = DtmAxis.ReadParameters(new List<ParameterEntryProxy>(parameterItems), ReadAccessMode.Online);
                }
            }

            return result;
        }

        /// <summary>
        /// Releases the parameter dictionaries.
        /// </summary>
        /// <param name="write">if set to <c>true</c> write parameters to drive (only snapshot, not dictionary).</param>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void ReleaseParameterDictionaries(bool write)
        {
            // With no axis attached, nothing is written or released, and both fields keep their
            // dictionaries.
            if (DtmAxis != null)
            {
                if (_parameterDictionarySnapShot != null)
                {
                    // Only the snapshot is written back, which restores the values read by
                    // MakeParameterDictionarySnaphot. The working dictionary is released without
                    // being written.
                    if (write)
                    {
                        var parameterItems = _parameterDictionarySnapShot.ParameterEntryItems;
                        DtmAxis.WriteParameters(new List<ParameterEntryProxy>(parameterItems), WriteAccessMode.Online);
                    }
                }

                // Each field is cleared only when the axis confirms the release. A failed release
                // keeps the reference, so it is tried again on the next call.
                if (_parameterDictionarySnapShot != null &&
                    DtmAxis.ReleaseParameterDictionary(_parameterDictionarySnapShot))
                {
                    _parameterDictionarySnapShot = null;
                }

                if (_parameterDictionary != null && DtmAxis.ReleaseParameterDictionary(_parameterDictionary))
                {
                    _parameterDictionary = null;
                }
            }
        }

        /// <summary>
        /// Initializes the UI reflecting the dashboard (state = loaded).
        /// </summary>
        /// <param name="parentControl">The view control of the parent dashboard container.</param>
        /// <returns><c>true</c> if succeeded; otherwise, <c>false</c>.</returns>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public override bool InitView(FrameworkElement parentControl)
        {
            // The base view is initialized first. The wizard is built only when the parent
            // contains a TransitionCtrl named TransitionControlName; otherwise _viewModel stays
            // null.
            var result = base.InitView(parentControl);

            if (parentControl != null)
            {
                // The dialog service finds the owner window of the status dialog through this view.
                if (_dialogService != null)
                {
                    _dialogService.Register(parentControl);
                }
                var tabControl = parentControl.FindName(TransitionControlName) as TransitionCtrl;

                if (tabControl != null)
                {
                    _viewModel = new DiagnosticsViewModel();
                    _viewModel.Init(DtmAxis, DtmController);

                    var wizard = new WizardView { DataContext = _viewModel };

                    _viewModel.InitPageTransition(wizard);
                    _viewModel.WizardFinished += ViewModelOnWizardFinished;
                    _viewModel.WizardCanceled += ViewModelOnWizardCanceled;

                    _viewModel.HeaderLabel = (string)ResourceDictionary[ResourceKeys.LabelDiagnostics];
                    _viewModel.HeaderDescription = Description;
                    _viewModel.IsVisibleAxisStatusHeader = true;

                    _viewModel.HeaderImage =
                        new BitmapImage(
                            new Uri(
                                "pack://application:,,,/ResourcesNetLib;component/Resources/ico/wizard_diagnosis.png"));

                    _viewModel.MaximizeParentView += OnMaximizeParentView;
                    _viewModel.MinimizeParentView += OnMinimizeParentView;

                    _viewModel.IsVisibleHelp = false;
                    _viewModel.IsEnabledHelp = false;

                    // These handlers keep the header description in step when the controller or
                    // the axis is renamed.
                    if (DtmController != null)
                    {
                        DtmController.LabelChanged += OnControllerLabelChanged;
                    }

                    if (DtmAxis != null)
                    {
                        DtmAxis.LabelChanged += OnAxisLabelChanged;
                    }

                    // The wizard is shown only after its header and all of its handlers are in
                    // place.
                    tabControl.ShowPage(wizard);
                }
            }

            return result;
        }

        /// <summary>
        /// Maximizes the dashboard.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns><c>true</c> if succeeded; otherwise, <c>false</c>.</returns>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public override bool Maximize(FrameworkElement source)
        {
            // The wizard view model learns the new state before the panel manager and the base
            // class act on it.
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
        /// Minimizes the dashboard.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns><c>true</c> if succeeded; otherwise, <c>false</c>.</returns>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public override bool Minimize(FrameworkElement source)
        {
            // Mirrors Maximize, with the opposite state.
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
        /// Called when the parent view (container) gets minimized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <since>1.0.12.0</since>
        protected override void OnMinimizeParentView(object sender, EventArgs eventArgs)
        {
            base.OnMinimizeParentView(sender, eventArgs);

            // Reports this dashboard to the panel manager as no longer selected when its container
            // is minimized.
            if (DashboardPanelManager != null)
            {
                DashboardPanelManager.UpdateSelectedDashboard(this, false);
            }
        }

        /// <summary>
        /// Called when the parent view (container) gets maximized.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <since>1.0.12.0</since>
        protected override void OnMaximizeParentView(object sender, EventArgs eventArgs)
        {
            base.OnMaximizeParentView(sender, eventArgs);

            if (DashboardPanelManager != null)
            {
                // Reports this dashboard to the panel manager as the selected one when its
                // container is maximized.
                DashboardPanelManager.UpdateSelectedDashboard(this, true);
            }
        }

        /// <summary>
        /// Shows the dashboard.
        /// </summary>
        /// <returns><c>true</c> if succeeded; otherwise, <c>false</c>.</returns>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public override bool Show()
        {
            bool result;

            // Each step runs only if every earlier step succeeded, and the first failure makes
            // Show return false. The working dictionary is handed to the wizard first, and the
            // snapshot is read from the drive before the wizard is initialized and shown.
            using (new WaitCursor())
            {
                // These flags are reset so that hiding this showing without finishing or canceling
                // counts as a cancel.
                IsCanceled = false;
                IsFinished = false;

                // State events are subscribed before the other steps and stay subscribed even when
                // a later step fails. Only Hide removes them.
                InitEvents();

                result = (_viewModel != null) && _viewModel.Init(ParameterDictionary);

                if (result)
                {
                    result = MakeParameterDictionarySnaphot();
                }

                if (result)
                {
                    result = _viewModel.Initialize();
                }

                if (result)
                {
                    result = _viewModel.Show();
                }

                if (result)
                {
                    result = base.Show();
                }
            }

            return result;
        }

        /// <summary>
        /// Hides the dashboard.
        /// </summary>
        /// <returns><c>true</c> if succeeded; otherwise, <c>false</c>.</returns>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public override bool Hide()
        {
            // Closing the dashboard without finishing or canceling the wizard is treated as a
            // cancel.
            if (!IsCanceled && !IsFinished)
            {
                Cancel();
            }

            ReleaseEvents();
            if (_viewModel != null)
            {
                CleanUpPages(_viewModel.Pages);
            }

            // Nothing is written back to the drive here. The working dictionary and the snapshot
            // are only released.
            ReleaseParameterDictionaries(false);

            if (_viewModel != null)
            {
                _viewModel.Hide();
            }

            return base.Hide();
        }

        /// <summary>
        /// Initializes the events.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void InitEvents()
        {
            if (DtmAxis != null)
            {
                DtmAxis.Cia402StateChanged += OnCia402StateChanged;
            }
        }

        /// <summary>
        /// Releases the events.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void ReleaseEvents()
        {
            if (DtmAxis != null)
            {
                DtmAxis.Cia402StateChanged -= OnCia402StateChanged;
            }
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public void Cancel()
        {
            IsCanceled = true;
        }

        /// <summary>
        /// Finishes this instance.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        public void Finish()
        {
            // The finished flag is set only after SaveParameters returns, and both happen under a
            // wait cursor.
            using (new WaitCursor())
            {
                SaveParameters();

                IsFinished = true;
            }
        }

        /// <summary>
        /// Saves the parameters.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void SaveParameters()
        {
            if (DtmAxis != null)
            {
                DtmAxis.SaveAllParameters(false, true);
            }
        }

        /// <summary>
        /// Navigates back to the axis dashboard.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void NavigateBack()
        {
            // Navigation back happens only when the parent is an AxisDashboardContainerViewModel.
            // With any other parent, nothing happens.
            var axisDashboardContainer = Parent as AxisDashboardContainerViewModel;

            if (axisDashboardContainer != null)
            {
                axisDashboardContainer.NavigateToAxisDashboard();
            }
        }

        /// <summary>
        /// Shows the status dialog.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void ShowStatusDialog()
        {
            // _statusWindowModel is non-null only while a status window is open. This keeps a
            // repeated Enabled state from opening a second window.
            if ((_dialogService != null) && (UiDispatcher != null) && (_statusWindowModel == null))
            {
                // State events may arrive on another thread. In that case the call is queued to
                // the UI dispatcher with BeginInvoke, so the caller is not held up, and it runs
                // again there.
                if (UiDispatcher.CheckAccess())
                {
                    // Open window in UI thread of the view model
                    _statusWindowModel = new StatusWindowViewModel(this);
                    _statusWindowModel.Init(DtmAxis);
                    _dialogService.ShowDialog(this, _statusWindowModel);
                    // Cleared once ShowDialog returns, so the field marks the window as open only
                    // until then.
                    _statusWindowModel = null;
                }
                else
                {
                    UiDispatcher.BeginInvoke(new Action(ShowStatusDialog));
                }
            }
        }

        /// <summary>
        /// Closes the status dialog.
        /// </summary>
        /// <remarks>Execution time is out of focus.</remarks>
        /// <since>1.0.12.0</since>
        private void CloseStatusDialog()
        {
            // Does nothing when no window is open. Otherwise the window is ended through its
            // DialogResult and forgotten, so the next Enabled state can open a new one.
            if (_statusWindowModel != null)
            {
                _statusWindowModel.DialogResult = true;
                _statusWindowModel = null;
            }
        }

        #endregion
    }
}
