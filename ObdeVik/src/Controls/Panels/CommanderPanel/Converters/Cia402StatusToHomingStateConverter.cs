using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ObdeVik.Controls.Panels.CommanderPanel.Converters
{
    /// <summary>
    /// Converter [bool -> Visibility]
    ///   if value == true and parameter == true -> Returns Visibility.Visible
    ///   if value == false and parameter == true -> Returns Visibility.Collapsed
    ///   if value == true and parameter == false -> Returns Visibility.Collapsed
    ///   if value == false and parameter == false -> Returns Visibility.Visible
    /// </summary>
    public class Cia402StatusToHomingStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool, including null, counts as false.
            bool boolValue = false;
            if (value is bool)
            {
                boolValue = (bool) value;
            }

            Visibility retVal;
            // The parameter must be a boxed bool; null or a string such as "True" coming from XAML
            // throws here. True means visible when the value is true, false turns the result
            // around.
            if ((bool) parameter)
            {
                retVal = Visibility.Collapsed;
                if (boolValue)
                {
                    retVal = Visibility.Visible;
                }
            }
            else
            {
                retVal = Visibility.Collapsed;
                if (!boolValue)
                {
                    retVal = Visibility.Visible;
                }
            }
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must be one-way because converting back is not supported.
            throw new NotSupportedException();
        }
    }
}
