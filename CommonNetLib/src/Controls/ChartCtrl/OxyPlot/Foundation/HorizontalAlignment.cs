namespace CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation
{
    /// <summary>
    ///     Specifies how a TextElement should be aligned horizontally in a RichTextBox.
    /// </summary>
    public enum HorizontalAlignment
    {
        /// <summary>
        ///     The text is aligned to the left of the rectangle.
        /// </summary>
        Left = -1,

        /// <summary>
        ///     The text is aligned at the center of the rectangle.
        /// </summary>
        Center = 0,

        /// <summary>
        ///     The text is aligned to the right of the rectangle.
        /// </summary>
        Right = 1
    }
}
