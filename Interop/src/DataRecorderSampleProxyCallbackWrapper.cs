/*
 * Reads one recorded sample's value and timestamp from a native object through the
 * CIDataRecorderSampleProxyCallback table. Both return false when Fn returns null.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;

/// <summary>Callback Wrapper Class for IDataRecorderSampleProxyCallback</summary>
internal unsafe class DataRecorderSampleProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderSampleProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderSampleProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetValue(out double value) {
    // The out value is preset to 0.0 because the early return must still assign it; the caller
    // then sees 0.0 with false.
    value = default(double);
    BoolCallbackOutDouble fn = Fn<BoolCallbackOutDouble>(Table<CIDataRecorderSampleProxyCallback>().m_pFnGetValue);
    if (fn == null) { return false; }
    bool result = fn(Self, out value);
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetTimestamp(out double timestamp) {
    // timestamp gets the same preset, so a missing delegate yields a 0.0 timestamp. Only the
    // result tells it apart from a real zero.
    timestamp = default(double);
    BoolCallbackOutDouble fn = Fn<BoolCallbackOutDouble>(Table<CIDataRecorderSampleProxyCallback>().m_pFnGetTimestamp);
    if (fn == null) { return false; }
    bool result = fn(Self, out timestamp);
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderSampleProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderSampleProxyCallback {
  public IntPtr m_pFnGetValue;
  public IntPtr m_pFnGetTimestamp;
}
