namespace CommonNetLib.ChartCtrl.Reporting
{
    /// <summary>
    /// Specifies the alignment of content in a table or a paragraph
    /// </summary>
    public enum Alignment
    {
        /// <summary>
        /// Left is 0, so an unassigned Alignment reads as Left.
        /// </summary>
        Left,

        Right,

        Center
    }
}
