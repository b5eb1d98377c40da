using System.Windows;
using System.Windows.Controls;
using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Panels.ParameterPanel
{
    /// <summary>
    /// The editors of a parameter value (edit box, combo box, slider, read-only text) and the
    /// selector that picks one per parameter view model; a user's change writes the value.
    /// </summary>
    public partial class ParameterCellTemplates : ResourceDictionary
    {
        public ParameterCellTemplates()
        {
            InitializeComponent();
        }

        private void OnComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = ((FrameworkElement)sender).DataContext as ParameterComboViewModel;
            var comboBox = (ComboBox)sender;
            if (viewModel != null && comboBox.IsKeyboardFocusWithin)
            {
                viewModel.SelectionChangedCommand.Execute(null);
            }
        }

        private void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var viewModel = ((FrameworkElement)sender).DataContext as ParameterSliderViewModel;
            var slider = (Slider)sender;
            if (viewModel != null && slider.IsKeyboardFocusWithin)
            {
                viewModel.ValueChangedCommand.Execute(null);
            }
        }
    }
}
