/*
 * Asks a native object for user access levels and parameter filters. Each method takes its
 * delegate from the CIAxisUserLevelManagerProxyCallback table through Fn and reports false when Fn
 * returns null. Enum and pointer results are converted back into managed values after the call.
 */
using System;
using System.Runtime.InteropServices;
using CommonNetLib.ManagedProxy.UserLevelManager.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.UserLevelManager.Interfaces;

/// <summary>Callback Wrapper Class for IAxisUserLevelManagerProxyCallback</summary>
internal unsafe class AxisUserLevelManagerProxyCallbackWrapper : InteropCallbackWrapper, IAxisUserLevelManagerProxyCallback {
  /// <summary>Constructor</summary>
  public AxisUserLevelManagerProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetUserAccessLevel(int functionId, string functionData, ref UserAccessLevel userAccessLevel) {
    BoolCallbackIntStringRefInt fn = Fn<BoolCallbackIntStringRefInt>(Table<CIAxisUserLevelManagerProxyCallback>().m_pFnGetUserAccessLevel);
    if (fn == null) { return false; }
    // userAccessLevel crosses as an int and is cast back afterwards, so any int the native side
    // writes becomes the enum value with that number.
    int e_userAccessLevel = (int)userAccessLevel;
    bool result = fn(Self, functionId, functionData, ref e_userAccessLevel);
    userAccessLevel = (UserAccessLevel)e_userAccessLevel;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool CreateParameterFilter(int functionId, string functionData, ref ParameterFilterProxy parameterFilterProxy) {
    BoolCallbackIntStringRefPtr fn = Fn<BoolCallbackIntStringRefPtr>(Table<CIAxisUserLevelManagerProxyCallback>().m_pFnCreateParameterFilter);
    if (fn == null) { return false; }
    // The out pointer starts at zero. If it is still zero after the call, parameterFilterProxy
    // keeps the value the caller passed in, and only result reports the outcome.
    IntPtr p_parameterFilterProxy = IntPtr.Zero;
    bool result = fn(Self, functionId, functionData, ref p_parameterFilterProxy);
    if (p_parameterFilterProxy != IntPtr.Zero) { parameterFilterProxy = Module1.GetParameterFilterProxy(null, (void*)p_parameterFilterProxy); }
    return result;
  }
}

/// <summary>
/// Callback table of the native object behind IAxisUserLevelManagerProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIAxisUserLevelManagerProxyCallback {
  public IntPtr m_pFnGetUserAccessLevel;
  public IntPtr m_pFnCreateParameterFilter;
}
