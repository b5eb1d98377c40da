using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using CommonNetLib.HelpFramework.Interfaces;

/// <summary>Callback Wrapper Class for IHelpSinkProviderProxyCallback</summary>
internal unsafe class HelpSinkProviderProxyCallbackWrapper : InteropCallbackWrapper, IHelpSinkProviderProxyCallback {
  /// <summary>Constructor</summary>
  public HelpSinkProviderProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool ShowHelp(uint helpId) {
    return Fn<BoolCallbackUInt>(Table<CIHelpSinkProviderProxyCallback>().m_pFnShowHelp)?.Invoke(Self, helpId) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool RefreshDynamicHelp(uint helpId) {
    return Fn<BoolCallbackUInt>(Table<CIHelpSinkProviderProxyCallback>().m_pFnRefreshDynamicHelp)?.Invoke(Self, helpId) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IHelpSinkProviderProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIHelpSinkProviderProxyCallback {
  public IntPtr m_pFnShowHelp;
  public IntPtr m_pFnRefreshDynamicHelp;
}
