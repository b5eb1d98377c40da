namespace CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation
{
    /// <summary>
    ///     Specifies how a TextElement should be aligned vertically in a RichTextBox.
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        ///     The text is aligned with the top of the rectangle.
        /// </summary>
        Top = -1,

        /// <summary>
        ///     The text is aligned in the middle of the rectangle.
        /// </summary>
        Middle = 0,

        /// <summary>
        ///     The text is aligned with the bottom of the rectangle.
        /// </summary>
        Bottom = 1
    }
}
