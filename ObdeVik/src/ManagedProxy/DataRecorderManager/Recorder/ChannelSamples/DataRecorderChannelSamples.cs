using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples
{
    /// <summary>
    /// The samples of one recorder channel copied out of a DataRecorderChannelSamplesProxy, so they
    /// stay valid after the native samples are released.
    /// </summary>
    public class DataRecorderChannelSamples
    {
        public DataRecorderChannelSamples(uint channelIndex, List<DataRecorderSample> samples)
        {
            ChannelIndex = channelIndex;
            Samples = samples;
        }

        public uint ChannelIndex { get; private set; }

        public List<DataRecorderSample> Samples { get; private set; }

        /// <summary>
        /// Reads the channel index and the samples through the proxy; the proxy releases its native
        /// samples once they are copied. A null proxy gives null.
        /// </summary>
        public static explicit operator DataRecorderChannelSamples(DataRecorderChannelSamplesProxy channelSamplesProxy)
        {
            DataRecorderChannelSamples channelSamples = null;
            if (channelSamplesProxy != null)
            {
                List<DataRecorderSample> samples;
                channelSamplesProxy.GetSamples(out samples);
                channelSamples = new DataRecorderChannelSamples(channelSamplesProxy.GetChannelIndex(), samples);
            }
            return channelSamples;
        }
    }
}
