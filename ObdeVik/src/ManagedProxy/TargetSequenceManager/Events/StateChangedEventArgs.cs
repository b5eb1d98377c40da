namespace ObdeVik.ManagedProxy.TargetSequenceManager.Events
{
    using System;

    /// <summary>
    /// StateChangedEventArgs
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateChangedEventArgs" /> class.
        /// </summary>
        /// <param name="state">The state.</param>
        public StateChangedEventArgs(TargetSequenceManagerProxy.TargetSequenceManagerState state)
        {
            // The state is fixed at construction; the setter is private.
            this.State = state;
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public TargetSequenceManagerProxy.TargetSequenceManagerState State { get; private set; }        
    }
}
