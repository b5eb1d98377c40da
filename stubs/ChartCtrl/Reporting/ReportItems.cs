// Stand-in for the OxyPlot-2013 report element types named by IReportWriter (the fork's
// reporting interface). Nothing in the repo builds reports, so they carry no members.
// Compiled into CommonNetLib.
namespace CommonNetLib.ChartCtrl.Reporting
{
    public class Report
    {
    }

    public class ReportStyle
    {
    }

    public class Header
    {
    }

    public class Paragraph
    {
    }

    public class Equation
    {
    }

    public class Table
    {
    }

    public class Image
    {
    }

    public class DrawingFigure
    {
    }

    public class PlotFigure
    {
    }
}
