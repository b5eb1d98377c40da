/*
 * Code-behind for a WPF user control; its constructor just builds the markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    public partial class StartupHomingView : UserControl
    {
        public StartupHomingView()
        {
            InitializeComponent();
        }
    }
}
