using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace CommonNetLib.Controls.TreeGridCtrl.Classes
{
    /// <summary>
    /// Orders the flat row list of the TreeGrid: a row follows its ancestors, rows of different
    /// branches follow the order of their ancestors, and rows with the same parent are ordered by
    /// the value of the property PropertyName in SortDirection.
    /// </summary>
    public class TreeGridDataRowSorter : IComparer
    {
        #region properties

        /// <summary>
        /// Name of the row property to sort by; rows compare equal while it is empty.
        /// </summary>
        public string PropertyName { get; set; }

        public ListSortDirection SortDirection { get; set; }

        #endregion // properties

        #region methods

        public void ToggleSortDirection()
        {
            SortDirection = (SortDirection == ListSortDirection.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending;
        }

        public int Compare(object x, object y)
        {
            var diff = CompareAncestors(x, y);
            if (diff == 0)
            {
                diff = CompareItems(x, y);
            }
            return diff;
        }

        /// <summary>
        /// Zero for rows with the same parent. An ancestor comes before its descendants whatever
        /// the direction; rows of different branches compare as the first ancestors that differ.
        /// </summary>
        protected virtual int CompareAncestors(object x, object y)
        {
            var xPath = GetPath(x as TreeGridRowModel);
            var yPath = GetPath(y as TreeGridRowModel);
            var level = 0;

            while ((level < xPath.Count) && (level < yPath.Count) && (xPath[level] == yPath[level]))
            {
                level++;
            }

            if ((level == xPath.Count) && (level == yPath.Count))
            {
                return 0;
            }
            if (level == xPath.Count)
            {
                return -1;
            }
            if (level == yPath.Count)
            {
                return 1;
            }
            if ((level == xPath.Count - 1) && (level == yPath.Count - 1))
            {
                return 0;
            }
            return CompareItems(xPath[level], yPath[level]);
        }

        /// <summary>
        /// Compares the PropertyName values of both rows; a missing value comes first.
        /// </summary>
        protected virtual int CompareItems(object x, object y)
        {
            if (string.IsNullOrEmpty(PropertyName) || (x == null) || (y == null))
            {
                return 0;
            }

            var xValue = GetPropertyValue(x);
            var yValue = GetPropertyValue(y);
            int diff;

            if ((xValue == null) || (yValue == null))
            {
                diff = ((xValue == null) ? 0 : 1) - ((yValue == null) ? 0 : 1);
            }
            else if ((xValue.GetType() == yValue.GetType()) && (xValue is IComparable))
            {
                diff = ((IComparable)xValue).CompareTo(yValue);
            }
            else
            {
                diff = string.Compare(xValue.ToString(), yValue.ToString(), StringComparison.CurrentCulture);
            }

            return (SortDirection == ListSortDirection.Descending) ? -diff : diff;
        }

        private object GetPropertyValue(object row)
        {
            var propertyInfo = row.GetType().GetProperty(PropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

            return (propertyInfo != null) ? propertyInfo.GetValue(row, null) : null;
        }

        /// <summary>
        /// The top row first, the row itself last; empty for anything that is not a row.
        /// </summary>
        private static ArrayList GetPath(TreeGridRowModel row)
        {
            var path = new ArrayList();

            if (row != null)
            {
                row.GetAncestors(ref path);
                path.Reverse();
                path.Add(row);
            }
            return path;
        }

        #endregion // methods
    }
}
