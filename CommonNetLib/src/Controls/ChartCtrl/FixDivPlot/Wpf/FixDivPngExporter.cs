using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Wpf;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf
{
    /// <summary>
    /// Saves a fixed-division plot control, as shown, to a PNG file.
    /// </summary>
    public static class FixDivPngExporter
    {
        /// <summary>
        /// Width and height are in device independent units; the bitmap has width * resolution /
        /// 96 pixels. A null background leaves the unpainted parts transparent.
        /// </summary>
        public static void Export(FixDivPlot plot, string fileName, int width, int height, OxyColor background, int resolution)
        {
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                var bounds = new Rect(0, 0, width, height);
                if (background != null)
                {
                    context.DrawRectangle(background.ToBrush(), null, bounds);
                }

                context.DrawRectangle(new VisualBrush(plot), null, bounds);
            }

            var bitmap = new RenderTargetBitmap(width * resolution / 96, height * resolution / 96, resolution, resolution, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }
    }
}
