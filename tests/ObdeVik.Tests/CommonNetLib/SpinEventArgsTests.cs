using CommonNetLib.Controls.SpinCtrl;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// Spin steps of the parameter editor's spinner (ParameterEditViewModel.OnSpin hands its values
    /// to these). The view model itself can't load here: its Format field is an enum nested in the
    /// WPF DaltelixTextBox.
    /// </summary>
    public class SpinEventArgsTests
    {
        private static SpinEventArgs Spin(SpinDirection direction, SpinMode mode, bool keyPressed = false)
        {
            return new SpinEventArgs(direction, mode, 5, 5, 2, keyPressed);
        }

        [Fact]
        public void DecimalModeMovesToNextMultipleOfTheLastPlaceStepUnlessKeyPressed()
        {
            Assert.Equal(0.70, Spin(SpinDirection.Decrease, SpinMode.DeltaDecimalWhenPressed).GetNewValue(0.70012, 0, 10, 2));
            Assert.Equal(0.75, Spin(SpinDirection.Increase, SpinMode.DeltaDecimalWhenPressed).GetNewValue(0.70, 0, 10, 2));
            Assert.Equal(0.65, Spin(SpinDirection.Decrease, SpinMode.DeltaDecimalWhenPressed, true).GetNewValue(0.70012, 0, 10, 2));
        }
    }
}
