/*
 * Lists the operations for reading and changing data recorder trigger settings. These cover the
 * preceding time with its unit and decimal places, the preceding samples ratio, and the active
 * trigger group, trigger and trigger mode. Each of those three has a call that fills a
 * caller-supplied list with its choices, and single values come back through ref arguments.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces
{
  public interface IDataRecorderTriggerProxyCallback
  {
    bool GetPrecedingTime(ref double precedingTime, ref string unit, ref uint decimalPlaces);
    bool SetPrecedingTime(double precedingTime, string unit, uint decimalPlaces);
    bool SetPrecedingTime(double precedingTime);
    bool GetPrecedingSamplesRatio(ref double precedingSamplesRatio);
    bool SetPrecedingSamplesRatio(double precedingSamplesRatio);
    bool GetActiveTriggerGroup(ref string triggerGroup);
    bool SetActiveTriggerGroup(string triggerGroup);
    bool GetTriggerGroupSelection(List<string> triggerGroupList);
    bool GetActiveTrigger(ref string trigger);
    bool SetActiveTrigger(string trigger);
    bool GetTriggerSelection(List<string> triggerList);
    bool GetActiveTriggerMode(ref string triggerMode);
    bool SetActiveTriggerMode(string triggerMode);
    bool GetTriggerModeSelection(List<string> triggerModeList);
    bool GetAttributeList(List<DataRecorderTriggerAttributeProxy> attributeList);
    bool UpdateAttributes();
  }
}
