/*
 * Names three kinds of axis change: zoom, pan and reset.
 */
namespace CommonNetLib.ChartCtrl.Axes
{
    public enum AxisChangeTypes
    {
        Zoom,
        Pan,
        Reset
    }
}
