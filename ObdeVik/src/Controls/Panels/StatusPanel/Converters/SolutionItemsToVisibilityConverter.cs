/*
 * Shows a status panel element only when its list of solution items has entries. The converter
 * works one way, from the list to a Visibility value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ObdeVik.Controls.Panels.StatusPanel.Classes;

namespace ObdeVik.Controls.Panels.StatusPanel.Converters
{
    internal class SolutionItemsToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// For a Visibility target, a null value gives null, a non-empty
        /// List&lt;HistoryMessageSolutionViewModel&gt; gives Visible and an empty one gives
        /// Collapsed. A value of another type fails the cast, and any other target type throws
        /// InvalidOperationException.
        /// </summary>
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
        {
            if (targetType == typeof (Visibility))
            {
                if (value == null)
                {
                    return null;
                }

                var localList = (List<HistoryMessageSolutionViewModel>) value;
                if (localList.Count > 0)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }

            throw new InvalidOperationException("The target must be a integer");
        }

        /// <summary>
        /// Converting back always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
