using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
  /// <summary>
  /// Interaction logic for StartupUnitsView.xaml
  /// </summary>
  public partial class StartupUnitsView : UserControl
  {
    #region Constructors & Destructors

    /// <summary>
    /// The matching XAML shows the page's unit selections.
    /// </summary>
    public StartupUnitsView()
    {
      InitializeComponent();
    }

    #endregion
  }
}
