using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonNetLib.Controls.SpinCtrl;

namespace CommonNetLib.Controls.Parameters
{
    /// <summary>
    /// View of a ParameterEditViewModel (its DataContext): label, value box and spin buttons. Focus
    /// loss, key release and spin clicks run the view model's commands; a spin step carries the
    /// view model's spinner settings and whether alt gr (Ctrl+Alt) is held.
    /// </summary>
    public partial class ParameterEditView : UserControl
    {
        public ParameterEditView()
        {
            InitializeComponent();
        }

        private void OnValueLostFocus(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ParameterEditViewModel;
            if (viewModel != null)
            {
                viewModel.LostFocusCommand.Execute(null);
            }
        }

        private void OnValueKeyUp(object sender, KeyEventArgs e)
        {
            var viewModel = DataContext as ParameterEditViewModel;
            if (viewModel != null)
            {
                viewModel.KeyUpCommand.Execute(e);
            }
        }

        private void OnSpinUp(object sender, RoutedEventArgs e)
        {
            Spin(SpinDirection.Increase);
        }

        private void OnSpinDown(object sender, RoutedEventArgs e)
        {
            Spin(SpinDirection.Decrease);
        }

        private void Spin(SpinDirection direction)
        {
            var viewModel = DataContext as ParameterEditViewModel;
            if (viewModel != null)
            {
                var altGr = ModifierKeys.Control | ModifierKeys.Alt;
                viewModel.SpinCommand.Execute(new SpinEventArgs(direction, viewModel.SpinnerMode, viewModel.SpinnerDelta,
                    viewModel.SpinnerMinDelta, viewModel.SpinnerFactor, (Keyboard.Modifiers & altGr) == altGr));
            }
        }
    }
}
