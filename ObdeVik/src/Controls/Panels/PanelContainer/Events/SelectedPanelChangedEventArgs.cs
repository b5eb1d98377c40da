/*
 * Event data naming the panel view model that became selected; the value is set once at
 * construction and can be null.
 */
using System;
using ObdeVik.Controls.Classes.UiElement;

namespace ObdeVik.Controls.Panels.PanelContainer.Events
{
    public class SelectedPanelChangedEventArgs : EventArgs
    {
        public SelectedPanelChangedEventArgs(UiElementViewModel selectedPanel)
        {
            SelectedPanel = selectedPanel;
        }

        public UiElementViewModel SelectedPanel { get; private set; }
    }
}
