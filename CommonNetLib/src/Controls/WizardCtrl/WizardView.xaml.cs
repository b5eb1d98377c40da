namespace CommonNetLib.Controls.WizardCtrl {
    using System.Windows.Controls;

    /// <summary>
    /// WizardView
    /// </summary>
    public partial class WizardView : UserControl {

        public WizardView() {
            // Builds the elements declared in the companion XAML; named elements stay null until
            // then.
            InitializeComponent();
        }
    }
}
