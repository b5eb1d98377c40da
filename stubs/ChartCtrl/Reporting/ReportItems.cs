// Stand-in for the OxyPlot-2013 report element types named by IReportWriter (the fork's
// reporting interface). Nothing in the repo builds reports, so they carry no members.
// Compiled into CommonNetLib.
namespace CommonNetLib.ChartCtrl.Reporting
{
    public class ReportItem
    {
    }

    public class Report : ReportItem
    {
    }

    public class ReportStyle
    {
    }

    public class Header : ReportItem
    {
    }

    public class Paragraph : ReportItem
    {
    }

    public class Equation : ReportItem
    {
    }

    public class Table : ReportItem
    {
    }

    public class Figure : ReportItem
    {
    }

    public class Image : Figure
    {
    }

    public class DrawingFigure : Figure
    {
    }

    public class PlotFigure : Figure
    {
    }
}
