using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.InteropFramework.Sample.Interfaces;

/// <summary>Callback Wrapper Class for ISampleElvetraCallback</summary>
public unsafe class SampleElvetraClassCallbackWrapper : InteropCallbackWrapper, ISampleElvetraCallback {
  /// <summary>Constructor</summary>
  public SampleElvetraClassCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool CallbackMethod(int value, string text, ref int returnValue, ref string returnText) {
    return Fn<BoolCallbackIntStringRefIntRefString>(Table<CISampleElvetraCallback>().m_pFnCallbackMethod)?.Invoke(Self, value, text, ref returnValue, ref returnText) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind ISampleElvetraCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CISampleElvetraCallback {
  public IntPtr m_pFnCallbackMethod;
}
