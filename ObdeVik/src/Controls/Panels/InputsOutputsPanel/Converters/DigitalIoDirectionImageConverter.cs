using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Converters
{
    public class DigitalIoDirectionImageConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.
        /// Here it is a bool-value representing the direction of an digital-input-io. 
        /// True for input, false for output. Converted to an image-source, wich will be shown.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource source = null;

            string imageName = "arrow_right";

            // Only a boxed bool reaches the check, so the null case never matches; null or
            // non-bool values fall through to the default right arrow. True (input) shows
            // arrow_right, false (output) arrow_left.
            if (value is bool)
            {
                var direction = (bool?) value;

                if ((direction == null) || (direction == false))
                {
                    imageName = "arrow_left";
                }
            }

            if (!string.IsNullOrEmpty(imageName))
            {
                string imageUri = string.Format("pack://application:,,,/ResourcesNetLib;component/Resources/ico/{0}.png", imageName);
                // A new BitmapImage is created on every conversion from the pack URI in the
                // ResourcesNetLib assembly; the image file must exist there, otherwise loading
                // fails.
                source = new BitmapImage(new Uri(imageUri));
            }

            return source;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }



        #endregion
    }
}
