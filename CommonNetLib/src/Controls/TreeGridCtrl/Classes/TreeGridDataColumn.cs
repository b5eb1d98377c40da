using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CommonNetLib.Controls.TreeGridCtrl.Classes
{
	/// <summary>
	/// Specialized DataGrid column
	/// </summary>
	/// <remarks>
	/// Generates elements templated via Data Template Selectors
	/// Reflection is used to get property from TreeGridRowModel (with Column header as property name)
	/// and this property value is used as item parameter when calling DT Selectors
	/// If selectors are not assigned or template for element hasn't been found, the element has no content template
	/// First Column element is always generated as a ContentControl templated with the FirstColumnDataTemplate
	/// </remarks>
	internal class TreeGridDataColumn : DataGridBoundColumn
	{
		/// <summary>
		/// Default cell elements template selector
		/// </summary>
		private TreeGridDefaultCellTemplateSelector _defaultCellTemplateSelector;
		/// <summary>
		/// Cell elements template template selector
		/// </summary>
		private System.Windows.Controls.DataTemplateSelector _cellTemplateSelector;
		/// <summary>
		/// Default cell edit elements template selector
		/// </summary>
		private TreeGridDefaultCellEditingTemplateSelector _defaultCellEditingTemplateSelector;
		/// <summary>
		/// Cell edit elements template template selector
		/// </summary>
		private System.Windows.Controls.DataTemplateSelector _cellEditingTemplateSelector;

		#region Properties
		/// <summary>
		/// Default cell elements template selector
		/// </summary>
		public TreeGridDefaultCellTemplateSelector DefaultCellTemplateSelector
		{
			get { return _defaultCellTemplateSelector; }
			set 
			{ _defaultCellTemplateSelector = value; }
		}
		/// <summary>
		/// Cell elements template template selector
		/// </summary>
		public System.Windows.Controls.DataTemplateSelector CellTemplateSelector
		{
			get { return _cellTemplateSelector; }
			set { _cellTemplateSelector = value; }
		}
		/// <summary>
		/// Default cell edit elements template selector
		/// </summary>
		public TreeGridDefaultCellEditingTemplateSelector DefaultCellEditingTemplateSelector
		{
			get
			{ return _defaultCellEditingTemplateSelector; }
			set
			{ _defaultCellEditingTemplateSelector = value; }
		}
		/// <summary>
		/// Cell edit elements template template selector
		/// </summary>
		public System.Windows.Controls.DataTemplateSelector CellEditingTemplateSelector
		{
			get
			{ return _cellEditingTemplateSelector; }
			set { _cellEditingTemplateSelector = value; }
		}
		/// <summary>
		/// First Column element is always generated as a ContentControl
		/// templated with the FirstColumnDataTemplate
		/// </summary>
		public bool IsFirstColumn { get; set; }
		/// <summary>
		/// Display format of text
		/// </summary>
		public string DisplayFormat { get; set; }
		/// <summary>
		/// VerticalAlignment of the cell element
		/// </summary>
		public VerticalAlignment VerticalAlignment { get; set; }
		/// <summary>
		/// HorizontalAlignment of the cell element
		/// </summary>
		public HorizontalAlignment HorizontalAlignment { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Generate the cell element
		/// </summary>
		/// <param name="cell">DataGrid Cell</param>
		/// <param name="dataItem">DataGrid Cell data item</param>
		/// <returns>Cell Element</returns>
		/// <remarks>
		/// If IsFirstColumn is true the element is generated from FirstColumnDataTemplate
		/// of DefaultCellTemplateSelector
		/// </remarks>
		protected override FrameworkElement GenerateElement(System.Windows.Controls.DataGridCell cell, object dataItem)
		{
			FrameworkElement element = null;
			// IsFirstColumn changes only the display element. Editing always goes through
			// GenerateColumnElement.
			if (IsFirstColumn)
			{
				element = GenerateFirstColumnElement(cell, dataItem);
			}
			else
			{
				element = GenerateColumnElement(cell, dataItem, false);
				
			}
			return element;
		}
		/// <summary>
		/// Generate edit element for the current element
		/// </summary>
		/// <param name="cell">DataGrid Cell</param>
		/// <param name="dataItem">DataGrid Cell data item</param>
		/// <returns>Editing Element for the cell</returns>
		protected override FrameworkElement GenerateEditingElement(System.Windows.Controls.DataGridCell cell, object dataItem)
		{
			// Edit elements never use FirstColumnDataTemplate, not even for the first column.
			// Editing builds the same kind of element as other columns, using the editing
			// selectors.
			return GenerateColumnElement(cell, dataItem, true);
		}
		/// <summary>
		/// Generate element based on cell bindings
		/// </summary>
		/// <param name="cell">DataGrid Cell to generate Element for</param>
		/// <param name="dataItem">data item</param>
		/// <param name="editing">edit or regular element</param>
		/// <returns>Generated Column Element</returns>
		/// <remarks>
		/// Gets the bindings (property path) from the current column.
		/// Generates Binding with TextColumnConverter (display the text via provided display format)
		/// </remarks>
		private FrameworkElement GenerateColumnElement(System.Windows.Controls.DataGridCell cell,
			object dataItem, bool editing)
		{
			System.Windows.Data.Binding cellBinding = Binding as System.Windows.Data.Binding;
			// Only a Binding yields an element. A MultiBinding, a PriorityBinding or no binding at
			// all returns null, so the cell has no element.
			if (cellBinding != null)
			{
				// generate new binding which binds to the property with displayFormat and TextColumnConverter
				var displayBinding = new System.Windows.Data.Binding(cellBinding.Path.Path)
				{
					Source = dataItem,
					Converter = new TextColumnConverter(),
					ConverterParameter = DisplayFormat
				};

				// Only the path of the column binding is reused, with Source fixed to this data
				// item. Other settings on the column binding are not copied. TextColumnConverter
				// gets DisplayFormat as its parameter.
				var boundElement = new ContentControl
				{
					ContentTemplate = SelectTemplate(cell, dataItem, editing)
				};
				boundElement.SetBinding(ContentControl.ContentProperty, displayBinding);
				boundElement.HorizontalAlignment = HorizontalAlignment;
				boundElement.VerticalAlignment = VerticalAlignment;
				return boundElement;
			}
			return null;
		}
		/// <summary>
		/// Generates ContentControl as a FirstColumn element by providing dataItem to the control 
		/// </summary>
		/// <param name="cell">DataGrid Cell to generate first column for</param>
		/// <param name="dataItem">DataGrid Cell data item</param>
		/// <returns>ContentControl which represents element in the FirstColumn</returns>
		/// <remarks>
		/// The elements of the first column are part of FirstColumnDataTemplate and Data Item is set for it as a binding.
		/// FirstColumnItem is set for TreeGridRowModel and IsLoaded is updated
		/// </remarks>
		private FrameworkElement GenerateFirstColumnElement(System.Windows.Controls.DataGridCell cell, object dataItem)
		{
			FrameworkElement element = null;
			TreeGridRowModel rowModel = dataItem as TreeGridRowModel;
			// All three must be present, otherwise the first column cell gets no element.
			if (cell != null && rowModel != null && DefaultCellTemplateSelector != null)
			{
				// get the DataTemplate from DefaultCellTemplateSelector (FirstColumn DataTemplate)
				DataTemplate template = DefaultCellTemplateSelector.FirstColumnDataTemplate;
				// Without a FirstColumnDataTemplate, neither FirstColumnItem nor IsLoaded is
				// touched.
				if (template != null)
				{
					// generate default column element, store it in RowModel
					rowModel.FirstColumnItem = GenerateColumnElement(cell, dataItem, false);
					// IsLoaded is true only when the column's Binding is a plain Binding.
					// Otherwise GenerateColumnElement returns null and FirstColumnItem stays null.
					rowModel.IsLoaded = rowModel.FirstColumnItem != null;

					// create data Binding for ContentControl (DataTemplate) to RowModel
					Binding firstItemBinding = new System.Windows.Data.Binding
					{
						Source = dataItem
					};

					// create ContentControl, set-up with DataTemplate and bind it to RowModel
					ContentControl firstCell = new ContentControl
					{
						ContentTemplate = template
					};
					// The binding has a Source and no Path, so the content is the row model
					// itself. This lets FirstColumnDataTemplate bind to any of its members.
					firstCell.SetBinding(ContentControl.ContentProperty, firstItemBinding);

					element = firstCell;
				}
			}

			return element;
		}
		/// <summary>
		/// Get the Saved Property Object from TreeGridRowModel
		/// </summary>
		/// <param name="cell">DataGrid Cell</param>
		/// <param name="dataItem">DataGrid Cell data item</param>
		/// <returns>property value, null if not found</returns>
		/// <remarks>
		/// The column's sort member path is used as property name in the RowModel object.
		/// Then, PropertyInfo is called to get properties value
		/// </remarks>
		private object GetPropertyObject(System.Windows.Controls.DataGridCell cell, object dataItem)
		{
			object item = null;
			// A missing cell, column or data item gives null, and the selectors are then called
			// with a null item.
			if (cell != null && cell.Column != null && dataItem != null)
			{
				// The sort member path, taken from the column's binding, names a public instance
				// property of the row model. The match ignores case.
				string columnName = cell.Column.SortMemberPath;
				TreeGridRowModel row = dataItem as TreeGridRowModel;
				if (row != null)
				{
					var propertyInfo = row.GetType().GetProperty(columnName,
						System.Reflection.BindingFlags.Public |
						System.Reflection.BindingFlags.Instance |
						System.Reflection.BindingFlags.IgnoreCase);
					if (propertyInfo != null)
					{
						item = propertyInfo.GetValue(row, null);
					}
				}
			}

			return item;
		}
		/// <summary>
		/// Select DataTemplate for the current cell from DT Selects
		/// </summary>
		/// <param name="cell">DataGrid Cell</param>
		/// <param name="dataItem">DataGrid Cell data item</param>
		/// <param name="editing"> edit or regular elements</param>
		/// <returns>Selected template</returns>
		/// <remarks>
		/// Call SelectTemplate:
		/// 1. Column's DataTemplate selector
		/// 2. Default selector
		/// </remarks>
		private DataTemplate SelectTemplate(System.Windows.Controls.DataGridCell cell,
			object dataItem, bool editing)
		{
			// Templates are chosen from the raw property value found by the header, not from the
			// formatted text that the cell shows. The value is null when the item is not a
			// TreeGridRowModel or the property is missing.
			object propertyItem = GetPropertyObject(cell, dataItem);
			return SelectTemplate(propertyItem, cell, editing);
		}
		/// <summary>
		/// Select template by calling Template Selectors (in the order of priority) 
		/// and returning first found DataTemplate
		/// </summary>
		/// <param name="item">property of the object in the cell (obtained via PropertyInfo)</param>
		/// <param name="containter">DataGridCell</param>
		/// <param name="editing">return template for editing or not</param>
		/// <returns>found datatemplate for an item, null otherwise</returns>
		/// <remarks>
		/// 1. Column's DataTemplateSelector
		/// 2. Default selector
		/// </remarks>
		private DataTemplate SelectTemplate(object item, DependencyObject containter, bool editing)
		{
			DataTemplate found = null;
			if (!editing)
			{
				if (CellTemplateSelector != null)
				{
					found = CellTemplateSelector.SelectTemplate(item, containter);
				}
				// The default selector is asked only when the column selector is missing or
				// returns null, so a column selector's template always wins.
				if (DefaultCellTemplateSelector != null && found == null)
				{
					found = DefaultCellTemplateSelector.SelectTemplate(item, containter);
				}
			}
			else
			{
				if (CellEditingTemplateSelector != null)
				{
					found = CellEditingTemplateSelector.SelectTemplate(item, containter);
				}
				if (DefaultCellEditingTemplateSelector != null && found == null)
				{
					found = DefaultCellEditingTemplateSelector.SelectTemplate(item, containter);
				}
			}
			// Null means no selector gave a template. The ContentControl then uses WPF's default
			// presentation of its content.
			return found;
		}
		#endregion
	}
}
