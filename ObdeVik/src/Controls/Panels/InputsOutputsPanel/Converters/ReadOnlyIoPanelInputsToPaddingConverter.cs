/*
 * Maps a list of read-only digital I/O row view models to padding, using the same test as the
 * visibility converter: a uniform 8 on all sides when at least one row has IsNone false, and zero
 * otherwise. Null, empty lists and values that are not a List of those rows all yield zero
 * padding.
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
    public class ReadOnlyIoPanelInputsToPaddingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var padding = new Thickness(0);

            if (value is List<ReadonlyDigitalInputOutputRowViewModel>)
            {
                var viewModels = value as List<ReadonlyDigitalInputOutputRowViewModel>;
                bool isAnyFunctionalitySet = viewModels.Any(readonlyDigitalInputOutputRowViewModel => !readonlyDigitalInputOutputRowViewModel.IsNone);
                if (isAnyFunctionalitySet)
                {
                    padding = new Thickness(8);
                }
            }

            return padding;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotImplementedException();
        }
    }
}
