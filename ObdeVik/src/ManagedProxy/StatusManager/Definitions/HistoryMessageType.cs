/*
 * Severity of a history message; Info is 0 and therefore the default value.
 */
namespace ObdeVik.ManagedProxy.StatusManager.Definitions
{
    public enum HistoryMessageType
    {
        Info,
        Warning,
        Error
    }
}
