using System;
using System.Globalization;
using System.Windows.Data;

namespace CommonNetLib.Controls.TreeGridCtrl.Classes
{
    /// <summary>
    /// Formats a cell value with the column's display format (the converter parameter, e.g.
    /// "0x{0:X4}" turns 26 into "0x001A"). Without a format the value is passed on unchanged, so
    /// cell templates still get the object itself.
    /// </summary>
    public class TextColumnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var format = parameter as string;

            if ((value != null) && !string.IsNullOrEmpty(format))
            {
                return string.Format(culture, format, value);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
