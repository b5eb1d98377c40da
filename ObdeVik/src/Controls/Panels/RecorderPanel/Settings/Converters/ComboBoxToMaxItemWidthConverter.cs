/*
 * Converts a bound ComboBox into a width, returned boxed as a double; only the forward direction
 * is supported.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Converters
{
    /// <summary>
    /// The binding source must be the ComboBox itself. For any other value the result is 0.
    /// </summary>
    public class ComboBoxToMaxItemWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        { 
            // The result starts at zero and is returned as a double, so the binding target needs a
            // double-valued property.
            double maxWidth = 0;
          
            ComboBox comboBox = value as ComboBox;
          
            if (comboBox != null)
            {
                foreach (object comboBoxItem in comboBox.Items)
                {
                    // ContainerFromItem returns null for any item whose container has not been
                    // generated yet.
                    object obj = comboBox.ItemContainerGenerator.ContainerFromItem(comboBoxItem);
                }
            }
            
            return maxWidth;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding that tries to write back throws, so it must be one-way.
            throw new NotSupportedException();
        }
    }
}
