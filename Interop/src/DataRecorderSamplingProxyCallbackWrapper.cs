/*
 * Reads and sets a native recorder's sampling settings: the sampling period, the maximum and
 * recorded sample counts, the total time, and the allowed range for each. Getters pass their
 * outputs by ref straight into the delegate and setters pass values through. Every method returns
 * false when Fn returns null for its slot in CIDataRecorderSamplingProxyCallback, leaving ref
 * outputs as the caller passed them.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderSamplingProxyCallback</summary>
internal unsafe class DataRecorderSamplingProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderSamplingProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderSamplingProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetSamplingPeriod(ref double samplingPeriod, ref string unit, ref uint decimalPlaces) {
    // Period, unit text and decimal places come back together in one call. With no delegate all
    // three keep their incoming values.
    return Fn<BoolCallbackRefDoubleRefStringRefUInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetSamplingPeriod)?.Invoke(Self, ref samplingPeriod, ref unit, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetSamplingPeriodRange(ref double minSamplingPeriod, ref double maxSamplingPeriod) {
    // The lower and upper bounds come back through separate ref doubles; this wrapper doesn't
    // compare them.
    return Fn<BoolCallbackRefDoubleRefDouble>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetSamplingPeriodRange)?.Invoke(Self, ref minSamplingPeriod, ref maxSamplingPeriod) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetSamplingPeriod(double samplingPeriod, string unit, uint decimalPlaces) {
    // This three-argument overload uses the m_pFnSetSamplingPeriod slot; the value-only overload
    // below uses m_pFnSetSamplingPeriod2.
    return Fn<BoolCallbackDoubleStringUInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnSetSamplingPeriod)?.Invoke(Self, samplingPeriod, unit, decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetSamplingPeriod(double samplingPeriod) {
    // The value-only overload is kept apart from the three-argument one by its own slot.
    return Fn<BoolCallbackDouble>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnSetSamplingPeriod2)?.Invoke(Self, samplingPeriod) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetMaxNbOfSamples(ref int maxNbOfSamples) {
    return Fn<BoolCallbackRefInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetMaxNbOfSamples)?.Invoke(Self, ref maxNbOfSamples) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetMaxNbOfSamplesRange(ref int minMaxNbOfSamples, ref int maxMaxNbOfSamples) {
    // The min and max of the maximum sample count come back as two ref ints, unchecked against
    // each other here.
    return Fn<BoolCallbackRefIntRefInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetMaxNbOfSamplesRange)?.Invoke(Self, ref minMaxNbOfSamples, ref maxMaxNbOfSamples) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetMaxNbOfSamples(int maxNbOfSamples) {
    // maxNbOfSamples is passed as given, with no range check here; GetMaxNbOfSamplesRange reports
    // the bounds.
    return Fn<BoolCallbackInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnSetMaxNbOfSamples)?.Invoke(Self, maxNbOfSamples) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetNbOfRecordedSamples(ref int nbOfSamples) {
    // The recorded-sample count uses its own get, range and set slots, parallel to the maximum
    // count.
    return Fn<BoolCallbackRefInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetNbOfRecordedSamples)?.Invoke(Self, ref nbOfSamples) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetNbOfRecordedSamplesRange(ref int minNbOfSamples, ref int maxNbOfSamples) {
    return Fn<BoolCallbackRefIntRefInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetNbOfRecordedSamplesRange)?.Invoke(Self, ref minNbOfSamples, ref maxNbOfSamples) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetNbOfRecordedSamples(int nbOfSamples) {
    return Fn<BoolCallbackInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnSetNbOfRecordedSamples)?.Invoke(Self, nbOfSamples) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTotalTime(ref double totalTime, ref string unit, ref uint decimalPlaces) {
    // Total time uses the same three-output shape as the sampling period getter.
    return Fn<BoolCallbackRefDoubleRefStringRefUInt>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetTotalTime)?.Invoke(Self, ref totalTime, ref unit, ref decimalPlaces) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTotalTimeRange(ref double minTotalTime, ref double maxTotalTime) {
    return Fn<BoolCallbackRefDoubleRefDouble>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnGetTotalTimeRange)?.Invoke(Self, ref minTotalTime, ref maxTotalTime) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetTotalTime(double totalTime) {
    // Total time is set by value only; unlike the sampling period, there is no overload with unit
    // and decimal places.
    return Fn<BoolCallbackDouble>(Table<CIDataRecorderSamplingProxyCallback>().m_pFnSetTotalTime)?.Invoke(Self, totalTime) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderSamplingProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderSamplingProxyCallback {
  /// <summary>
  /// The two SetSamplingPeriod overloads take adjacent slots, the unsuffixed one for the
  /// three-argument form. Swapping the fields would route each overload to the other's native
  /// function.
  /// </summary>
  public IntPtr m_pFnGetSamplingPeriod;
  public IntPtr m_pFnGetSamplingPeriodRange;
  public IntPtr m_pFnSetSamplingPeriod;
  public IntPtr m_pFnSetSamplingPeriod2;
  public IntPtr m_pFnGetMaxNbOfSamples;
  public IntPtr m_pFnGetMaxNbOfSamplesRange;
  public IntPtr m_pFnSetMaxNbOfSamples;
  public IntPtr m_pFnGetNbOfRecordedSamples;
  public IntPtr m_pFnGetNbOfRecordedSamplesRange;
  public IntPtr m_pFnSetNbOfRecordedSamples;
  public IntPtr m_pFnGetTotalTime;
  public IntPtr m_pFnGetTotalTimeRange;
  public IntPtr m_pFnSetTotalTime;
}
