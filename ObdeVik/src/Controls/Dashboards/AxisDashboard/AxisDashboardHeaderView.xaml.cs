using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
	/// <summary>
	/// Interaction logic for AxisDashboardHeaderView.xaml
	/// </summary>
	public partial class AxisDashboardHeaderView : UserControl
	{
		public AxisDashboardHeaderView()
		{
			InitializeComponent();
		}
	}
}
