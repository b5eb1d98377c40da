/*
 * Multi-value converter that returns the legend title with the greatest rendered width. values[0]
 * supplies the TextBlock whose font settings are used, and values[1] supplies the
 * FixDivLegendItems. Each title is measured with FormattedText and the widest one is kept.
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel.Classes;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;

namespace ObdeVik.Controls.Panels.RecorderPanel.Converters
{
    class LongestChannelNameConverter
        : IMultiValueConverter
    {
        /// <summary>
        /// Measures the string.
        /// </summary>
        /// <param name="textBlock">The TextBlock to get the font informations.</param>
        /// <param name="candidate">The string to be measured.</param>
        private System.Windows.Size MeasureString(TextBlock textBlock, string candidate)
        {
            // A null TextBlock yields a 0 by 0 size, so no title beats the initial width and the
            // converter returns an empty string.
            System.Windows.Size size = new System.Windows.Size(0.0, 0.0);

            if (textBlock != null)
            {
                // The width depends on the TextBlock's font family, style, weight, stretch and
                // size. The brush does not affect the measurement, and CurrentUICulture is used
                // rather than the converter's culture argument.
                var formattedText = new FormattedText(
                candidate,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize,
                System.Windows.Media.Brushes.Black);

                size = new System.Windows.Size(formattedText.Width, formattedText.Height);
            }

            return size;
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
 	        string result = string.Empty;
            System.Windows.Size resultSize = new System.Windows.Size(0.0, 0.0);

            // Fewer than two values, or a second value that is not FixDivLegendItems, returns the
            // empty string.
            if(values.Length > 1)
            {
                if(values[1] is FixDivLegendItems)
                {
                    FixDivLegendItems items = (FixDivLegendItems)values[1];
                    TextBlock textBlock = values[0] as TextBlock;

                    foreach(CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend.FixDivSerieInfo item in items)
                    {
                        System.Windows.Size measuredString = MeasureString(textBlock, item.Title);
                        // The strict comparison keeps the first of equally wide titles; for
                        // example, two titles that are both 40 wide leave the earlier one.
                        if(measuredString.Width > resultSize.Width)
                        {
                            result = item.Title;
                            resultSize = measuredString;
                        }
                    }
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
