using System.Windows.Controls;

namespace ObdeVik.Controls.Panels.ParameterPanel
{
    /// <summary>
    /// Shows the content of the ParameterPanelViewModel set on LayoutRoot: the parameter list when
    /// minimized, the parameter tree when maximized.
    /// </summary>
    public partial class ParametersPanelView : UserControl
    {
        public ParametersPanelView()
        {
            InitializeComponent();
        }
    }
}
