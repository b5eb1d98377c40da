using System.Linq;
using System.Windows.Media;
using CommonNetLib.ChartCtrl;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Manipulators
{
    /// <summary>
    /// The tracker: a vertical line the user drags along the x axis. Without interpolation it
    /// snaps to the nearest point of the first visible series.
    /// </summary>
    public class FixDivTrackerManipulator : FixDivLineManipulator
    {
        public FixDivTrackerManipulator(FixDivPlot.Wpf.FixDivPlot plot, int zIndex)
            : base(plot, zIndex, Brushes.Black)
        {
            InterpolateXPosition = true;
        }

        /// <summary>
        /// True while the user drags the tracker.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// False snaps the tracker to data points.
        /// </summary>
        public bool InterpolateXPosition { get; set; }

        protected override double GetLineX(ScreenPoint position)
        {
            if (!InterpolateXPosition && Plot.ActualModel != null)
            {
                var series = Plot.ActualModel.Series.OfType<FixDivLineSeries>().FirstOrDefault(s => s.IsVisible);
                var hit = series != null ? series.GetNearestPoint(position, false) : null;
                if (hit != null)
                {
                    return hit.Position.X;
                }
            }

            return position.X;
        }
    }
}
