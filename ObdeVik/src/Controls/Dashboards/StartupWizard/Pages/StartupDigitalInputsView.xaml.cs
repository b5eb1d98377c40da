using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupDigitalInputsViewModel.
    /// </summary>
    public partial class StartupDigitalInputsView : UserControl
    {
        public StartupDigitalInputsView()
        {
            InitializeComponent();
        }
    }
}
