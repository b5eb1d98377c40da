// Stand-in for the OxyPlot-2013 PlotModel of the chart fork: axes, series, padding, plot
// area, legend settings, Update (axis ranges from the series' points), Render (axes and
// series through an IRenderContext) and the mouse/manipulator hooks. Written from the
// callers; compiled into CommonNetLib.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.Common;
using CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation;

namespace CommonNetLib.ChartCtrl
{
    public class PlotModel
    {
        private readonly List<Axis> _axes = new List<Axis>();
        private readonly List<CommonNetLib.ChartCtrl.Series.Series> _series = new List<CommonNetLib.ChartCtrl.Series.Series>();

        public PlotModel()
        {
            PlotMargins = new OxyThickness(double.NaN);
            Padding = new OxyThickness(8);
            AxisTierDistance = 4;
            LegendTitle = string.Empty;
            LegendPadding = 8;
        }

        #region Properties

        public List<Axis> Axes { get { return _axes; } }

        public List<CommonNetLib.ChartCtrl.Series.Series> Series { get { return _series; } }

        /// <summary>
        /// Space between the control's edge and the axes.
        /// </summary>
        public OxyThickness Padding { get; set; }

        /// <summary>
        /// Space for the axes around the plot area; a NaN side is sized from the axes.
        /// </summary>
        public OxyThickness PlotMargins { get; set; }

        public double AxisTierDistance { get; set; }

        /// <summary>
        /// The area inside the axes, set by Render.
        /// </summary>
        public OxyRect PlotArea { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        public Axis DefaultXAxis { get; private set; }

        public Axis DefaultYAxis { get; private set; }

        /// <summary>
        /// The control that shows this model, or null.
        /// </summary>
        public IPlotControl PlotControl { get; internal set; }

        public string LegendTitle { get; set; }
        public LegendOrientation LegendOrientation { get; set; }
        public LegendPlacement LegendPlacement { get; set; }
        public LegendPosition LegendPosition { get; set; }
        public OxyColor LegendBackground { get; set; }
        public OxyColor LegendBorder { get; set; }
        public double LegendPadding { get; set; }
        public HorizontalAlignment LegendItemAlignment { get; set; }
        public LegendItemOrder LegendItemOrder { get; set; }

        #endregion

        #region Events

        public event EventHandler<OxyMouseEventArgs> MouseDown;
        public event EventHandler<OxyMouseEventArgs> MouseMove;
        public event EventHandler<OxyMouseEventArgs> MouseUp;
        public event EventHandler<GenericEventArgs<ManipulatorBase>> ManipulatorChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Binds the series to their axes (the default axes, created when missing) and works out
        /// each axis range from the points of the visible series on it. The series hold their
        /// points themselves, so updateData has nothing more to read.
        /// </summary>
        public void Update(bool updateData)
        {
            DefaultXAxis = _axes.FirstOrDefault(a => a.IsHorizontal());
            DefaultYAxis = _axes.FirstOrDefault(a => a.IsVertical());
            if (DefaultXAxis == null)
            {
                DefaultXAxis = new LinearAxis { Position = AxisPosition.Bottom };
                _axes.Add(DefaultXAxis);
            }

            if (DefaultYAxis == null)
            {
                DefaultYAxis = new LinearAxis { Position = AxisPosition.Left };
                _axes.Add(DefaultYAxis);
            }

            foreach (var s in _series)
            {
                s.PlotModel = this;
                if (s.XAxis == null || !_axes.Contains(s.XAxis))
                {
                    s.XAxis = DefaultXAxis;
                }

                if (s.YAxis == null || !_axes.Contains(s.YAxis))
                {
                    s.YAxis = DefaultYAxis;
                }
            }

            foreach (var axis in _axes)
            {
                axis.PlotModel = this;
                var axisSeries = _series.Where(s => s.IsVisible && (s.XAxis == axis || s.YAxis == axis)).ToList();
                axis.UpdateFromSeries(axisSeries);
                axis.UpdateActualMaxMin();
            }
        }

        /// <summary>
        /// Lays out the plot area inside the padding and the axes, then draws the gridlines, the
        /// visible series and the axes.
        /// </summary>
        public void Render(IRenderContext rc, double width, double height)
        {
            Width = width;
            Height = height;
            if (DefaultXAxis == null || DefaultYAxis == null)
            {
                Update(false);
            }

            double left = 0, top = 0, right = 0, bottom = 0;
            foreach (var axis in _axes)
            {
                var size = axis.Measure(rc);
                switch (axis.Position)
                {
                    case AxisPosition.Left: left = Math.Max(left, size.Width); break;
                    case AxisPosition.Right: right = Math.Max(right, size.Width); break;
                    case AxisPosition.Top: top = Math.Max(top, size.Height); break;
                    case AxisPosition.Bottom: bottom = Math.Max(bottom, size.Height); break;
                }
            }

            left = double.IsNaN(PlotMargins.Left) ? left : PlotMargins.Left;
            top = double.IsNaN(PlotMargins.Top) ? top : PlotMargins.Top;
            right = double.IsNaN(PlotMargins.Right) ? right : PlotMargins.Right;
            bottom = double.IsNaN(PlotMargins.Bottom) ? bottom : PlotMargins.Bottom;

            PlotArea = new OxyRect(
                Padding.Left + left,
                Padding.Top + top,
                width - Padding.Left - Padding.Right - left - right,
                height - Padding.Top - Padding.Bottom - top - bottom);

            foreach (var axis in _axes)
            {
                axis.UpdateTransform(PlotArea);
            }

            foreach (var axis in _axes)
            {
                axis.Render(rc, this, AxisLayer.BelowSeries, 0);
            }

            rc.SetClip(PlotArea);
            foreach (var s in _series.Where(s => s.IsVisible))
            {
                s.Render(rc, this);
            }

            rc.ResetClip();

            foreach (var axis in _axes)
            {
                axis.Render(rc, this, AxisLayer.AboveSeries, 1);
            }
        }

        /// <summary>
        /// Asks the control to redraw; updateData also updates the model first.
        /// </summary>
        public void InvalidatePlot(bool updateData)
        {
            if (PlotControl != null)
            {
                PlotControl.InvalidatePlot(updateData);
            }
        }

        public void RefreshPlot(bool updateData)
        {
            if (PlotControl != null)
            {
                PlotControl.RefreshPlot(updateData);
            }
        }

        public void HandleMouseDown(object sender, OxyMouseEventArgs e)
        {
            var handler = MouseDown;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public void HandleMouseMove(object sender, OxyMouseEventArgs e)
        {
            var handler = MouseMove;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public void HandleMouseUp(object sender, OxyMouseEventArgs e)
        {
            var handler = MouseUp;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Tells listeners which manipulator the control has started.
        /// </summary>
        public void OnManipulatorChanged(GenericEventArgs<ManipulatorBase> e)
        {
            var handler = ManipulatorChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }
}
