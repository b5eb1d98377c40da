/*
 * Code-behind of the diagnostics test execution page; its constructor only loads the layout
 * defined in XAML.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
{
    /// <summary>
    /// Interaction logic for TestExecutionPageView.xaml
    /// </summary>
    public partial class TestExecutionPageView : UserControl
    {
        public TestExecutionPageView()
        {
            InitializeComponent();
        }
    }
}
