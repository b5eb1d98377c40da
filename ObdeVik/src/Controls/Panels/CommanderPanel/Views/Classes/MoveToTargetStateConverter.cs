/*
 * Combines several bound values into one Boolean that starts as true. Each Cia402Status value sets
 * it through Cia402StatusToEnabledConverter. A true Boolean value sets it to false.
 */
using System;
using System.Windows.Data;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.Controls.Panels.CommanderPanel.Converters;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Classes
{
    internal class MoveToTargetStateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean result = true;
            // Values are read in order. A status after a true Boolean overwrites its false, and an
            // empty array yields true.
            foreach (object value in values)
            {
                if (value is Cia402Status)
                {
                    var converter = new Cia402StatusToEnabledConverter();
                    result = (Boolean)converter.Convert(value, targetType, parameter, culture);
                }
                else if(value is Boolean)
                {
                    if (result && (Boolean)value)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
