/*
 * Maps a bool to a ScrollBarVisibility for a panel's scrolling: true gives Auto, while false or
 * any non-bool value, including null, gives Disabled, and ConvertBack always returns null.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace ObdeVik.Controls.Panels.PanelContainer.Converter
{
    /// <summary>
    /// Converter [bool -> ScrollBarVisibility]
    ///   If value is false -> Returns ScrollBarVisibility.Disabled
    ///   if value is true -> Returns ScrollBarVisibility.Auto
    /// </summary>
    internal class PanelScrollVisibilityConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Disabled is the starting value, so any non-bool input keeps scrolling disabled.
            ScrollBarVisibility? visibility = ScrollBarVisibility.Disabled;

            if (value is Boolean)
            {
                if ((Boolean)value == true)
                    visibility = ScrollBarVisibility.Auto;
                else
                    visibility = ScrollBarVisibility.Disabled;
            }

            return visibility;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Not implemented
            return null;
        }
    }
}
