using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard
{
	/// <summary>
	/// Hosts the controller dashboard's header, content and footer, which the
	/// ControllerDashboardPanelManager looks up by name.
	/// </summary>
	public partial class ControllerDashboardView : UserControl
	{
		public ControllerDashboardView()
		{
			InitializeComponent();
		}

		private void UserControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var viewModel = DataContext as ControllerDashboardViewModel;
			if (viewModel != null)
			{
				viewModel.InitView(this);
			}
		}
	}
}
