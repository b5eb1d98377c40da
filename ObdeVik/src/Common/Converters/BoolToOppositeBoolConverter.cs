using System;
using System.Globalization;
using System.Windows.Data;

namespace ObdeVik.Common.Converters
{
    /// <summary>
    /// Converter to provide an opposite boolean value.
    /// </summary>
    /// <since>1.0.12.0</since>
    public class BoolToOppositeBoolConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Called when the source value is converted (to the target value).
        /// </summary>
        /// <param name="value">The source value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when the target type it not a bool.</exception>
        /// <since>1.0.12.0</since>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For a nullable target, a null source stays null; otherwise the value is negated. Any
            // target type other than bool or bool? throws.
            if (targetType == typeof(bool?))
            {
                // Nullable bool
                if (value == null)
                {
                    return null;
                }

                return !(bool?)value;
            }

            if (targetType == typeof(bool))
            {
                // Bool with null handling
                if (value == null)
                {
                    return null;
                }

                // A non-bool value throws an InvalidCastException from the unboxing cast.
                return !(bool)value;
            }

            throw new InvalidOperationException("The target must be a boolean or nullable bool");
        }

        /// <summary>
        /// Called when the target value is converted back (to the source value).
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="targetType">The target type (usually source type).</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted back value.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when the target type it not a bool.</exception>
        /// <since>1.0.12.0</since>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack accepts only bool as the target type. A bool? target throws here,
            // although Convert accepts it.
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // Bool with null handling
            if (value == null)
            {
                return null;
            }

            return !(bool)value;
        }

        #endregion
    }
}
