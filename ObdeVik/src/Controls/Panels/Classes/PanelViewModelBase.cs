/*
 * Base panel view model that holds a panel manager and exposes a command which, when a mouse
 * button event fires, asks that manager to select this panel's parent. The manager may be null, in
 * which case the command does nothing.
 */
using System.Windows.Input;

using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;

namespace ObdeVik.Controls.Panels.Classes
{
    public class PanelViewModelBase : UiElementViewModel
    {
        private readonly IDashboardPanelManager _dashboardPanelManager;

        private ICommand _setPanel;

        public PanelViewModelBase(IDashboardPanelManager dashboardPanelManager, UiElementViewModel parent, string uniqueId, int priority)
            : base(parent, uniqueId, priority)
        {
            _dashboardPanelManager = dashboardPanelManager;
        }

        public bool NavigationLocked { get; set; }

        public IDashboardPanelManager Manager { get { return _dashboardPanelManager; } }

        public ICommand SetPanel
        {
            get
            {
                // Built on first access and cached, so every binding gets the same command; its
                // can-execute predicate always returns true.
                return _setPanel ??
                       (_setPanel =
                        new DelegateCommand<System.Windows.Input.MouseButtonEventArgs>(OnSetPanel, e => true));
            }
        }

        public void OnSetPanel(MouseButtonEventArgs e)
        {
            // Passes Parent rather than this view model to the manager, and the mouse event
            // argument is not used.
            if (_dashboardPanelManager != null)
                _dashboardPanelManager.UpdateSelectedPanel(Parent, true);
        }

    }
}
