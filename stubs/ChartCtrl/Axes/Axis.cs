// Stand-in for the OxyPlot-2013 Axis base class of the chart fork: range (Minimum/Maximum,
// actual range from the series' points), screen transform, tick values, measuring and
// rendering of gridlines, labels and title. Written from the callers (FixDivLinearAxis and
// the ObdeVik panels); compiled into CommonNetLib.
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation;

namespace CommonNetLib.ChartCtrl.Axes
{
    public abstract class Axis
    {
        protected Axis()
        {
            Minimum = double.NaN;
            Maximum = double.NaN;
            MajorStep = double.NaN;
            MinorStep = double.NaN;
            AbsoluteMaximum = double.MaxValue;
            MajorTickSize = 7;
            MajorGridlineStyle = LineStyle.None;
            MinorGridlineStyle = LineStyle.None;
            MinorGridlineThickness = 1;
            ShowMinorTicks = true;
            IsPanEnabled = true;
            IsZoomEnabled = true;
            AxisTickToLabelDistance = 4;
            AxisTitleDistance = 4;
            ActualFont = "Segoe UI";
            ActualFontSize = 12;
            ActualFontWeight = FontWeights.Normal;
            ActualCulture = CultureInfo.CurrentCulture;
            DataMinimum = double.NaN;
            DataMaximum = double.NaN;
        }

        #region Properties

        public AxisPosition Position { get; set; }

        public string Title { get; set; }

        public string ActualTitle { get { return Title ?? string.Empty; } }

        /// <summary>
        /// Fixed lower bound; NaN takes it from the series' points.
        /// </summary>
        public double Minimum { get; set; }

        /// <summary>
        /// Fixed upper bound; NaN takes it from the series' points.
        /// </summary>
        public double Maximum { get; set; }

        /// <summary>
        /// Fraction of the data range added below the data when Minimum is NaN.
        /// </summary>
        public double MinimumPadding { get; set; }

        /// <summary>
        /// Fraction of the data range added above the data when Maximum is NaN.
        /// </summary>
        public double MaximumPadding { get; set; }

        public double AbsoluteMaximum { get; set; }

        public double MajorStep { get; set; }

        public double MinorStep { get; set; }

        public double ActualMinimum { get; protected set; }

        public double ActualMaximum { get; protected set; }

        public double ActualMajorStep { get; protected set; }

        /// <summary>
        /// Smallest and largest value of the series' points on this axis, NaN without points.
        /// </summary>
        public double DataMinimum { get; protected set; }

        public double DataMaximum { get; protected set; }

        public double MajorTickSize { get; set; }

        public TickStyle TickStyle { get; set; }

        public LineStyle MajorGridlineStyle { get; set; }

        public LineStyle MinorGridlineStyle { get; set; }

        public double MinorGridlineThickness { get; set; }

        public bool ShowMinorTicks { get; set; }

        public bool IsPanEnabled { get; set; }

        public bool IsZoomEnabled { get; set; }

        public bool IsReversed { get; set; }

        public double AxisTickToLabelDistance { get; set; }

        public double AxisTitleDistance { get; set; }

        /// <summary>
        /// Format of the tick labels, e.g. "F2"; null uses the general format.
        /// </summary>
        public string StringFormat { get; set; }

        public string ActualFont { get; set; }

        public double ActualFontSize { get; set; }

        public double ActualFontWeight { get; set; }

        public CultureInfo ActualCulture { get; set; }

        public PlotModel PlotModel { get; internal set; }

        /// <summary>
        /// Screen point of the left/top corner of the axis area (set by UpdateTransform).
        /// </summary>
        public ScreenPoint ScreenMin { get; protected set; }

        /// <summary>
        /// Screen point of the right/bottom corner of the axis area (set by UpdateTransform).
        /// </summary>
        public ScreenPoint ScreenMax { get; protected set; }

        #endregion

        #region Methods

        public bool IsHorizontal()
        {
            return Position == AxisPosition.Bottom || Position == AxisPosition.Top;
        }

        public bool IsVertical()
        {
            return Position == AxisPosition.Left || Position == AxisPosition.Right;
        }

        public virtual bool IsXyAxis()
        {
            return true;
        }

        public virtual string FormatValue(double x)
        {
            return x.ToString(StringFormat, ActualCulture);
        }

        /// <summary>
        /// The base axis keeps no zoom state, so there is nothing to reset.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Takes the smallest and largest coordinate (X on a horizontal axis, Y on a vertical
        /// one) of the given series' points.
        /// </summary>
        internal virtual void UpdateFromSeries(IEnumerable<CommonNetLib.ChartCtrl.Series.Series> series)
        {
            DataMinimum = double.NaN;
            DataMaximum = double.NaN;
            foreach (var s in series)
            {
                foreach (var point in s.GetDataPoints())
                {
                    double value = IsHorizontal() ? point.X : point.Y;
                    if (double.IsNaN(value))
                    {
                        continue;
                    }

                    if (double.IsNaN(DataMinimum) || value < DataMinimum) DataMinimum = value;
                    if (double.IsNaN(DataMaximum) || value > DataMaximum) DataMaximum = value;
                }
            }
        }

        /// <summary>
        /// Minimum/Maximum where set, else the data range widened by the paddings; 0..100
        /// without data, and a zero range is widened by 1 on each side.
        /// </summary>
        internal void UpdateActualMaxMin()
        {
            double dataRange = DataMaximum - DataMinimum;
            ActualMinimum = !double.IsNaN(Minimum) ? Minimum
                : double.IsNaN(DataMinimum) ? 0 : DataMinimum - MinimumPadding * dataRange;
            ActualMaximum = !double.IsNaN(Maximum) ? Maximum
                : double.IsNaN(DataMaximum) ? 100 : DataMaximum + MaximumPadding * dataRange;
            ActualMaximum = Math.Min(ActualMaximum, AbsoluteMaximum);
            if (ActualMaximum <= ActualMinimum)
            {
                ActualMinimum -= 1;
                ActualMaximum += 1;
            }

            ActualMajorStep = !double.IsNaN(MajorStep) ? MajorStep : CalculateStep(ActualMaximum - ActualMinimum);
        }

        /// <summary>
        /// A 1, 2 or 5 times power-of-ten step giving about five to ten intervals.
        /// </summary>
        private static double CalculateStep(double range)
        {
            double step = Math.Pow(10, Math.Floor(Math.Log10(range / 5)));
            if (range / step > 20) return step * 5;
            if (range / step > 10) return step * 2;
            return step;
        }

        /// <summary>
        /// Sets the screen corners from the plot area: ScreenMin at left/top, ScreenMax at
        /// right/bottom.
        /// </summary>
        internal virtual void UpdateTransform(OxyRect bounds)
        {
            ScreenMin = new ScreenPoint(bounds.Left, bounds.Top);
            ScreenMax = new ScreenPoint(bounds.Right, bounds.Bottom);
        }

        /// <summary>
        /// Maps a value of the actual range to a screen coordinate (X on a horizontal axis, Y
        /// on a vertical one, growing upwards).
        /// </summary>
        public double Transform(double value)
        {
            double fraction = (value - ActualMinimum) / (ActualMaximum - ActualMinimum);
            if (IsReversed)
            {
                fraction = 1 - fraction;
            }

            return IsHorizontal()
                ? ScreenMin.X + fraction * (ScreenMax.X - ScreenMin.X)
                : ScreenMax.Y - fraction * (ScreenMax.Y - ScreenMin.Y);
        }

        /// <summary>
        /// Maps a screen coordinate back to a value of the actual range.
        /// </summary>
        public double InverseTransform(double screenValue)
        {
            double fraction = IsHorizontal()
                ? (screenValue - ScreenMin.X) / (ScreenMax.X - ScreenMin.X)
                : (ScreenMax.Y - screenValue) / (ScreenMax.Y - ScreenMin.Y);
            if (IsReversed)
            {
                fraction = 1 - fraction;
            }

            return ActualMinimum + fraction * (ActualMaximum - ActualMinimum);
        }

        /// <summary>
        /// Tick values from the first multiple of ActualMajorStep at or above ActualMinimum up
        /// to ActualMaximum; labels sit on the major ticks. Minor ticks are not used.
        /// </summary>
        public void GetTickValues(out IList<double> majorLabelValues, out IList<double> majorTickValues, out IList<double> minorTickValues)
        {
            majorTickValues = new List<double>();
            minorTickValues = new List<double>();
            double step = ActualMajorStep;
            if (step > 0 && !double.IsInfinity(step))
            {
                double first = Math.Ceiling(ActualMinimum / step - 1e-9) * step;
                for (double v = first; v <= ActualMaximum + step * 1e-9; v += step)
                {
                    majorTickValues.Add(Math.Abs(v) < step * 1e-9 ? 0 : v);
                }
            }

            majorLabelValues = majorTickValues;
        }

        /// <summary>
        /// Room needed beside the plot area for ticks, labels and title.
        /// </summary>
        public virtual OxySize Measure(IRenderContext rc)
        {
            IList<double> labels, ticks, minor;
            GetTickValues(out labels, out ticks, out minor);
            var maximum = new OxySize();
            foreach (var value in labels)
            {
                var size = rc.MeasureText(FormatValue(value), ActualFont, ActualFontSize, ActualFontWeight);
                maximum.Width = Math.Max(maximum.Width, size.Width);
                maximum.Height = Math.Max(maximum.Height, size.Height);
            }

            var title = string.IsNullOrEmpty(ActualTitle) ? new OxySize() : rc.MeasureText(ActualTitle, ActualFont, ActualFontSize, ActualFontWeight);
            double titleSpace = title.Height > 0 ? AxisTitleDistance + title.Height : 0;
            double tickSpace = TickStyle == TickStyle.Outside || TickStyle == TickStyle.Crossing ? MajorTickSize : 0;
            return IsHorizontal()
                ? new OxySize(0, tickSpace + AxisTickToLabelDistance + maximum.Height + titleSpace)
                : new OxySize(tickSpace + AxisTickToLabelDistance + maximum.Width + titleSpace, 0);
        }

        /// <summary>
        /// Pass 0 draws the major gridlines, pass 1 the axis line, tick labels and title.
        /// </summary>
        public virtual void Render(IRenderContext rc, PlotModel model, AxisLayer axisLayer, int pass)
        {
            IList<double> labels, ticks, minor;
            GetTickValues(out labels, out ticks, out minor);
            var area = model.PlotArea;
            var color = OxyColors.Gray;
            if (pass == 0)
            {
                var dashes = LineStyleHelper.GetDashArray(MajorGridlineStyle);
                if (!LineStyleHelper.IsVisible(MajorGridlineStyle))
                {
                    return;
                }

                foreach (var value in ticks)
                {
                    double s = Transform(value);
                    rc.DrawLine(IsHorizontal()
                        ? new[] { new ScreenPoint(s, area.Top), new ScreenPoint(s, area.Bottom) }
                        : new[] { new ScreenPoint(area.Left, s), new ScreenPoint(area.Right, s) }, color, 1, dashes);
                }

                return;
            }

            double edge = Position == AxisPosition.Left ? area.Left
                : Position == AxisPosition.Right ? area.Right
                : Position == AxisPosition.Top ? area.Top : area.Bottom;
            double sign = Position == AxisPosition.Left || Position == AxisPosition.Top ? -1 : 1;
            rc.DrawLine(IsHorizontal()
                ? new[] { new ScreenPoint(area.Left, edge), new ScreenPoint(area.Right, edge) }
                : new[] { new ScreenPoint(edge, area.Top), new ScreenPoint(edge, area.Bottom) }, OxyColors.Black, 1, null);

            double labelDistance = edge + sign * AxisTickToLabelDistance;
            foreach (var value in labels)
            {
                double s = Transform(value);
                if (IsHorizontal())
                {
                    rc.DrawText(new ScreenPoint(s, labelDistance), FormatValue(value), OxyColors.Black, ActualFont, ActualFontSize, ActualFontWeight, 0,
                        HorizontalAlignment.Center, sign < 0 ? VerticalAlignment.Bottom : VerticalAlignment.Top);
                }
                else
                {
                    rc.DrawText(new ScreenPoint(labelDistance, s), FormatValue(value), OxyColors.Black, ActualFont, ActualFontSize, ActualFontWeight, 0,
                        sign < 0 ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment.Middle);
                }
            }

            if (!string.IsNullOrEmpty(ActualTitle))
            {
                double outer = edge + sign * (Measure(rc).Width + Measure(rc).Height);
                rc.DrawText(IsHorizontal() ? new ScreenPoint((area.Left + area.Right) / 2, outer) : new ScreenPoint(outer, (area.Top + area.Bottom) / 2),
                    ActualTitle, OxyColors.Black, ActualFont, ActualFontSize, ActualFontWeight, IsHorizontal() ? 0 : -90,
                    HorizontalAlignment.Center, sign < 0 ? VerticalAlignment.Top : VerticalAlignment.Bottom);
            }
        }

        #endregion
    }

    /// <summary>
    /// An axis with a linear scale.
    /// </summary>
    public class LinearAxis : Axis
    {
    }

    /// <summary>
    /// Dash patterns of the line styles, in multiples of the line thickness.
    /// </summary>
    public static class LineStyleHelper
    {
        public static bool IsVisible(LineStyle style)
        {
            return style != LineStyle.None && style != LineStyle.Hidden;
        }

        public static double[] GetDashArray(LineStyle style)
        {
            switch (style)
            {
                case LineStyle.Dot: return new double[] { 1, 1 };
                case LineStyle.DashDot: return new double[] { 4, 1, 1, 1 };
                default: return null;
            }
        }
    }
}
