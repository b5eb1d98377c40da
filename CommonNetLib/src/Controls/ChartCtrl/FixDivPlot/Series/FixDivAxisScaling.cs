using System.Globalization;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series
{
    /// <summary>
    /// Scaling of a series on one axis as units per division (Gain) and the value at the first
    /// division (Offset).
    /// </summary>
    public class FixDivAxisGainOffsetScaling
    {
        public double Gain { get; set; }

        public double Offset { get; set; }

        public int DecimalPlaces { get; set; }

        public string Unit { get; set; }
    }

    /// <summary>
    /// Scaling of a series on one axis as the values at the first (MinValue) and the last
    /// (MaxValue) division.
    /// </summary>
    public class FixDivAxisMinMaxScaling
    {
        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        public int DecimalPlaces { get; set; }

        public string Unit { get; set; }

        public NumberStyles Style { get; set; }
    }
}
