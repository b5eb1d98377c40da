namespace ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples
{
    /// <summary>
    /// One recorded sample copied out of a DataRecorderSampleProxy, so it stays valid after the
    /// native samples are released.
    /// </summary>
    public class DataRecorderSample
    {
        public DataRecorderSample(double timestamp, double value)
        {
            Timestamp = timestamp;
            Value = value;
        }

        public double Timestamp { get; private set; }

        public double Value { get; private set; }

        /// <summary>
        /// Reads value and timestamp through the proxy; a null proxy gives null.
        /// </summary>
        public static explicit operator DataRecorderSample(DataRecorderSampleProxy sampleProxy)
        {
            DataRecorderSample sample = null;
            if (sampleProxy != null)
            {
                sample = new DataRecorderSample(sampleProxy.GetTimestamp(), sampleProxy.GetValue());
            }
            return sample;
        }
    }
}
