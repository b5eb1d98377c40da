/*
 * Checks the controller proxy of a freshly started host. It covers identity and axes, saving,
 * reset and default restore, communication and EtherCAT reporting, options, user levels and
 * private parameters. Tests subscribe to events before acting and then compare what was collected,
 * counts included. Read and Write go through an axis's dictionary entry and the connection to the
 * device, and the other test classes use them to check CiA 402 objects. Options and private
 * parameters are changed through the host's own proxies and observed through the controller or an
 * axis.
 */
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.ManagedProxy.UserLevelManager.Definitions;
using CommonNetLib.ManagedProxy.UserLevelManager.Events;
using Host;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.UserLevelManager.Definitions;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// The controller's jobs through DtmControllerProxy and its managers, joined to the stand-in
    /// host as Program.Start joins them.
    /// </summary>
    public class ControllerTests
    {
        /// <summary>Writes a value through the axis's dictionary entry and the connection manager.</summary>
        internal static bool Write(DtmAxisProxy axis, ushort index, byte subIndex, long value)
        {
            // The entry is looked up on each call. SetValue puts the value into the entry and
            // WriteParameter sends it, and && skips the send if the entry refuses the value. The
            // bool is returned so callers can assert either success or refusal.
            var entry = axis.SearchParameter(index, subIndex);
            return entry.SetValue(value) && axis.WriteParameter(entry);
        }

        /// <summary>Reads a value online through the axis's dictionary entry.</summary>
        internal static long Read(DtmAxisProxy axis, ushort index, byte subIndex)
        {
            // ReadParameter refreshes the entry from the device before GetValue reads it, so the
            // result is the online value. A failed read fails the calling test here, and any type
            // is returned as a long.
            var entry = axis.SearchParameter(index, subIndex);
            long value = 0;
            var unit = "";
            Assert.True(axis.ReadParameter(entry) && entry.GetValue(ref value, ref unit));
            return value;
        }

        [Fact]
        public void StartedControllerHasItsIdentityAndAxes()
        {
            var controller = Program.Start().Proxy;
            ushort hardware = 0, software = 0, application = 0, applicationVersion = 0;

            // The version call fills four numbers; only the software one is checked.
            Assert.Equal("Elvetra EVC-2", controller.Label);
            Assert.True(controller.GetVersion(ref hardware, ref software, ref application, ref applicationVersion));
            Assert.Equal(0x0121, software);
            // Two axes, numbered 1 and 2, each pointing back to this same controller instance.
            Assert.Equal(new ushort[] { 1, 2 }, controller.DtmAxes.Select(a => a.AxisId));
            Assert.All(controller.DtmAxes, a => Assert.Same(controller, a.DtmController));
            Assert.Equal("Axis 2", controller.DtmAxes.Last().Label);

            // The controller view subscribes after the start and has the dictionary loaded again,
            // which publishes the state it fills its dashboards by.
            var communication = new List<CommunicationStatus>();
            // Subscribed only after Program.Start, so the one event collected comes from the
            // reload: exactly one Online.
            controller.CommunicationStateChanged += (s, e) => communication.Add(e.NewStatus);
            Assert.True(controller.LoadParameterDictionary());
            Assert.Equal(new[] { CommunicationStatus.Online }, communication);
            Assert.NotEmpty(controller.ParameterEntryItems);
        }

        [Fact]
        public void ResetRevertsToSavedValuesAndRestoreDefaultsResetsThem()
        {
            var controller = Program.Start().Proxy;
            var axis = controller.DtmAxes.First();

            // Trace: 2000 is written and saved, then 3000 is written unsaved. The reset brings
            // back the saved 2000, and restoring defaults brings 1000.
            Assert.True(Write(axis, 0x6081, 0, 2000));
            Assert.True(controller.SaveAllParameters(false, true));
            Assert.True(Write(axis, 0x6081, 0, 3000));
            Assert.True(controller.ResetDevice(true, 1000));
            Assert.Equal(2000, Read(axis, 0x6081, 0));
            Assert.True(controller.RestoreDefaultParameters(false));
            // 0x6081 is the CiA 402 profile velocity; the online read shows its default after the
            // restore.
            Assert.Equal(1000, Read(axis, 0x6081, 0));
        }

        [Fact]
        public void CommunicationEthercatAndHistoryChangesAreReported()
        {
            var controller = Program.Start().Proxy;
            var communication = new List<CommunicationStatusChangedEventArgs>();
            var ethercat = new List<EthercatStatusChangedEventArgs>();
            var history = 0;
            controller.CommunicationStateChanged += (s, e) => communication.Add(e);
            controller.EthercatStateChanged += (s, e) => ethercat.Add(e);
            controller.MessageHistoryChanged += (s, e) => history++;

            // The lists are checked right after these calls, so their events have been raised by
            // the time each call returns.
            Assert.True(controller.SuspendCommunication(true, false));
            Assert.True(controller.ResumeCommunication(true, false));
            Assert.True(controller.ResetDevice(true, 1000));

            // Only the first communication event is checked: suspending reports Offline, and the
            // status ends Online again.
            Assert.Equal(CommunicationStatus.Offline, communication[0].NewStatus);
            Assert.Equal(CommunicationStatus.Online, controller.CommunicationStatus);
            // The EtherCAT states arrive in state-machine order, Init to Operational, and no other
            // EtherCAT change is reported during these calls.
            Assert.Equal(new[] { EthercatStatus.Init, EthercatStatus.PreOperational, EthercatStatus.SafeOperational, EthercatStatus.Operational }, ethercat.Select(e => e.NewStatus));
            // At least three history changes, and the newest history item is the reset's message.
            Assert.True(history >= 3);
            Assert.Equal("Device reset", controller.HistoryMessageItems.Last().Message);
        }

        [Fact]
        public void OptionsAreReadBackAndKeepTheirRange()
        {
            var host = Program.Start();
            var controller = host.Proxy;
            var axis = controller.DtmAxes.First();
            var changes = 0;
            axis.OptionChanged += (s, e) => changes++;
            var show = true;
            long samples = 0;

            // Registers for this one option before it changes; the axis then counts exactly one
            // OptionChanged.
            Assert.True(host.Options.Proxy.RegisterEvents("Dashboards", "ShowRecorderPanel"));
            Assert.True(controller.SetOptionValue("Dashboards", "ShowRecorderPanel", false));
            Assert.True(controller.GetOptionValue("Dashboards", "ShowRecorderPanel", ref show));
            Assert.False(show);
            Assert.Equal(1, changes);
            // 10000 is refused for MaxNbOfSamples, and the value read through the axis is the
            // unchanged 1000.
            Assert.False(controller.SetOptionValue("DataRecorder", "MaxNbOfSamples", 10000L));
            Assert.True(axis.GetOptionValue("DataRecorder", "MaxNbOfSamples", ref samples));
            Assert.Equal(1000, samples);
        }

        [Fact]
        public void UserLevelChangesFilterAndAccessLevel()
        {
            var host = Program.Start();
            var controller = host.Proxy;
            var levels = new List<UserAccessLevelChangedEventArgs>();
            var userLevels = new List<string>();
            controller.UserAccessLevelChanged += (s, e) => levels.Add(e);
            controller.UserLevelChanged += (s, e) => userLevels.Add(e.Parameter);
            // Built at the starting level, before the change below; afterwards it still lacks
            // CurrentPGain.
            var operatorFilter = controller.CreateParameterFilter(0, UserLevelManagerDefinitions.FunctionDataControllerDashboardParameterPanel);

            // The user level is changed through the host's private parameters. The controller then
            // raises one UserLevelChanged with "Expert" and one UserAccessLevelChanged to Enabled.
            Assert.True(host.PrivateParameters.Proxy.SetPrivateParameter("UserLevelLabel", "Expert"));
            // Built after the change, so it includes CurrentPGain.
            var expertFilter = controller.CreateParameterFilter(0, UserLevelManagerDefinitions.FunctionDataControllerDashboardParameterPanel);
            var label = "";

            Assert.True(controller.GetUserLevel(ref label));
            Assert.Equal("Expert", label);
            Assert.Equal(new[] { "Expert" }, userLevels);
            Assert.Equal(UserAccessLevel.Enabled, levels.Single().NewLevel);
            Assert.DoesNotContain("CurrentPGain", operatorFilter.ParameterUniqueIds);
            Assert.Contains("CurrentPGain", expertFilter.ParameterUniqueIds);
            // "Guest" is refused as a user level label, unlike "Expert".
            Assert.False(host.PrivateParameters.Proxy.SetPrivateParameter("UserLevelLabel", "Guest"));
        }

        [Fact]
        public void PrivateParametersAreReadBackAndRaiseTheirEvent()
        {
            var host = Program.Start();
            var controller = host.Proxy;
            var changes = 0;
            controller.StationIdChanged += (s, e) => changes++;
            ushort station = 0;

            // Set through the host's private parameters; the controller reads 42 back and raises
            // StationIdChanged once.
            Assert.True(host.PrivateParameters.Proxy.SetPrivateParameter("StationId", 42L));
            Assert.True(controller.GetStationId(ref station));
            Assert.Equal(42, station);
            Assert.Equal(1, changes);
            // 70000 is above 65535, the top of the ushort that GetStationId fills, and is refused;
            // an unknown parameter name is refused too.
            Assert.False(host.PrivateParameters.Proxy.SetPrivateParameter("StationId", 70000L));
            Assert.False(host.PrivateParameters.Proxy.SetPrivateParameter("Unknown", 1L));
        }
    }
}
