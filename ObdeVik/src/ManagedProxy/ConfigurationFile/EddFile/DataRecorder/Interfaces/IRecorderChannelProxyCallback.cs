/*
 * Callback for one recorder channel. It reads, chooses and resets the variable that the channel
 * records, and it reads or writes that channel's samples by index. It also identifies the channel
 * by unique id, channel index and name.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface IRecorderChannelProxyCallback
    {
        ParameterEntryProxy GetRecorderVariable();

        /// <summary>
        /// Fills the ref list with candidate variables for the given userLevel, which is passed as
        /// a string.
        /// </summary>
        bool GetRecorderVariableSelection(ref List<ParameterEntryProxy> parameterEntryProxies, string userLevel);

        bool SetRecorderVariable(ParameterEntryProxy parameterEntry);

        /// <summary>
        /// Overload that picks the variable by index and subIndex strings instead of by a
        /// ParameterEntryProxy.
        /// </summary>
        bool SetRecorderVariable(string index, string subIndex);

        bool ResetRecorderVariable();

        int GetNbOfSamples();

        /// <summary>
        /// Numeric read of one sample: the value and time come back as doubles, each with its own
        /// unit. The overload that follows returns the same four fields as strings.
        /// </summary>
        bool GetSampleValue(int sampleIndex, ref double value, ref string valueUnit, ref double time, ref string timeUnit);

        bool GetSampleValue(int sampleIndex, ref string value, ref string valueUnit, ref string time, ref string timeUnit);

        /// <summary>
        /// Writes a sample as text. There is no numeric overload, so any parsing is left to the
        /// implementer.
        /// </summary>
        bool SetSampleValue(int sampleIndex, string value);

        string GetUniqueId();

        int GetChannelIndex();

        string GetName();
    }
}
