using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
	/// <summary>
	/// Interaction logic for AxisDashboardContentView.xaml: the four panel containers the
	/// AxisDashboardPanelManager looks up by name, in a left and a right pane.
	/// </summary>
	public partial class AxisDashboardContentView : UserControl
	{
		public AxisDashboardContentView()
		{
			InitializeComponent();
		}
	}
}
