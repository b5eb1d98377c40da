using System;
using System.Windows;

namespace CommonNetLib.Controls.TreeGridCtrl.Classes
{
    /// <summary>
    /// Marks a property of a TreeGridRowModel as a column of the TreeGrid and describes the column.
    /// Width takes the DataGridLength forms ("Auto", "SizeToCells", "SizeToHeader", "*", "2*" or
    /// pixels like "70").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TreeGridDataColumnAttribute : Attribute
    {
        public TreeGridDataColumnAttribute()
        {
            DisplayFormat = string.Empty;
            Width = "SizeToCells";
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;
            CanUserSort = true;
        }

        /// <summary>
        /// Column header; the property name when empty.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Composite format of the cell text, e.g. "0x{0:X4}"; the value as it is when empty.
        /// </summary>
        public string DisplayFormat { get; set; }

        public string Width { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public bool CanUserSort { get; set; }
    }
}
