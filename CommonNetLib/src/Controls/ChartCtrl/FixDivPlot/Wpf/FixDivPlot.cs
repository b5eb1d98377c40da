/*
 * Extends the base WPF Plot with a draggable vertical tracker, a trigger marker and per-series
 * legend items, all driven by a FixDivPlotModel whose series are FixDivLineSeries. Mouse input
 * goes to the model first. A left press within MinDistanceToTracker pixels of the tracker grabs
 * it; other presses get a manipulator chosen from the button, click count and modifier keys.
 * Tracker and trigger state lives both in the two manipulator fields here and in the model flags
 * TimebaseInfo.IsTrackerActive and IsTriggerVisible, and the Show and Hide methods keep the two in
 * step. Every tracker move pushes the new screen position into each line series, and UpdateVisuals
 * rebuilds the model's legend items before the base redraw.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.ChartCtrl.Series;
using CommonNetLib.ChartCtrl.Wpf;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Manipulators;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf.ContextMenus;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf.Legend;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf.Tracker;
using TrackerHitResult = CommonNetLib.ChartCtrl.TrackerHitResult;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf
{
    /// <summary>
    /// Plot control with tracker, trigger and legend support.
    /// </summary>
    public class FixDivPlot : Plot
    {
        #region Constants and Fields

        /// <summary>
        /// Registered with default false; each change runs TriggerVisibilityChanged, which shows or
        /// hides the trigger manipulator and then fully invalidates the plot.
        /// </summary>
        public static readonly DependencyProperty IsTriggerVisibleProperty = DependencyProperty.Register(
            "IsTriggerVisible", typeof (bool), typeof (FixDivPlot), new PropertyMetadata(false, TriggerVisibilityChanged));

        /// <summary>
        /// Horizontal distance in pixels (20 from the constructor) that decides whether a left
        /// press grabs the tracker or, while the tracker is visible, starts a zoom rectangle.
        /// </summary>
        protected double MinDistanceToTracker { get; set; }

        private readonly ObservableCollection<LegendDefinition> _legendDefinitions;

        /// <summary>
        /// Trigger overlay currently in the overlays panel, or null; ShowTrigger and HideTrigger
        /// keep at most one there.
        /// </summary>
        private FrameworkElement _currentTrigger;

        /// <summary>
        /// Legend element held in grid; HideLegend removes it and clears this field.
        /// </summary>
        private FrameworkElement _currentLegend;

        /// <summary>
        /// Tracker manipulator while the tracker is shown, null when hidden; it is assigned through
        /// the TrackerManipulator property so the context menu check mark follows.
        /// </summary>
        private ManipulatorBase _trackerManipulator;

        /// <summary>
        /// Trigger manipulator while the trigger is shown; ShowTriggerManipulator creates it and
        /// HideTriggerManipulator completes and clears it.
        /// </summary>
        private ManipulatorBase _triggerManipulator;

        #endregion Constants and Fields

        #region Properties

        /// <summary>
        /// Gets the tracker manipulator.
        /// </summary>
        public FixDivTrackerManipulator TrackerManipulator
        {
            get
            {
                // Yields null when the field holds another manipulator type, so callers treat that
                // like having no tracker.
                return _trackerManipulator as FixDivTrackerManipulator;
            }

            private set
            {
                _trackerManipulator = value;
                // The context menu's tracker item is checked exactly while a manipulator is
                // assigned; other context menu types are left untouched.
                var contextMenu = ContextMenu as FixDivPlotContextMenu;
                if (contextMenu != null)
                {
                    contextMenu.MenuItemTrackerChecked = _trackerManipulator != null;
                }
            }
        }

        /// <summary>
        /// Gets the actual legend definitions.
        /// </summary>
        public ObservableCollection<LegendDefinition> LegendDefinitions
        {
            get
            {
                return _legendDefinitions;
            }
        }

        public bool IsTriggerVisible
        {
            get
            {
                return (bool)GetValue(IsTriggerVisibleProperty);
            }

            set
            {
                SetValue(IsTriggerVisibleProperty, value);
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref = "FixDivPlot" /> class.
        /// </summary>
        public FixDivPlot()
        {
            _legendDefinitions = new ObservableCollection<LegendDefinition>();
            // Pixel threshold read by UpdateFixDivManipulators and GetManipulator.
            this.MinDistanceToTracker = 20; //in pixel
            // The menu gets a back reference to this plot; the TrackerManipulator setter later
            // updates its tracker check item.
            ContextMenu = new FixDivPlotContextMenu { Plot = this };
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Static callback required by the dependency property metadata; it forwards to the
        /// overridable instance method.
        /// </summary>
        private static void TriggerVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FixDivPlot)d).OnTriggerVisibilityChanged();
        }

        protected virtual void OnTriggerVisibilityChanged()
        {
            if(this.IsTriggerVisible)
                this.ShowTriggerManipulator();
            else
                this.HideTriggerManipulator();
            // Full invalidation redraws the plot after the trigger manipulator has been added or
            // removed.
            InvalidatePlot(true);
        }

        public override void Reset(Axis axis)
        {
            base.Reset(axis);

            // After the base reset, the trigger manipulator is recreated when the model asks for a
            // visible trigger but no trigger overlay is present; the tracker is then forced back
            // onto the series.
            if (_currentTrigger == null)
            {
                var fixDivPlotModel = ActualModel as FixDivPlotModel;
                if ((fixDivPlotModel != null) && fixDivPlotModel.IsTriggerVisible)
                {
                    this.ShowTriggerManipulator();
                }
            }

            UpdateTracker(true);
        }

        public override void HideTrigger()
        {
            // A second call does nothing, because the field is null after the first.
            if (_currentTrigger != null)
            {
                overlays.Children.Remove(_currentTrigger);
                _currentTrigger = null;
            }
        }

        private void HideLegend()
        {
            if (_currentLegend != null)
            {
                grid.Children.Remove(_currentLegend);
                _currentLegend = null;
            }
        }

      
        #endregion

        protected override void OnTrackerVisibilityChanged()
        {
            // Only shows or hides the manipulator; unlike the trigger path, no plot invalidation
            // follows here.
            if (IsTrackerVisible)
                ShowTrackerManipulator();
            else
                HideTrackerManipulator();

        }

        protected override void OnAppearanceChanged()
        {
            base.OnAppearanceChanged();
            // Legend items and layout are refreshed before the forced trigger and tracker updates,
            // which then read positions after that refresh.
            UpdateVisuals();
            UpdateLayout();
            UpdateTrigger(true);
            UpdateTracker(true);
        }

        public override void ShowTrigger(CommonNetLib.ChartCtrl.TrackerHitResult trackerHitResult)
        {
            if (trackerHitResult != null)
            {                
                // Starts from the default template; a trackable series with a non-empty TrackerKey
                // that matches an entry in TrackerDefinitions switches to that entry's template,
                // otherwise the default stays.
                var triggerTemplate = DefaultTriggerTemplate;

                var ts = trackerHitResult.Series as ITrackableSeries;
                if (ts != null && !string.IsNullOrEmpty(ts.TrackerKey))
                {
                    var def = TrackerDefinitions.FirstOrDefault(t => t.TrackerKey == ts.TrackerKey);
                    if(def != null)
                        triggerTemplate = def.TrackerTemplate; 
                }

                var ctrl = new ContentControl
                {
                    Template = triggerTemplate
                };
               
                // The previous overlay is removed before the new control is added; with a null
                // template nothing is added and _currentTrigger stays null, so no trigger is
                // shown.
                if (!ReferenceEquals(ctrl, _currentTrigger))
                {
                    HideTrigger();
                    if (triggerTemplate != null)
                    {
                        overlays.Children.Add(ctrl);
                        _currentTrigger = ctrl;
                    }               
                }
                if (_currentTrigger != null)
                {
                    // The hit result becomes the binding source for the template.
                    _currentTrigger.DataContext = trackerHitResult;
                }
            }
            else
            {
                // A null hit result clears the trigger overlay.
                HideTrigger();
            }
        }

        /// <summary>
        /// Exports the plot as a PNG. Width or height 0 means the current ActualWidth or
        /// ActualHeight truncated to int, e.g. 812.6 becomes 812; a null background takes the
        /// control's Background.
        /// </summary>
        public void SaveBitmap(string fileName, int width = 0, int height = 0, OxyColor background = null, int resolution = 96)
        {
            var oldTrackerActive = false;
            var oldTriggerActive = false;
            // Tracker and trigger manipulators are hidden and the layout updated before export;
            // the two flags record which ones to show again in finally.
            if (TrackerManipulator != null)
            {
                HideTrackerManipulator();
                oldTrackerActive = true;

                UpdateLayout();
            }
            if (_triggerManipulator != null)
            {
                HideTriggerManipulator();
                oldTriggerActive = true;

                UpdateLayout();
            }
            if (width == 0)
            {
                width = (int)ActualWidth;
            }
            if (height == 0)
            {
                height = (int)ActualHeight;
            }
            if (background == null)
            {
                background = Background.ToOxyColor();
            }
            try
            {
                FixDivPngExporter.Export(this, fileName, width, height, background, resolution);
            }
            catch (Exception ex)
            {
                // Export failures are only written to the console; the method returns normally.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs whether or not the export succeeded; the Show methods create new
                // manipulators at their start positions, not where the old ones were.
                if (oldTrackerActive)
                {
                    this.ShowTrackerManipulator();
                }
                if(oldTriggerActive)
                {
                    this.ShowTriggerManipulator();
                }
            }
        }

        public override void UpdateTrigger(bool forceUpdate)
        {
            // Does nothing without a dispatcher; off the UI thread it re-enters through
            // Dispatcher.Invoke, which waits for the UI thread to finish the update.
            if (Dispatcher != null)
            {
                if (Dispatcher.CheckAccess())
                {
                    // Only acts while a FixDivTriggerManipulator exists.
                    if (_triggerManipulator is FixDivTriggerManipulator)
                    {
                        var triggerManipulator = _triggerManipulator as FixDivTriggerManipulator;

                        if (this.ActualModel != null)
                        {
                            // Every path through the loop body ends in break, so only the first
                            // series is used; it is cast to FixDivLineSeries, and any other series
                            // type throws InvalidCastException.
                            foreach (var series in ActualModel.Series)
                            {
                                var fLineSeries = (FixDivLineSeries) series;
                               
                                var x = fLineSeries.GetCurrentXValueOfTriggerTracker();

                                var plotModel = this.ActualModel as FixDivPlotModel;
                                if (plotModel == null)
                                    break;

                                double xmin;
                                double xmax;
                                String xUnit;
                                fLineSeries.GetXAxisMinMaxValue(out xmin, out xmax, out xUnit);
                                // The trigger X value and the series' axis range are passed to the
                                // model, whose TriggerInfo.Position is read right after.
                                plotModel.SetNewXPositionOfTriggerTracker(x, xmin, xmax);

                                // Without forceUpdate, nothing is pushed when the model position
                                // already equals the manipulator position.
                                if (plotModel.TriggerInfo.Position.X == triggerManipulator.Position.X
                                    && plotModel.TriggerInfo.Position.Y == triggerManipulator.Position.Y
                                    && !forceUpdate)
                                {
                                    break;
                                }

                                // X comes from the model while Y is kept from the manipulator,
                                // e.g. model (250, 40) and manipulator (180, 120) give (250, 120).
                                plotModel.TriggerInfo.Position = new ScreenPoint(plotModel.TriggerInfo.Position.X, triggerManipulator.Position.Y);                                

                                triggerManipulator.Position = plotModel.TriggerInfo.Position;

                                // Delta is called with the new position so the manipulator updates
                                // as it does during a drag.
                                this._triggerManipulator.Delta(new ManipulationEventArgs(triggerManipulator.Position));

                                break;
                            }
                        }
                    }                   
                }
                else
                {
                    Dispatcher.Invoke(new Action<bool>(UpdateTrigger), forceUpdate);
                }
            }  
        }

        #region Overridden Methods

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (this.mouseManipulator != null)
            {
                // already in a manipulation (right hand on mouse when the left hand hits a key...)
                return;
            }

            // Focus and mouse capture come first so later move and up events reach this control.
            this.Focus();
            this.CaptureMouse();

            // Grabbing the tracker marks the event handled, which skips model handling,
            // manipulator creation and the base handler below.
            this.UpdateFixDivManipulators(e);

            // The press point is stored even when the tracker grabbed the event.
            this.mouseDownPoint = e.GetPosition(this).ToScreenPoint();

            if (!e.Handled)
            {
                if (this.ActualModel != null)
                {
                    var args = this.CreateMouseEventArgs(e);
                    // The model gets the first chance; if it handles the press, no manipulator
                    // starts and the base handler is skipped.
                    this.ActualModel.HandleMouseDown(this, args);
                    if (args.Handled)
                    {
                        return;
                    }
                }

                // GetManipulator may return null, e.g. for a Ctrl-click that toggles the tracker
                // and sets e.Handled itself.
                this.mouseManipulator = this.GetManipulator(e);
                if (this.mouseManipulator != null)
                {
                    this.mouseManipulator.Started(this.CreateManipulationEventArgs(e));
                    e.Handled = true;
                }
            }
            if (!e.Handled)
            {
                base.OnMouseDown(e);
            }
        }
        #endregion

      
        #region FixDiv-Specific

        /// <summary>
        /// Opens the context menu (FixDiv-plot) on right mouse-click.
        /// </summary>
        /// <param name="e"></param>
        private void DisplayFixDivContextMenu(MouseButtonEventArgs e)
        {
            // Only a right-button change opens the menu; Visibility is set before IsOpen.
            if ((this.ContextMenu != null) && (e.ChangedButton == MouseButton.Right))
            {
                this.ContextMenu.Visibility = Visibility.Visible;
                this.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Updates the FixDiv manipulators.
        /// </summary>
        /// <param name="e"></param>
        private void UpdateFixDivManipulators(MouseButtonEventArgs e)
        {
            var trackMan = this.TrackerManipulator;
            if (trackMan != null && !trackMan.Active)
            {
                //check, if user clicked near to the tracker             
                var clickPosition = e.GetPosition(this).ToScreenPoint();
                // Only an existing, inactive tracker can be grabbed, and only horizontal distance
                // counts: with the tracker at X 300, a left press at X 315 (delta 15 < 20) grabs
                // it, one at X 325 does not.
                var deltaX = Math.Abs(clickPosition.X - trackMan.Position.X);
                // Reset to false so only this grab test decides whether the rest of OnMouseDown is
                // skipped.
                e.Handled = false;
                if ((deltaX < this.MinDistanceToTracker) && (e.ChangedButton == MouseButton.Left))
                {
                    //user has clicked near the tracker with left mouse-btn (set manipulator active)                  
                    e.Handled = true;
                    trackMan.Active = true;
                    // The tracker jumps to the press point, and the model is told the tracker is
                    // active.
                    trackMan.Position = clickPosition;

                    var currentModel = ActualModel as FixDivPlotModel;
                    if (currentModel != null)
                    {
                        currentModel.TimebaseInfo.IsTrackerActive = true;
                    }
                }
            }
        }

        /// <summary>
        /// Tracks tracker and draglinetracker movement, if mouse button is not pressed (and thus no manipulator is active).
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While Ctrl is held, the move is consumed without reaching the model, the tracker or
            // any manipulator.
            var ctrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

            if (!ctrlPressed)
            {
                if(ActualModel!= null)
                {
                    var args = this.CreateMouseEventArgs(e);
                    // The model sees the move first and can stop all further handling.
                    this.ActualModel.HandleMouseMove(this, args);
                    if(args.Handled)
                        return;                
                }

                // Reset so the tracker step below alone decides whether a running manipulator and
                // the base handler still get the move.
                e.Handled = false;

                // While the tracker is grabbed it follows the mouse and the event is handled, so
                // an active mouse manipulator gets no Delta.
                TrackFixDivTrackerMovement(e);

                if (!e.Handled && (mouseManipulator != null))
                {
                    mouseManipulator.Delta(this.CreateManipulationEventArgs(e));
                    e.Handled = true;
                }

                if (!e.Handled)
                {
                   base.OnMouseMove(e);
                   return;
                }
            }

            // Reached when Ctrl is held or after the tracker or a manipulator handled the move;
            // the base handler is skipped in both cases.
            e.Handled = true;
        }

        /// <summary>
        /// Tracks tracker (not draglinetracker) movement, if mouse button is not pressed (and thus no manipulator is active).
        /// Updates tracker and legend position.
        /// </summary>
        /// <param name="e"></param>
       private void TrackFixDivTrackerMovement(MouseEventArgs e)
        {
            var trackMan = TrackerManipulator;
            if (trackMan != null && trackMan.Active)
            {
                UpdateFixDivTrackerPosition(e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Updates tracker (not draglinetracker) and legend position.
        /// </summary>
        /// <param name="e"></param>
        private void UpdateFixDivTrackerPosition(MouseEventArgs e)
        {
            if (TrackerManipulator != null)
            {
                // Delta gets the raw mouse position; the same point is then pushed to every line
                // series.
                TrackerManipulator.Delta(this.CreateManipulationEventArgs(e));
                var screenPoint = e.GetPosition(this).ToScreenPoint();
                UpdateFixDivTrackerPosition(screenPoint);
            }
        }

        /// <summary>
        /// Updates tracker (not draglinetracker) and legend position.
        /// </summary>
        /// <param name="newTrackerPosition"></param>
        /// <param name="updateVisuals"></param>
        public void UpdateFixDivTrackerPosition(ScreenPoint newTrackerPosition, bool updateVisuals = false)
        {
            var trackMan = TrackerManipulator;
            if (trackMan != null)
            {
                // The point is stored on the manipulator and copied into DraglineTrackerPosition
                // of each FixDivLineSeries before OnTrackerMoved; other series types are skipped.
                trackMan.Position = newTrackerPosition;

                if (this.ActualModel != null)
                {
                    foreach (var serie in this.ActualModel.Series)
                    {
                        var lineSerie = serie as FixDivLineSeries;
                        if (lineSerie != null)
                        {
                            lineSerie.DraglineTrackerPosition = trackMan.Position;
                            lineSerie.OnTrackerMoved(trackMan.Position);
                        }
                    }

                    // Visuals are redrawn only when updateVisuals is true; the mouse paths in this
                    // class use the default false.
                    if (updateVisuals)
                        UpdateVisuals();
                }
            }           
        }


        /// <summary>
        /// Releases tracker manipulators and display context menu on mouse-up.
        /// </summary>
        /// <param name="e"></param> 
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            var ctrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

            // The menu opens before base handling; the tracker is released afterwards unless Ctrl
            // is held, in which case it stays grabbed.
            DisplayFixDivContextMenu(e);
            base.OnMouseUp(e);

            if (!ctrlPressed)
            {
               ReleaseFixDivTracker(e);
            }
        }

        /// <summary>
        /// Releases the tracker manipulator on mouse-up.
        /// </summary>
        /// <param name="e"></param>
        private void ReleaseFixDivTracker(MouseButtonEventArgs e)
        {
            var trackMan = TrackerManipulator;
            if (trackMan != null && trackMan.Active)
            {
                // A final position update at the release point comes before Active is cleared.
                UpdateFixDivTrackerPosition(e);
                trackMan.Active = false;
            }           
        }

        /// <summary>
        /// Shows the tracker manipulator.
        /// </summary>
        public void ShowTrackerManipulator()
        {
            var actualModel = ActualModel as FixDivPlotModel;
            // The tracker appears only when the model shows its FixDiv legend; otherwise the
            // visibility flag is reset to false to match the absent tracker.
            if (actualModel != null && actualModel.IsFixDivLegendVisible)
            {
                TrackerManipulator = new FixDivTrackerManipulator(this, int.MaxValue);
                if (TrackerManipulator != null && currentModel != null)
                {
                    // Starts at mid-height and at ActualWidth/2 minus PlotArea.Left, e.g. width
                    // 800 and left 60 give X 340.
                    var newPos = new ScreenPoint(this.ActualWidth/2 - currentModel.PlotArea.Left, this.ActualHeight/2);
                    TrackerManipulator.Started( new ManipulationEventArgs(newPos));
                    TrackerManipulator.Position = newPos;
                    actualModel.TimebaseInfo.IsTrackerActive = true;

                    if (ActualModel != null)
                    {
                        foreach(var serie in ActualModel.Series)
                        {
                            // Hard cast: a series of any other type throws InvalidCastException.
                            var lineSerie = (FixDivLineSeries) serie;
                            lineSerie.DraglineTrackerPosition = TrackerManipulator.Position;
                            lineSerie.OnTrackerMoved(TrackerManipulator.Position);
                        }
                    }
                
                    UpdateVisuals();
                }
            }
            else
            {
                this.IsTrackerVisible = false;
            }
        }

        public void ShowTriggerManipulator(bool updateVisuals = true)
        {
            _triggerManipulator = new FixDivTriggerManipulator(this, Int32.MaxValue);
            if (_triggerManipulator != null && currentModel != null)
            {
                // Unlike the tracker, the trigger starts at the horizontal centre of the plot
                // area, e.g. left 60 and width 700 give X 410, at mid-height.
                var newPos = new ScreenPoint(currentModel.PlotArea.Left + currentModel.PlotArea.Width / 2, this.ActualHeight / 2);
                _triggerManipulator.Started(new ManipulationEventArgs(newPos));
                var triggerManipulator = _triggerManipulator as FixDivTriggerManipulator;
                triggerManipulator.Position = newPos;

                var actualModel = this.ActualModel as FixDivPlotModel;
                if (actualModel != null)
                {
                    // Keeps the model flag in step with the manipulator; Reset reads it to decide
                    // whether to recreate the trigger.
                    actualModel.IsTriggerVisible = true;
                    UpdateVisuals();
                }
            }
        }

        /// <summary>
        /// Hides the tracker manipulator.
        /// </summary>
        public void HideTrackerManipulator(bool updateVisuals = true)
        {
            if (TrackerManipulator != null && currentModel != null)
            {
                // Completed is sent at the plot-area centre before the field is cleared through
                // the property, which also unchecks the context menu item.
                TrackerManipulator.Completed(new ManipulationEventArgs(new ScreenPoint(
                    currentModel.PlotArea.Left + currentModel.PlotArea.Width / 2, this.ActualHeight / 2)));
            
                TrackerManipulator = null;
            }
            var actualModel = ActualModel as FixDivPlotModel;
            if (actualModel != null)
            {
                // The model flag is cleared even when no tracker existed.
                actualModel.TimebaseInfo.IsTrackerActive = false;
            }

            if (updateVisuals)
                UpdateVisuals();
        }

        public void HideTriggerManipulator()
        {
            // Same steps as HideTrackerManipulator for the trigger, except that visuals are always
            // redrawn.
            if (_triggerManipulator != null && currentModel != null)
            {
                _triggerManipulator.Completed(new ManipulationEventArgs(new ScreenPoint(
                    currentModel.PlotArea.Left + currentModel.PlotArea.Width / 2, this.ActualHeight / 2)));

                _triggerManipulator = null;
            }
            var actualModel = ActualModel as FixDivPlotModel;
            if (actualModel != null)
            {
                actualModel.IsTriggerVisible = false;
            }

            UpdateVisuals();
        }

        private ManipulatorBase GetManipulator(MouseButtonEventArgs e)
        {
            // Left-click precedence is: double click
            // resets the view, Ctrl alone toggles the tracker, Shift alone toggles
            // sample-and-hold, and anything else starts a rectangle zoom.
            var shiftPressed = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            var ctrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

            var leftBtnPressed = e.LeftButton == MouseButtonState.Pressed;
            ManipulatorBase manipulator = null;

            if (leftBtnPressed)
            {
                if (e.ClickCount == 2)
                {
                    manipulator = new ResetManipulator(this);
                }
                else if (ctrlPressed && !shiftPressed)
                {
                    IsTrackerVisible = !IsTrackerVisible;
                    e.Handled = true;
                }
                else if(shiftPressed && !ctrlPressed)
                {
                    // A Shift-click leaves e.Handled unchanged and returns no manipulator, so
                    // OnMouseDown passes the press on to the base handler.
                    ToggleSampleAndHold();                    
                }
                else if (IsTrackerVisible)
                {
                    var clickPosition = e.GetPosition(this).ToScreenPoint();                    
                    var trackMan = TrackerManipulator;
                    if (trackMan != null)
                    {
                        // With the tracker visible, a zoom starts only beyond MinDistanceToTracker
                        // from it; a delta of exactly 20 neither grabs the tracker in
                        // UpdateFixDivManipulators nor starts a zoom here, and with no tracker
                        // manipulator nothing starts.
                        var deltaX = Math.Abs(clickPosition.X - trackMan.Position.X);
                        if (deltaX > MinDistanceToTracker)
                            manipulator = new FixDivZoomRectangleManipulator(this); 
                    }
                }
                else
                {
                    manipulator = new FixDivZoomRectangleManipulator(this);
                }
            }
           
            if (manipulator != null)
            {
                // The model is told of each new manipulator before OnMouseDown starts it.
                ActualModel.OnManipulatorChanged(new GenericEventArgs<ManipulatorBase>(manipulator));
            }                
            return manipulator;
        }

        private void ToggleSampleAndHold()
        {          
            if (ActualModel != null)
            {
                var fixDivModel = ActualModel as FixDivPlotModel;
                if (fixDivModel != null)
                {
                    fixDivModel.ToggleSampleAndHold();
                }

            }
        }

        #endregion

        protected override void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.OnSizeChanged(sender, e);
            // Invalidates without a data update, then refreshes legends, forces the tracker onto
            // the series and updates the trigger only if its position changed.
            InvalidatePlot(false);
            FixDivOnSizeChange();                 
        }

        private void FixDivOnSizeChange()
        {
            UpdateVisuals();
            UpdateTracker(true);
            UpdateTrigger(false);         
        }

        public override void ResetTracker()
        {
            if (IsTrackerVisible)
            {
                // Recreating the tracker moves it back to its start position and re-applies that
                // position to every series.
                HideTrackerManipulator();
                ShowTrackerManipulator();
            }
        }

        public override void UpdateTracker(bool forceUpdate)
        {
            if (Dispatcher != null)
            {
                // Off the UI thread this re-enters asynchronously through BeginInvoke, unlike
                // UpdateTrigger, which waits.
                if (Dispatcher.CheckAccess())
                {
                    if (this.ActualModel != null)
                    {

                        var newPos = new ScreenPoint();
                        var seriesVisible = false;

                        // Series with a null Title are skipped; each titled one maps its drag-line
                        // tracker X and its Y tracker value to the screen, and the first visible
                        // one ends the loop with its point. If none is visible, newPos keeps the
                        // last titled series' point with Y forced to 0.
                        foreach(var serie in ActualModel.Series)
                        {                            
                            if(serie.Title!=null)
                            {
                                var lineSerie = (FixDivLineSeries) serie;
                                string yUnit;
                                double y;
                                var x = lineSerie.GetCurrentXValueOfDraglineTracker();
                                lineSerie.GetYAxisTrackerValue(out y, out yUnit);
                                lineSerie.ValueToScreen(x, y, ref newPos);

                                if(serie.IsVisible)
                                {
                                    seriesVisible = true;
                                    break;
                                }
                            }
                        }

                        if(!seriesVisible)
                        {
                            newPos.Y = 0;
                        }

                        SetNewTrackerScreenPosition(newPos, forceUpdate);                   
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(new Action<bool>(UpdateTracker), forceUpdate);
                }
            }         
        }

        public void InitTracker(bool forceUpdate, ETrackerInitialPosition initialPosition)
        {
            if (Dispatcher != null)
            {
                if (Dispatcher.CheckAccess())
                {
                    if (this.ActualModel != null)
                    {

                        var newPos = new ScreenPoint();
                        var seriesVisible = false;

                        foreach (var serie in ActualModel.Series)
                        {
                            if (serie.Title != null)
                            {
                                var lineSerie = (FixDivLineSeries) serie;
                                string xUnit;
                                var pos = new ScreenPoint();
                                double xmin, xmax;
                                lineSerie.GetXAxisMinMaxValue(out xmin, out xmax, out xUnit);
                                // The tracker starts 20 pixels inside the chosen end of the X
                                // axis, e.g. xmax mapped to X 760 gives 740 for Right, then moves
                                // to the point GetNearestPoint returns, if any.
                                var x = (initialPosition == ETrackerInitialPosition.Right) ? xmax : xmin;
                                lineSerie.ValueToScreen(x, 0, ref pos);

                                if(initialPosition == ETrackerInitialPosition.Right)
                                {
                                    pos.X -= 20;
                                }
                                else
                                {                                   
                                    pos.X += 20;
                                }
                                var hitPoint = lineSerie.GetNearestPoint(pos, false);
                                if(hitPoint != null)
                                {
                                    newPos.X = hitPoint.Position.X;
                                    newPos.Y = hitPoint.Position.Y;
                                }

                                if (serie.IsVisible)
                                {
                                    seriesVisible = true;
                                    break;
                                }
                            }
                        }

                        // Nothing moves when no titled series is visible; otherwise both the
                        // manipulator and every line series get the new point.
                        if (seriesVisible)
                        {
                            SetNewTrackerScreenPosition(newPos, forceUpdate);
                            UpdateFixDivTrackerPosition(newPos);
                        }
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(new Action<bool>(UpdateTracker), forceUpdate);
                }
            }

        }

        private void SetNewTrackerScreenPosition(ScreenPoint screenPoint, bool forceUpdate)
        {
            if (TrackerManipulator != null)
            {
                var trackMan = TrackerManipulator;
                // Skips the update when X is unchanged unless forced; a change in Y alone is
                // ignored.
                if (trackMan.Position.X != screenPoint.X || forceUpdate)
                {                                   
                    trackMan.Position = screenPoint;
                                   
                    // For a forced update, InterpolateXPosition is turned off for the Delta call
                    // and then restored to its earlier value.
                    var interpolate = trackMan.InterpolateXPosition;
                    if(forceUpdate)
                    {
                        trackMan.InterpolateXPosition = false;
                    }
                    TrackerManipulator.Delta(new ManipulationEventArgs(screenPoint));
                    if (forceUpdate)
                    {
                         trackMan.InterpolateXPosition = interpolate;
                    }

                }
            }
        }

        protected override void UpdateVisuals()
        {
            // Legend items are rebuilt first; the base redraw then runs with the rebuilt list.
            UpdateFixDivVisuals();
            base.UpdateVisuals();            
        }

        private void UpdateFixDivVisuals()
        {
            var pm = ActualModel;

            if (pm != null)
            {
                var fixDivPlotModel = pm as FixDivPlotModel;
                if (fixDivPlotModel != null)
                {
                    // The list is cleared and refilled each time, in series order, with the
                    // SerieInfo of visible FixDivLineSeries only, after UpdateLegend refreshes it;
                    // hidden series and other types add nothing.
                    fixDivPlotModel.SerieLegendItems.Clear();
                                       
                    foreach (var series in pm.Series)
                    {
                        var lineSeries = series as FixDivLineSeries;
                        if (lineSeries != null)
                        {
                            if (lineSeries.IsVisible)
                            {
                                lineSeries.UpdateLegend();
                                fixDivPlotModel.SerieLegendItems.Add(lineSeries.SerieInfo);
                            }                        
                        }
                    }                   
                }
            }
        }
    }
}
