using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard
{
  /// <summary>
  /// Host of the startup wizard: StartupWizardViewModel.InitView finds TransitionControl here and
  /// shows the wizard in it.
  /// </summary>
  public partial class StartupWizardView : UserControl
  {
    public StartupWizardView()
    {
      InitializeComponent();

      DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var viewModel = e.NewValue as StartupWizardViewModel;
      if (viewModel != null)
      {
        viewModel.InitView(this);
      }
    }
  }
}
