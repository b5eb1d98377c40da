using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Channels;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings
{
    /// <summary>
    /// View of the recorder settings (SettingsViewModel): channels, trigger, sampling, display
    /// mode and cursor, each in an expander. An element's Tag holds the command its event runs.
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        #region Event Handler

        /// <summary>
        /// Only an expander the user opens runs its command: the ones opened by their binding when
        /// the view model arrives (before the view is loaded) are shown by SettingsViewModel.Show.
        /// </summary>
        private void OnSectionExpanded(object sender, RoutedEventArgs e)
        {
            var expander = sender as Expander;
            if (expander != null && expander.IsLoaded && e.OriginalSource == expander)
            {
                Execute(expander.Tag as ICommand, e);
            }
        }

        /// <summary>
        /// A variable chosen by the user is written to the channel (which shows its line and makes
        /// the channel active), then updates the channel's check box; selections made by loading
        /// the list write nothing.
        /// </summary>
        private void OnVariableSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            var channel = comboBox.DataContext as RecorderChannelsViewModel;
            if (channel != null && (comboBox.IsDropDownOpen || comboBox.IsKeyboardFocusWithin))
            {
                Execute(channel.VariableSelectedCommand, e);
                Execute(channel.VariableSelectionChangedCommand, e);
            }
        }

        private void OnPrecedingSamplesRatioChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Execute(((FrameworkElement)sender).Tag as ICommand, e);
        }

        /// <summary>
        /// A trigger value moved by the user (mouse or keys) is written; values loaded into the
        /// slider are not.
        /// </summary>
        private void OnParameterSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var slider = (Slider)sender;
            if (slider.IsMouseCaptureWithin || slider.IsKeyboardFocusWithin)
            {
                Execute(slider.Tag as ICommand, e);
            }
        }

        private static void Execute(ICommand command, RoutedEventArgs e)
        {
            if (command != null && command.CanExecute(e))
            {
                command.Execute(e);
            }
        }

        #endregion
    }
}
