namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf.Tracker
{
    /// <summary>
    /// Pass this enumeration to <see cref="TrackerCompClass.StartNewTrace"/> to
    /// define the initial trace position.
    /// </summary>
    public enum ETrackerInitialPosition
    {
        /// <summary>
        /// Put tracker to the left if there is enough space. Otherwise
        /// put it to the right.
        /// </summary>
        Left = 0,

        /// <summary>
        /// Put tracker to the right if there is enough space. Otherwise
        /// put it to the left.
        /// </summary>
        Right = 1,
    }
}
