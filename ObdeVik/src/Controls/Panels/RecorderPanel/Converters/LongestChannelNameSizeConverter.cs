/*
 * Computes the pixel width of the widest legend title so that the recorder panel can size a column
 * to fit it. A multi-binding passes the legend items and a TextBlock whose font settings are used
 * to measure each title. The result is 0 when the inputs do not match or there are no titles.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel.Classes;

namespace ObdeVik.Controls.Panels.RecorderPanel.Converters
{
    [ValueConversion(typeof(Object), typeof(double))]
    class LongestChannelNameSizeConverter : IMultiValueConverter
    {
        /// <summary>
        /// Null or empty titles measure as an empty size, so they never win the widest comparison.
        /// </summary>
        private Size MeasureString(TextBlock textBlock, string candidate)
        {
            Size result = new Size();
            if (!string.IsNullOrEmpty(candidate))
            {
                FormattedText formattedText = new FormattedText(candidate, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch), textBlock.FontSize, Brushes.Black);
                result = new Size(formattedText.Width, formattedText.Height);
            }
            return result;
        }

        /// <summary>
        /// value[0] must be FixDivLegendItems and value[1] a TextBlock; any non-empty title is
        /// measured with that TextBlock's font, so it must not be missing.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            double fontWidth = 0;
            Size fontSize = new Size(0, 0);
            // chweknewest FixDivLegendItems as a dummy to break binding cyclus execution
            if ((value.Length > 1) && (value[0] is FixDivLegendItems))
            {
                FixDivLegendItems legends = value[0] as FixDivLegendItems;
                TextBlock templateElement = value[1] as TextBlock;
                foreach (var serieInfo in legends)
                {
                    Size currentSize = MeasureString(templateElement, serieInfo.Title);
                    // A strict comparison keeps the first of equally wide titles. Example: titles
                    // measuring 40, 72 and 55 pixels return 72.
                    if (currentSize.Width > fontSize.Width)
                    {
                        fontWidth = currentSize.Width;
                        fontSize = currentSize;
                    }
                }
            }
            return fontWidth;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
