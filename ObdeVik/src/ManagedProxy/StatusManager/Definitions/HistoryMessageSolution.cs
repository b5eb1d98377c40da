/*
 * Solution kinds a history message can point to; implicit values start with Unknown at 0.
 */
namespace ObdeVik.ManagedProxy.StatusManager.Definitions
{
    public enum HistoryMessageSolution
    {
        Unknown,
        Diagnostic,
        Tuning,
        None
    }
}
