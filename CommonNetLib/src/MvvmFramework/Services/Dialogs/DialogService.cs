/*
 * Views must call Register before a dialog or message box can be owned by them, and Unregister
 * when they go away; otherwise FindOwnerWindow finds no match and the window opens without an
 * owner. Both ShowDialog overloads end in the private overload, which creates the window by
 * reflection, sets its DataContext and blocks until it closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CommonNetLib.MvvmFramework.Services.ViewModelMapping;

namespace CommonNetLib.MvvmFramework.Services.Dialogs
{
    /// <summary>
    /// Shows the window which the mappings give for a view model type, owned by the window of the
    /// registered view whose DataContext is the owner view model.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Searched in insertion order: a view registered twice stays listed until it is
        /// unregistered twice, and the first view whose DataContext matches wins.
        /// </summary>
        private readonly List<FrameworkElement> _views = new List<FrameworkElement>();
        private readonly IWindowViewModelMappings _windowViewModelMappings;

        public DialogService(IWindowViewModelMappings windowViewModelMappings)
        {
            _windowViewModelMappings = windowViewModelMappings;
        }

        public ReadOnlyCollection<FrameworkElement> Views
        {
            get { return new ReadOnlyCollection<FrameworkElement>(_views); }
        }

        public void Register(FrameworkElement view)
        {
            _views.Add(view);
        }

        public void Unregister(FrameworkElement view)
        {
            _views.Remove(view);
        }

        public bool? ShowDialog(object ownerViewModel, object viewModel)
        {
            // A null viewModel throws here when GetType is called.
            Type dialogType = _windowViewModelMappings.GetWindowTypeFromViewModelType(viewModel.GetType());
            return ShowDialog(ownerViewModel, viewModel, dialogType);
        }

        public bool? ShowDialog<T>(object ownerViewModel, object viewModel) where T : Window
        {
            return ShowDialog(ownerViewModel, viewModel, typeof(T));
        }

        public MessageBoxResult ShowMessageBox(object ownerViewModel, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            Window owner = FindOwnerWindow(ownerViewModel);
            return (null != owner) ? MessageBox.Show(owner, messageBoxText, caption, button, icon)
                                   : MessageBox.Show(messageBoxText, caption, button, icon);
        }

        private bool? ShowDialog(object ownerViewModel, object viewModel, Type dialogType)
        {
            // dialogType needs a public parameterless constructor and must derive from Window, or
            // creation or the cast throws.
            var dialog = (Window)Activator.CreateInstance(dialogType);
            dialog.Owner = FindOwnerWindow(ownerViewModel);
            dialog.DataContext = viewModel;
            return dialog.ShowDialog();
        }

        private Window FindOwnerWindow(object viewModel)
        {
            FrameworkElement view = _views.FirstOrDefault(v => ReferenceEquals(v.DataContext, viewModel));
            // Matching uses reference identity, not Equals; a view that is not inside any window
            // gives null from Window.GetWindow, so the dialog or message box is unowned.
            return (null != view) ? (view as Window ?? Window.GetWindow(view)) : null;
        }
    }
}
