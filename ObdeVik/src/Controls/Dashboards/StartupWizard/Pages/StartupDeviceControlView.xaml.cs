/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    public partial class StartupDeviceControlView : UserControl
    {
        public StartupDeviceControlView()
        {
            InitializeComponent();
        }
    }
}
