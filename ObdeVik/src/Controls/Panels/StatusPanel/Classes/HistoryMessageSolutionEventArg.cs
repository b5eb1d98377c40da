using System;
using ObdeVik.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.StatusPanel.Classes
{
    /// <summary>
    /// Carries the solution the user picked for a history message.
    /// </summary>
    public class HistoryMessageSolutionEventArg : EventArgs
    {
        public HistoryMessageSolutionEventArg(HistoryMessageSolution solution)
        {
            Solution = solution;
        }

        public HistoryMessageSolution Solution { get; private set; }
    }
}
