using CommonWinNetLib.InteropFramework;
using ObdeVik.InteropFramework.Sample.Interfaces;

/// <summary>Callback Wrapper Class for ISampleElvetraCallback</summary>
public class SampleElvetraClassCallbackWrapper : InteropCallbackWrapper, ISampleElvetraCallback {
  /// <summary>Constructor</summary>
  public SampleElvetraClassCallbackWrapper(){
  }
}
