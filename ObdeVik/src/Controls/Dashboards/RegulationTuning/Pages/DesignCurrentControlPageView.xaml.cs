/*
 * Code-behind of the current-control design page of tuning; its constructor only loads the layout
 * defined in XAML.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.RegulationTuning.Pages
{
    /// <summary>
    /// Interaction logic for DesignCurrentControlPageView.xaml
    /// </summary>
    public partial class DesignCurrentControlPageView : UserControl
    {
        public DesignCurrentControlPageView()
        {
            InitializeComponent();
        }
    }
}
