using System;
using System.Collections.Generic;

namespace CommonNetLib.Controls.SpinCtrl
{
    /// <summary>
    /// One step of a spinner: direction, mode and step settings, and whether the modifier key
    /// (alt gr) was held. GetNewValue computes the stepped value for integer, double and text
    /// values. Delta steps by the delta; DeltaDecimalWhenPressed moves to the next multiple of the
    /// step in the spin direction, or by the plain step while the key is held; Factor steps by
    /// factor times the value; FactorWhenPressed also rounds the result outward to the last shown
    /// decimal place unless the key is held.
    /// </summary>
    public class SpinEventArgs : EventArgs
    {
        #region private fields

        private const double Epsilon = 1e-9;

        #endregion // private fields

        #region constructor

        public SpinEventArgs(SpinDirection direction, SpinMode mode, uint delta, uint minDelta, double factor, bool isKeyPressed)
        {
            Direction = direction;
            Mode = mode;
            Delta = delta;
            MinDelta = minDelta;
            Factor = factor;
            IsKeyPressed = isKeyPressed;
        }

        #endregion // constructor

        #region properties

        public SpinDirection Direction { get; private set; }

        public SpinMode Mode { get; private set; }

        /// <summary>
        /// Step before the decimal point.
        /// </summary>
        public uint Delta { get; private set; }

        /// <summary>
        /// Step after the decimal point, in units of the last shown decimal place.
        /// </summary>
        public uint MinDelta { get; private set; }

        public double Factor { get; private set; }

        /// <summary>
        /// True while the modifier key (alt gr) is held.
        /// </summary>
        public bool IsKeyPressed { get; private set; }

        #endregion // properties

        #region methods

        /// <summary>
        /// Integer value stepped by Delta (or by Factor), held to min..max.
        /// </summary>
        public long GetNewValue(long value, long min, long max)
        {
            var newValue = Math.Round(GetNewValue((double)value, Delta, 1.0));

            if (newValue >= max)
            {
                return max;
            }
            if (newValue <= min)
            {
                return min;
            }
            return (long)newValue;
        }

        /// <summary>
        /// Double value stepped by MinDelta units of the last decimal place in the decimal mode,
        /// by Delta in the other delta mode (or with no decimal places), or by Factor; rounded to
        /// the decimal places and held to min..max.
        /// </summary>
        public double GetNewValue(double value, double min, double max, uint decimalPlaces)
        {
            var unit = Math.Pow(10, -(double)decimalPlaces);
            var step = ((Mode == SpinMode.DeltaDecimalWhenPressed) && (decimalPlaces > 0)) ? MinDelta * unit : Delta;
            var newValue = Math.Round(GetNewValue(value, step, unit), (int)Math.Min(decimalPlaces, 15));

            return Math.Max(min, Math.Min(max, newValue));
        }

        /// <summary>
        /// The next entry of the range (Increase) or the one before (Decrease). At either end of
        /// the range, or for a value not in it when decreasing, the value stays.
        /// </summary>
        public string GetNewValue(string value, List<string> range)
        {
            var index = range.IndexOf(value) + ((Direction == SpinDirection.Increase) ? 1 : -1);

            return ((index >= 0) && (index < range.Count)) ? range[index] : value;
        }

        private double GetNewValue(double value, double step, double unit)
        {
            var sign = (Direction == SpinDirection.Increase) ? 1.0 : -1.0;
            double newValue;

            switch (Mode)
            {
                case SpinMode.DeltaDecimalWhenPressed:
                    newValue = IsKeyPressed ? value + sign * step : NextMultiple(value, step);
                    break;

                case SpinMode.Factor:
                    newValue = value + sign * Math.Max(Math.Abs(value) * Factor, unit);
                    break;

                case SpinMode.FactorWhenPressed:
                    newValue = value + sign * Math.Max(Math.Abs(value) * Factor, unit);
                    if (!IsKeyPressed)
                    {
                        newValue = ((sign > 0) ? Math.Ceiling(newValue / unit - Epsilon) : Math.Floor(newValue / unit + Epsilon)) * unit;
                    }
                    break;

                default:
                    newValue = value + sign * step;
                    break;
            }

            return newValue;
        }

        /// <summary>
        /// The next multiple of step beyond value in the spin direction, e.g. step 0.05 down from
        /// 0.70012 gives 0.70, and up from 0.7 gives 0.75.
        /// </summary>
        private double NextMultiple(double value, double step)
        {
            if (step <= 0)
            {
                return value;
            }

            var steps = value / step;

            return ((Direction == SpinDirection.Increase) ? Math.Floor(steps + Epsilon) + 1 : Math.Ceiling(steps - Epsilon) - 1) * step;
        }

        #endregion // methods
    }
}
