/*
 * Turns a bool binding value into Visible or Collapsed. The result is inverted unless the
 * converter parameter names the Normal member, and converting back always yields null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace ObdeVik.Common.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Visibility))]
    public class InvertableBooleanToVisibilityConverter : IValueConverter
    {
        #region Interface Implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or not a bool.
            bool booleanValue = (bool) value;
            // Without a parameter the result is inverted, so true gives Collapsed and false gives
            // Visible.
            var parameterValue = Parameters.Inverted;
            if (parameter != null)
            {
                // The parameter must be a string that exactly matches "Normal" or "Inverted",
                // otherwise Enum.Parse throws.
                parameterValue = (Parameters) Enum.Parse(typeof (Parameters), (string) parameter);
            }

            if (parameterValue == Parameters.Inverted)
            {
                return !booleanValue ? Visibility.Visible : Visibility.Collapsed;
            }

            return booleanValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        private enum Parameters
        {
            Normal,
            Inverted
        } ;

        #endregion
    }
}
