namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf.Legend
{
    /// <summary>
    /// An entry of FixDivPlot.LegendDefinitions. Nothing defines legend entries yet, so it has
    /// no members.
    /// </summary>
    public class LegendDefinition
    {
    }
}
