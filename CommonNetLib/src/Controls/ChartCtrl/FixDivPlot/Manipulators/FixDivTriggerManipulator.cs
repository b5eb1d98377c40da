using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Wpf;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Manipulators
{
    /// <summary>
    /// The trigger: a vertical line at the trigger time, drawn in the colour of the triggering
    /// channel.
    /// </summary>
    public class FixDivTriggerManipulator : FixDivLineManipulator
    {
        public FixDivTriggerManipulator(FixDivPlot.Wpf.FixDivPlot plot, int zIndex)
            : base(plot, zIndex, System.Windows.Media.Brushes.Black)
        {
        }

        public override void Delta(ManipulationEventArgs e)
        {
            var fixDivPlotModel = Plot.ActualModel as FixDivPlotModel;
            if (fixDivPlotModel != null && fixDivPlotModel.TriggerInfo.Color != null)
            {
                Line.Stroke = fixDivPlotModel.TriggerInfo.Color.ToBrush();
            }

            base.Delta(e);
        }
    }
}
