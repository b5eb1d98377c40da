/*
 * Reads one recorded sample's value and timestamp, each through an out argument.
 */
namespace ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces
{
  public interface IDataRecorderSampleProxyCallback
  {
    bool GetValue(out double value);
    bool GetTimestamp(out double timestamp);
  }
}
