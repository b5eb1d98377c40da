using System.Windows;
using System.Windows.Controls;
using ObdeVik.Controls.Panels.InputsOutputsPanel.Views;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel
{
    /// <summary>
    /// Shows the inputs and outputs of the InputsOutputsPanelViewModel set on LayoutRoot: read-only
    /// rows when minimized, editable rows when maximized. The editable rows' controls run the
    /// rows' and the panel's commands; the selected row's polarity and holding brake or touch probe
    /// settings are shown beside them.
    /// </summary>
    public partial class InputsOutputsPanelView : UserControl
    {
        public InputsOutputsPanelView()
        {
            InitializeComponent();
        }

        private void OnIoStateClicked(object sender, RoutedEventArgs e)
        {
            var row = ((FrameworkElement)sender).DataContext as EditableDigitalInputOutputRowViewModel;
            if (row != null)
            {
                row.UserChangedIoStateCommand.Execute(e);
            }
        }

        private void OnFunctionalitySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = ((FrameworkElement)sender).DataContext as EditableDigitalInputOutputRowViewModel;
            if (row != null && ((FrameworkElement)sender).IsKeyboardFocusWithin)
            {
                row.FunctionalitySelectionChanged.Execute(e);
            }
        }

        private void OnRowSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var panel = ((FrameworkElement)sender).DataContext as EditableIoPanelViewModel;
            if (panel != null)
            {
                panel.DigitalInputOutputSelectionChangedCommand.Execute(e);
            }
        }

        private void OnRowGotFocus(object sender, RoutedEventArgs e)
        {
            var panel = ((FrameworkElement)sender).DataContext as EditableIoPanelViewModel;
            if (panel != null)
            {
                panel.DigitalInputOutputGotFocusCommand.Execute(e);
            }
        }
    }
}
