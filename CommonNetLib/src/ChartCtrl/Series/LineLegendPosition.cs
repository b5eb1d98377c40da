namespace CommonNetLib.ChartCtrl.Series
{
    /// <summary>
    /// Defines where within a plot a legend for a line series is displayed.
    /// </summary>
    public enum LineLegendPosition
    {
        /// <summary>
        /// The legend is not displayed.
        /// </summary>
        None,

        /// <summary>
        /// The legend is displayed at the start of a plot.
        /// </summary>
        Start,

        /// <summary>
        /// The legend is displayed at the end of a plot.
        /// </summary>
        End
    }
}
