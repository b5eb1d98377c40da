using System.Windows;
using System.Windows.Controls;
using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Panels.CommanderPanel
{
    /// <summary>
    /// Interaction logic for SingleTargetPanelView.xaml. LayoutRoot is a 3x3 grid: the mode and
    /// profile top left, splitters at index 1, the chart below.
    /// </summary>
    public partial class SingleTargetPanelView : UserControl
    {
        public SingleTargetPanelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands the selection change to the panel, which shows the profile of the chosen mode.
        /// </summary>
        private void OnModeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = LayoutRoot.DataContext as SingleTargetPanelViewModel;
            if (viewModel != null)
            {
                viewModel.ModeSelectionChangedCommand.Execute(e);
            }
        }

        /// <summary>
        /// Writes the value the user picked to the parameter of the combo.
        /// </summary>
        private void OnParameterComboDropDownClosed(object sender, System.EventArgs e)
        {
            var viewModel = ((FrameworkElement)sender).DataContext as ParameterComboViewModel;
            if (viewModel != null)
            {
                viewModel.SelectionChangedCommand.Execute(null);
            }
        }
    }
}
