/*
 * Maps a channel's selected variable label to Collapsed when it equals the localized "none" text
 * from LabelNone, and to Visible otherwise; one-way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Channels.Converters
{
    class VariableSelectionToChannelVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Looked up on every read; null when the resource key is missing.
        /// </summary>
        public string LabelNone
        {
            get
            {
                if (CommonNetLib.Common.ResourceDictionaries.ResourceDictionary.Contains(ObdeVik.Themes.ResourceKeys.LabelNoneKey))
                {
                    return CommonNetLib.Common.ResourceDictionaries.ResourceDictionary[ObdeVik.Themes.ResourceKeys.LabelNoneKey] as string;
                }
                else
                {
                    return default(string);
                }
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility result = Visibility.Visible;

            // The cast throws for a non-string value; null passes through.
            string selectedVariable = (string)value;

            // Text comparison; with the resource missing both sides can be null, so a null value
            // then collapses too.
            if (selectedVariable == LabelNone)
            {
                result = Visibility.Collapsed;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
