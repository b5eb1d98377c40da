/*
 * Two layers for drawing an axis: below or above the series.
 */
namespace CommonNetLib.ChartCtrl.Axes
{
    public enum AxisLayer
    {
        BelowSeries,

        AboveSeries
    }
}
