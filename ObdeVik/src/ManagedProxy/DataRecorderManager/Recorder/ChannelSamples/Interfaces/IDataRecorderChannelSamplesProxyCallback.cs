/*
 * Reads one recorder channel's index, fills its samples into a caller-supplied list and releases
 * them.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces
{
  public interface IDataRecorderChannelSamplesProxyCallback
  {
    bool GetChannelIndex(out uint index);
    bool GetSamples(List<DataRecorderSampleProxy> samples);
    bool ReleaseSamples();
  }
}
