using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace CommonNetLib.Common
{
    /// <summary>
    /// Helpers shared by the controls: number tests and walks through the visual tree.
    /// </summary>
    public static class GenericUtils
    {
        /// <summary>
        /// True for values of a numeric type and for strings which parse as a number.
        /// </summary>
        public static bool IsNumeric(object value)
        {
            bool result;
            if (value is string)
            {
                double number;
                result = double.TryParse((string)value, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
            }
            else
            {
                result = value is sbyte || value is byte || value is short || value is ushort || value is int ||
                         value is uint || value is long || value is ulong || value is float || value is double ||
                         value is decimal;
            }
            return result;
        }

        /// <summary>
        /// Returns the nearest ancestor of the given type in the visual tree, or null.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = (null != child) ? VisualTreeHelper.GetParent(child) : null;
            while ((null != parent) && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>
        /// Returns the first descendant of the given type in the visual tree (depth first), or null.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = null;
            int count = (null != parent) ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; (i < count) && (null == child); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(parent, i) as Visual;
                child = (visual as T) ?? GetVisualChild<T>(visual);
            }
            return child;
        }
    }
}
