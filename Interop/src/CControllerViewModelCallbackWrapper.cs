/*
 * Forwards IControllerViewModelCallback calls from managed view models to a native callback table.
 * Each method reads its function pointer from the CIControllerViewModelCallback table, turns it
 * into a delegate with Fn and invokes it with Self, the native object, first. When Fn yields null,
 * void methods do nothing and the bool methods return false.
 */
using System;
using System.Runtime.InteropServices;
using CommonWinNetLib.InteropFramework;
using ObdeVik.Controls.ControllerView.Interfaces;

/// <summary>Callback Wrapper Class for IControllerViewModelCallback</summary>
internal unsafe class CControllerViewModelCallbackWrapper : InteropCallbackWrapper, IControllerViewModelCallback {
  /// <summary>Constructor</summary>
  public CControllerViewModelCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual void OnLabelChanged(string label) {
    Fn<VoidCallbackString>(Table<CIControllerViewModelCallback>().m_pFnOnLabelChanged)?.Invoke(Self, label);
  }
  /// <inheritdoc/>
  public virtual void OnActiveViewChanged(int oldFunctionId, int newFunctionId) {
    Fn<VoidCallbackIntInt>(Table<CIControllerViewModelCallback>().m_pFnOnActiveViewChanged)?.Invoke(Self, oldFunctionId, newFunctionId);
  }
  /// <inheritdoc/>
  public virtual void OnToggleFullscreenMode() {
    Fn<VoidCallback>(Table<CIControllerViewModelCallback>().m_pFnOnToggleFullscreenMode)?.Invoke(Self);
  }
  /// <inheritdoc/>
  public virtual bool ValidateShowView(int functionId, bool showMsg) {
    // The ?? false makes a missing function behave like a false answer.
    return Fn<BoolCallbackIntBool>(Table<CIControllerViewModelCallback>().m_pFnValidateShowView)?.Invoke(Self, functionId, showMsg) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ShowSiblingView(int functionId) {
    return Fn<BoolCallbackInt>(Table<CIControllerViewModelCallback>().m_pFnShowSiblingView)?.Invoke(Self, functionId) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IControllerViewModelCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIControllerViewModelCallback {
  /// <summary>
  /// Field order is the table layout read by Table; moving a field makes each later method call the
  /// wrong native function.
  /// </summary>
  public IntPtr m_pFnOnLabelChanged;
  public IntPtr m_pFnOnActiveViewChanged;
  public IntPtr m_pFnOnToggleFullscreenMode;
  public IntPtr m_pFnValidateShowView;
  public IntPtr m_pFnShowSiblingView;
}
