/*
 * Maps a digital I/O state to an LED image loaded through a pack URI from the Resources/ico folder
 * of the ResourcesNetLib assembly.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Converters
{
    [ValueConversion(typeof(Object), typeof(ImageSource))]
    public class DigitalIoStateImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource result = null;
            // treat everything but 'true' as inactive
            string iconFileName = "led_inactive"; 
            bool? currentValue = value as bool?;
            if (currentValue.HasValue && currentValue.Value)
            {
                iconFileName = "led_active";
            }
            if (!string.IsNullOrEmpty(iconFileName))
            {
                string uri = $"pack://application:,,,/ResourcesNetLib;component/Resources/ico/{iconFileName}.png";
                // A new BitmapImage is built on every conversion; for true the URI ends in
                // ico/led_active.png.
                result = new BitmapImage(new Uri(uri));
            }
            return result;
        }

        /// <summary>
        /// Throws, so bindings using this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
