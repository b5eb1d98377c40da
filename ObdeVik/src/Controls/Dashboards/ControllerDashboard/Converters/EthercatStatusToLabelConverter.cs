/*
 * Turns an EtherCAT status value into a fixed display label for WPF bindings. Conversion only goes
 * one way: the reverse direction throws.
 */
#region Using

using System;
using System.Windows.Data;
using System.Globalization;

using CommonNetLib.ManagedProxy.StatusManager.Definitions;

#endregion

namespace ObdeVik.Controls.Dashboards.ControllerDashboard.Converters
{
    internal class EthercatStatusToLabelConverter : IValueConverter
    {
        #region Interface implementation of IValueConverter

        /// <summary>
        /// Converts input status value to a label string
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an EthercatStatus, null included, skips the switch and keeps
            // this default. It therefore shows the same "Unknown" label as the explicit Unknown
            // member.
            var result = "Unknown";

            if (value is EthercatStatus)
            {
                var status = (EthercatStatus)value;

                switch (status)
                {
                    case EthercatStatus.Init:
                        result = "Init";
                        break;
                    case EthercatStatus.Bootstrap:
                        result = "Bootstrap";
                        break;
                    case EthercatStatus.Operational:
                        result = "Operational";
                        break;
                    case EthercatStatus.PreOperational:
                        result = "PreOperational";
                        break;
                    case EthercatStatus.SafeOperational:
                        result = "SafeOperational";
                        break;
                    case EthercatStatus.Unknown:
                        result = "Unknown";
                        break;
                    // An underlying number that matches no named member, for example an integer
                    // cast to EthercatStatus, lands here as "Undefined". This keeps it apart from
                    // non-status input, which gives "Unknown".
                    default:
                        result = "Undefined";
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Not supported because only a read only function is specified
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that pushes a value from the target back to the source calls this method
            // and gets an exception. Bindings using this converter therefore have to be one-way.
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion
    }
}
