/*
 * Tests the data recorder of the first axis on the host that Program.Start brings up. The first
 * test sets up a single-trigger recording of the position channel, runs a move that fires the
 * trigger, and reads the samples back. It then sends those samples through a CSV export and import
 * and checks that a malformed file is rejected. The second test covers a custom configuration's
 * life: creating, comparing, changing and deleting it. The last test checks that a slider editor
 * reads a decimal model that holds no value yet.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonNetLib.Controls.Parameters;
using Host;
using ObdeVik.Controls.Classes.Models;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>The axis's data recorder through DataRecorderManagerProxy and its configuration proxies.</summary>
    public class RecorderTests
    {
        [Fact]
        public void TriggeredRecordingGivesSamplesThatAreExportedAndImported()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            var recorder = axis.DataRecorderManager;
            DataRecorderConfigurationProxy configuration = null, velocity = null;
            var newSamples = 0;
            // Counts NewSamples events; after the triggered move exactly one is expected.
            recorder.NewSamples += (s, e) => newSamples++;
            DataRecorderManagerProxy.DataRecorderManagerState state;
            List<DataRecorderChannelSamples> samples;
            DataRecorderManagerProxy.DataRecorderExportError exportError;
            DataRecorderManagerProxy.DataRecorderImportError importError;
            // A random name in the temp folder keeps runs from sharing a file.
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");

            Assert.True(recorder.GetRecorderConfiguration("Position", ref configuration));
            configuration.AcquisitionMode = DataRecorderAcquisitionMode.SingleTrigger;
            Assert.True(configuration.Sampling.SetSamplingPeriod(2.0));
            configuration.Sampling.NbOfRecordedSamples = 200;
            // With 200 samples and a 25 percent pre-trigger share, 50 samples come before the
            // trigger. So index 49 stays below the 5000 threshold and index 50 reaches it.
            configuration.Trigger.PrecedingSamplesRatio = 25;
            Assert.True(configuration.Trigger.Attributes.Single().SetValue(5000.0));
            // Saves the edited configuration before starting, in the same single-trigger mode that
            // was set on it.
            Assert.True(recorder.SaveRecorderConfiguration(configuration) && recorder.Start(DataRecorderAcquisitionMode.SingleTrigger));
            Assert.True(recorder.GetState(out state));
            Assert.Equal(DataRecorderManagerProxy.DataRecorderManagerState.Running, state);
            // The state read right after this call is expected to be Stopped. That means the
            // recording completes within the move.
            Assert.True(axis.SetDeviceState(Cia402DeviceState.Enabled) && axis.MoveToPosition(100000, true, true));
            Assert.True(recorder.GetState(out state));
            Assert.True(recorder.GetSamples(out samples));
            Assert.Equal(DataRecorderManagerProxy.DataRecorderManagerState.Stopped, state);
            Assert.Equal(1, newSamples);
            var demand = samples[0].Samples;
            Assert.Equal(200, demand.Count);
            // The first sample's timestamp is 0 to six decimal places.
            Assert.Equal(0.0, demand[0].Timestamp, 6);
            Assert.True(demand[49].Value < 5000 && demand[50].Value >= 5000);
            Assert.True(recorder.ExportRecorderDataToCsvFile(file, configuration, out exportError));
            // 201 lines means the 200 sample rows plus one more line.
            Assert.Equal(201, File.ReadAllLines(file).Length);
            Assert.True(recorder.ImportRecorderDataFromCsvFile(file, out importError));
            Assert.True(recorder.GetSamples(out samples));
            // The import replaces the samples that GetSamples returns, and their values must match
            // the recorded ones.
            Assert.Equal(demand.Select(s => s.Value), samples[0].Samples.Select(s => s.Value));
            Assert.True(recorder.GetRecorderConfiguration("Velocity", ref velocity) && recorder.SaveRecorderConfiguration(velocity));
            Assert.True(recorder.Start(DataRecorderAcquisitionMode.ForceTrigger) && recorder.GetSamples(out samples));
            Assert.Equal(0.0, samples[0].Samples.Last().Value);
            // A header and one row whose value "a" is not a number; the import must return false.
            File.WriteAllText(file, "Time [ms];x\n1;a");
            Assert.False(recorder.ImportRecorderDataFromCsvFile(file, out importError));
            File.Delete(file);
        }

        [Fact]
        public void CustomConfigurationsAreComparedChangedAndDeleted()
        {
            var recorder = Program.Start().Proxy.DtmAxes.First().DataRecorderManager;
            DataRecorderConfigurationProxy custom = null, predefined = null;
            var changed = false;
            var equal = true;

            Assert.True(recorder.CreateRecorderConfiguration("Mine", ref custom));
            // Inserts the new configuration at position 2, then saves it.
            Assert.True(recorder.InsertRecorderConfiguration(2, custom) && recorder.SaveRecorderConfiguration(custom));
            // A second configuration with an existing name is refused.
            Assert.False(recorder.CreateRecorderConfiguration("Mine", ref custom));
            Assert.True(recorder.GetRecorderConfiguration("Position", ref predefined));
            Assert.True(recorder.CompareRecorderConfigurations(custom, predefined, ref equal));
            Assert.False(equal);
            // Copying the predefined settings makes the custom configuration differ from its saved
            // state, so it reports as changed.
            custom.CopyFrom(predefined);
            Assert.True(recorder.IsRecorderConfigurationChanged("Mine", custom, ref changed));
            Assert.True(changed);
            // The predefined configuration can't be deleted; the custom one can.
            Assert.False(recorder.DeleteRecorderConfiguration(predefined));
            Assert.True(recorder.DeleteRecorderConfiguration(custom));
        }

        /// <summary>
        /// The channel settings give their gain, offset, min and max editors fresh decimal models,
        /// which the editors read before any value is set.
        /// </summary>
        [Fact]
        public void ChannelSettingEditorReadsAModelWithoutValue()
        {
            var editor = new ParameterSliderViewModel();

            // A new DecimalParameterModel has no value set, and InitModelData must still succeed
            // on it.
            Assert.True(editor.InitModel(new DecimalParameterModel()) && editor.InitModelData());
        }
    }
}
