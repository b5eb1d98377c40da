/*
 * Code-behind of the diagnostics introduction page; its constructor only loads the layout defined
 * in XAML.
 */
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
{
    /// <summary>
    /// Interaction logic for IntroductionPageView.xaml
    /// </summary>
    public partial class IntroductionPageView : UserControl
    {
        public IntroductionPageView()
        {
            InitializeComponent();
        }
    }
}
