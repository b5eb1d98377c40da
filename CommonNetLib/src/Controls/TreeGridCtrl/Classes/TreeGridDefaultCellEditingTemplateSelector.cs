/*
 * Chooses the editing template for a tree grid cell: a string, or any item GenericUtils.IsNumeric
 * accepts, gets TextColumnDataTemplate. Every other item gets null.
 */
using System.Windows;

using CommonNetLib.Common;


namespace CommonNetLib.Controls.TreeGridCtrl.Classes {
    public class TreeGridDefaultCellEditingTemplateSelector {
        #region Properties

        public DataTemplate FirstColumnDataTemplate { get; set; }
        public DataTemplate TextColumnDataTemplate { get; set; }

        #endregion // Properties

        public DataTemplate SelectTemplate(object item, DependencyObject container) {
            // Null stays the result unless the check below matches.
            DataTemplate selectedDataTemplate = null;

            if ((item is string) || GenericUtils.IsNumeric(item)) {
                selectedDataTemplate = TextColumnDataTemplate;
            }
            return selectedDataTemplate;
        }
    }
}
