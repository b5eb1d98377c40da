namespace CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes
{
    /// <summary>
    /// Spinner description of a parameter, filled in by the device description. Mode holds the
    /// numeric value of a CommonNetLib.Controls.SpinCtrl.SpinMode member.
    /// </summary>
    public class ParameterSpinnerMode
    {
        /// <summary>
        /// Spin mode as number (0 Delta, 1 DeltaDecimalWhenPressed, 2 Factor, 3 FactorWhenPressed).
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// Step size before the decimal point.
        /// </summary>
        public uint Delta { get; set; }

        /// <summary>
        /// Step size after the decimal point, in units of the last shown decimal place.
        /// </summary>
        public uint MinDelta { get; set; }

        /// <summary>
        /// Factor of the proportional modes.
        /// </summary>
        public double Factor { get; set; }
    }
}
