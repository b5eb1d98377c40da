using System;
using ObdeVik.Controls.Classes.UiElement;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses
{
    /// <summary>
    /// ViewModel base for SingleTarget ViewModels
    /// </summary>
    internal class SingleTargetProfileViewModelBase : ProfileViewModelBase
    {
        //Private member
        private Guid _targetSequenceManagerGuid;

        /// <summary>
        /// GUID of the TargetSequenceManager
        /// </summary>
        public Guid TargetSequenceManagerGuid
        {
            // Identifies the running sequence that ChangeTarget and StopSequence act on, so it
            // must be set before a profile value changes.
            get { return _targetSequenceManagerGuid; }
            set
            {
                _targetSequenceManagerGuid = value;
                // Raised on every set, even when the GUID does not change.
                OnPropertyChanged("TargetSequenceManagerGuid");
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent ViewModel</param>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="priority">Priority</param>
        public SingleTargetProfileViewModelBase(UiElementViewModel parent, String uniqueId, int priority)
            : base(parent, uniqueId, priority)
        {
        }
    }
}
