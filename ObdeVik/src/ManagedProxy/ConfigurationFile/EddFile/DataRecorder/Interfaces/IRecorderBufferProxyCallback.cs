/*
 * Callback that a recorder buffer proxy uses to reach the data behind it. It gives the sample
 * count and buffer size, and the parameter lists that make up the buffer, its configuration and
 * the preceding samples ratio. It also returns single reference entries for the sampling period,
 * the preceding samples ratio and the maximum sample count. The time getters return a value
 * together with its unit and decimal places, while SetTotalTime takes a bare double.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface IRecorderBufferProxyCallback
    {
        int GetNbOfSamples();

        uint GetBufferSize();

        /// <summary>
        /// The list is passed by ref, so the implementer may either fill the caller's list or
        /// replace it with a new one.
        /// </summary>
        bool GetBufferParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetConfigurationParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetPrecedingSamplesRatioParameters(ref List<ParameterEntryProxy> parameterEntryProxies);

        bool GetSamplingPeriodReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetPrecedingSamplesRatioReference(ref ParameterEntryProxy parameterEntryProxy);

        bool GetMaxNbOfSamplesReference(ref ParameterEntryProxy parameterEntryProxy);

        /// <summary>
        /// The sampling period comes back as a plain int with no unit, unlike the time getters
        /// below.
        /// </summary>
        int GetSamplingPeriod();

        bool GetPrecedingTime(ref double precedingTime, ref string unit, ref ulong decimalPlaces);

        bool GetTotalTime(ref double totalTime, ref string unit, ref ulong decimalPlaces);

        /// <summary>
        /// Returns the lower and upper total time as two doubles, with a single timeUnit that
        /// covers both.
        /// </summary>
        bool GetMinMaxTotalTime(ref double minTime, ref double maxTime, ref string timeUnit);

        bool SetTotalTime(double totalTime);
    }
}
