// Stand-in for the OxyPlot-2013 Series and LineSeries base classes of the chart fork: title,
// visibility, axes, points, line appearance, nearest-point search and rendering through an
// IRenderContext. Written from the callers (FixDivLineSeries, the ObdeVik panels);
// compiled into CommonNetLib.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.ChartCtrl.Axes;

namespace CommonNetLib.ChartCtrl.Series
{
    public abstract class Series
    {
        protected Series()
        {
            IsVisible = true;
        }

        public string Title { get; set; }

        public bool IsVisible { get; set; }

        public PlotModel PlotModel { get; internal set; }

        /// <summary>
        /// Set by PlotModel.Update to the model's default axes when not set.
        /// </summary>
        public Axis XAxis { get; set; }

        public Axis YAxis { get; set; }

        /// <summary>
        /// The points the axes take their ranges from.
        /// </summary>
        protected internal virtual IEnumerable<DataPoint> GetDataPoints()
        {
            return Enumerable.Empty<DataPoint>();
        }

        public abstract void Render(IRenderContext rc, PlotModel model);
    }

    /// <summary>
    /// A polyline through its points.
    /// </summary>
    public class LineSeries : Series, ITrackableSeries
    {
        private readonly List<DataPoint> _points = new List<DataPoint>();

        public LineSeries()
        {
            Color = OxyColors.Black;
            StrokeThickness = 2;
            LineStyle = LineStyle.Solid;
            TrackerFormatString = "{0}: {1} {2}";
        }

        public List<DataPoint> Points { get { return _points; } }

        public OxyColor Color { get; set; }

        public double StrokeThickness { get; set; }

        public LineStyle LineStyle { get; set; }

        public double MarkerSize { get; set; }

        public MarkerType MarkerType { get; set; }

        /// <summary>
        /// Kept for the callers; the line is always drawn straight between points.
        /// </summary>
        public bool Smooth { get; set; }

        public bool CanTrackerInterpolatePoints { get; set; }

        public string TrackerFormatString { get; set; }

        public string TrackerKey { get; set; }

        protected internal override IEnumerable<DataPoint> GetDataPoints()
        {
            return _points;
        }

        /// <summary>
        /// Data to screen, through the series' axes.
        /// </summary>
        protected virtual ScreenPoint Transform(DataPoint point)
        {
            return new ScreenPoint(XAxis.Transform(point.X), YAxis.Transform(point.Y));
        }

        /// <summary>
        /// Screen to data, through the series' axes.
        /// </summary>
        protected virtual DataPoint InverseTransform(ScreenPoint point)
        {
            return new DataPoint(XAxis.InverseTransform(point.X), YAxis.InverseTransform(point.Y));
        }

        /// <summary>
        /// The points to draw, in screen coordinates.
        /// </summary>
        protected virtual IList<ScreenPoint> GetScreenPoints()
        {
            return _points.Select(Transform).ToList();
        }

        public override void Render(IRenderContext rc, PlotModel model)
        {
            if (XAxis == null || YAxis == null || !LineStyleHelper.IsVisible(LineStyle))
            {
                return;
            }

            var screenPoints = GetScreenPoints();
            if (screenPoints.Count > 1)
            {
                rc.DrawLine(screenPoints, Color, StrokeThickness, LineStyleHelper.GetDashArray(LineStyle));
            }
        }

        /// <summary>
        /// With interpolate, the point on the line straight above or below the given one (by
        /// x value); otherwise, or when x is outside the points, the nearest point on screen.
        /// </summary>
        public virtual TrackerHitResult GetNearestPoint(ScreenPoint point, bool interpolate)
        {
            if (XAxis == null || YAxis == null)
            {
                return null;
            }

            if (interpolate)
            {
                double x = InverseTransform(point).X;
                for (int i = 1; i < _points.Count; i++)
                {
                    var a = _points[i - 1];
                    var b = _points[i];
                    if ((a.X <= x && x <= b.X) || (b.X <= x && x <= a.X))
                    {
                        double y = a.X == b.X ? a.Y : a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
                        var dataPoint = new DataPoint(x, y);
                        return new TrackerHitResult(this, dataPoint, Transform(dataPoint));
                    }
                }
            }

            TrackerHitResult result = null;
            double best = double.MaxValue;
            foreach (var p in _points)
            {
                var sp = Transform(p);
                double distance = (sp.X - point.X) * (sp.X - point.X) + (sp.Y - point.Y) * (sp.Y - point.Y);
                if (distance < best)
                {
                    best = distance;
                    result = new TrackerHitResult(this, p, sp);
                }
            }

            return result;
        }
    }
}
