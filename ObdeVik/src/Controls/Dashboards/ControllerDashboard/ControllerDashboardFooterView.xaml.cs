/*
 * A WPF user control whose only code loads the content defined in its markup; it adds no behaviour
 * of its own.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard
{
	/// <summary>
	/// Interaction logic for ControllerDashboardFooterView.xaml
	/// </summary>
	public partial class ControllerDashboardFooterView : UserControl
	{
		public ControllerDashboardFooterView()
		{
			// Named elements from the markup are not available until this call has run.
			InitializeComponent();
		}
	}
}
