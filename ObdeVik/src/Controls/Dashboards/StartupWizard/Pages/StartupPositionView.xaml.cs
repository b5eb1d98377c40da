using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Page of the startup wizard; its DataContext is StartupPositionViewModel.
    /// </summary>
    public partial class StartupPositionView : UserControl
    {
        public StartupPositionView()
        {
            InitializeComponent();
        }
    }
}
