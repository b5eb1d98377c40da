using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupDigitalOutputsViewModel.
    /// </summary>
    public partial class StartupDigitalOutputsView : UserControl
    {
        public StartupDigitalOutputsView()
        {
            InitializeComponent();
        }
    }
}
