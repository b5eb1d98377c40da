/*
 * Trigger attribute in the data recorder manager. Its value and range are double only, the format
 * and decimal places come back in one call, and the channel link is an int index rather than a
 * proxy as in ITriggerAttributeProxyCallback.
 */
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces
{
    public interface IDataRecorderTriggerAttributeProxyCallback
    {
        string GetName();

        bool GetDefaultValueFormat(ref ValueFormat valueFormat, ref uint decimalPlaces);

        bool GetValue(ref double value, ref string unit);

        bool SetValue(double value);

        bool GetRange(ref double minValue, ref double maxValue);

        /// <summary>
        /// The channel index comes back through ref as a signed int, while
        /// IDataRecorderChannelProxyCallback stores channel indexes as uint.
        /// </summary>
        bool GetChannelIndex(ref int channelIndex);
    }
}
