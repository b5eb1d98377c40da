/*
 * Multiplies every boxed double among the bound values, starting from 1.0, then adds the parameter
 * when the product is positive; for example, values 2.0 and 3.0 with parameter 5 give 11.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace ObdeVik.Common.Converters
{
    public class MultiplyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double dValue = 1.0;
            for (int i = 0; i < values.Length; i++)
            {
                // Ints and unset values are skipped, so if no value is a double the product stays
                // 1.0.
                if (values[i] is double)
                    dValue *= (double)values[i];
            }

            if (parameter != null && dValue > 0)
            {
                dValue += System.Convert.ToDouble(parameter);
            }


            return dValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new Exception("Not implemented");
        }
    }
}
