using System.Collections.Generic;
using CommonNetLib.MvvmFramework.Models;
using ObdeVik.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.StatusPanel.Classes
{
    /// <summary>
    /// One row of the status panel: a history message and the solutions offered for it.
    /// </summary>
    internal class HistoryMessageViewModel : ModelBase
    {
        public HistoryMessageViewModel(HistoryMessage message)
        {
            Message = message;
            SolutionItems = new List<HistoryMessageSolutionViewModel>();
        }

        public HistoryMessage Message { get; private set; }

        public List<HistoryMessageSolutionViewModel> SolutionItems { get; private set; }
    }
}
