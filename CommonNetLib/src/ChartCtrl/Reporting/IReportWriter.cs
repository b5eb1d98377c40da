namespace CommonNetLib.ChartCtrl.Reporting
{
    /// <summary>
    /// Writer of report documents
    /// </summary>
    public interface IReportWriter
    {
        /// <summary>
        /// Writes an drawing element to the report
        /// </summary>
        /// <param name="drawing">The drawing.</param>
        void WriteDrawing(DrawingFigure drawing);

        /// <summary>
        /// Writes an equation.
        /// </summary>
        /// <param name="equation">The equation.</param>
        void WriteEquation(Equation equation);

        /// <summary>
        /// Writes an header.
        /// </summary>
        /// <param name="header">The header.</param>
        void WriteHeader(Header header);

        /// <summary>
        /// Writes an image element to the report.
        /// </summary>
        /// <param name="image">The image.</param>
        void WriteImage(Image image);

        /// <summary>
        /// Writes a paragraph element to the report.
        /// </summary>
        /// <param name="paragraph">The paragraph.</param>
        void WriteParagraph(Paragraph paragraph);

        /// <summary>
        /// Writes a plot element to the report.
        /// </summary>
        /// <param name="plot">The plot.</param>
        void WritePlot(PlotFigure plot);

        /// <summary>
        /// Writes a report element.
        /// </summary>
        /// <param name="report">The report.</param>
        void WriteReport(Report report, ReportStyle reportStyle);

        /// <summary>
        /// Writes a table element to the report.
        /// </summary>
        /// <param name="table">The table.</param>
        void WriteTable(Table table);

    }
}
