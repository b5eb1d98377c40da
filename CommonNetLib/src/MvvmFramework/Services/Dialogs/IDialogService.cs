using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace CommonNetLib.MvvmFramework.Services.Dialogs
{
    /// <summary>
    /// This interface provides a MVVM capable dialog manager.
    /// It scans dependend on the view model type the values 
    /// decide what dialog window should be opened.
    /// This service maps the corresponding view model type
    /// with the view type. This mapping is registered for the
    /// view models.
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Gets a collection of views registered to this dialog service.
        /// </summary>
        ReadOnlyCollection<FrameworkElement> Views { get; }

        /// <summary>
        /// Registers a view with this dialog service.
        /// </summary>
        void Register(FrameworkElement view);

        /// <summary>
        /// Unregisters a view with this dialog service.
        /// </summary>
        void Unregister(FrameworkElement view);

        /// <summary>
        /// Shows a dialog for a specified view model. The dialog
        /// is determined by type and the locator.
        /// </summary>
        Nullable<bool> ShowDialog(object ownerViewModel, object viewModel);

        /// <summary>
        /// Shows a dialog for the specified view model. The dialog
        /// is determined by both type T and by the locator. The
        /// specified view model must either be directly or indirectly
        /// marked with the AssociatedWithAttribute.
        /// </summary>
        Nullable<bool> ShowDialog<T>(object ownerViewModel, object viewModel) where T : Window;

        /// <summary>
        /// Shows a message box with owner, text, caption, button and icon.
        /// </summary>
        /// <param name="ownerViewModel"> Owning view model. </param>
        /// <param name="messageBoxText"> A string that specifies the text to display. </param>
        /// <param name="caption"> A string that specifies the title bar caption to display. </param>
        /// <param name="button">
        ///   A MessageBoxButton value that specifies which button or buttons to display.
        /// </param>
        /// <param name="icon"> A MessageBoxImage value that specifies the icon to display. </param>
        /// <returns>
        /// A MessageBoxResult value that specifies which message box button is clicked by the 
        /// user to close the message box.
        /// </returns>
        MessageBoxResult ShowMessageBox(object ownerViewModel, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);
    }
}
