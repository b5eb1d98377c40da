/*
 * Turns a Cia402Status into the caption of a button offering the next action: an enabled axis
 * shows Disable, a disabled one Enable, and a faulted one Clear. The leading underscore in each
 * caption marks the following letter as the WPF access key.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.OverviewPanel.Converters
{
    internal class Cia402StatusToButtonTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returned unchanged for null or any value that is not a Cia402Status, giving an empty
            // caption.
            string result = string.Empty;

            if (value is Cia402Status)
            {
                var status = (Cia402Status)value;

                switch (status)
                {
                    case Cia402Status.Enabled:
                        result = "_Disable";
                        break;
                    case Cia402Status.Disabled:
                        result = "_Enable";
                        break;
                    case Cia402Status.Fault:
                        result = "_Clear";
                        break;
                    case Cia402Status.Unknown:
                        result = "_Unknown";
                        break;
                    // Any other enum value falls back to the same caption as Enabled.
                    default:
                        result = "_Disable";
                        break;
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
