/*
 * Attached properties that run an ICommand on a Selector's SelectionChanged or a ButtonBase's
 * Click, passing the event arguments to both CanExecute and Execute. The handler reads the
 * property's current value on every event, so rebinding to another command takes effect without
 * subscribing again.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    /// <summary>
    /// Runs a view model's command on a control's event, handing it the event arguments, as the
    /// wizard's DelegateCommand&lt;RoutedEventArgs&gt; commands expect: SelectionChanged of a selector,
    /// Click of a button or check box.
    /// </summary>
    public static class EventCommand
    {
        /// <summary>
        /// Default is null; the change callback does the wiring, so a value set in XAML or by
        /// binding hooks the event.
        /// </summary>
        public static readonly DependencyProperty SelectionChangedProperty =
            DependencyProperty.RegisterAttached("SelectionChanged", typeof(ICommand), typeof(EventCommand), new PropertyMetadata(null, OnSelectionChangedCommandChanged));

        public static readonly DependencyProperty ClickProperty =
            DependencyProperty.RegisterAttached("Click", typeof(ICommand), typeof(EventCommand), new PropertyMetadata(null, OnClickCommandChanged));

        public static ICommand GetSelectionChanged(DependencyObject element)
        {
            return (ICommand)element.GetValue(SelectionChangedProperty);
        }

        public static void SetSelectionChanged(DependencyObject element, ICommand value)
        {
            element.SetValue(SelectionChangedProperty, value);
        }

        public static ICommand GetClick(DependencyObject element)
        {
            return (ICommand)element.GetValue(ClickProperty);
        }

        public static void SetClick(DependencyObject element, ICommand value)
        {
            element.SetValue(ClickProperty, value);
        }

        private static void OnSelectionChangedCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var selector = d as Selector;
            // Only a change away from null subscribes; later changes reuse the existing handler.
            // Elements that are not selectors are ignored.
            if (selector != null && e.OldValue == null)
            {
                selector.SelectionChanged += (sender, args) => Execute(GetSelectionChanged(selector), args);
            }
        }

        private static void OnClickCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = d as ButtonBase;
            // Buttons, toggle buttons and check boxes all derive from ButtonBase; other element
            // types are ignored.
            if (button != null && e.OldValue == null)
            {
                button.Click += (sender, args) => Execute(GetClick(button), args);
            }
        }

        /// <summary>
        /// A null command, or a CanExecute of false for these arguments, leaves the event without
        /// effect.
        /// </summary>
        private static void Execute(ICommand command, RoutedEventArgs args)
        {
            if (command != null && command.CanExecute(args))
            {
                command.Execute(args);
            }
        }
    }
}
