/*
 * Kinds of panel container, numbered 0 for Commander through 6 for Overview. The enum is not
 * marked Flags, so CommanderStatus is a value of its own and not a combination of Commander and
 * Status.
 */
namespace ObdeVik.Controls.Panels.PanelContainer
{
    public enum PanelContainerType
    {
        Commander,
        Status,
        CommanderStatus,
        InputsOutputs,
        Recorder,
        Parameters,
        Overview
    }
}
