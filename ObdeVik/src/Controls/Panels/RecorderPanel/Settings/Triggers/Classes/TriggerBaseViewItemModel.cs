namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers.Classes
{
    /// <summary>
    /// Adds no members; it exists only as a separate type for the trigger base items.
    /// </summary>
    public class TriggerBaseViewItemModel
        : TriggerViewItemModel
    {
    }
}
