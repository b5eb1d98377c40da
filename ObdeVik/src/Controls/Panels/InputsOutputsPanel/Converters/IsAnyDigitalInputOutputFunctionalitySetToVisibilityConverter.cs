/*
 * Maps a list of read-only digital I/O row view models to a Visibility: Visible when at least one
 * row has IsNone false, Collapsed otherwise. Only an object that is a List of those rows is
 * examined, so null, an empty list or any other collection type yields Collapsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ObdeVik.Controls.Panels.InputsOutputsPanel.Views;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Converters
{
    public class IsAnyDigitalInputOutputFunctionalitySetToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed is what every input that fails the checks below gets back.
            var visibility = Visibility.Collapsed;

            if (value is List<ReadonlyDigitalInputOutputRowViewModel>)
            {
                var viewModels = value as List<ReadonlyDigitalInputOutputRowViewModel>;
                bool isAnyFunctionalitySet = viewModels.Any(readonlyDigitalInputOutputRowViewModel => !readonlyDigitalInputOutputRowViewModel.IsNone);
                if (isAnyFunctionalitySet)
                {
                    visibility = Visibility.Visible;
                }
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a binding that writes back through this converter throws.
            throw new NotImplementedException();
        }
    }
}
