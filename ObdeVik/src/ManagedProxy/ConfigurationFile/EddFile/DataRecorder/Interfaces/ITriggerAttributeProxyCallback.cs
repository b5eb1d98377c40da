/*
 * Callback for one trigger attribute. Its value access, value check and range each come in double,
 * long and ulong overloads, so callers choose the numeric type that fits the attribute.
 * GetReferencedChannel links the attribute to a RecorderChannelProxy.
 */
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces
{
    public interface ITriggerAttributeProxyCallback
    {
        string GetUniqueId();

        string GetName();

        /// <summary>
        /// The default ValueFormat and the decimal places are read separately here, while
        /// IDataRecorderTriggerAttributeProxyCallback returns both in one call.
        /// </summary>
        bool GetDefaultValueFormat(ref ValueFormat valueFormat);

        bool GetDecimalPlaces(ref uint decimalPlaces);

        bool GetValue(ref double value, ref string unit);

        bool GetValue(ref long value, ref string unit);

        bool GetValue(ref ulong value, ref string unit);

        bool SetValue(double value);

        bool SetValue(long value);

        bool SetValue(ulong value);

        /// <summary>
        /// CheckValue takes the same three types as SetValue and returns only a bool.
        /// </summary>
        bool CheckValue(double value);

        bool CheckValue(long value);

        bool CheckValue(ulong value);

        bool GetRange(ref double minValue, ref double maxValue);

        bool GetRange(ref long minValue, ref long maxValue);

        bool GetRange(ref ulong minValue, ref ulong maxValue);

        /// <summary>
        /// The ref parameter lets the implementer hand back the channel proxy object itself.
        /// </summary>
        bool GetReferencedChannel(ref RecorderChannelProxy channelProxy);
    }
}
