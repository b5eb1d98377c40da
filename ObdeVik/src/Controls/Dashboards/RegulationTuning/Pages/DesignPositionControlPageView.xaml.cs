/*
 * Code-behind of the position-control design page of tuning; its constructor only loads the layout
 * defined in XAML.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.RegulationTuning.Pages
{
    /// <summary>
    /// Interaction logic for DesignPositionControlPageView.xaml
    /// </summary>
    public partial class DesignPositionControlPageView : UserControl
    {
        public DesignPositionControlPageView()
        {
            InitializeComponent();
        }
    }
}
