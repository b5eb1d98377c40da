/*
 * Controls a native diagnostics run: initialising, starting and stopping a test set, enabling or
 * disabling single tests, choosing a failure reaction, and fetching the system configuration, test
 * set and active failure set as proxies. Slots come from CIDiagnosticsManagerProxyCallback. When
 * Fn returns null, bool methods return false and the void ones do nothing.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DiagnosticsManager.Interfaces;

/// <summary>Callback Wrapper Class for IDiagnosticsManagerProxyCallback</summary>
internal unsafe class DiagnosticsManagerProxyCallbackWrapper : InteropCallbackWrapper, IDiagnosticsManagerProxyCallback {
  /// <summary>Constructor</summary>
  public DiagnosticsManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool InitTestSet() {
    // InitTestSet returns bool while Start and Stop return nothing, so only initialisation can
    // report failure.
    return Fn<BoolCallback>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnInitTestSet)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual void StartTestSet() {
    // A void slot gives no result, so with no delegate starting is skipped silently and callers
    // get no signal either way.
    Fn<VoidCallback>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnStartTestSet)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual void StopTestSet() {
    Fn<VoidCallback>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnStopTestSet)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool EnableTest(uint testUnit, int test) {
    // A test is addressed by a uint unit plus an int test number, both passed through unchanged.
    return Fn<BoolCallbackUIntInt>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnEnableTest)?.Invoke(Self, testUnit, test) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool DisableTest(uint testUnit, int test) {
    return Fn<BoolCallbackUIntInt>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnDisableTest)?.Invoke(Self, testUnit, test) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SelectFailureReaction(uint failureIndex) {
    // failureIndex is passed as given, with no range check here.
    return Fn<BoolCallbackUInt>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnSelectFailureReaction)?.Invoke(Self, failureIndex) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetSystemConfiguration(ref ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.DiagnosticsSystemConfigurationProxy systemConfiguration) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnGetSystemConfiguration);
    if (fn == null) { return false; }
    // The pointer starts at zero, and only a nonzero result is resolved through
    // Module1.ResolveDiagnosticsSystemConfigurationProxy. Otherwise systemConfiguration keeps the
    // caller's value.
    IntPtr p_systemConfiguration = IntPtr.Zero;
    bool result = fn(Self, ref p_systemConfiguration);
    if (p_systemConfiguration != IntPtr.Zero) { systemConfiguration = Module1.ResolveDiagnosticsSystemConfigurationProxy(null, (void*)p_systemConfiguration); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetTestSet(ref ObdeVik.ManagedProxy.DiagnosticsManager.Set.DiagnosticsSetProxy testSet) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnGetTestSet);
    if (fn == null) { return false; }
    // The same zero-checked resolve, here into a DiagnosticsSetProxy.
    IntPtr p_testSet = IntPtr.Zero;
    bool result = fn(Self, ref p_testSet);
    if (p_testSet != IntPtr.Zero) { testSet = Module1.ResolveDiagnosticsSetProxy(null, (void*)p_testSet); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetActiveFailureSet(ref ObdeVik.ManagedProxy.DiagnosticsManager.Failure.DiagnosticsFailureSetProxy failureSet) {
    BoolCallbackRefPtr fn = Fn<BoolCallbackRefPtr>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnGetActiveFailureSet);
    if (fn == null) { return false; }
    // And into a DiagnosticsFailureSetProxy for the active failures.
    IntPtr p_failureSet = IntPtr.Zero;
    bool result = fn(Self, ref p_failureSet);
    if (p_failureSet != IntPtr.Zero) { failureSet = Module1.ResolveDiagnosticsFailureSetProxy(null, (void*)p_failureSet); }
    return result;
  }
  /// <inheritdoc/>
  public virtual bool IsDiagnosticsAvailable() {
    // false covers both unavailable diagnostics and a missing delegate.
    return Fn<BoolCallback>(Table<CIDiagnosticsManagerProxyCallback>().m_pFnIsDiagnosticsAvailable)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDiagnosticsManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDiagnosticsManagerProxyCallback {
  /// <summary>
  /// Ten slots in method order; the void and bool methods share one table.
  /// </summary>
  public IntPtr m_pFnInitTestSet;
  public IntPtr m_pFnStartTestSet;
  public IntPtr m_pFnStopTestSet;
  public IntPtr m_pFnEnableTest;
  public IntPtr m_pFnDisableTest;
  public IntPtr m_pFnSelectFailureReaction;
  public IntPtr m_pFnGetSystemConfiguration;
  public IntPtr m_pFnGetTestSet;
  public IntPtr m_pFnGetActiveFailureSet;
  public IntPtr m_pFnIsDiagnosticsAvailable;
}
