namespace CommonNetLib.ChartCtrl.Series
{
    /// <summary>
    /// The label placement.
    /// </summary>
    public enum LabelPlacement
    {
        /// <summary>
        /// The label is placed outside the bar.
        /// </summary>
        Outside = 0,

        /// <summary>
        /// The label is placed inside the bar.
        /// </summary>
        Inside = 1,

        /// <summary>
        /// The label is placed in the middle of the bar.
        /// </summary>
        Middle = 2,

        /// <summary>
        /// The label is placed at the base of the bar.
        /// </summary>
        Base = 3
    }
}
