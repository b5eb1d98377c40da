/*
 * Zooms the plot to a dragged rectangle. Started records the anchor point, Delta shows the
 * rectangle clipped to the plot area, and Completed hides it and then sets every FixDivLinearAxis
 * to the rectangle's span in that axis's direction. Afterwards the plot is redrawn, and the
 * tracker and trigger are updated with force, so their positions are recomputed for the new
 * ranges.
 */
using System;
using System.Linq;
using CommonNetLib.ChartCtrl;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Manipulators
{
    /// <summary>
    /// Zooms to the rectangle the user drags: the fixed-division axes hand the new range to their
    /// series. A side shorter than a few pixels leaves that direction unzoomed.
    /// </summary>
    public class FixDivZoomRectangleManipulator : ManipulatorBase
    {
        /// <summary>
        /// Measured in screen units. A rectangle side shorter than this leaves the axes of that
        /// direction unchanged.
        /// </summary>
        private const double MinimumSize = 3;

        private readonly FixDivPlot.Wpf.FixDivPlot _plot;
        private ScreenPoint _startPosition;

        public FixDivZoomRectangleManipulator(FixDivPlot.Wpf.FixDivPlot plot)
            : base(plot)
        {
            _plot = plot;
        }

        public override void Started(ManipulationEventArgs e)
        {
            _startPosition = e.CurrentPosition;
        }

        public override void Delta(ManipulationEventArgs e)
        {
            _plot.ShowZoomRectangle(GetRectangle(e.CurrentPosition));
        }

        public override void Completed(ManipulationEventArgs e)
        {
            // The rectangle is hidden before the null-model check, so it disappears even when no
            // zoom is applied.
            _plot.HideZoomRectangle();
            var model = _plot.ActualModel;
            if (model == null)
            {
                return;
            }

            var rectangle = GetRectangle(e.CurrentPosition);
            foreach (var axis in model.Axes.OfType<FixDivLinearAxis>())
            {
                if (axis.IsHorizontal() && rectangle.Width >= MinimumSize)
                {
                    axis.SetZoomMinMax(axis.XScreenToValue(rectangle.Left), axis.XScreenToValue(rectangle.Right));
                }
                else if (axis.IsVertical() && rectangle.Height >= MinimumSize)
                {
                    // Bottom maps to the minimum because screen Y grows downwards.
                    axis.SetZoomMinMax(axis.YScreenToValue(rectangle.Bottom), axis.YScreenToValue(rectangle.Top));
                }
            }

            _plot.InvalidatePlot(false);
            _plot.UpdateTracker(true);
            _plot.UpdateTrigger(true);
        }

        /// <summary>
        /// The rectangle between the start and the current position, within the plot area.
        /// </summary>
        private OxyRect GetRectangle(ScreenPoint position)
        {
            // With no model the area is an empty rectangle, so the clamping below collapses the
            // result.
            var area = _plot.ActualModel != null ? _plot.ActualModel.PlotArea : new OxyRect();
            // Example: a start of (50,40), a current point of (20,100) and a plot-area left edge
            // of 30 give left = max(20,30) = 30 and right = 50, so the width is 20. A drag wholly
            // beyond one side of the area gives a negative width, which fails the MinimumSize
            // test.
            double left = Math.Max(Math.Min(_startPosition.X, position.X), area.Left);
            double right = Math.Min(Math.Max(_startPosition.X, position.X), area.Right);
            double top = Math.Max(Math.Min(_startPosition.Y, position.Y), area.Top);
            double bottom = Math.Min(Math.Max(_startPosition.Y, position.Y), area.Bottom);
            return new OxyRect(left, top, right - left, bottom - top);
        }
    }
}
