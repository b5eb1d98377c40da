/*
 * Attached bool? property that closes a window: when its value changes on a Window, the window's
 * DialogResult takes the new value and the window closes.
 */
using System.Windows;

namespace CommonNetLib.MvvmFramework.Services.Dialogs
{
    public static class DialogCloser
    {
        public static readonly DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached(
            "DialogResult", 
            typeof(bool?), 
            typeof(DialogCloser), 
            new PropertyMetadata(DialogResultChanged));

        /// <summary>
        /// Targets that are not Windows are ignored. WPF only accepts DialogResult on a window
        /// opened with ShowDialog, and throws otherwise.
        /// </summary>
        private static void DialogResultChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var window = target as Window;

            if (window != null)
            {
                window.DialogResult = e.NewValue as bool?;
                window.Close();
            }
        }

        public static void SetDialogResult(Window target, bool? value)
        {
            target.SetValue(DialogResultProperty, value);
        }
    }
}
