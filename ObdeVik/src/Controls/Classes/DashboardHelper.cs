using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace ObdeVik.Controls.Dashboards.Classes
{
    /// <summary>
    /// Helpers of the dashboards' layout: finding a named grid in the visual tree and copying
    /// layout elements (row and column definitions, shapes).
    /// </summary>
    public static class DashboardHelper
    {
        /// <summary>
        /// Searches the element's visual ancestors, nearest first, and then the element and its
        /// descendants, depth first, for a Grid of the given name; null if there is none. A panel
        /// container thus finds the grid of the dashboard that holds it.
        /// </summary>
        public static Grid FindGridInVisualTreeByName(DependencyObject element, string name)
        {
            Grid result = null;
            for (var parent = element != null ? VisualTreeHelper.GetParent(element) : null; parent != null && result == null; parent = VisualTreeHelper.GetParent(parent))
            {
                var grid = parent as Grid;
                if (grid != null && grid.Name == name)
                {
                    result = grid;
                }
            }
            return result ?? FindGridInDescendantsByName(element, name);
        }

        private static Grid FindGridInDescendantsByName(DependencyObject element, string name)
        {
            Grid result = null;
            if (element != null)
            {
                var grid = element as Grid;
                if (grid != null && grid.Name == name)
                {
                    result = grid;
                }
                else
                {
                    int count = VisualTreeHelper.GetChildrenCount(element);
                    for (int i = 0; i < count && result == null; i++)
                    {
                        result = FindGridInDescendantsByName(VisualTreeHelper.GetChild(element, i), name);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A copy of the element with the same XAML-settable values (written out and read back
        /// through XAML); the copy has no parent.
        /// </summary>
        public static T CloneElement<T>(T element) where T : DependencyObject
        {
            string xaml = XamlWriter.Save(element);
            using (var stringReader = new StringReader(xaml))
            using (XmlReader xmlReader = XmlReader.Create(stringReader))
            {
                return (T)XamlReader.Load(xmlReader);
            }
        }
    }
}
