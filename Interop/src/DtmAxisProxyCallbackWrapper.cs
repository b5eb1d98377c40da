/*
 * Forwards every operation on a drive axis to a native object. That covers identity queries,
 * parameter save and restore, and creation and deletion of helper objects (data recorder,
 * inputs/outputs, connectors, units). It also covers Cia402 device state and operation mode,
 * actual values, homing, position and velocity moves, and store, restore, upload and download.
 * Each method takes its delegate from CIDtmAxisProxyCallback and returns false, 0 or null when Fn
 * returns null. Create methods turn the returned pointer into a proxy through a Module1 helper,
 * and Delete methods pass a proxy back via NativeOf. Enums cross as ints.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.DtmAxis.Interfaces;

/// <summary>Callback Wrapper Class for IDtmAxisProxyCallback</summary>
internal unsafe class DtmAxisProxyCallbackWrapper : InteropCallbackWrapper, IDtmAxisProxyCallback {
  /// <summary>Constructor</summary>
  public DtmAxisProxyCallbackWrapper(){
  }
  /// <inheritdoc/>
  public virtual bool GetLabel(ref string label) {
    // label is filled by ref. With no delegate it keeps its value and false comes back.
    return Fn<BoolCallbackRefString>(Table<CIDtmAxisProxyCallback>().m_pFnGetLabel)?.Invoke(Self, ref label) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetAxisPath(ref string path) {
    // The axis path follows the same ref-string pattern as the label.
    return Fn<BoolCallbackRefString>(Table<CIDtmAxisProxyCallback>().m_pFnGetAxisPath)?.Invoke(Self, ref path) ?? false;
  }
  /// <inheritdoc/>
  public virtual ushort GetAxisId() {
    // The axis id is a ushort; 0 is also the no-delegate fallback.
    return Fn<UShortCallback>(Table<CIDtmAxisProxyCallback>().m_pFnGetAxisId)?.Invoke(Self) ?? 0;
  }
  /// <inheritdoc/>
  public virtual bool SaveAllParameters(bool showMsg, bool checkState) {
    // Both flags go to the native call unchanged, in declared order.
    return Fn<BoolCallbackBoolBool>(Table<CIDtmAxisProxyCallback>().m_pFnSaveAllParameters)?.Invoke(Self, showMsg, checkState) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool RestoreDefaultParameters(bool showMsg) {
    return Fn<BoolCallbackBool>(Table<CIDtmAxisProxyCallback>().m_pFnRestoreDefaultParameters)?.Invoke(Self, showMsg) ?? false;
  }
  /// <inheritdoc/>
  public virtual DataRecorderProxy CreateDataRecorder() {
    PtrCallback fn = Fn<PtrCallback>(Table<CIDtmAxisProxyCallback>().m_pFnCreateDataRecorder);
    if (fn == null) { return null; }
    IntPtr result = fn(Self);
    // This method returns null only when there is no delegate. Otherwise the returned pointer is
    // converted by Module1.GetDataRecorderProxy without a zero check.
    return Module1.GetDataRecorderProxy(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool DeleteDataRecorder(DataRecorderProxy dataRecorderProxy) {
    // The recorder proxy goes back to native code as the pointer NativeOf gives for it, the
    // counterpart of the conversion in CreateDataRecorder.
    return Fn<BoolCallbackPtr>(Table<CIDtmAxisProxyCallback>().m_pFnDeleteDataRecorder)?.Invoke(Self, NativeOf(dataRecorderProxy)) ?? false;
  }
  /// <inheritdoc/>
  public virtual InputsOutputsProxy CreateInputsOutputs() {
    PtrCallback fn = Fn<PtrCallback>(Table<CIDtmAxisProxyCallback>().m_pFnCreateInputsOutputs);
    if (fn == null) { return null; }
    IntPtr result = fn(Self);
    // Same create pattern, converted with Module1.GetInputsOutputsProxy.
    return Module1.GetInputsOutputsProxy(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool DeleteInputsOutputs(InputsOutputsProxy inputsOutputsProxy) {
    return Fn<BoolCallbackPtr>(Table<CIDtmAxisProxyCallback>().m_pFnDeleteInputsOutputs)?.Invoke(Self, NativeOf(inputsOutputsProxy)) ?? false;
  }
  /// <inheritdoc/>
  public virtual ConnectorsProxy CreateConnectors() {
    PtrCallback fn = Fn<PtrCallback>(Table<CIDtmAxisProxyCallback>().m_pFnCreateConnectors);
    if (fn == null) { return null; }
    IntPtr result = fn(Self);
    // Connectors use Module1.GetConnectorsProxyFromPointer; each create method has its own
    // converter.
    return Module1.GetConnectorsProxyFromPointer(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool DeleteConnectors(ConnectorsProxy connectorsProxy) {
    return Fn<BoolCallbackPtr>(Table<CIDtmAxisProxyCallback>().m_pFnDeleteConnectors)?.Invoke(Self, NativeOf(connectorsProxy)) ?? false;
  }
  /// <inheritdoc/>
  public virtual ParameterUnitsProxy CreateUnits() {
    PtrCallback fn = Fn<PtrCallback>(Table<CIDtmAxisProxyCallback>().m_pFnCreateUnits);
    if (fn == null) { return null; }
    IntPtr result = fn(Self);
    // Units become a ParameterUnitsProxy through Module1.GetUnitsProxyFrom.
    return Module1.GetUnitsProxyFrom(null, (void*)result);
  }
  /// <inheritdoc/>
  public virtual bool DeleteUnits(ParameterUnitsProxy unitsProxy) {
    return Fn<BoolCallbackPtr>(Table<CIDtmAxisProxyCallback>().m_pFnDeleteUnits)?.Invoke(Self, NativeOf(unitsProxy)) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool ClearDevice() {
    // ClearDevice and GotoSafeState take no arguments and report only the bool result.
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnClearDevice)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GotoSafeState() {
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnGotoSafeState)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetDeviceState(Cia402DeviceState eState) {
    // The enum is cast straight to int for a by-value call; nothing comes back through it, so no
    // copy-back is needed.
    return Fn<BoolCallbackInt>(Table<CIDtmAxisProxyCallback>().m_pFnSetDeviceState)?.Invoke(Self, (int)eState) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetDeviceState(ref Cia402DeviceState eState) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetDeviceState);
    if (fn == null) { return false; }
    // The getter copies the enum into an int, passes it by ref and casts it back. If native writes
    // 8, eState becomes (Cia402DeviceState)8 whether or not 8 names a member. With no delegate
    // eState keeps its value.
    int e_eState = (int)eState;
    bool result = fn(Self, ref e_eState);
    eState = (Cia402DeviceState)e_eState;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool SetOperationMode(Cia402OperationMode eOperationMode) {
    // Operation mode mirrors the device state setter: cast to int and passed by value.
    return Fn<BoolCallbackInt>(Table<CIDtmAxisProxyCallback>().m_pFnSetOperationMode)?.Invoke(Self, (int)eOperationMode) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetOperationMode(ref Cia402OperationMode eOperationMode) {
    BoolCallbackRefInt fn = Fn<BoolCallbackRefInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetOperationMode);
    if (fn == null) { return false; }
    // Same round trip for the mode getter.
    int e_eOperationMode = (int)eOperationMode;
    bool result = fn(Self, ref e_eOperationMode);
    eOperationMode = (Cia402OperationMode)e_eOperationMode;
    return result;
  }
  /// <inheritdoc/>
  public virtual bool GetMovementState(ref bool targetReached) {
    // targetReached is a bool written back by ref, separate from the method's own bool.
    return Fn<BoolCallbackRefBool>(Table<CIDtmAxisProxyCallback>().m_pFnGetMovementState)?.Invoke(Self, ref targetReached) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetCurrentIs(ref short current) {
    // Current is a short while position and velocity are ints; each getter uses a delegate type
    // matching that width.
    return Fn<BoolCallbackRefShort>(Table<CIDtmAxisProxyCallback>().m_pFnGetCurrentIs)?.Invoke(Self, ref current) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetPositionIs(ref int positon) {
    return Fn<BoolCallbackRefInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetPositionIs)?.Invoke(Self, ref positon) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetVelocityIs(ref int velocity) {
    return Fn<BoolCallbackRefInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetVelocityIs)?.Invoke(Self, ref velocity) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetHomingParameter(uint homingAcceleration, uint speedSwitch, uint speedIndex, int homeOffset, ushort currentThreshold, int homePosition) {
    // Six homing values go out in one call in the delegate's order. Several share a type, so
    // reordering the arguments here would swap values silently.
    return Fn<BoolCallbackUIntUIntUIntIntUShortInt>(Table<CIDtmAxisProxyCallback>().m_pFnSetHomingParameter)?.Invoke(Self, homingAcceleration, speedSwitch, speedIndex, homeOffset, currentThreshold, homePosition) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetHomingParameter(ref uint homingAcceleration, ref uint speedSwitch, ref uint speedIndex, ref int homeOffset, ref ushort currentThreshold, ref int homePosition) {
    // The getter returns the same six values by ref, in the same order as the setter.
    return Fn<BoolCallbackRefUIntRefUIntRefUIntRefIntRefUShortRefInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetHomingParameter)?.Invoke(Self, ref homingAcceleration, ref speedSwitch, ref speedIndex, ref homeOffset, ref currentThreshold, ref homePosition) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool FindHome(Cia402HomingMethod p_bMethod) {
    // The homing method enum is cast to int and passed by value.
    return Fn<BoolCallbackInt>(Table<CIDtmAxisProxyCallback>().m_pFnFindHome)?.Invoke(Self, (int)p_bMethod) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool StopHoming() {
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnStopHoming)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool DefinePosition(int p_lHomePosition) {
    return Fn<BoolCallbackInt>(Table<CIDtmAxisProxyCallback>().m_pFnDefinePosition)?.Invoke(Self, p_lHomePosition) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetPositionProfile(uint profileVelocity, uint profileAcceleration, uint profileDeceleration) {
    // Velocity, acceleration and deceleration are unsigned, so a negative value can't reach native
    // code through this signature.
    return Fn<BoolCallbackUIntUIntUInt>(Table<CIDtmAxisProxyCallback>().m_pFnSetPositionProfile)?.Invoke(Self, profileVelocity, profileAcceleration, profileDeceleration) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetPositionProfile(ref uint profileVelocity, ref uint profileAcceleration, ref uint profileDeceleration) {
    return Fn<BoolCallbackRefUIntRefUIntRefUInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetPositionProfile)?.Invoke(Self, ref profileVelocity, ref profileAcceleration, ref profileDeceleration) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool MoveToPosition(int targetPosition, bool absolute, bool immediately) {
    // absolute and immediately are two bools passed after the target; swapping them would compile
    // but change the move.
    return Fn<BoolCallbackIntBoolBool>(Table<CIDtmAxisProxyCallback>().m_pFnMoveToPosition)?.Invoke(Self, targetPosition, absolute, immediately) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTargetPosition(ref int targetPosition) {
    return Fn<BoolCallbackRefInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetTargetPosition)?.Invoke(Self, ref targetPosition) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool HaltPositionMovement() {
    // Halting a position move and halting a velocity move use separate slots.
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnHaltPositionMovement)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool SetVelocityProfile(uint profileAcceleration, uint profileDeceleration) {
    // The velocity profile has only acceleration and deceleration; the target velocity goes
    // through MoveWithVelocity.
    return Fn<BoolCallbackUIntUInt>(Table<CIDtmAxisProxyCallback>().m_pFnSetVelocityProfile)?.Invoke(Self, profileAcceleration, profileDeceleration) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetVelocityProfile(ref uint profileAcceleration, ref uint profileDeceleration) {
    return Fn<BoolCallbackRefUIntRefUInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetVelocityProfile)?.Invoke(Self, ref profileAcceleration, ref profileDeceleration) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool MoveWithVelocity(int targetVelocity) {
    // targetVelocity is a signed int, unlike the unsigned profile values.
    return Fn<BoolCallbackInt>(Table<CIDtmAxisProxyCallback>().m_pFnMoveWithVelocity)?.Invoke(Self, targetVelocity) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool GetTargetVelocity(ref int targetVelocity) {
    return Fn<BoolCallbackRefInt>(Table<CIDtmAxisProxyCallback>().m_pFnGetTargetVelocity)?.Invoke(Self, ref targetVelocity) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool HaltVelocityMovement() {
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnHaltVelocityMovement)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Store() {
    // Store, Restore, Upload and Download each call their own argument-less slot and return its
    // bool.
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnStore)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Restore() {
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnRestore)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Upload() {
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnUpload)?.Invoke(Self) ?? false;
  }
  /// <inheritdoc/>
  public virtual bool Download() {
    return Fn<BoolCallback>(Table<CIDtmAxisProxyCallback>().m_pFnDownload)?.Invoke(Self) ?? false;
  }
}

/// <summary>
/// Callback table of the native object behind IDtmAxisProxyCallback:
/// one function pointer per member, in interface order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CIDtmAxisProxyCallback {
  /// <summary>
  /// Forty-two slots, one per method in declaration order. Each method reads its own field, so
  /// inserting a field out of step with the native table would shift every later method onto the
  /// wrong function.
  /// </summary>
  public IntPtr m_pFnGetLabel;
  public IntPtr m_pFnGetAxisPath;
  public IntPtr m_pFnGetAxisId;
  public IntPtr m_pFnSaveAllParameters;
  public IntPtr m_pFnRestoreDefaultParameters;
  public IntPtr m_pFnCreateDataRecorder;
  public IntPtr m_pFnDeleteDataRecorder;
  public IntPtr m_pFnCreateInputsOutputs;
  public IntPtr m_pFnDeleteInputsOutputs;
  public IntPtr m_pFnCreateConnectors;
  public IntPtr m_pFnDeleteConnectors;
  public IntPtr m_pFnCreateUnits;
  public IntPtr m_pFnDeleteUnits;
  public IntPtr m_pFnClearDevice;
  public IntPtr m_pFnGotoSafeState;
  public IntPtr m_pFnSetDeviceState;
  public IntPtr m_pFnGetDeviceState;
  public IntPtr m_pFnSetOperationMode;
  public IntPtr m_pFnGetOperationMode;
  public IntPtr m_pFnGetMovementState;
  public IntPtr m_pFnGetCurrentIs;
  public IntPtr m_pFnGetPositionIs;
  public IntPtr m_pFnGetVelocityIs;
  public IntPtr m_pFnSetHomingParameter;
  public IntPtr m_pFnGetHomingParameter;
  public IntPtr m_pFnFindHome;
  public IntPtr m_pFnStopHoming;
  public IntPtr m_pFnDefinePosition;
  public IntPtr m_pFnSetPositionProfile;
  public IntPtr m_pFnGetPositionProfile;
  public IntPtr m_pFnMoveToPosition;
  public IntPtr m_pFnGetTargetPosition;
  public IntPtr m_pFnHaltPositionMovement;
  public IntPtr m_pFnSetVelocityProfile;
  public IntPtr m_pFnGetVelocityProfile;
  public IntPtr m_pFnMoveWithVelocity;
  public IntPtr m_pFnGetTargetVelocity;
  public IntPtr m_pFnHaltVelocityMovement;
  public IntPtr m_pFnStore;
  public IntPtr m_pFnRestore;
  public IntPtr m_pFnUpload;
  public IntPtr m_pFnDownload;
}
