/*
 * Binds this control to an AxisDashboardViewModel by passing itself to InitView whenever its
 * DataContext changes to one.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
	public partial class AxisDashboardView : UserControl
	{
		public AxisDashboardView()
		{
			InitializeComponent();
		}

		private void UserControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A null DataContext or one of another type is ignored.
			if(DataContext is AxisDashboardViewModel)
			{
				AxisDashboardViewModel viewModel = DataContext as AxisDashboardViewModel;
				viewModel.InitView(this);
			}
		}
	}
}
