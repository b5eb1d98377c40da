namespace CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes
{
    /// <summary>
    /// Enum to declare the value format of the parameter.
    /// </summary>
    public enum ValueFormat
    {
        /// <summary>
        /// Unknown value format.
        /// </summary>
        Unknown,
        /// <summary>
        /// Default value format.
        /// </summary>
        Default,
        /// <summary>
        /// Decimal value format.
        /// </summary>
        Dec,
        /// <summary>
        /// Hexadecimal value format.
        /// </summary>
        Hex,
        /// <summary>
        /// Floating value format.
        /// </summary>
        Float,
        /// <summary>
        /// Ascii value format.
        /// </summary>
        Ascii,
        /// <summary>
        /// Enum value format.
        /// </summary>
        Enum,
        /// <summary>
        /// Binary value format.
        /// </summary>
        Binary
    }
}
