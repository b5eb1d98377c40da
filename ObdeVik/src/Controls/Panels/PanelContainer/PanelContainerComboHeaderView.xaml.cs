/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
namespace ObdeVik.Controls.Panels.PanelContainer
{
    public partial class PanelContainerComboHeaderView : System.Windows.Controls.UserControl
    {
        public PanelContainerComboHeaderView()
        {
            // Builds the XAML-defined elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
