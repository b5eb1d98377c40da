using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupCurrentTorqueViewModel.
    /// </summary>
    public partial class StartupCurrentTorqueView : UserControl
    {
        public StartupCurrentTorqueView()
        {
            InitializeComponent();
        }
    }
}
