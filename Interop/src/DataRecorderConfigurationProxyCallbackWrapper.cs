/*
 * Gives managed code the identity (unique id, label), predefined flag and acquisition mode of a
 * native recorder configuration. Each method calls its delegate from
 * CIDataRecorderConfigurationProxyCallback with Self. When Fn returns null it falls back to null,
 * false or 0.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Interfaces;

/// <summary>Callback Wrapper Class for IDataRecorderConfigurationProxyCallback</summary>
internal unsafe class DataRecorderConfigurationProxyCallbackWrapper : InteropCallbackWrapper, IDataRecorderConfigurationProxyCallback {
  /// <summary>Constructor</summary>
  public DataRecorderConfigurationProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual string GetUniqueId() {
    // null comes back both when there is no delegate and when the native side itself returns no
    // string.
    return Fn<StringCallback>(Table<CIDataRecorderConfigurationProxyCallback>().m_pFnGetUniqueId)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual string GetLabel() {
    return Fn<StringCallback>(Table<CIDataRecorderConfigurationProxyCallback>().m_pFnGetLabel)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool SetUniqueId(string uniqueId) {
    // The id and label setters pass the string as given. The wrapper neither checks it nor keeps a
    // copy.
    return Fn<BoolCallbackString>(Table<CIDataRecorderConfigurationProxyCallback>().m_pFnSetUniqueId)?.Invoke(Self, uniqueId) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetLabel(string label) {
    return Fn<BoolCallbackString>(Table<CIDataRecorderConfigurationProxyCallback>().m_pFnSetLabel)?.Invoke(Self, label) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool IsPredefined() {
    // false means either "not predefined" or "no delegate"; the two can't be told apart here.
    return Fn<BoolCallback>(Table<CIDataRecorderConfigurationProxyCallback>().m_pFnIsPredefined)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual int GetAcquisitionMode() {
    // The mode crosses as a plain int. 0 doubles as the no-delegate fallback, so a real mode 0
    // looks the same.
    return Fn<IntCallback>(Table<CIDataRecorderConfigurationProxyCallback>().m_pFnGetAcquisitionMode)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool SetAcquisitionMode(int mode) {
    return Fn<BoolCallbackInt>(Table<CIDataRecorderConfigurationProxyCallback>().m_pFnSetAcquisitionMode)?.Invoke(Self, mode) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDataRecorderConfigurationProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDataRecorderConfigurationProxyCallback {
  public IntPtr m_pFnGetUniqueId;
  public IntPtr m_pFnGetLabel;
  public IntPtr m_pFnSetUniqueId;
  public IntPtr m_pFnSetLabel;
  public IntPtr m_pFnIsPredefined;
  public IntPtr m_pFnGetAcquisitionMode;
  public IntPtr m_pFnSetAcquisitionMode;
}
