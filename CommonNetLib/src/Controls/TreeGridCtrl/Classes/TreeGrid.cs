using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CommonNetLib.Controls.TreeGridCtrl.Classes
{
    public class TreeGrid : DataGrid
    {
        /// <summary>
        /// Registered with a null default, and read only when a column is generated, so it must be
        /// set before ItemsSource triggers auto-generation to reach the columns.
        /// </summary>
        public static readonly DependencyProperty DefaultCellTemplateSelectorProperty = DependencyProperty.Register("DefaultCellTemplateSelector", typeof (TreeGridDefaultCellTemplateSelector), typeof (TreeGrid),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DefaultCellEditingTemplateSelectorProperty = DependencyProperty.Register("DefaultCellEditingTemplateSelector", typeof (TreeGridDefaultCellEditingTemplateSelector),
            typeof (TreeGrid),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty CellTemplateSelectorProperty = DependencyProperty.Register("CellTemplateSelector", typeof (DataTemplateSelector), typeof (TreeGrid),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty CellEditingTemplateSelectorProperty = DependencyProperty.Register("CellEditingTemplateSelector", typeof (DataTemplateSelector), typeof (TreeGrid),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Set when a cell is prepared for editing and cleared when the edit ends; OnKeyDown reads
        /// it to decide whether Return should commit.
        /// </summary>
        private bool _isEditing;
        /// <summary>
        /// Set after Return commits an edit so that the next Return is swallowed and only clears
        /// the flag.
        /// </summary>
        private bool _isFilteringEnter;

        public TreeGridDefaultCellTemplateSelector DefaultCellTemplateSelector
        {
            get
            {
                return
                    (TreeGridDefaultCellTemplateSelector) GetValue(DefaultCellTemplateSelectorProperty);
            }
            set { SetValue(DefaultCellTemplateSelectorProperty, value); }
        }

        public DataTemplateSelector CellTemplateSelector
        {
            get { return (DataTemplateSelector) GetValue(CellTemplateSelectorProperty); }
            set { SetValue(CellTemplateSelectorProperty, value); }
        }

        public TreeGridDefaultCellEditingTemplateSelector DefaultCellEditingTemplateSelector
        {
            get
            {
                return
                    (TreeGridDefaultCellEditingTemplateSelector)
                        GetValue(DefaultCellEditingTemplateSelectorProperty);
            }
            set { SetValue(DefaultCellEditingTemplateSelectorProperty, value); }
        }

        public DataTemplateSelector CellEditingTemplateSelector
        {
            get { return (DataTemplateSelector) GetValue(CellEditingTemplateSelectorProperty); }
            set { SetValue(CellEditingTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Every generated column is cancelled, and only marked properties get a replacement
        /// TreeGridDataColumn. Base is not called, so handlers of the AutoGeneratingColumn event
        /// are not raised. When e or its PropertyType is null, Cancel stays false and the default
        /// column is kept.
        /// </summary>
        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            if ((e != null)
                && (e.PropertyType != null))
            {
                if (IsColumnProperty(e))
                {
                    e.Cancel = true;

                    // Make sure the same column wasn't already created
                    if (!IsDataGridTemplateColumnExisting(GetColumnDisplayName(e)))
                        AddDataGridTemplateColumn(e);
                }
                else
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Matches by header text, which is the display name, so two properties with the same
        /// DisplayName produce a single column. Headers are cast to string for the comparison.
        /// </summary>
        private bool IsDataGridTemplateColumnExisting(string name)
        {
            return Columns.Any(dataGridColumn => (string) dataGridColumn.Header == name);
        }

        /// <summary>
        /// Builds the column from the attribute readers below; each falls back to its own default
        /// when the attribute or property cannot be found.
        /// </summary>
        private void AddDataGridTemplateColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            var columnDisplayName = GetColumnDisplayName(e);
            var columnDisplayFormat = GetColumnDisplayFormat(e);
            // Evaluated before Columns.Add, so the first marked property to arrive while the grid
            // has no columns becomes the first column.
            var isFirstColumnProperty = IsFirstColumnProperty();
            var columnHorizontalAlignment = GetColumnHorizontalAlignment(e);
            var columnVerticalAlignment = GetColumnVerticalAlignment(e);
            var binding = new Binding(e.PropertyName);

            // This column is the first column shown and should be of an "ascending sorted" manner
            ListSortDirection? sortDirection = null;

            if (isFirstColumnProperty)
                sortDirection = ListSortDirection.Ascending;

            // The selectors are assigned, not bound, so later changes to the grid's selector
            // properties are not carried into columns that already exist.
            var treeGridDataColumn =
                new TreeGridDataColumn
                {
                    IsFirstColumn = isFirstColumnProperty,
                    Header = columnDisplayName,
                    Binding = binding,
                    DisplayFormat = columnDisplayFormat,
                    CellTemplateSelector = CellTemplateSelector,
                    DefaultCellTemplateSelector = DefaultCellTemplateSelector,
                    DefaultCellEditingTemplateSelector = DefaultCellEditingTemplateSelector,
                    CellEditingTemplateSelector = CellEditingTemplateSelector,
                    SortDirection = sortDirection,
                    HorizontalAlignment = columnHorizontalAlignment,
                    VerticalAlignment = columnVerticalAlignment,
                    CanUserSort = CanUserSortColumn(e),
                    Width = GetColumnWidth(e)
                };

            // The column header is a separate object which is visually not directly inherited from the DataGridTemplateColumn.
            // Since we want to set the horizontal alignment of all header cells accordingly we need to use a style on it.
            treeGridDataColumn.HeaderStyle = new Style(typeof (System.Windows.Controls.Primitives.DataGridColumnHeader));

            // HorizontalContentAlignmentProperty is the Control property, which
            // DataGridColumnHeader also inherits, so this setter aligns the header text the same
            // way as the cells.
            treeGridDataColumn.HeaderStyle.Setters.Add(new Setter(HorizontalContentAlignmentProperty, columnHorizontalAlignment));

            Columns.Add(treeGridDataColumn);
        }

        /// <summary>
        /// Like the other readers below, this resolves the PropertyInfo from the descriptor's
        /// ComponentType by name, then reads TreeGridDataColumnAttribute. Without the descriptor,
        /// property or attribute it returns Stretch.
        /// </summary>
        private HorizontalAlignment GetColumnHorizontalAlignment(DataGridAutoGeneratingColumnEventArgs e)
        {
            var returnValue = HorizontalAlignment.Stretch;

            if (e != null)
            {
                var descriptor = e.PropertyDescriptor as PropertyDescriptor;

                if (descriptor != null)
                {
                    var propertyInfo = descriptor.ComponentType.GetProperty(e.PropertyName);

                    if (propertyInfo != null)
                    {
                        var isColumnProperty = Attribute.IsDefined(propertyInfo, typeof (TreeGridDataColumnAttribute));

                        if (isColumnProperty)
                        {
                            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof (TreeGridDataColumnAttribute)) as TreeGridDataColumnAttribute;

                            if (attribute != null)
                                returnValue = attribute.HorizontalAlignment;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Without the attribute the column sizes to its cells. With it, attribute.Width goes
        /// through DataGridLengthConverter, which accepts forms such as a number of pixels, Auto or
        /// a star value, so a Width of 2* would make the column take two shares of the free space.
        /// </summary>
        private DataGridLength GetColumnWidth(DataGridAutoGeneratingColumnEventArgs e)
        {
            var returnValue = DataGridLength.SizeToCells;

            if (e != null)
            {
                var descriptor = e.PropertyDescriptor as PropertyDescriptor;

                if (descriptor != null)
                {
                    var propertyInfo = descriptor.ComponentType.GetProperty(e.PropertyName);

                    if (propertyInfo != null)
                    {
                        var isColumnProperty = Attribute.IsDefined(propertyInfo, typeof (TreeGridDataColumnAttribute));

                        if (isColumnProperty)
                        {
                            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof (TreeGridDataColumnAttribute)) as TreeGridDataColumnAttribute;

                            if (attribute != null)
                            {
                                var converter = new DataGridLengthConverter();
                                // The current UI culture is passed to the converter, so any
                                // decimal separator in a numeric width is read according to that
                                // culture.
                                returnValue = (DataGridLength) converter.ConvertFrom(null, System.Globalization.CultureInfo.CurrentUICulture, attribute.Width);
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same lookup as the horizontal reader; Stretch is used when no attribute is found.
        /// </summary>
        private VerticalAlignment GetColumnVerticalAlignment(DataGridAutoGeneratingColumnEventArgs e)
        {
            var returnValue = VerticalAlignment.Stretch;

            if (e != null)
            {
                var descriptor = e.PropertyDescriptor as PropertyDescriptor;

                if (descriptor != null)
                {
                    var propertyInfo = descriptor.ComponentType.GetProperty(e.PropertyName);

                    if (propertyInfo != null)
                    {
                        var isColumnProperty = Attribute.IsDefined(propertyInfo, typeof (TreeGridDataColumnAttribute));

                        if (isColumnProperty)
                        {
                            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof (TreeGridDataColumnAttribute)) as TreeGridDataColumnAttribute;

                            if (attribute != null)
                                returnValue = attribute.VerticalAlignment;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sorting is allowed by default and only turned off when the attribute's CanUserSort is
        /// false.
        /// </summary>
        private bool CanUserSortColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            var returnValue = true;

            if (e != null)
            {
                var descriptor = e.PropertyDescriptor as PropertyDescriptor;

                if (descriptor != null)
                {
                    var propertyInfo = descriptor.ComponentType.GetProperty(e.PropertyName);

                    if (propertyInfo != null)
                    {
                        var isColumnProperty = Attribute.IsDefined(propertyInfo, typeof (TreeGridDataColumnAttribute));

                        if (isColumnProperty)
                        {
                            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof (TreeGridDataColumnAttribute)) as TreeGridDataColumnAttribute;

                            if (attribute != null)
                                returnValue = attribute.CanUserSort;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns an empty string when no attribute is found; with an attribute, its DisplayFormat
        /// is passed through unchanged, null included.
        /// </summary>
        private string GetColumnDisplayFormat(DataGridAutoGeneratingColumnEventArgs e)
        {
            var returnValue = string.Empty;

            if (e != null)
            {
                var descriptor = e.PropertyDescriptor as PropertyDescriptor;

                if (descriptor != null)
                {
                    var propertyInfo = descriptor.ComponentType.GetProperty(e.PropertyName);

                    if (propertyInfo != null)
                    {
                        var isColumnProperty = Attribute.IsDefined(propertyInfo, typeof (TreeGridDataColumnAttribute));

                        if (isColumnProperty)
                        {
                            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof (TreeGridDataColumnAttribute)) as TreeGridDataColumnAttribute;

                            if (attribute != null)
                                returnValue = attribute.DisplayFormat;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Starts from the property name, so an attribute with a null or empty DisplayName keeps
        /// the raw name as the header. Only a null e gives an empty string.
        /// </summary>
        private string GetColumnDisplayName(DataGridAutoGeneratingColumnEventArgs e)
        {
            var returnValue = string.Empty;

            if (e != null)
            {
                returnValue = e.PropertyName;

                var descriptor = e.PropertyDescriptor as PropertyDescriptor;

                if (descriptor != null)
                {
                    var propertyInfo = descriptor.ComponentType.GetProperty(e.PropertyName);

                    if (propertyInfo != null)
                    {
                        var isColumnProperty = Attribute.IsDefined(propertyInfo, typeof (TreeGridDataColumnAttribute));

                        if (isColumnProperty)
                        {
                            var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof (TreeGridDataColumnAttribute)) as TreeGridDataColumnAttribute;

                            if ((attribute != null)
                                && (!String.IsNullOrEmpty(attribute.DisplayName)))
                                returnValue = attribute.DisplayName;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The test that OnAutoGeneratingColumn uses to decide whether a property gets a column;
        /// false when the descriptor or property cannot be resolved.
        /// </summary>
        private bool IsColumnProperty(DataGridAutoGeneratingColumnEventArgs e)
        {
            var returnValue = false;

            if (e != null)
            {
                var descriptor = e.PropertyDescriptor as PropertyDescriptor;

                if (descriptor != null)
                {
                    var propertyInfo = descriptor.ComponentType.GetProperty(e.PropertyName);

                    if (propertyInfo != null)
                    {
                        returnValue = Attribute.IsDefined(propertyInfo, typeof (TreeGridDataColumnAttribute));
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// True only while no column has been added yet; this is why it must run before the new
        /// column is added to Columns.
        /// </summary>
        private bool IsFirstColumnProperty()
        {
            return Columns.Count == 0;
        }

        /// <summary>
        /// Return never reaches base.OnKeyDown, so the DataGrid's default Enter handling (moving to
        /// the next row) does not happen. Other keys go to base unchanged.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The Return that follows a commit is consumed here and only resets the flag.
                if (_isFilteringEnter)
                {
                    _isFilteringEnter = false;
                    e.Handled = true;
                    return;
                }

                // While a cell is in edit mode, Return commits the edit and arms the flag so that
                // the following Return is swallowed.
                if (_isEditing)
                {
                    CommitEdit();
                    _isFilteringEnter = true;
                    e.Handled = true;
                    return;
                }

                // Return pressed outside editing is handled here and does nothing else.
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Marks edit mode before base runs, so a Return pressed while the editor is open commits
        /// the edit.
        /// </summary>
        protected override void OnPreparingCellForEdit(DataGridPreparingCellForEditEventArgs e)
        {
            _isEditing = true;

            base.OnPreparingCellForEdit(e);
        }

        /// <summary>
        /// Clears edit mode however the edit ends, committed or cancelled, so a later Return is no
        /// longer treated as a commit.
        /// </summary>
        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            _isEditing = false;

            base.OnCellEditEnding(e);
        }
    }
}
