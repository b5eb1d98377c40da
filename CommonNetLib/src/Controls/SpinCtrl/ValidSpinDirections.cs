/*
 * Bit flags, so Increase | Decrease (value 3) allows both spin directions and None allows neither.
 */
using System;

namespace CommonNetLib.Controls.SpinCtrl
{
    [Flags]
    public enum ValidSpinDirections
    {
        None = 0,
        Increase = 1,
        Decrease = 2
    }
}
