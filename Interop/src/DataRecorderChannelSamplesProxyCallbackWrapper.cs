/*
 * Reads a native channel's recorded samples: its index, the sample list filled through a pinned
 * pointer, and a release call. Delegates come from the CIDataRecorderChannelSamplesProxyCallback
 * table, and each method returns false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderChannelSamplesProxyCallback</summary>
internal unsafe class DataRecorderChannelSamplesProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderChannelSamplesProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderChannelSamplesProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetChannelIndex(out uint index) {
    // An out parameter must be assigned before the early return below, so index is set to 0 first.
    // Callers then see 0 together with false when there is no delegate.
    index = default(uint);
    BoolCallbackOutUInt fn = Fn<BoolCallbackOutUInt>(Table<CIDataRecorderChannelSamplesProxyCallback>().m_pFnGetChannelIndex);
    if (fn == null) { return false; }
    bool result = fn(Self, out index);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetSamples(List<DataRecorderSampleProxy> samples) {
    BoolCallbackPtr fn = Fn<BoolCallbackPtr>(Table<CIDataRecorderChannelSamplesProxyCallback>().m_pFnGetSamples);
    if (fn == null) { return false; }
    // Unpin's return is dropped. The samples argument isn't ref, so the caller keeps its original
    // list object.
    IntPtr h_samples = Pin(samples);
    bool result = fn(Self, h_samples);
    Unpin(h_samples);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool ReleaseSamples() {
    return Fn<BoolCallback>(Table<CIDataRecorderChannelSamplesProxyCallback>().m_pFnReleaseSamples)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderChannelSamplesProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderChannelSamplesProxyCallback {
  public IntPtr m_pFnGetChannelIndex;
  public IntPtr m_pFnGetSamples;
  public IntPtr m_pFnReleaseSamples;
}
