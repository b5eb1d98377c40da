/*
 * Subclass of TriggerViewItemModel that declares no members of its own.
 */
namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers.Classes
{
    public class TriggerModeViewItemModel
        : TriggerViewItemModel
    {
    }
}
