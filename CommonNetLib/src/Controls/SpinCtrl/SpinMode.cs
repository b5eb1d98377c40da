namespace CommonNetLib.Controls.SpinCtrl
{
    /// <summary>
    /// Each WhenPressed member is the variant of the member declared just before it that changes
    /// rounding while the key is held. Values 0 to 3 follow declaration order, so inserting a
    /// member renumbers the ones after it.
    /// </summary>
    public enum SpinMode
    {
        /// <summary>
        /// Increase and decrease using a defined delta step size.
        /// </summary>
        Delta,

        /// <summary>
        /// Increase and decrease using a defined delta step size. Pressing the alt gr avoids the value to be rounded to
        /// the next lower value due to system inaccuracies. (e.g. 1.8923)
        /// Without pressing the alt gr the next decimal value will be calculated:
        ///     e.g. Using Increase with a Delta-Step of 0.1: 0.70012 -> 1
        ///     e.g. Using Decrease with a Delta-Step of 0.05: 0.70012 -> 0.70
        /// </summary>
        DeltaDecimalWhenPressed,

        /// <summary>
        /// Increase and decrease using a defined factor.
        /// </summary>
        Factor,
        
        /// <summary>
        /// Increase and decrease using a defined factor. Pressing the alt gr avoids the value to be rounded to
        /// the next lower value.
        /// Without pressing the alt gr the next decimal value will be calculated:
        ///     e.g. Using Increase with a Factor of 2: 2.5 -> 8
        ///     e.g. Using Decrease with a Factor of 3: 2.5 -> 0.92
        /// </summary>
        FactorWhenPressed,
    }
}
