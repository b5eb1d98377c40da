/*
 * Callback for the recorder's parameter set. Alongside the sample count, parameter lists, sampling
 * period and time getters, it returns single reference entries for preceding samples, maximum
 * samples, the buffer timestamp, the recorder snapshot, the control word and the status word.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface IRecorderParametersProxyCallback
    {
        int GetNbOfSamples();

        /// <summary>
        /// The three list getters take their list by ref, so the implementer may return either a
        /// filled list or a new one.
        /// </summary>
        bool GetParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetPrecedingSamplesParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        /// <summary>
        /// Each Reference getter returns one entry through a ref ParameterEntryProxy, not a list.
        /// </summary>
        bool GetSamplingPeriodReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetPrecedingSamplesReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetMaxNbOfSamplesReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetBufferTimestampReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetRecorderSnapshotReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetControlWordReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetStatusWordReference(ref ParameterEntryProxy parameterEntryProxy);

        /// <summary>
        /// The sampling period is a bare int, while the preceding and total time getters below also
        /// return a unit and decimal places.
        /// </summary>
        int GetSamplingPeriod();

        /// <summary>
        /// Here decimalPlaces is a ulong, whereas IDataRecorderSamplingProxyCallback uses uint for
        /// the same kind of output.
        /// </summary>
        bool GetPrecedingTime(ref double precedingTime, ref string unit, ref ulong decimalPlaces);

        bool GetTotalTime(ref double totalTime, ref string unit, ref ulong decimalPlaces);

        /// <summary>
        /// Returns the lower and upper total time with one shared timeUnit, so both bounds are in
        /// the same unit.
        /// </summary>
        bool GetMinMaxTotalTime(ref double minTime, ref double maxTime, ref string timeUnit);

        bool SetTotalTime(double totalTime);
    }
}
