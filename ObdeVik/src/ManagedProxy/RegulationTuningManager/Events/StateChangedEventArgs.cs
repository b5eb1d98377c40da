/*
 * Event data that carries one RegulationTuningManagerState value, set by the constructor and
 * read-only to handlers afterward.
 */
namespace ObdeVik.ManagedProxy.RegulationTuningManager.Events
{
    public class StateChangedEventArgs : System.EventArgs
    {
        public StateChangedEventArgs(RegulationTuningManagerProxy.RegulationTuningManagerState state)
        {
            State = state;
        }

        public RegulationTuningManagerProxy.RegulationTuningManagerState State { get; private set; }
    }
}
