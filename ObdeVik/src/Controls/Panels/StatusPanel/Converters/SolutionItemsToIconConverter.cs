using System;
using System.Globalization;
using System.Windows.Data;
using Definitions = ObdeVik.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.StatusPanel.Converters
{
    internal class SolutionItemsToIconConverter : IValueConverter
    {

        #region IValueConverter

        /// <summary>
        /// Convert a history message solution to the pack URI of its icon
        /// </summary>
        /// <param name="value">History message solution</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Icon URI, or an empty string if the solution has no icon</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string iconName = string.Empty;
            string ret = string.Empty;
            
            // Any value that is not a HistoryMessageSolution, including null, is treated as None.
            Definitions.HistoryMessageSolution solution = (value is Definitions.HistoryMessageSolution ? (Definitions.HistoryMessageSolution)value : Definitions.HistoryMessageSolution.None);
            Definitions.HistoryMessageSolution test = solution;
            switch (test)
            {
                case Definitions.HistoryMessageSolution.Diagnostic:
                    iconName = "wizard_diagnosis";
                    break;
                case Definitions.HistoryMessageSolution.Tuning:
                    iconName = "wizard_tune";
                    break;
                // The switch has no default, so None and any other value keep iconName empty and
                // give no icon.
                case Definitions.HistoryMessageSolution.Unknown:
                    iconName = "warning";
                    break;
            }
            if (!string.IsNullOrEmpty(iconName))
            {
                ret = string.Format("pack://application:,,,/ResourcesNetLib;component/Resources/ico/{0}.png", iconName);
            }

            // An empty string, not null, is returned when there is no icon; the binding target
            // must accept that.
            return ret;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must be one-way, because converting back always throws.
            throw new NotSupportedException("Cannot convert back");
        }

        #endregion        
    }
}
