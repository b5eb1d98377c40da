namespace CommonNetLib.ChartCtrl.Reporting
{
    /// <summary>
    /// Specifies the nature of the plot element to embed
    /// in HTML.
    /// </summary>
    public enum HtmlPlotElementType
    {
        /// <summary>
        /// Specifies that the element is embedded using the EMBED HTML tag
        /// </summary>
        Embed,

        /// <summary>
        /// Specifies that the element is embedded using the OBJECT HTML tag
        /// </summary>
        Object,

        /// <summary>
        /// Specifies that the element is inserted directly into the HTML document
        /// </summary>
        Svg
    }
}
