using System;
using CommonNetLib.ManagedProxy.UserLevelManager.Definitions;

namespace CommonNetLib.ManagedProxy.UserLevelManager.Events
{
    /// <summary>
    /// Carries both access levels so handlers can react to the transition itself. Both are
    /// read-only once created.
    /// </summary>
    public class UserAccessLevelChangedEventArgs : EventArgs
    {
        public UserAccessLevelChangedEventArgs(UserAccessLevel oldLevel, UserAccessLevel newLevel)
        {
            this.OldLevel = oldLevel;
            this.NewLevel = newLevel;
        }

        public UserAccessLevel OldLevel { get; private set; }

        public UserAccessLevel NewLevel { get; private set; }
    }
}
