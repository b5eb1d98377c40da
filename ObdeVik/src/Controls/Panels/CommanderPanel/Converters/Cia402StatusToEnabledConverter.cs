/*
 * A one-way WPF converter that turns a Cia402Status into a bool that is true only while the drive
 * is in the Referencing state.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.CommanderPanel.Converters
{
    [ValueConversion(typeof(Cia402Status), typeof(bool))]
    public class Cia402StatusToEnabledConverter
        : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A target type other than bool or bool? throws. A null value yields null. A value
            // that is not a Cia402Status is treated as Unknown, which gives false.
            if (targetType == typeof(bool) || targetType == typeof(bool?))
            {
                var inverse = false;

                if (value == null) { return null; }
                var casted = (value is Cia402Status) ? (Cia402Status)value : Cia402Status.Unknown;

                if (Cia402Status.Referencing == casted)
                {
                    inverse = true;
                }

                return (inverse);
            }
            throw new InvalidOperationException("The target must be bool");
        }

        /// <summary>
        /// Converting back is not supported: this method always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
