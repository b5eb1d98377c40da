/*
 * WPF user control whose visual content is declared in its paired XAML markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace ObdeVik.Controls.Dashboards.ControllerDashboard
{
    public partial class ControllerDashboardContentView : UserControl
    {
        #region Constructors

        public ControllerDashboardContentView()
        {
            // Loads the XAML layout; named child elements are null until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
