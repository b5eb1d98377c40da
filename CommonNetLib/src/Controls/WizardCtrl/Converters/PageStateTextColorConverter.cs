/*
 * Turns a WizardPageState into the brush for a page's text. Error gives red, every other state
 * gives black, and a value that is not a WizardPageState gives null. The conversion works one way
 * only, so ConvertBack throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;


namespace CommonNetLib.Controls.WizardCtrl.Converters {
    public class PageStateTextColorConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture) {

            // A new brush is made on each call; no brush is shared between pages.
            SolidColorBrush solidBrush = null;
            if (value is WizardPageState) {
                WizardPageState state = (WizardPageState)value;

                switch (state) {
                    case WizardPageState.Error:
                        solidBrush = new SolidColorBrush(Colors.Red);
                        break;
                    default:
                        solidBrush = new SolidColorBrush(Colors.Black);
                        break;
                }
            }
            return solidBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture) {
        
            throw new NotSupportedException();
        }
    }
}
