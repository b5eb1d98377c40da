// Stand-in for the OxyPlot-2013 WPF Plot control of the chart fork: shows a PlotModel on a
// canvas (grid with a drawing canvas and an overlay canvas), redraws on size and model
// changes, routes mouse input to the model and the current manipulator, and offers the
// tracker/trigger hooks that FixDivPlot overrides. Written from the callers; compiled into
// CommonNetLib.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CommonNetLib.ChartCtrl.Axes;

namespace CommonNetLib.ChartCtrl.Wpf
{
    /// <summary>
    /// Picks the template of a tracker or trigger overlay by the series' tracker key.
    /// </summary>
    public class TrackerDefinition
    {
        public string TrackerKey { get; set; }

        public ControlTemplate TrackerTemplate { get; set; }
    }

    public class Plot : ContentControl, IPlotControl
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            "Model", typeof(PlotModel), typeof(Plot), new PropertyMetadata(null, ModelChanged));

        public static readonly DependencyProperty IsTrackerVisibleProperty = DependencyProperty.Register(
            "IsTrackerVisible", typeof(bool), typeof(Plot), new PropertyMetadata(false, TrackerVisibilityChanged));

        public static readonly DependencyProperty DefaultTriggerTemplateProperty = DependencyProperty.Register(
            "DefaultTriggerTemplate", typeof(ControlTemplate), typeof(Plot), new PropertyMetadata(null));

        protected readonly Grid grid;

        /// <summary>
        /// The model is drawn here.
        /// </summary>
        protected readonly Canvas canvas;

        /// <summary>
        /// Tracker, trigger and zoom rectangle are shown here, above the drawing.
        /// </summary>
        protected readonly Canvas overlays;

        protected PlotModel currentModel;

        protected ManipulatorBase mouseManipulator;

        protected ScreenPoint mouseDownPoint;

        private readonly ObservableCollection<TrackerDefinition> _trackerDefinitions = new ObservableCollection<TrackerDefinition>();

        private readonly Rectangle _zoomRectangle = new Rectangle
        {
            Stroke = Brushes.Black,
            StrokeDashArray = new DoubleCollection(new double[] { 3, 3 }),
            Fill = new SolidColorBrush(Color.FromArgb(0x40, 0xff, 0xff, 0x00))
        };

        public Plot()
        {
            canvas = new Canvas { ClipToBounds = true };
            overlays = new Canvas();
            grid = new Grid();
            grid.Children.Add(canvas);
            grid.Children.Add(overlays);
            Content = grid;
            Background = Brushes.Transparent;
            Focusable = true;
            SizeChanged += OnSizeChanged;
        }

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public PlotModel ActualModel
        {
            get { return currentModel; }
        }

        public bool IsTrackerVisible
        {
            get { return (bool)GetValue(IsTrackerVisibleProperty); }
            set { SetValue(IsTrackerVisibleProperty, value); }
        }

        public ControlTemplate DefaultTriggerTemplate
        {
            get { return (ControlTemplate)GetValue(DefaultTriggerTemplateProperty); }
            set { SetValue(DefaultTriggerTemplateProperty, value); }
        }

        public ObservableCollection<TrackerDefinition> TrackerDefinitions
        {
            get { return _trackerDefinitions; }
        }

        private static void ModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var plot = (Plot)d;
            if (plot.currentModel != null && plot.currentModel.PlotControl == plot)
            {
                plot.currentModel.PlotControl = null;
            }

            plot.currentModel = (PlotModel)e.NewValue;
            if (plot.currentModel != null)
            {
                plot.currentModel.PlotControl = plot;
            }

            plot.OnAppearanceChanged();
        }

        private static void TrackerVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Plot)d).OnTrackerVisibilityChanged();
        }

        /// <summary>
        /// The base control shows no tracker of its own.
        /// </summary>
        protected virtual void OnTrackerVisibilityChanged()
        {
        }

        /// <summary>
        /// Called when the model is replaced; updates and redraws it.
        /// </summary>
        protected virtual void OnAppearanceChanged()
        {
            InvalidatePlot(true);
        }

        protected virtual void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateVisuals();
        }

        /// <summary>
        /// Updates the model (with its data if asked) and redraws, on the UI thread.
        /// </summary>
        public void InvalidatePlot(bool updateData)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action<bool>(InvalidatePlot), updateData);
                return;
            }

            if (currentModel != null)
            {
                currentModel.Update(updateData);
            }

            UpdateVisuals();
        }

        public void RefreshPlot(bool updateData)
        {
            InvalidatePlot(updateData);
        }

        /// <summary>
        /// Draws the model on the canvas, replacing the previous drawing.
        /// </summary>
        protected virtual void UpdateVisuals()
        {
            canvas.Children.Clear();
            if (currentModel != null && ActualWidth > 0 && ActualHeight > 0)
            {
                currentModel.Render(new ShapesRenderContext(canvas), ActualWidth, ActualHeight);
            }
        }

        /// <summary>
        /// Resets the given axis, or all axes for null, and redraws.
        /// </summary>
        public virtual void Reset(Axis axis)
        {
            if (currentModel != null)
            {
                foreach (var a in currentModel.Axes)
                {
                    if (axis == null || a == axis)
                    {
                        a.Reset();
                    }
                }
            }

            InvalidatePlot(false);
        }

        public virtual void UpdateTracker(bool forceUpdate)
        {
        }

        public virtual void ResetTracker()
        {
        }

        public virtual void UpdateTrigger(bool forceUpdate)
        {
        }

        public virtual void ShowTrigger(TrackerHitResult trackerHitResult)
        {
        }

        public virtual void HideTrigger()
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
            _zoomRectangle.Width = rectangle.Width;
            _zoomRectangle.Height = rectangle.Height;
            Canvas.SetLeft(_zoomRectangle, rectangle.Left);
            Canvas.SetTop(_zoomRectangle, rectangle.Top);
            ShowOverlay(_zoomRectangle);
        }

        public void HideZoomRectangle()
        {
            HideOverlay(_zoomRectangle);
        }

        /// <summary>
        /// Shows an element (tracker line, trigger line) above the drawing.
        /// </summary>
        public void ShowOverlay(UIElement element)
        {
            if (!overlays.Children.Contains(element))
            {
                overlays.Children.Add(element);
            }
        }

        public void HideOverlay(UIElement element)
        {
            overlays.Children.Remove(element);
        }

        protected OxyMouseEventArgs CreateMouseEventArgs(MouseEventArgs e)
        {
            return new OxyMouseEventArgs { Position = e.GetPosition(this).ToScreenPoint() };
        }

        protected ManipulationEventArgs CreateManipulationEventArgs(MouseEventArgs e)
        {
            return new ManipulationEventArgs(e.GetPosition(this).ToScreenPoint());
        }

        /// <summary>
        /// Ends the running manipulation and tells the model about the release.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (mouseManipulator != null)
            {
                mouseManipulator.Completed(CreateManipulationEventArgs(e));
                mouseManipulator = null;
                e.Handled = true;
            }

            ReleaseMouseCapture();
            if (currentModel != null)
            {
                currentModel.HandleMouseUp(this, CreateMouseEventArgs(e));
            }
        }
    }
}
