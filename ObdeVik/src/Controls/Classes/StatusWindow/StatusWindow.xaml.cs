/*
 * Links the window to a StatusWindowViewModel held in its DataContext. On load, the status panel
 * gets the view model's panel model and the view model is notified. OK sets the view model's
 * DialogResult.
 */
using System.Windows;
using ObdeVik.Controls.Classes.StatusWindow;

namespace ObdeVik.Controls
{
    /// <summary>
    /// Dialog showing the status panel of a StatusWindowViewModel (its DataContext).
    /// </summary>
    public partial class StatusWindow : Window
    {
        public StatusWindow()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StatusWindowViewModel;
            if (viewModel != null)
            {
                // Only the panel's LayoutRoot gets the panel model, so the rest of the window
                // keeps the window's DataContext.
                StatusPanel.LayoutRoot.DataContext = viewModel.StatusPanelModel;
                viewModel.OnLoaded();
            }
        }

        private void OnOkClicked(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as StatusWindowViewModel;
            if (viewModel != null)
            {
                viewModel.DialogResult = true;
            }
        }
    }
}
