using System.Windows;
using System.Windows.Controls;
using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Panels.CommanderPanel
{
    /// <summary>
    /// Interaction logic for HomingPanelView.xaml. LayoutRoot is a 3x3 grid: the homing method,
    /// buttons and position top left, the homing parameters top right, splitters at index 1, the chart
    /// below.
    /// </summary>
    public partial class HomingPanelView : UserControl
    {
        public HomingPanelView()
        {
            InitializeComponent();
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
