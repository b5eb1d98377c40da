/*
 * Maps a string to Visible when it has text and to Collapsed when it is null or empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ObdeVik.Common.Converters
{
    [ValueConversion(typeof (string), typeof (Visibility))]
    public class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            Visibility result = Visibility.Visible;

            if (string.IsNullOrEmpty((string) value))
                result = Visibility.Collapsed;


            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back always yields null.
            return null;
        }
    }
}
