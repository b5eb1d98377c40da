using System.Windows;

using CommonNetLib.Common;


namespace CommonNetLib.Controls.TreeGridCtrl.Classes {
    public class TreeGridDefaultCellTemplateSelector {
        #region Properties

        public DataTemplate FirstColumnDataTemplate { get; set; }
        public DataTemplate TextColumnDataTemplate { get; set; }

        #endregion // Properties

        /// <summary>
        /// Strings and values that GenericUtils.IsNumeric accepts are shown as text. Every other
        /// item gets null; the first column takes FirstColumnDataTemplate directly.
        /// </summary>
        public DataTemplate SelectTemplate(object item, DependencyObject container) {
            DataTemplate selectedDataTemplate = null;

            if ((item is string) || GenericUtils.IsNumeric(item)) {
                selectedDataTemplate = TextColumnDataTemplate;
            }
            return selectedDataTemplate;
        }
    }
}
