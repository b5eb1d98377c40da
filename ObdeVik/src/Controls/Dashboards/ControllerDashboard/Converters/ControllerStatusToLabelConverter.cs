/*
 * Turns a CommunicationStatus value into the fixed English label shown for a controller in a
 * one-way WPF binding. Any input that is not a CommunicationStatus, null included, gives
 * "Disconnected", while a status value outside the listed cases gives "Unknown".
 */
using System;
using System.Windows.Data;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard.Converters
{
    internal class ControllerStatusToLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {            
            // This starting value is what comes back when value is null or not a
            // CommunicationStatus, so such a binding source shows Disconnected.
            string label = "Disconnected";
            if (value is CommunicationStatus)
            {
                CommunicationStatus status = (CommunicationStatus)value;
                switch (status)
                {
                    case CommunicationStatus.Disconnected:
                        label = "Disconnected";
                        break;
                    case CommunicationStatus.Offline:
                        label = "Offline";
                        break;
                    case CommunicationStatus.Online:
                        label = "Online";
                        break;
                    case CommunicationStatus.Paused:
                        label = "Paused";
                        break;
                    case CommunicationStatus.Warning:
                        label = "Warning";
                        break;
                    case CommunicationStatus.Info:
                        label = "Info";
                        break;
                    case CommunicationStatus.Error:
                        label = "Error";
                        break;
                    // Reached by numeric enum values that have no named case, for example an
                    // integer cast to CommunicationStatus.
                    default:
                        label = "Unknown";
                        break;
                 }
            }
            return label;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Labels are never mapped back to statuses, so any binding using this converter must
            // be one-way.
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
