using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Interaction logic for StartupTouchProbeView.xaml
    /// </summary>
    public partial class StartupTouchProbeView : UserControl
    {
		#region Constructor
		/// <summary>
		/// The touch-probe settings of the page; the constructor loads the XAML.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public StartupTouchProbeView()
            : base()
        {
            InitializeComponent();
        }
        #endregion
    }
}
