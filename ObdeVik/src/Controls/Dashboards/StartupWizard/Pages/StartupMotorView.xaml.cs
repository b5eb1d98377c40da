using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupMotorViewModel.
    /// </summary>
    public partial class StartupMotorView : UserControl
    {
        public StartupMotorView()
        {
            InitializeComponent();
        }
    }
}
