/*
 * Names five kinds of line annotation: horizontal, vertical and three equation forms.
 */
namespace CommonNetLib.ChartCtrl.Annotations
{
    public enum LineAnnotationType
	{
        Horizontal,
        Vertical,
        LinearEquation,
        EquationX,
        EquationY
    }
}
