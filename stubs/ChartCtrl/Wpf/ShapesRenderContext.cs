// Stand-in for the OxyPlot-2013 WPF render context of the chart fork: draws lines and text
// as WPF shapes on a Canvas. Also the colour/point conversions between the chart types and
// WPF. Written from the callers; compiled into CommonNetLib.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation;
using HorizontalAlignment = CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation.HorizontalAlignment;
using VerticalAlignment = CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation.VerticalAlignment;

namespace CommonNetLib.ChartCtrl.Wpf
{
    public class ShapesRenderContext : IRenderContext
    {
        private readonly Canvas _canvas;
        private Rect? _clip;

        public ShapesRenderContext(Canvas canvas)
        {
            _canvas = canvas;
            RendersToScreen = true;
        }

        public bool RendersToScreen { get; set; }

        public OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new OxySize();
            }

            var textBlock = CreateTextBlock(text, null, fontFamily, fontSize, fontWeight);
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new OxySize(textBlock.DesiredSize.Width, textBlock.DesiredSize.Height);
        }

        public void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, double[] dashArray)
        {
            var polyline = new Polyline
            {
                Stroke = stroke.ToBrush(),
                StrokeThickness = thickness,
                Points = new PointCollection(points.Select(p => new Point(p.X, p.Y)))
            };
            if (dashArray != null)
            {
                polyline.StrokeDashArray = new DoubleCollection(dashArray);
            }

            Add(polyline);
        }

        public void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight, double rotate, HorizontalAlignment halign, VerticalAlignment valign)
        {
            var textBlock = CreateTextBlock(text, fill, fontFamily, fontSize, fontWeight);
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var size = textBlock.DesiredSize;
            // The alignment values are -1/0/1, so they give the shift in half sizes.
            double dx = -size.Width * ((int)halign + 1) / 2;
            double dy = -size.Height * ((int)valign + 1) / 2;
            var transform = new TransformGroup();
            transform.Children.Add(new TranslateTransform(dx, dy));
            transform.Children.Add(new RotateTransform(rotate));
            transform.Children.Add(new TranslateTransform(p.X, p.Y));
            textBlock.RenderTransform = transform;
            Add(textBlock);
        }

        public void SetClip(OxyRect clippingRect)
        {
            _clip = new Rect(clippingRect.Left, clippingRect.Top, clippingRect.Width, clippingRect.Height);
        }

        public void ResetClip()
        {
            _clip = null;
        }

        private static TextBlock CreateTextBlock(string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight)
        {
            var textBlock = new TextBlock
            {
                Text = text,
                FontSize = fontSize,
                FontWeight = FontWeight.FromOpenTypeWeight((int)fontWeight)
            };
            if (fontFamily != null)
            {
                textBlock.FontFamily = new FontFamily(fontFamily);
            }

            if (fill != null)
            {
                textBlock.Foreground = fill.ToBrush();
            }

            return textBlock;
        }

        private void Add(UIElement element)
        {
            if (_clip.HasValue)
            {
                element.Clip = new RectangleGeometry(_clip.Value);
            }

            _canvas.Children.Add(element);
        }
    }

    /// <summary>
    /// Conversions between the chart types and WPF.
    /// </summary>
    public static class ConverterExtensions
    {
        /// <summary>
        /// A null colour gives no brush.
        /// </summary>
        public static Brush ToBrush(this OxyColor color)
        {
            return color == null ? null : new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// A brush that is not a plain colour gives null.
        /// </summary>
        public static OxyColor ToOxyColor(this Brush brush)
        {
            var solid = brush as SolidColorBrush;
            return solid == null ? null : OxyColor.FromArgb(solid.Color.A, solid.Color.R, solid.Color.G, solid.Color.B);
        }

        public static ScreenPoint ToScreenPoint(this Point point)
        {
            return new ScreenPoint(point.X, point.Y);
        }
    }
}
