/*
 * Draws a fixed-division axis in two passes against the model's plot area. Pass 0 draws a grey
 * gridline across the area at each tick value in the major gridline's dash style, and draws
 * nothing when that style is not visible. Any other pass draws a black border line along the area
 * edge on the axis side. Then, only for a FixDivLinearAxis with RenderLabels set, it draws one
 * label per label value beside that line.
 */
using System.Collections.Generic;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes;
using CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Render
{
    /// <summary>
    /// Draws a fixed-division axis: pass 0 the gridlines at the divisions, pass 1 the border
    /// line of the plot area on the axis side and, if the axis renders labels, the labels.
    /// </summary>
    public class FixDivHorizontalAndVerticalAxisRenderer
    {
        private readonly IRenderContext _rc;
        private readonly CommonNetLib.ChartCtrl.PlotModel _plotModel;

        public FixDivHorizontalAndVerticalAxisRenderer(IRenderContext rc, CommonNetLib.ChartCtrl.PlotModel plotModel)
        {
            _rc = rc;
            _plotModel = plotModel;
        }

        public void Render(Axis axis, int pass)
        {
            IList<double> labelValues, tickValues, minorValues;
            // The tick values are fetched on both passes. Gridlines use tickValues and labels use
            // labelValues.
            axis.GetTickValues(out labelValues, out tickValues, out minorValues);
            var area = _plotModel.PlotArea;

            if (pass == 0)
            {
                if (!LineStyleHelper.IsVisible(axis.MajorGridlineStyle))
                {
                    return;
                }

                var dashArray = LineStyleHelper.GetDashArray(axis.MajorGridlineStyle);
                foreach (var value in tickValues)
                {
                    var s = axis.Transform(value);
                    _rc.DrawLine(axis.IsHorizontal()
                        ? new[] { new ScreenPoint(s, area.Top), new ScreenPoint(s, area.Bottom) }
                        : new[] { new ScreenPoint(area.Left, s), new ScreenPoint(area.Right, s) }, OxyColors.Gray, 1, dashArray);
                }

                return;
            }

            // Horizontal axes default to the bottom edge and vertical axes to the left edge. The
            // positions Top and Right override the start, and the end follows the same edge: for
            // example, Right runs from (Right,Top) to (Right,Bottom).
            var start = axis.IsHorizontal() ? new ScreenPoint(area.Left, area.Bottom) : new ScreenPoint(area.Left, area.Top);
            if (axis.Position == AxisPosition.Top) start = new ScreenPoint(area.Left, area.Top);
            if (axis.Position == AxisPosition.Right) start = new ScreenPoint(area.Right, area.Top);
            var end = axis.IsHorizontal() ? new ScreenPoint(area.Right, start.Y) : new ScreenPoint(start.X, area.Bottom);
            _rc.DrawLine(new[] { start, end }, OxyColors.Black, 1, null);

            var fixDivAxis = axis as FixDivLinearAxis;
            if (fixDivAxis == null || !fixDivAxis.RenderLabels)
            {
                return;
            }

            foreach (var value in labelValues)
            {
                var s = axis.Transform(value);
                // Horizontal labels sit AxisTickToLabelDistance past the border's Y and are
                // centred on the tick. Vertical labels sit that distance left of the border's X,
                // right-aligned and vertically centred.
                var position = axis.IsHorizontal()
                    ? new ScreenPoint(s, start.Y + axis.AxisTickToLabelDistance)
                    : new ScreenPoint(start.X - axis.AxisTickToLabelDistance, s);
                _rc.DrawText(position, axis.FormatValue(value), OxyColors.Black, axis.ActualFont, axis.ActualFontSize, axis.ActualFontWeight, 0,
                    axis.IsHorizontal() ? HorizontalAlignment.Center : HorizontalAlignment.Right,
                    axis.IsHorizontal() ? VerticalAlignment.Top : VerticalAlignment.Middle);
            }
        }
    }
}
