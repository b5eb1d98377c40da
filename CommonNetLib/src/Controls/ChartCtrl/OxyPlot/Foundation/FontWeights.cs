namespace CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation
{
    /// <summary>
    /// The font weights defined in CSS 3 (between 100-900).
    /// </summary>
    public static class FontWeights
    {
        /// <summary>
        /// The Bold weight (same as 700).
        /// </summary>
        public const double Bold = 700;

        /// <summary>
        /// The Normal weight (same as 400).
        /// </summary>
        public const double Normal = 400;
    }
}
