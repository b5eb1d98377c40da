using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupSensorViewModel.
    /// </summary>
    public partial class StartupSensorView : UserControl
    {
        public StartupSensorView()
        {
            InitializeComponent();
        }
    }
}
