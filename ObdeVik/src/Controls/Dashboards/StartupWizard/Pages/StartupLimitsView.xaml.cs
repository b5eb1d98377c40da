using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupLimitsViewModel.
    /// </summary>
    public partial class StartupLimitsView : UserControl
    {
        public StartupLimitsView()
        {
            InitializeComponent();
        }
    }
}
