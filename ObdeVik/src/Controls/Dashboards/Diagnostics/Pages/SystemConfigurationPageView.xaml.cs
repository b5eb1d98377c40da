/*
 * Code-behind of the diagnostics system configuration page; its constructor only loads the layout
 * defined in XAML.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
{
    /// <summary>
    /// Interaction logic for SystemConfigurationPageView.xaml
    /// </summary>
    public partial class SystemConfigurationPageView : UserControl
    {
        public SystemConfigurationPageView()
        {
            InitializeComponent();
        }
    }
}
