using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.StatusManager.Definitions
{
    /// <summary>
    /// One entry of the status history, as the status managers read it from the native core.
    /// </summary>
    public class HistoryMessage
    {
        public HistoryMessageType Type { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The solutions offered for this entry (diagnostics, tuning).
        /// </summary>
        public List<HistoryMessageSolution> SolutionItems { get; set; }
        public ushort ErrorCode { get; set; }
    }
}
