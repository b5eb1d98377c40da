using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupVelocityViewModel.
    /// </summary>
    public partial class StartupVelocityView : UserControl
    {
        public StartupVelocityView()
        {
            InitializeComponent();
        }
    }
}
