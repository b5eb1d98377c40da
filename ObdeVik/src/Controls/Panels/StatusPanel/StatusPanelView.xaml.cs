using System.Windows.Controls;

namespace ObdeVik.Controls.Panels.StatusPanel
{
    /// <summary>
    /// Lists the history messages of the StatusPanelViewModel set on LayoutRoot.
    /// </summary>
    public partial class StatusPanelView : UserControl
    {
        public StatusPanelView()
        {
            InitializeComponent();
        }
    }
}
