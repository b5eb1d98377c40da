using CommonNetLib.MvvmFramework.Models;
using ObdeVik.Controls.Dashboards.Classes;

namespace ObdeVik.Controls.Dashboards.AxisDashboard
{
    /// <summary>
    /// Data context of <see cref="AxisDashboardContentView"/>; its panel containers get their own
    /// view models from the panel manager.
    /// </summary>
    public class AxisDashboardContentViewModel : ModelBase
    {
        private readonly DashboardViewModelBase _dashboardViewModel;

        public AxisDashboardContentViewModel(DashboardViewModelBase dashboardViewModel)
        {
            _dashboardViewModel = dashboardViewModel;
        }
    }
}
