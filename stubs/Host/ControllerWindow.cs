// Stands for the frame application's window that hosts the controller view, and for the native
// core's side of the view model's callback (host; WPF: built everywhere, run on Windows only): creates
// ControllerViewModel as Module1 does, hands it the controller, has it load the dictionary, creates
// ControllerView with it and shows it in a window that hands help on to the view.
using System;
using System.Windows;
using CommonNetLib.HelpFramework.Interfaces;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.Controls.ControllerView;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.Controls.ControllerView.Interfaces;
using ObdeVik.ManagedProxy.DtmController;

namespace Host
{
    public static partial class Program
    {
        static partial void ShowControllerView(DtmControllerProxy controller)
        {
            var application = new Application();
            var window = new ControllerWindow { Width = 1280, Height = 800 };
            var viewModel = new ControllerViewModel();
            viewModel.InitCallbackInterface(new ControllerViewCallback(window, viewModel, controller));
            viewModel.InitDtmController(controller);
            window.Content = new ControllerView { DataContext = viewModel };
            viewModel.LoadParameterDictionary();
            viewModel.InitParameterConnections();
            viewModel.ShowView(ControllerViewFunctions.ControllerViewFunctionId);
            application.Run(window);
            viewModel.ReleaseParameterConnections();
        }
    }

    /// <summary>
    /// The frame's window, the root of the visual tree where HelpRequestHandler looks for the help
    /// sink: it hands help on to the controller view it holds, the root that Module1 hosts.
    /// </summary>
    public class ControllerWindow : Window, IHelpSinkProviderView
    {
        public void ShowHelp(uint helpId)
        {
            ((ControllerView)Content).ShowHelp(helpId);
        }

        public void RefreshDynamicHelp(uint helpId)
        {
            ((ControllerView)Content).RefreshDynamicHelp(helpId);
        }
    }

    /// <summary>
    /// The frame's answers to the controller view: the window shows the view's label, toggles
    /// full screen, and allows a view only while the controller communicates.
    /// </summary>
    public class ControllerViewCallback : IControllerViewModelCallback, IInteropCallback
    {
        private readonly Window _window;
        private readonly ControllerViewModel _viewModel;
        private readonly DtmControllerProxy _controller;

        public ControllerViewCallback(Window window, ControllerViewModel viewModel, DtmControllerProxy controller)
        {
            _window = window;
            _viewModel = viewModel;
            _controller = controller;
        }

        public void OnLabelChanged(string label)
        {
            _window.Title = label;
        }

        public void OnActiveViewChanged(int oldFunctionId, int newFunctionId)
        {
            // The frame keeps no history of the views shown.
        }

        public void OnToggleFullscreenMode()
        {
            _window.WindowState = _window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            _viewModel.OnFullscreenModeChanged(_window.WindowState == WindowState.Maximized ? 1 : 0);
        }

        public bool ValidateShowView(int functionId, bool showMsg)
        {
            bool valid = _controller.CommunicationStatus != CommunicationStatus.Offline && _controller.CommunicationStatus != CommunicationStatus.Disconnected;
            if (!valid && showMsg)
            {
                MessageBox.Show(_window, "The controller does not communicate.", _window.Title);
            }
            return valid;
        }

        public bool ShowSiblingView(int functionId)
        {
            // The frame has no view beside the controller view.
            return false;
        }
    }
}
