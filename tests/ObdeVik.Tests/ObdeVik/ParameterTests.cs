/*
 * Tests how the first axis from Program.Start exposes its parameters: filtering and searching its
 * entries, connecting parameters and struct variables, deleting dictionary entries, and refusing
 * values outside a range or bad writes and connections. A filter set on the axis limits both
 * ParameterEntryItems and SearchParameter until SetDefaultParameterFilter or ResetParameterFilter
 * brings entries back. Connected parameters can be read from the cache or online, and they raise
 * Changed only while auto update runs.
 */
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using Host;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// Parameter dictionaries, filters and connected parameters of an axis, and the ranges they
    /// rest on.
    /// </summary>
    public class ParameterTests
    {
        [Fact]
        public void DictionaryIsFilteredAndSearched()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            List<ParameterFilterProxy> filters;
            // The unfiltered count is taken before any filter is set, so the default filter can be
            // shown to restore every entry.
            var all = axis.ParameterEntryItems.Count();

            Assert.True(axis.GetParameterFilters(out filters));
            var motor = filters.Single(f => f.Name == "Motor");
            Assert.True(axis.SetParameterFilter(motor));
            // With Motor set, the listed unique ids equal the filter's ids, order aside, and
            // SearchParameter finds nothing outside them, such as the Statusword at 0x6041/0.
            Assert.Equal(motor.ParameterUniqueIds.OrderBy(i => i), axis.ParameterEntryItems.Select(e => e.UniqueId).OrderBy(i => i));
            Assert.Null(axis.SearchParameter(0x6041, 0));
            Assert.Equal(0x3001, axis.SearchParameter("PolePairNumber").Index);
            Assert.True(axis.SetDefaultParameterFilter());
            Assert.Equal(all, axis.ParameterEntryItems.Count());
            Assert.Equal("Statusword", axis.SearchParameter(0x6041, 0).UniqueId);
        }

        [Fact]
        public void UserLevelFilterNarrowsTheDefaultFilter()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            // Used as a user level filter, this panel filter hides CurrentPGain, and
            // ResetParameterFilter(0) makes it findable again.
            var filter = axis.CreateParameterFilter(0, "axisDashboard/panelContainerList/parameterPanelContainer");

            Assert.True(axis.SetUserLevelFilter(filter));
            Assert.Null(axis.SearchParameter("CurrentPGain"));
            Assert.True(axis.ResetParameterFilter(0));
            Assert.NotNull(axis.SearchParameter("CurrentPGain"));
        }

        [Fact]
        public void ConnectedParameterIsWrittenAndReadOnlineCachedAndUpdated()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            ViewConnectedParameterProxy velocity, other;
            long value = 0;
            var unit = "";
            var updates = 0;

            Assert.True(axis.ConnectParameter(0x6081, 0, out velocity));
            // Two connections to 0x6081/0: after other writes 3000, velocity in Cache mode still
            // returns its own 2500, while in Online mode it returns 3000.
            Assert.True(axis.ConnectParameter(0x6081, 0, out other));
            Assert.True(velocity.SetValue(2500L));
            Assert.True(velocity.GetValue(ref value, ref unit));
            Assert.Equal(2500, value);
            Assert.Equal("rpm", unit);
            Assert.True(other.SetValue(3000L));
            velocity.ReadAccessMode = ReadAccessMode.Cache;
            Assert.True(velocity.GetValue(ref value, ref unit));
            Assert.Equal(2500, value);
            velocity.ReadAccessMode = ReadAccessMode.Online;
            Assert.True(velocity.GetValue(ref value, ref unit));
            Assert.Equal(3000, value);
            // While auto update runs, one write through other raises Changed once; after
            // StopAutoUpdate, the write of 4000 raises none, so updates stays 1.
            velocity.Changed += (s, e) => updates++;
            Assert.True(velocity.StartAutoUpdate(1));
            Assert.True(other.SetValue(3500L));
            Assert.Equal(1, updates);
            Assert.True(velocity.StopAutoUpdate() && other.SetValue(4000L));
            Assert.Equal(1, updates);
            Assert.True(axis.DisconnectParameter(velocity));
        }

        [Fact]
        public void ParameterIsDeletedThroughAnotherInstanceOfItsEntry()
        {
            var dictionary = Program.Start().Proxy.DtmAxes.First().CreateParameterDictionary();

            // DeleteParameter receives a clone rather than the instance the search returned, and
            // the entry is still gone afterwards.
            Assert.True(dictionary.DeleteParameter((ParameterEntryBaseProxy)dictionary.SearchParameter(0x6081, 0).Clone()));
            Assert.Null(dictionary.SearchParameter(0x6081, 0));
        }

        [Fact]
        public void ConnectedStructVariableReachesTheDriveAndItsRangeChangeByItsRowId()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            ViewConnectedParameterProxy type;
            ViewConnectedStructVariableProxy polarity;
            var changes = 0;

            Assert.True(axis.ConnectParameter(0x3010, 2, out type));
            Assert.True(axis.ConnectStructVariable(type, "SIncEncoderType_Polarity", out polarity));
            // The struct variable's unique id is IncrementalEncoder1Type, an underscore and the
            // variable name.
            Assert.Equal("IncrementalEncoder1Type_SIncEncoderType_Polarity", polarity.UniqueId);
            polarity.RangeChanged += (s, e) => changes++;
            // UpdateStructRange on the parent, given the variable name, raises RangeChanged once
            // on the connected variable.
            Assert.True(type.UpdateStructRange("SIncEncoderType_Polarity"));
            Assert.Equal(1, changes);
            // Setting polarity 1 through the struct variable makes the drive read 2 for the whole
            // 0x3010/2, matching the safe-torque-off test, where writing 2 gives polarity 1.
            Assert.True(polarity.SetValue(1L));
            Assert.Equal(2, ControllerTests.Read(axis, 0x3010, 2));
        }

        [Fact]
        public void ValuesOutOfRangeOrReadOnlyAreRejected()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            ViewConnectedParameterProxy connected;
            var entry = axis.SearchParameter(0x3001, 3);
            long min = 0, max = 0, value = 0;
            var unit = "";

            // max comes from the entry's own range: max + 1 is refused, while max is stored and
            // read back unchanged.
            Assert.True(entry.GetRange(ref min, ref max));
            Assert.False(entry.SetValue(max + 1));
            Assert.True(entry.SetValue(max) && entry.GetValue(ref value, ref unit));
            Assert.Equal(max, value);
            // Set values are refused for 0x6041/0 and 0x6060/0 and for a connection to 0x6064/0,
            // and connecting 0x1234/0 fails.
            Assert.False(axis.SearchParameter(0x6041, 0).SetValue(6L));
            Assert.False(axis.SearchParameter(0x6060, 0).SetValue(2L));
            Assert.True(axis.ConnectParameter(0x6064, 0, out connected));
            Assert.False(connected.SetValue(1L));
            Assert.False(axis.ConnectParameter(0x1234, 0, out connected));
        }
    }
}
