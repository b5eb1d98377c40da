/*
 * Renders a plot model off screen onto a WPF canvas and saves the result as a PNG image. The file
 * overload creates the file and passes its stream on. The stream overload rasterizes through
 * ExportToBitmap and encodes the bitmap as one PNG frame.
 */
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CommonNetLib.ChartCtrl.Wpf {
    public static class PngExporter {
        public static void Export(PlotModel model, string fileName, int width, int height, OxyColor background = null, int resolution = 96) {
            // File.Create replaces any existing file, and the using block closes it even if
            // rendering throws.
            using (var stream = File.Create(fileName)) {
                Export(model, stream, width, height, background, resolution);
            }
        }

        public static void Export(PlotModel model, Stream stream, int width, int height, OxyColor background = null, int resolution = 96) {
            var source = ExportToBitmap(model, width, height, background, resolution);
            var enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(source));
            enc.Save(stream);
        }

        public static BitmapSource ExportToBitmap(PlotModel model, int width, int height, OxyColor background = null, int dpi = 96) {
            var canvas = new System.Windows.Controls.Canvas { Width = width, Height = height, Background = background.ToBrush() };
            // The canvas is never shown, so Measure and Arrange size it before anything is drawn
            // on it.
            canvas.Measure(new System.Windows.Size(width, height));
            canvas.Arrange(new Rect(0, 0, width, height));
            var rc = new ShapesRenderContext(canvas) { RendersToScreen = false };
            model.Update(true);
            model.Render(rc, width, height);
            canvas.UpdateLayout();
            // Width and height are pixel counts, while dpi scales the canvas by dpi/96; at 192, a
            // 400-wide canvas draws 800 pixels, so only its left half fits.
            var source = new RenderTargetBitmap(width, height, dpi, dpi, System.Windows.Media.PixelFormats.Pbgra32);
            source.Render(canvas);
            return source;
        }
    }
}
