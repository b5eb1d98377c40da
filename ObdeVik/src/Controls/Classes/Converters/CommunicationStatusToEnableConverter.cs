using System;
using System.Windows.Data;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Classes.Converters
{
    /// <summary>
    /// Opposite default to the overview converter: only the three listed statuses enable, and any
    /// other status, or a value that is not a CommunicationStatus, disables.
    /// </summary>
    class CommunicationStatusToEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool result = false;
            if (value is CommunicationStatus)
            {
                CommunicationStatus commmunicationStatus = (CommunicationStatus)value;
                switch (commmunicationStatus)
                {
                    case CommunicationStatus.Error:
                        result = true;
                        break;
                    case CommunicationStatus.Disconnected:
                        result = true;
                        break;
                    case CommunicationStatus.Online:
                        result = true;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// One-way converter; a two-way binding that writes back will throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
