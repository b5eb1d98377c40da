using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
	/// <summary>
	/// Interaction logic for AxisDashboardFooterView.xaml
	/// </summary>
	public partial class AxisDashboardFooterView : UserControl
	{
		public AxisDashboardFooterView()
		{
			InitializeComponent();
		}
	}
}
