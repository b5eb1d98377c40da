/*
 * The two directions a spin step can take: increase or decrease.
 */
namespace CommonNetLib.Controls.SpinCtrl
{
    public enum SpinDirection
    {
        Increase,
        Decrease
    }
}
