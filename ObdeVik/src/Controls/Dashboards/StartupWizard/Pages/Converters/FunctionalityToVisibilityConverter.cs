/*
 * Turns a sensor, digital input or digital output selection item into Visible when its
 * FunctionalityValue is non-zero, and into Collapsed otherwise. The types are tried in that order
 * with as-casts, and null or any other value ends as Collapsed. For example, an input item with
 * FunctionalityValue 0 gives Collapsed, and one with 2 gives Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Converters
{
    [ValueConversion(typeof(Object), typeof(Visibility))]
    class FunctionalityToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;
            var sensorSelectionItem = value as SensorSelectionItem;
            if (sensorSelectionItem != null)
            {
                if (sensorSelectionItem.FunctionalityValue != 0)
                {
                    visibility = Visibility.Visible;
                }
            }
            else
            {
                var digitalInputSelectionItem = value as DigitalInputSelectionItem;
                if (digitalInputSelectionItem != null)
                {
                    if (digitalInputSelectionItem.FunctionalityValue != 0)
                    {
                        visibility = Visibility.Visible;
                    }
                    else
                    {
                        visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    var digitalOutputSelectionItem = value as DigitalOutputSelectionItem;
                    if (digitalOutputSelectionItem != null)
                    {
                        if (digitalOutputSelectionItem.FunctionalityValue != 0)
                        {
                            visibility = Visibility.Visible;
                        }
                        else
                        {
                            visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            return visibility;
        }

        // No need to implement converting back on a one-way binding 
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
