/*
 * Converts a bound fieldbus status into a WPF Visibility by type-checking the boxed value and
 * switching over it; the result starts as Collapsed, so any unmatched input ends up hidden.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard.Converters
{
    /// <summary>
    /// Shows the fieldbus status only in pre-operational, safe-operational and the operational
    /// states; any other value, null or a non-EthercatStatus input collapses it.
    /// </summary>
    class EthercatStatusToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;
            // The type test comes before the unboxing cast below, so a null or differently typed
            // value skips the switch instead of throwing InvalidCastException.
            if (value is EthercatStatus)
            {
                var ethercatStatus = (EthercatStatus)value;
                switch (ethercatStatus)
                {
                    // These stacked cases share one branch, so any of the three yields Visible,
                    // while every other member falls to default.
                    case EthercatStatus.PreOperational:
                    case EthercatStatus.SafeOperational:
                    case EthercatStatus.Operational:
                        visibility = Visibility.Visible;
                        break;
                    default:
                        visibility = Visibility.Collapsed;
                        break;
                }
            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way binding only.
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion
    }
}
