using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupRegulationViewModel.
    /// </summary>
    public partial class StartupRegulationView : UserControl
    {
        public StartupRegulationView()
        {
            InitializeComponent();
        }
    }
}
