/*
 * Drives regulation tuning, with a Guid passed to every call. The calls lock and unlock, reset,
 * and set tuning control. A test signal is set up either by period and amplitude or by two
 * positions with velocity, acceleration and deceleration, and tuning is started and stopped.
 */
using System;

namespace ObdeVik.ManagedProxy.RegulationTuningManager.Interfaces
{
    public interface IRegulationTuningManagerProxyCallback
    {
        bool Lock(Guid guid);
        bool Unlock(Guid guid);
        bool ResetRegulationTuning(Guid guid);
        
        bool SetTuningControl(Guid guid, int tuningControl);
        
        bool InitTestSignal(Guid guid, long period, long amplitude);
        bool InitTestSignal(Guid guid, long positionOne, long positionTwo, long velocity, long acceleration, long deceleration);
        
        bool StartTuning(Guid guid, int tuningType);
        bool StopTuning(Guid guid);
    }
}
