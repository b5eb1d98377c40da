using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupCommutationViewModel.
    /// </summary>
    public partial class StartupCommutationView : UserControl
    {
        public StartupCommutationView()
        {
            InitializeComponent();
        }
    }
}
