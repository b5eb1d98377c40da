using System.Windows.Controls;

namespace ObdeVik.Controls.Panels.PanelContainer
{
    /// <summary>
    /// Frame of a panel container: the header of its view model and the transition control
    /// (PanelContent) which shows one panel at a time.
    /// </summary>
    public partial class PanelContainerView : UserControl
    {
        public PanelContainerView()
        {
            InitializeComponent();
        }
    }
}
