/*
 * Drives the first axis of a freshly started host through its proxy and managers. Each step is
 * checked against the axis's reported state, its CiA 402 objects read online through
 * ControllerTests.Read, and the events it raised. Event handlers append to lists that are compared
 * at the end as exact sequences, so an extra or missing event fails a test as surely as a wrong
 * state. The target sequence and regulation tuning managers are locked with a Guid first, and
 * every later call passes that same Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using Host;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.RegulationTuningManager;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// An axis's jobs through DtmAxisProxy and its managers: device states, target sequence,
    /// regulation tuning and the diagnostics test set.
    /// </summary>
    public class AxisTests
    {
        [Fact]
        public void EnableQuickStopFaultAndClearFollowTheDeviceStateMachine()
        {
            var host = Program.Start();
            var axis = host.Proxy.DtmAxes.First();
            var statuses = new List<Cia402Status>();
            // Collects every status change from here on; the final assert expects exactly six, in
            // order.
            axis.Cia402StateChanged += (s, e) => statuses.Add(e.NewStatus);
            var state = Cia402DeviceState.Unknown;
            var mode = Cia402OperationMode.Unknown;

            Assert.True(axis.SetOperationMode(Cia402OperationMode.ProfileVelocityMode));
            Assert.True(axis.SetDeviceState(Cia402DeviceState.Enabled));
            Assert.True(axis.GetOperationMode(ref mode) && axis.GetDeviceState(ref state));
            Assert.Equal(Cia402OperationMode.ProfileVelocityMode, mode);
            Assert.Equal(Cia402DeviceState.Enabled, state);
            // 0x6041 is the CiA 402 statusword; its low bits 0x27 form the operation-enabled
            // pattern, and 0x1000 is bit 12, the mode-specific bit.
            Assert.Equal(0x1027, ControllerTests.Read(axis, 0x6041, 0));
            Assert.True(axis.SetDeviceState(Cia402DeviceState.Stopped));
            Assert.True(axis.GetDeviceState(ref state));
            // Stopped is the device state, but the status event raised for it is Disabled, the
            // second entry of the expected sequence.
            Assert.Equal(Cia402DeviceState.Stopped, state);
            // Raises the fault on the host's own drive object, not through the proxy, with 0x7300
            // as the error code and its text.
            host.Axes[0].Drive.Fault(0x7300, "Sensor error");
            // Enabling is refused while the fault is active, and the status has become Fault, the
            // third entry.
            Assert.False(axis.SetDeviceState(Cia402DeviceState.Enabled));
            Assert.Equal(Cia402Status.Fault, axis.Cia402Status);
            // Clearing leaves the axis Disabled (fourth entry), and from there enabling works
            // again.
            Assert.True(axis.ClearDevice());
            Assert.True(axis.SetDeviceState(Cia402DeviceState.Enabled));
            Assert.True(axis.SetDeviceState(Cia402DeviceState.Disabled));
            // Trace: enable gives Enabled, stop gives Disabled, fault gives Fault, clear gives
            // Disabled, enable gives Enabled, disable gives Disabled.
            Assert.Equal(new[] { Cia402Status.Enabled, Cia402Status.Disabled, Cia402Status.Fault, Cia402Status.Disabled, Cia402Status.Enabled, Cia402Status.Disabled }, statuses);
        }

        [Fact]
        public void StartedTargetSequenceReachesItsTarget()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            var manager = axis.TargetSequenceManager;
            var states = new List<TargetSequenceManagerProxy.TargetSequenceManagerState>();
            // Set from the handler on each Stopped state. As an AutoResetEvent, each wait consumes
            // one signal, so the two waits below need two separate stops.
            var stopped = new AutoResetEvent(false);
            manager.StateChange += (s, e) =>
            {
                states.Add(e.State);
                if (e.State == TargetSequenceManagerProxy.TargetSequenceManagerState.Stopped)
                {
                    stopped.Set();
                }
            };
            var guid = Guid.NewGuid();
            var demand = new List<int>();
            var actual = new List<int>();

            Assert.True(axis.SetDeviceState(Cia402DeviceState.Enabled));
            Assert.True(manager.Lock(guid));
            // A second Guid is refused while the first holds the lock.
            Assert.False(manager.Lock(Guid.NewGuid()));
            Assert.True(manager.SetOperationMode(guid, Cia402OperationMode.ProfilePositionMode));
            // A single target whose position, 20000, is what 0x6064 shows afterwards; a return of
            // 0 is expected.
            Assert.Equal(0, manager.AddTarget(guid, 20000, true, 0, 1000, 10000, 10000, 0));
            Assert.True(manager.StartSequence(guid, true));
            // Waits up to ten seconds for the run to stop; a timeout fails the assert instead of
            // hanging the test.
            Assert.True(stopped.WaitOne(10000));
            Assert.True(manager.GetRecordedData(demand, actual, new List<int>(), new List<int>()));
            // 0x6064 is the CiA 402 position actual value, so the drive stands at the target.
            Assert.Equal(20000, ControllerTests.Read(axis, 0x6064, 0));
            Assert.Equal(20000, actual.Last());
            // More than 100 samples shows the recording followed the move and not only its end
            // point.
            Assert.True(actual.Count > 100);
            Assert.Equal(new[] { TargetSequenceManagerProxy.TargetSequenceManagerState.Running, TargetSequenceManagerProxy.TargetSequenceManagerState.Stopped }, states);
            // The sequence is reset before switching to profile velocity; && stops at the first
            // failing call.
            Assert.True(manager.ResetSequence(guid) && manager.SetOperationMode(guid, Cia402OperationMode.ProfileVelocityMode));
            Assert.Equal(0, manager.AddTarget(guid, 1500, 10000, 10000, 0));
            Assert.True(manager.StartSequence(guid, false, false));
            // 0x606C is the velocity actual value; 1500 is read right after StartSequence returns,
            // and the last state is still Running.
            Assert.Equal(1500, ControllerTests.Read(axis, 0x606C, 0));
            Assert.Equal(TargetSequenceManagerProxy.TargetSequenceManagerState.Running, states.Last());
            // HaltVelocityMovement on the axis ends the velocity run, and the wait consumes its
            // Stopped.
            Assert.True(axis.HaltVelocityMovement() && stopped.WaitOne(10000));
            Assert.Equal(0x1000, ControllerTests.Read(axis, 0x6041, 0) & 0x1000);
            // Running and Stopped from the position run, plus Running and Stopped from the
            // velocity run.
            Assert.Equal(4, states.Count);
            Assert.True(manager.Unlock(guid));
        }

        [Fact]
        public void RegulationTuningRunsInTheTuningModeUntilStopped()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            var tuning = axis.RegulationTuningManager;
            var states = new List<RegulationTuningManagerProxy.RegulationTuningManagerState>();
            tuning.StateChange += (s, e) => states.Add(e.State);
            var guid = Guid.NewGuid();
            var mode = Cia402OperationMode.Unknown;

            // The axis has not been enabled here; the asserts below show that starting the tuning
            // puts it into the tuning mode and enables it.
            Assert.True(tuning.Lock(guid));
            Assert.True(tuning.SetTuningControl(guid, RegulationTuningManagerProxy.TuningControl.Current));
            Assert.True(tuning.InitTestSignal(guid, 10, 500));
            Assert.True(tuning.StartTuning(guid, RegulationTuningManagerProxy.TuningType.Auto));
            Assert.True(axis.GetOperationMode(ref mode));
            Assert.Equal(Cia402OperationMode.CurrentTuningMode, mode);
            Assert.Equal(Cia402Status.Enabled, axis.Cia402Status);
            // All three calls take the same Guid; && skips the reset and unlock if stopping fails.
            Assert.True(tuning.StopTuning(guid) && tuning.ResetRegulationTuning(guid) && tuning.Unlock(guid));
            Assert.True(axis.GetOperationMode(ref mode));
            // After stop, reset and unlock, the axis reports profile position mode and Disabled.
            Assert.Equal(Cia402OperationMode.ProfilePositionMode, mode);
            Assert.Equal(Cia402Status.Disabled, axis.Cia402Status);
            Assert.Equal(new[] { RegulationTuningManagerProxy.RegulationTuningManagerState.Running, RegulationTuningManagerProxy.RegulationTuningManagerState.Stopped }, states);
        }

        [Fact]
        public void DiagnosticsTestSetFindsTheFailedTest()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            var diagnostics = axis.DiagnosticsManager;
            DiagnosticsSetProxy set = null;
            DiagnosticsFailureSetProxy failures = null;

            // The set reads Finished right after StartTestSet returns, so its result is ready at
            // that point.
            Assert.True(diagnostics.InitTestSet() && diagnostics.StartTestSet());
            Assert.True(diagnostics.GetTestSet(ref set));
            Assert.Equal(DiagnosticsSetProxy.DiagnosticsManagerSetState.Finished, set.State);
            // Writes 5000 to 0x3001, subindex 1; with this value, the second run of the same set
            // fails.
            Assert.True(ControllerTests.Write(axis, 0x3001, 1, 5000));
            Assert.True(diagnostics.InitTestSet() && diagnostics.StartTestSet());
            Assert.True(diagnostics.GetTestSet(ref set) && diagnostics.GetActiveFailureSet(ref failures));
            Assert.Equal(DiagnosticsSetProxy.DiagnosticsManagerSetState.Failed, set.State);
            // The failing test is the first test of the first unit.
            Assert.Equal(DiagnosticsTestProxy.DiagnosticsManagerTestState.Failed, set.Units[0].Tests[0].State);
            // Exactly one active failure is reported, and its reason text starts with motor
            // current.
            Assert.StartsWith("Motor current", failures.Failures.Single().ReasonText);
        }
    }
}
