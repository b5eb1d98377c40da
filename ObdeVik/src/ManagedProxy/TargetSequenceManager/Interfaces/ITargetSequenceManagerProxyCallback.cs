/*
 * Builds and runs target sequences. Most calls take a Guid: lock and unlock, reset, and setting
 * the operation mode, number of sequences and recorder time period. Targets are added and changed
 * in three shapes: current with pulse width, velocity profile, or position profile. Recorded
 * demand, actual, error and timestamp values are filled into four caller-supplied lists.
 */
using System;
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.TargetSequenceManager.Interfaces
{
    public interface ITargetSequenceManagerProxyCallback
    {
        bool                   Lock(Guid guid);
        bool                   Unlock(Guid guid);

        bool                   ResetSequence(Guid guid);

        bool                   SetOperationMode(Guid guid, int operationMode);

        bool                   SetNumberOfSequences(Guid guid, long value);

        bool                   SetRecorderTimePeriod(Guid guid, int value);

        /// <summary>
        /// AddTarget returns an int rather than a bool, and ChangeTarget selects a target by the
        /// int targetIndex.
        /// </summary>
        int                    AddTarget(Guid guid, long targetCurrent, long pulseWidth);
        int                    AddTarget(Guid guid, long targetVelocity, long acceleration, long deceleration, long plateauTime);
        /// <summary>
        /// Position targets add a bool targetType and a long profileType ahead of the motion
        /// values.
        /// </summary>
        int                    AddTarget(Guid guid, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime);
        bool                   ChangeTarget(Guid guid, int targetIndex, long targetCurrent, long pulseWidth);
        bool                   ChangeTarget(Guid guid, int targetIndex, long targetVelocity, long acceleration, long deceleration, long plateauTime);
        bool                   ChangeTarget(Guid guid, int targetIndex, long targetPosition, bool targetType, long profileType, long velocity, long acceleration, long deceleration, long plateauTime);

        /// <summary>
        /// GetRecordedData and GetSequenceCount are the only calls that take no Guid.
        /// </summary>
        bool                   GetRecordedData(List<int> demandValue, List<int> actualValue, List<int> errorValue, List<int> timeStamp);

        uint                   GetSequenceCount();

        /// <summary>
        /// dummySequence defaults to false; a C# default on an interface method comes from the type
        /// the call is made through, not from the implementing class.
        /// </summary>
        bool                   StartSequence(Guid guid, bool recordData, bool dummySequence = false);

        bool                   StopSequence(Guid guid);
    }
}
