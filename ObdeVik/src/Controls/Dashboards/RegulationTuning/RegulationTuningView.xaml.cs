/*
 * Loads the tuning view's XAML and, each time its DataContext becomes a RegulationTuningViewModel,
 * passes the view to that view model's InitView.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.RegulationTuning
{
    /// <summary>
    /// Interaction logic for RegulationTuningView.xaml
    /// </summary>
    public partial class RegulationTuningView : UserControl
    {
        public RegulationTuningView()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as RegulationTuningViewModel;
            // Any other DataContext, null included, is ignored.
            if (viewModel != null)
            {
                viewModel.InitView(this);
            }
        }
    }
}
