using System.Collections.ObjectModel;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel.Classes
{
    /// <summary>
    /// The legend entries of the visible series, in series order.
    /// </summary>
    public class FixDivLegendItems : ObservableCollection<FixDivSerieInfo>
    {
    }
}
