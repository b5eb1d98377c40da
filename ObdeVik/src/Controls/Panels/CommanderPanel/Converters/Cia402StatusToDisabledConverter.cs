/*
 * Converts a Cia402Status into a bool for a binding, giving true only for SmInhibited; ConvertBack
 * returns no value.
 */
using System;
using System.Windows.Data;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.CommanderPanel.Converters
{
    [ValueConversion(typeof(Cia402Status), typeof(bool))]
    public class Cia402StatusToDisabledConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Nullable bool targets are accepted too; any other target type throws.
            if (targetType == typeof (bool) ||
                targetType == typeof (bool?))
            {
                bool result = false;

                // A null source yields null rather than false, even for a plain bool target.
                if (value == null)
                    return null;

                // A non-null value of another type counts as Disabled, which yields false.
                Cia402Status status = value is Cia402Status ? (Cia402Status) value : Cia402Status.Disabled;

                if (Cia402Status.SmInhibited == status)
                    result = true;

                return result;
            }

            throw new InvalidOperationException("The target must be bool");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
