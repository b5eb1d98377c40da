/*
 * Tests the hardware helpers of the first axis that Program.Start yields. Most tests get that axis
 * and a new parameter dictionary through Axis, bind a helper such as the inputs/outputs, the
 * connectors, an encoder or the safe-torque-off monitor to them, and change dictionary values.
 * Results are checked in the dictionary through Value or on the drive through
 * ControllerTests.Read. Entries reach the drive only through axis.WriteParameter and are refreshed
 * through axis.ReadParameter, so each test sets, writes, reads and then checks, in that order.
 */
using System;
using System.Linq;
using Host;
using ObdeVik.Common.BissEncoder;
using EIdentificationError = ObdeVik.Common.BissEncoder.EIdentificationError;
using EActivationError = ObdeVik.Common.BissEncoder.EActivationError;
using ObdeVik.Common.EnDatEncoder;
using ObdeVik.Common.SafeTorqueOff;
using ObdeVik.Common.SsiEncoder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// Inputs/outputs, connectors, absolute encoders and the safe-torque-off monitor over a
    /// dictionary of the axis.
    /// </summary>
    public class HardwareTests
    {
        /// <summary>
        /// Program.Start is called on each use, and the out argument receives a newly created
        /// parameter dictionary of the first axis.
        /// </summary>
        private static DtmAxisProxy Axis(out ParameterDictionaryProxy dictionary)
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            dictionary = axis.CreateParameterDictionary();
            return axis;
        }

        /// <summary>
        /// Reads a dictionary entry as a long and fails the test if GetValue returns false; the
        /// unit is filled but dropped.
        /// </summary>
        private static long Value(ParameterDictionaryProxy dictionary, ushort index, byte subIndex)
        {
            long value = 0;
            var unit = "";
            Assert.True(dictionary.SearchParameter(index, subIndex).GetValue(ref value, ref unit));
            return value;
        }

        [Fact]
        public void DigitalInputFunctionalityPolarityAndState()
        {
            ParameterDictionaryProxy dictionary;
            var axis = Axis(out dictionary);
            var io = axis.CreateInputsOutputs();
            long state = 0;
            var unit = "";

            // The dictionary is connected before any item is taken from io.
            Assert.True(io.ConnectParameterDictionary(dictionary));
            var input = io.DigitalInputItems.First();
            Assert.True(input.IsFunctionalityNone);
            Assert.Contains("Home switch", input.Functionalities);
            // Choosing a functionality clears IsFunctionalityNone and makes the id read as the
            // input name, a dash and the functionality.
            input.Functionality = "Home switch";
            Assert.Equal("DI1 - Home switch", input.IdFunctionality);
            // The selection is written to the drive through 0x3142/1 before 0x3141/3 is read back,
            // so the functionality state of 1 comes from the drive.
            Assert.True(axis.WriteParameter(dictionary.SearchParameter(0x3142, 1)));
            Assert.True(axis.ReadParameter(dictionary.SearchParameter(0x3141, 3)) && input.FunctionalityStateParameter.GetValue(ref state, ref unit));
            Assert.Equal(1, state);
            Assert.True(input.StateParameter.GetValue(ref state, ref unit));
            Assert.Equal(1, state);
            // Polarity 1, written through 0x3141/2, turns both the raw state from 0x3141/1 and the
            // functionality state from 0x3141/3 from 1 to 0, each checked after a fresh read.
            Assert.True(input.PolarityParameter.SetValue(1L) && axis.WriteParameter(dictionary.SearchParameter(0x3141, 2)));
            Assert.True(axis.ReadParameter(dictionary.SearchParameter(0x3141, 1)) && input.StateParameter.GetValue(ref state, ref unit));
            Assert.Equal(0, state);
            Assert.True(axis.ReadParameter(dictionary.SearchParameter(0x3141, 3)) && input.FunctionalityStateParameter.GetValue(ref state, ref unit));
            Assert.Equal(0, state);
            Assert.False(input.IsFunctionalityNone);
            Assert.Equal(2, io.DigitalOutputItems.Count());
        }

        [Fact]
        public void AxisInputsOutputsComeConnectedAndShowInTheCia402Objects()
        {
            // This test uses axis.InputsOutputs as it comes and never calls
            // ConnectParameterDictionary.
            var axis = Program.Start().Proxy.DtmAxes.First();
            var input = axis.InputsOutputs.DigitalInputItems.First();
            var output = axis.InputsOutputs.DigitalOutputItems.First();
            ViewConnectedParameterProxy outputs;
            ViewConnectedStructVariableProxy state;

            input.Functionality = "Home switch";
            output.Functionality = "General purpose A";
            // Both selections are cast to ParameterEntryProxy for WriteParameter, after which the
            // drive reads 1 << 2 = 4 at 0x60FD/0, with only bit 2 set.
            Assert.True(axis.WriteParameter((ParameterEntryProxy)input.FunctionalitySelectionParameter) && axis.WriteParameter((ParameterEntryProxy)output.FunctionalitySelectionParameter));
            Assert.Equal(1 << 2, ControllerTests.Read(axis, 0x60FD, 0));
            // Setting the general purpose A struct variable of 0x60FE/1 to 1 shows up on the drive
            // as 1 at 0x3150/1.
            Assert.True(axis.ConnectParameter(0x60FE, 1, out outputs));
            Assert.True(axis.ConnectStructVariable(outputs, "SDigOutFunctValue_GeneralPurposeA", out state));
            Assert.True(state.SetValue(1L));
            Assert.Equal(1, ControllerTests.Read(axis, 0x3150, 1));
        }

        [Fact]
        public void ConnectorsTellTheSensorFunctionalities()
        {
            ParameterDictionaryProxy dictionary;
            var connectors = Axis(out dictionary).CreateConnectors();

            Assert.True(connectors.ConnectParameterDictionary(dictionary));
            // Sensor id 0x0021 counts two sensors and its functionalities are invalid until
            // connector 2 is set to BiSS encoder, while 0x0001 is valid from the start.
            Assert.Equal(2, connectors.GetNumberOfSensors(0x0021));
            Assert.True(connectors.AreSensorIdFunctionalitiesValid(0x0001));
            Assert.False(connectors.AreSensorIdFunctionalitiesValid(0x0021));
            Assert.Equal("X4 Incremental encoder", connectors.GetSensorIdFunctionality(1, false));
            connectors.GetSensorConnector(2).Functionality = "BiSS encoder";
            Assert.True(connectors.AreSensorIdFunctionalitiesValid(0x0021));
        }

        [Fact]
        public void SsiRefreshRateFollowsTheDataRate()
        {
            ParameterDictionaryProxy dictionary;
            // Encoder helpers receive the axis and the dictionary through properties, and
            // InitParameters is called before any calculation.
            var encoder = new SsiAbsoluteEncoder { DtmAxis = Axis(out dictionary), ParameterDictionary = dictionary };

            Assert.True(encoder.InitParameters());
            Assert.Equal("SSI encoder", encoder.Label);
            // 4000 in 0x3012/1 makes CalculateRefreshRate store 20000 in 0x3012/7 of the
            // dictionary.
            Assert.True(dictionary.SearchParameter(0x3012, 1).SetValue(4000L));
            Assert.True(encoder.CalculateRefreshRate());
            Assert.Equal(20000, Value(dictionary, 0x3012, 7));
        }

        [Fact]
        public void BissRefreshRateAndIdentification()
        {
            ParameterDictionaryProxy dictionary;
            var axis = Axis(out dictionary);
            var encoder = new BissAbsoluteEncoder { DtmAxis = axis, ParameterDictionary = dictionary };
            // error starts as UnknownError, so the later NoError check shows that IdentifySettings
            // set it.
            var error = EIdentificationError.UnknownError;

            Assert.True(encoder.InitParameters());
            // 4000 in 0x3014/3 gives 20000 in 0x3014/0xA, the same figure as the SSI test.
            Assert.True(dictionary.SearchParameter(0x3014, 3).SetValue(4000L));
            Assert.True(encoder.CalculateRefreshRate());
            Assert.Equal(20000, Value(dictionary, 0x3014, 0xA));
            Assert.True(dictionary.SearchParameter(0x3014, 6).SetValue(0x0808L));
            // With a zero timeout, identification replaces 0x0808 in 0x3014/6 with 0x0C0D, and the
            // drive then reads 0x4956 at 0x3014/0xE.
            Assert.True(encoder.IdentifySettings(TimeSpan.Zero, ref error));
            Assert.Equal(EIdentificationError.NoError, error);
            Assert.Equal(0x0C0D, Value(dictionary, 0x3014, 6));
            Assert.Equal(0x4956, ControllerTests.Read(axis, 0x3014, 0xE));

            // Activation of bits that do not add up to the total: the drive's error is passed on.
            var activationError = EActivationError.NoError;
            Assert.True(dictionary.SearchParameter(0x3000, 1).SetValue(0x0500L));
            Assert.True(dictionary.SearchParameter(0x3014, 6).SetValue(0x0808L));
            Assert.False(encoder.ActivateSettings(ref activationError));
            Assert.Equal(EActivationError.ActivationFailed, activationError);
        }

        [Fact]
        public void EnDatRefreshRateFollowsTheDataRate()
        {
            ParameterDictionaryProxy dictionary;
            var encoder = new EnDatAbsoluteEncoder { DtmAxis = Axis(out dictionary), ParameterDictionary = dictionary };

            Assert.True(encoder.InitParameters());
            // 1000 in 0x3013/5 also gives 20000 in 0x3013/0xE; after 0 is set in 0x3013/4, the
            // same calculation returns false.
            Assert.True(dictionary.SearchParameter(0x3013, 5).SetValue(1000L));
            Assert.True(encoder.CalculateRefreshRate());
            Assert.Equal(20000, Value(dictionary, 0x3013, 0xE));
            Assert.True(dictionary.SearchParameter(0x3013, 4).SetValue(0L));
            Assert.False(encoder.CalculateRefreshRate());
        }

        [Fact]
        public void SafeTorqueOffMonitorReportsAJumperChange()
        {
            ParameterDictionaryProxy dictionary;
            var axis = Axis(out dictionary);
            var monitor = new SafeTorqueOffMonitor { DtmAxis = axis, ParameterDictionary = dictionary };
            var changes = 0;
            // Counts SafeTorqueOffConfigurationChanged events, which must be 1 after the write
            // made while monitoring and still 1 after stop and release.
            monitor.SafeTorqueOffConfigurationChanged += (s, e) => changes++;
            // entry is taken from the axis rather than from the monitor's dictionary, yet after 2
            // is written the dictionary's polarity struct variable of 0x3010/2 reads 1.
            var entry = axis.SearchParameter(0x3010, 2);
            long polarity = 0;
            var unit = "";

            monitor.InitSafeTorqueOffMonitoring();
            monitor.StartSafeTorqueOffMonitoring();
            Assert.True(entry.SetValue(2L) && axis.WriteParameter(entry));
            Assert.Equal(1, changes);
            Assert.True(dictionary.SearchParameter(0x3010, 2).GetStructVariable("SIncEncoderType_Polarity").GetValue(ref polarity, ref unit));
            Assert.Equal(1, polarity);
            monitor.StopSafeTorqueOffMonitoring();
            monitor.ReleaseSafeTorqueOffMonitoring();
            // Once monitoring is stopped and released, a further write raises no event.
            Assert.True(entry.SetValue(0L) && axis.WriteParameter(entry));
            Assert.Equal(1, changes);
        }
    }
}
