// Stand-in for the OxyPlot-2013 drawing interface (IRenderContext) and the plot control
// interface (IPlotControl) of the chart fork. Written from the callers; compiled into
// CommonNetLib.
using System.Collections.Generic;
using CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation;

namespace CommonNetLib.ChartCtrl
{
    /// <summary>
    /// The drawing surface a plot model renders to.
    /// </summary>
    public interface IRenderContext
    {
        /// <summary>
        /// False while rendering to a bitmap or file.
        /// </summary>
        bool RendersToScreen { get; }

        OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight);

        /// <summary>
        /// Draws a polyline. A null dash array draws a solid line.
        /// </summary>
        void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, double[] dashArray);

        /// <summary>
        /// Clips what is drawn next to the rectangle, until ResetClip.
        /// </summary>
        void SetClip(OxyRect clippingRect);

        void ResetClip();

        void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight, double rotate, HorizontalAlignment halign, VerticalAlignment valign);
    }

    /// <summary>
    /// The control that shows a plot model; the model asks it to redraw and to move the
    /// tracker and trigger overlays.
    /// </summary>
    public interface IPlotControl
    {
        PlotModel ActualModel { get; }

        void InvalidatePlot(bool updateData);

        void RefreshPlot(bool updateData);

        void UpdateTracker(bool forceUpdate);

        void ResetTracker();

        void UpdateTrigger(bool forceUpdate);

        void ShowTrigger(TrackerHitResult trackerHitResult);

        void HideTrigger();

        void ShowZoomRectangle(OxyRect rectangle);

        void HideZoomRectangle();

        void Reset(CommonNetLib.ChartCtrl.Axes.Axis axis);
    }
}
