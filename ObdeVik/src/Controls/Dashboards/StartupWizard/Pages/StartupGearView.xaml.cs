/*
 * WPF user control whose content is defined in its XAML markup.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    public partial class StartupGearView : UserControl
    {
        public StartupGearView()
        {
            // Loads the XAML content; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
