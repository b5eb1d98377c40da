/*
 * Shows one of three motion profiles, chosen by the operation-mode combo box, beside a
 * fixed-division plot, and keeps panel navigation in step with the axis drive state. DtmAxisProxy
 * must be set before a minimized Initialize. Only then is the Cia402 state handler attached and
 * the three lazily created profile view models wired to the proxy with one shared Guid. The
 * selected label's position in OperationModes picks which profile becomes ProfileContentViewModel.
 * Maximize and Minimize switch the "LayoutRoot" grid between a split layout and a single top-left
 * cell. The split layout is given default sizes on the first Maximize, saved on each later
 * Minimize and restored on the next Maximize.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.CommanderPanel.Views.SingleTarget;
using ObdeVik.Controls.Panels.CommanderPanel.Views.SingleTarget;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy.DtmAxis;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using ObdeVik.Controls.Dashboards.Classes;

namespace ObdeVik.Controls.Panels.CommanderPanel
{
    //***************************************************************************
    // Namespace: ObdeVik.Controls.Panels.CommanderPanel
    // Class:     SingleTargetPanelViewModel is a UI element to represent a panel
    //            showing motion profiles for single target movement (position,
    //            veloctiy or current profile).
    //            Each profile contains a list of profile parameters on the left
    //            side. The graph is shown on the right side.
    //***************************************************************************
    internal class SingleTargetPanelViewModel : PanelViewModelBase
    {
        //// Private fields
        private List<string> _operationModes;
        /// <summary>
        /// Created on first read of ModeSelectionChangedCommand and reused afterwards.
        /// </summary>
        private ICommand _modeSelectionChangedCommand;
        private Cia402Status _deviceState;
        private UiElementViewModel _profileContentViewModel;
        private PositionProfileViewModel _positionProfileViewModel;
        private VelocityProfileViewModel _velocityProfileViewModel;
        private CurrentProfileViewModel _currentProfileViewModel;
        /// <summary>
        /// False until the first Maximize applies the default split layout. While false,
        /// StorePanelsState and LoadPanelsState do nothing, and Maximize runs InitPanelsState
        /// instead.
        /// </summary>
        private Boolean _panelsStateIsValid = false;

        /// <summary>
        /// Cloned snapshot of the grid's row and column definitions, taken when minimizing. It is
        /// cloned before the minimize code shrinks the live definitions, so it keeps the split
        /// sizes.
        /// </summary>
        private readonly List<RowDefinition> _rowDefinitionCollection = new List<RowDefinition>();
        private readonly List<ColumnDefinition> _columnDefinitionCollection = new List<ColumnDefinition>();
        private FixDivPlotModel _plotModel = new FixDivPlotModel();

        private String _currentOperationMode;
        private String _modeLabel = "Mode";

        private readonly List<OxyColor> _colors = new List<OxyColor>
                                                      {
                                                          OxyColors.Red,
                                                          OxyColors.Blue,
                                                      };

        //// Constructor

        //***************************************************************************
        // Constructor:  SingleTargetPanelViewModel initializes the SingleTargetPanelViewModel object.
        //               It creates a new instance with the class internal variables
        //               to values.
        //
        // Parameters:   dashboardPanelManager: Instance of the class DashboardPanelManager
        //               parent:           Instance of the class UiElementViewModel
        //               priority:         Priority of the ViewModel
        //               label:            Label of the ViewModel
        //               prefix:           Prefix of the ViewModel
        //***************************************************************************
        public SingleTargetPanelViewModel(IDashboardPanelManager dashboardPanelManager, UiElementViewModel parent, Int32 priority, String label, String prefix)
            : base(dashboardPanelManager, parent, "SingleTargetPanel", priority)
        {
            Prefix = prefix;
            Label = label;

            // The order of these labels is significant: ShowCurrentOperationMode maps index 0, 1
            // and 2 to the position, velocity and current profiles.
            OperationModes = new List<string>
                                 {
                                     (String)ResourceDictionaries.ResourceDictionary[Themes.ResourceKeys.LabelPositionMode],
                                     (String)ResourceDictionaries.ResourceDictionary[Themes.ResourceKeys.LabelVelocityMode],
                                     (String)ResourceDictionaries.ResourceDictionary[Themes.ResourceKeys.LabelCurrentMode],
                                 };
            SetHelpId(32, 7, 0, 0);
            // The plot is set up once here, so axes are not added again on later Initialize or
            // Show calls.
            InitPlotModel();
        }

        //// Public properties

        //+ ModeSelectionChangedCommand
        public ICommand ModeSelectionChangedCommand
        {
            get
            {
                // The command can always execute; the handler gets the combo box's
                // SelectionChangedEventArgs.
                return _modeSelectionChangedCommand ??
                       (_modeSelectionChangedCommand =
                        new DelegateCommand<SelectionChangedEventArgs>(OnModeSelectionChangedCommand, e => true));
            }
        }

        //+DeviceState
        public Cia402Status DeviceState
        {
            get { return _deviceState; }
            set
            {
                // Raises the change on every set, even when the status is unchanged.
                _deviceState = value;
                OnPropertyChanged("DeviceState");
            }
        }

        #region PRIVATE PROPERTIES
        private PanelContainerViewModel PanelContainer
        {
            get
            {
                // Returns null when the parent is not a PanelContainerViewModel, which turns off
                // EnablePanelNavigation.
                var panelContainer = Parent as PanelContainerViewModel;
                if (panelContainer != null) return panelContainer;
                return null;
            }
        }
        #endregion

        //// Public methods

        //***************************************************************************
        // Method    :   Initialize
        //
        // Note      :   In minimized mode the panel follows the axis state changes
        //               and prepares the profiles before the base initialization.
        //***************************************************************************////
        public override Boolean Initialize(UiElementInitializeMode mode)
        {
            // Stays true for any mode other than Minimized, so base.Initialize is then always
            // called.
            Boolean hasInitializedProfiles = true;
            LoggingOpeningView("SingleTargetPanel-Open Before");
            if (mode == UiElementInitializeMode.Minimized && DtmAxisProxy != null)
            {
                // The handler is attached on each minimized initialization and detached by the
                // minimized Release.
                DtmAxisProxy.Cia402StateChanged -= OnCia402StateChanged;
                // Removing the handler first keeps a single subscription if Initialize runs twice
                // without a Release in between.
                DtmAxisProxy.Cia402StateChanged += OnCia402StateChanged;
                DeviceState = DtmAxisProxy.Cia402Status;
                // Reading the profile properties here also creates the three profile view models
                // on first use.
                hasInitializedProfiles = InitializeProfiles();
                // Choose and show a profile now, so the minimized view is not empty before the
                // first Show.
                SetInitOperationMode();
                ShowCurrentOperationMode();
            }

            // When profile setup reports failure, base.Initialize is skipped and false is
            // returned.
            var result = hasInitializedProfiles ? base.Initialize(mode) : hasInitializedProfiles;
            LoggingOpeningView("SingleTargetPanel-Open End");
            return result;
        }

        private void SetInitOperationMode()
        {
            // Only fills in a default; a mode the user already picked is kept across later Show
            // calls.
            if (OperationModes.Count > 0 && string.IsNullOrEmpty(CurrentOperationMode))
            {
                CurrentOperationMode = OperationModes[0];
            }
        }

        private Boolean InitializeProfiles()
        {
            Boolean hasInitializedProfiles = false;
            // A new Guid on each call, shared by all three profiles so that they use the same
            // target sequence manager.
            Guid targetSequenceManagerGuid = Guid.NewGuid();
            // The getter creates the instance when it is missing, so this branch is taken whenever
            // the constructor succeeds.
            if (PositionProfileViewModel != null)
            {
                PositionProfileViewModel.TargetSequenceManagerGuid = targetSequenceManagerGuid;
                PositionProfileViewModel.DtmAxisProxy = DtmAxisProxy;
                hasInitializedProfiles = true;
            }
            if (VelocityProfileViewModel != null)
            {
                VelocityProfileViewModel.TargetSequenceManagerGuid = targetSequenceManagerGuid;
                VelocityProfileViewModel.DtmAxisProxy = DtmAxisProxy;
                hasInitializedProfiles = true;
            }
            if (CurrentProfileViewModel != null)
            {
                CurrentProfileViewModel.TargetSequenceManagerGuid = targetSequenceManagerGuid;
                CurrentProfileViewModel.DtmAxisProxy = DtmAxisProxy;
                hasInitializedProfiles = true;
            }
            return hasInitializedProfiles;
        }


        private void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs e)
        {
            // Update the state first, because CanLeave reads DeviceState.
            DeviceState = e.NewStatus;
            EnablePanelNavigation(CanLeave());
        }

        #region Public Public methods

        //***************************************************************************
        // Method    :   CanLeave
        // Notes     :   This method is used to check whether the view can be left, if during the execution of Commends of Single Position,canceling the commands is required and to confirm before leaving the workflow
        //***************************************************************************////
        public bool CanLeave()
        {
            // Leaving is blocked only while the drive is in RespondingToTarget; every other status
            // allows it.
            return DeviceState != Cia402Status.RespondingToTarget;
        }
        #endregion

        #region Private Methods
        private void EnablePanelNavigation(bool enable)
        {
            // Only the panel the container has selected may change its navigation.
            if(this.PanelContainer != null
               && this.PanelContainer.SelectedPanelViewModel == this)
            {
                // A maximized panel always disables navigation; for example enable = true with
                // IsMaximized = true passes false.
                this.PanelContainer.EnableNavigation(enable && !this.IsMaximized);
            }
        }

        private void InitPlotModel()
        {
            InitPlotModelLegend();
            InitPlotModelMargins();
            InitPlotModelAxis();
            // Refresh the model after the legend, margins and axes are set, then let any line
            // series rescale their automatic axes.
            PlotModel.Update(true);
            UpdateAxis();
        }

        private void InitPlotModelMargins()
        {
            PlotModel.Padding = new OxyThickness(0, 0, 0, 0);
            PlotModel.PlotMargins = new OxyThickness(0, 0, 0, 0);
            PlotModel.AxisTierDistance = 0;
        }

        private void InitPlotModelAxis()
        {
            const Int32 nbDivsX = 10;
            const Int32 nbDivsY = 8;

            // NaN minimum and maximum let the bottom axis scale itself; the axis is split into 10
            // divisions.
            var xAxis = new FixDivLinearAxis(PlotModel, AxisPosition.Bottom, double.NaN, double.NaN, null)
            {
                MajorGridlineStyle = LineStyle.DashDot,
                MinorGridlineStyle = LineStyle.None,
                AxisTickToLabelDistance = 0.0,
                AxisTitleDistance = 0.0,
                MajorTickSize = 0.0,
            };
            xAxis.SetNbOfDivs(nbDivsX);
            PlotModel.Axes.Add(xAxis);

            // The left axis has a fixed minimum of -6.4 and an automatic maximum, over 8
            // divisions.
            var yAxis = new FixDivLinearAxis(PlotModel, AxisPosition.Left, -6.4, double.NaN, null)
            {
                MajorGridlineStyle = LineStyle.DashDot,
                MinorGridlineStyle = LineStyle.None,
                AxisTickToLabelDistance = 0.0,
                AxisTitleDistance = 0.0,
                MajorTickSize = 0.0,
            };
            yAxis.SetNbOfDivs(nbDivsY);
            PlotModel.Axes.Add(yAxis);
        }

        private void InitPlotModelLegend()
        {
            // The legend sits outside the plot at the bottom left, laid out horizontally, with no
            // title and a transparent background and border.
            PlotModel.LegendTitle = string.Empty;
            PlotModel.LegendOrientation = LegendOrientation.Horizontal;
            PlotModel.LegendPlacement = LegendPlacement.Outside;
            PlotModel.LegendPosition = LegendPosition.BottomLeft;
            PlotModel.LegendBackground = OxyColors.Transparent;
            PlotModel.LegendBorder = OxyColors.Transparent;
            PlotModel.LegendPadding = 4;
            PlotModel.LegendItemOrder = LegendItemOrder.Normal;
        }

        //***************************************************************************
        // Method:  Release method of SingleTargetPanelViewModel class for closing its view.
        //          The release itself is done by the base class.
        //
        // Parameters:    mode – definition of the mode for the release process
        //***************************************************************************
        public override Boolean Release(UiElementInitializeMode mode)
        {
            LoggingOpeningView("SingleTargetPanel-Close Before");
            // Balances the handler attach done in a minimized Initialize.
            if (mode == UiElementInitializeMode.Minimized && DtmAxisProxy != null)
            {
                DtmAxisProxy.Cia402StateChanged -= OnCia402StateChanged;
            }
            var result = base.Release(mode);
            LoggingOpeningView("SingleTargetPanel-Close End");
            return result;
        }

        #endregion

        //**************************************************************************
        // Getter/setter accessor to set the controls to contents of the
        // profile view (position, velocity or current profile).
        //**************************************************************************
        public UiElementViewModel ProfileContentViewModel
        {
            get { return _profileContentViewModel; }
            set
            {
                _profileContentViewModel = value;
                OnPropertyChanged("ProfileContentViewModel");
            }
        }

        private PositionProfileViewModel PositionProfileViewModel
        {
            // The profile view models are created lazily with this panel as their parent, and each
            // is kept for the panel's lifetime.
            get { return _positionProfileViewModel ?? (_positionProfileViewModel = new PositionProfileViewModel(this)); }
        }

        private VelocityProfileViewModel VelocityProfileViewModel
        {
            get { return _velocityProfileViewModel ?? (_velocityProfileViewModel = new VelocityProfileViewModel(this)); }
        }

        private CurrentProfileViewModel CurrentProfileViewModel
        {
            get { return _currentProfileViewModel ?? (_currentProfileViewModel = new CurrentProfileViewModel(this)); }
        }

        /// <summary>
        /// Reference to the dtm axis proxy
        /// </summary>
        public DtmAxisProxy DtmAxisProxy { get; set; }

        /// <summary>
        /// Plot model shown on the panel
        /// </summary>
        public FixDivPlotModel PlotModel
        {
            get { return _plotModel; }
            set
            {
                _plotModel = value;
                OnPropertyChanged("PlotModel");
            }
        }

        /// <summary>
        /// Operation modes to change target values
        /// </summary>
        public List<String> OperationModes
        {
            get { return _operationModes; }
            set { _operationModes = value; OnPropertyChanged("OperationModes"); }
        }

        /// <summary>
        /// Label of the mode combo box
        /// </summary>
        public String ModeLabel
        {
            get { return _modeLabel; }
            set { _modeLabel = value; OnPropertyChanged("ModeLabel"); }
        }

        /// <summary>
        /// Current operation mode
        /// </summary>
        public String CurrentOperationMode
        {
            get { return _currentOperationMode; }
            set { _currentOperationMode = value; OnPropertyChanged("CurrentOperationMode"); }
        }

        private void OnModeSelectionChangedCommand(SelectionChangedEventArgs e)
        {
            // Only the first added item counts; a null argument or a deselection with no added
            // items is ignored.
            if (e != null && e.AddedItems.Count > 0)
            {
                var selectedMode = e.AddedItems[0] as String;
                if (!string.IsNullOrEmpty(selectedMode))
                {
                    // The mode is replaced only when one is already set and differs from the
                    // selection.
                    if (!string.IsNullOrEmpty(CurrentOperationMode) && CurrentOperationMode != selectedMode)
                    {
                        CurrentOperationMode = selectedMode;
                    }

                    // The profile for CurrentOperationMode is shown again even when the mode did
                    // not change.
                    OnOperationModeChanged();
                }
            }
        }

        #region MINMAX OPERATIONS
        private static void HideGridSplitters(Grid layoutRootGrid)
        {
            var gridLengthConverter = new GridLengthConverter();
            // "0" converts to a zero-pixel GridLength, which collapses the splitter column 1 and
            // row 1.
            var hide = gridLengthConverter.ConvertFrom("0");
            if (hide != null)
            {
                if (layoutRootGrid.ColumnDefinitions.Count > 1)
                {
                    layoutRootGrid.ColumnDefinitions[1].Width = (GridLength)hide;
                }
                if (layoutRootGrid.RowDefinitions.Count > 1)
                {
                    layoutRootGrid.RowDefinitions[1].Height = (GridLength)hide;
                }
            }
        }

        private void InitPanelsState(Grid layoutRootGrid)
        {
            // Runs once, while no layout has been saved yet; a null grid leaves the flag false.
            if (layoutRootGrid != null && !_panelsStateIsValid)
            {
                int i = 0;
                foreach (ColumnDefinition columnDefinition in layoutRootGrid.ColumnDefinitions)
                {
                    if (i == 0)
                    {
                        // Columns 0 and 2 get equal star shares (6:6) around an 8-pixel splitter
                        // column; columns after index 2 are left as they are.
                        columnDefinition.Width = new GridLength(6, GridUnitType.Star);
                    }
                    else if (i == 1)
                    {
                        columnDefinition.Width = new GridLength(8, GridUnitType.Pixel);
                    }
                    else if (i == 2)
                    {
                        columnDefinition.Width = new GridLength(6, GridUnitType.Star);
                    }

                    i++;
                }

                i = 0;
                foreach (RowDefinition columnDefinition in layoutRootGrid.RowDefinitions)
                {
                    if (i == 0)
                    {
                        // Rows split the star space 4:8. For 608 pixels of height, the 8-pixel
                        // splitter leaves 600, so row 0 gets 200 and row 2 gets 400; row 0 never
                        // drops below 194.
                        columnDefinition.Height = new GridLength(4, GridUnitType.Star);
                        columnDefinition.MinHeight = 194.0;
                    }
                    else if (i == 1)
                    {
                        columnDefinition.Height = new GridLength(8, GridUnitType.Pixel);
                    }
                    else if (i == 2)
                    {
                        columnDefinition.Height = new GridLength(8, GridUnitType.Star);
                    }

                    i++;
                }
                // Lay out the grid at once so the new sizes take effect before the rest of
                // Maximize runs.
                layoutRootGrid.UpdateLayout();
                _panelsStateIsValid = true;
            }
        }

        private void StorePanelsState(Grid layoutRootGrid)
        {
            // Nothing is stored before the first Maximize, so the snapshot always holds a split
            // layout.
            if (layoutRootGrid != null && _panelsStateIsValid)
            {
                _columnDefinitionCollection.Clear();
                foreach (ColumnDefinition columnDefinition in layoutRootGrid.ColumnDefinitions)
                {
                    // Clones are stored so later changes to the live definitions during minimizing
                    // do not alter the snapshot.
                    _columnDefinitionCollection.Add(DashboardHelper.CloneElement(columnDefinition));
                }
                _rowDefinitionCollection.Clear();
                foreach (RowDefinition rowDefinition in layoutRootGrid.RowDefinitions)
                {
                    _rowDefinitionCollection.Add(DashboardHelper.CloneElement(rowDefinition));
                }
            }
        }

        private void LoadPanelsState(Grid layoutRootGrid)
        {
            if (layoutRootGrid != null && _panelsStateIsValid)
            {
                // The grid's definitions are replaced by fresh clones, so the snapshot stays
                // unchanged and can be restored again on the next Maximize.
                layoutRootGrid.ColumnDefinitions.Clear();
                foreach (ColumnDefinition columnDefinition in _columnDefinitionCollection)
                {
                    layoutRootGrid.ColumnDefinitions.Add(DashboardHelper.CloneElement(columnDefinition));
                }
                layoutRootGrid.RowDefinitions.Clear();
                foreach (RowDefinition rowDefinition in _rowDefinitionCollection)
                {
                    layoutRootGrid.RowDefinitions.Add(DashboardHelper.CloneElement(rowDefinition));
                }
            }
        }

        public override Boolean Maximize(FrameworkElement source)
        {
            // The base resize runs first; its result is returned whatever the grid handling does.
            var isResized = base.Maximize(source);

            var layoutRootGrid = source.FindName("LayoutRoot") as Grid;
            // The first Maximize applies default sizes; later ones restore the layout saved by the
            // last Minimize.
            if (!_panelsStateIsValid)
            {
                InitPanelsState(layoutRootGrid);
            }
            else
            {
                LoadPanelsState(layoutRootGrid);
            }

            // Children are maximized before the selected profile is shown again in the new layout.
            if(ChildElements != null)
            {
                foreach (var childVM in ChildElements)
                {
                      childVM.Maximize(source);
                }

                ShowSelectedProfile();
            }
            
            return isResized;
        }

        public override Boolean Minimize(FrameworkElement source)
        {
            var isResized = base.Minimize(source);

            // Nothing is stored or collapsed when the view has no element named "LayoutRoot" of
            // type Grid.
            var layoutRootGrid = source.FindName("LayoutRoot") as Grid;
            if (layoutRootGrid != null)
            {
                // The state must be stored before the splitters and the second row and column are
                // collapsed, or the snapshot would keep the collapsed sizes.
                StorePanelsState(layoutRootGrid);
                HideGridSplitters(layoutRootGrid);
                // Leaves only cell 0,0 visible after the splitters are already hidden.
                OnMinimizePanel(layoutRootGrid);
            }

            if (ChildElements != null)
            {
                foreach (var childVM in ChildElements)
                {
                    childVM.Minimize(source);
                }

                ShowSelectedProfile();
            }

            return isResized;
        }


        private void OnMinimizePanel(Grid layoutRootGrid)
        {
            var gridLengthConverter = new GridLengthConverter();
            var hide = gridLengthConverter.ConvertFrom("0");
            var maximum = gridLengthConverter.ConvertFrom("*");
            // Row 0 and column 0 fill the available space, while row 2 and column 2 are collapsed
            // to zero.
            if (layoutRootGrid.ColumnDefinitions.Count > 1 && layoutRootGrid.RowDefinitions.Count > 1)
            {
                if (maximum != null)
                {
                    layoutRootGrid.ColumnDefinitions[0].Width = (GridLength)maximum;
                    layoutRootGrid.RowDefinitions[0].Height = (GridLength)maximum;
                }
                if(hide != null)
                {
                    layoutRootGrid.RowDefinitions[2].Height = (GridLength)hide;
                    layoutRootGrid.ColumnDefinitions[2].Width = (GridLength)hide;
                }
            }
        }

        #endregion

        public override Boolean Show()
        {
            LoggingOpeningView("SingleTargetPanel-Show Before");
            // The mode is set and shown only when the base Show succeeds.
            Boolean isShow = base.Show();
            if (isShow)
            {
                SetInitOperationMode();
                ShowCurrentOperationMode();
            }
            LoggingOpeningView("SingleTargetPanel-Show End");
            return isShow;
        }

        public override Boolean Hide()
        {
            LoggingOpeningView("SingleTargetPanel-Hide Before");
            // Children are hidden before the panel itself.
            if (ChildElements != null)
            {
                foreach (var childVM in ChildElements)
                {
                    childVM.Hide();
                }
            }
            LoggingOpeningView("SingleTargetPanel-Hide End");
            return base.Hide();
        }

        private void ShowCurrentOperationMode()
        {
            if (OperationModes != null)
            {
                int i = 0;
                // The mode is matched by its resource label text. The index of the first match
                // chooses the profile, and a label not in the list shows nothing.
                foreach (var mode in OperationModes)
                {
                    if (mode == CurrentOperationMode)
                    {
                        switch (i)
                        {
                            case 0:
                                ShowProfilePositionMode();
                                break;
                            case 1:
                                ShowProfileVelocityMode();
                                break;
                            case 2:
                                ShowProfileCurrentMode();
                                break;
                            // Any index beyond 2 falls back to the position profile.
                            default:
                                ShowProfilePositionMode();
                                break;
                        }
                        break;
                    }
                    i++;
                }
            }
        }

        private void ShowProfileVelocityMode()
        {
            ModeLabel = "Mode";
            ProfileContentViewModel = VelocityProfileViewModel;
            ShowSelectedProfile();
        }

        private void ShowProfilePositionMode()
        {
            ModeLabel = "Mode";
            ProfileContentViewModel = PositionProfileViewModel;
            ShowSelectedProfile();
        }

        private void ShowSelectedProfile()
        {
            // A profile whose minimized initialization is done is shown now. Otherwise its
            // visibility is set to apply once initialization completes.
            if (ProfileContentViewModel != null)
            {
                if (ProfileContentViewModel.IsInitializedMinimized)
                {
                    ProfileContentViewModel.Show();
                }
                else
                {
                    ProfileContentViewModel.SetAfterInitVisibility(UiElementInitializeMode.Minimized, true);
                }
            }
        }

        private void ShowProfileCurrentMode()
        {
            ModeLabel = "Mode";
            ProfileContentViewModel = CurrentProfileViewModel;
            ShowSelectedProfile();
        }

        private void OnOperationModeChanged()
        {
            ShowCurrentOperationMode();
        }

        private void UpdateAxis()
        {
            // Only FixDivLineSeries are refreshed; other series types are skipped.
            foreach (var serie in PlotModel.Series)
            {
                var fixDivLineSerie = serie as FixDivLineSeries;
                if (fixDivLineSerie != null)
                {
                    fixDivLineSerie.RefreshAutoAxes(false);
                }
            }
        }

        protected override string GetSourceItemId()
        {
            String sourceItemId = "";
            if (DtmAxisProxy != null)
            {
                // An empty ID is returned when no axis proxy is set, for example "Axis 3" when
                // AxisId is 3.
                sourceItemId = String.Format("Axis {0}", DtmAxisProxy.AxisId);
            }
            return sourceItemId;
        }
    }
}
