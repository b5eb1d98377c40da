using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.RegulationTuningManager.Interfaces;

/// <summary>Callback Wrapper Class for IRegulationTuningManagerProxyCallback</summary>
internal class RegulationTuningManagerProxyCallbackWrapper : InteropCallbackWrapper, IRegulationTuningManagerProxyCallback {
  /// <summary>Constructor</summary>
  public RegulationTuningManagerProxyCallbackWrapper(){
  }
}
