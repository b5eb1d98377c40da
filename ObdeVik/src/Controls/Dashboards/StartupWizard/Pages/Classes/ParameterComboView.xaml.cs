using System.Windows.Controls;
using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    /// <summary>
    /// View of a ParameterComboViewModel (its DataContext) on the wizard pages: the entries of its
    /// range, the current one selected. A choice of the user becomes the view model's StringValue
    /// and is written by its SelectionChangedCommand; selections made by reloading the range write
    /// nothing.
    /// </summary>
    public partial class ParameterComboView : UserControl
    {
        public ParameterComboView()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = DataContext as ParameterComboViewModel;
            var value = Combo.SelectedItem as string;
            if (viewModel != null && value != null && (Combo.IsDropDownOpen || Combo.IsKeyboardFocusWithin))
            {
                viewModel.StringValue = value;
                viewModel.SelectionChangedCommand.Execute(null);
            }
        }
    }
}
