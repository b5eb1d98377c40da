/*
 * Styles for axis tick marks: crossing, inside, outside or none.
 */
namespace CommonNetLib.ChartCtrl.Axes
{
    public enum TickStyle
    {
        Crossing,

        Inside,

        Outside,

        None
    }
}
