/*
 * Maps a communication status to a boxed bool by starting from true and clearing it only for the
 * two listed statuses.
 */
using System;
using System.Windows.Data;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.OverviewPanel.Converters
{
    /// <summary>
    /// Enabled for every status except Offline and Disconnected;
    /// values that are not a CommunicationStatus, including null, give false.
    /// </summary>
    class CommunicationStatusToEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool result = false;
            if(value is CommunicationStatus)
            {
                CommunicationStatus commmunicationStatus = (CommunicationStatus)value;
                // Because the default is true, any status without its own case, including one
                // added to the enum later, enables.
                result = true;
                switch (commmunicationStatus)
                {
                    case CommunicationStatus.Offline:
                        result = false;
                        break;
                    case CommunicationStatus.Disconnected:
                        result = false;
                        break;
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null for every input and does not throw, so a two-way binding gets null back
            // rather than a status.
            return null;
        }
    }
}
