/*
 * Hands this view to its view model: whenever the data context becomes a
 * DiagnosticsDashboardViewModel, that model's InitView receives this control.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.Diagnostics
{
    /// <summary>
    /// Interaction logic for DiagnosticsDashboardView.xaml
    /// </summary>
    public partial class DiagnosticsDashboardView : UserControl
    {
        public DiagnosticsDashboardView()
        {
            InitializeComponent();

            // Any later data context that is not a DiagnosticsDashboardViewModel, including null,
            // is ignored.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is DiagnosticsDashboardViewModel)
            {
                var m = e.NewValue as DiagnosticsDashboardViewModel;
                m.InitView(this);
            }
        }
    }
}
