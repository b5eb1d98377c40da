/*
 * Names where an axis sits: None or one of four sides.
 */
namespace CommonNetLib.ChartCtrl.Axes
{
    public enum AxisPosition
    {
        None,

        Left,

        Right,

        Top,

        Bottom
    }
}
