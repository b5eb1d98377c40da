/*
 * Wraps the trigger settings of a recorder configuration that a native callback keeps. The
 * settings form a chain: a trigger group, then a trigger from that group's Triggers list, then a
 * mode from TriggerModes. UpdateAttributes rebuilds the attribute list for the current choice.
 * Each read builds a fresh list or value from the callback, and each accepted write raises
 * PropertyChanged for its name. CopyFrom replays the chain from another instance and then copies
 * attribute values by name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.Interfaces;

namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers {
    /// <summary>
    /// Trigger part of a recorder configuration: the active trigger group, trigger and mode chosen
    /// from the selections the callback offers, the preceding time and the trigger attributes.
    /// Without a callback, reads give empty values and writes change nothing.
    /// </summary>
    public class DataRecorderTriggerProxy : IInteropCallbackInit, INotifyPropertyChanged {
        #region Private members

        /// <summary>
        /// Null until InitCallbackInterface and after ResetCallbackInterface; every member checks
        /// it before calling through it.
        /// </summary>
        private IDataRecorderTriggerProxyCallback _proxyCallback;

        #endregion

        #region IInteropCallbackInit

        public bool InitCallbackInterface(IInteropCallback callback) {
            bool status = false;

            var proxyCallback = callback as IDataRecorderTriggerProxyCallback;

            if (callback != null) {
                _proxyCallback = proxyCallback;
                status = true;
            }

            return status;
        }

        public void ResetCallbackInterface() {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface() {
            return _proxyCallback as IInteropCallback;
        }

        #endregion

        #region Public members

        /// <summary>
        /// The preceding time in the unit GetPrecedingTime reports; 0 when it cannot be read.
        /// </summary>
        public double PrecedingTime {
            get {
                double precedingTime = 0;
                string unit = string.Empty;
                uint decimalPlaces = 0;
                // GetPrecedingTime also reports a unit and decimal places; this property drops
                // them, so the bare number carries no unit.
                if (!GetPrecedingTime(ref precedingTime, ref unit, ref decimalPlaces)) {
                    precedingTime = 0;
                }
                return precedingTime;
            }
            set {
                // A property setter cannot return the bool, so a refused value is dropped
                // silently; call SetPrecedingTime to learn the result. PropertyChanged is raised
                // only on success.
                SetPrecedingTime(value);
            }
        }

        public bool GetPrecedingTime(ref double precedingTime, ref string unit, ref uint decimalPlaces) {
            return _proxyCallback != null && _proxyCallback.GetPrecedingTime(ref precedingTime, ref unit, ref decimalPlaces);
        }

        public bool SetPrecedingTime(double precedingTime) {
            bool status = false;
            if (_proxyCallback != null && _proxyCallback.SetPrecedingTime(precedingTime)) {
                OnPropertyChanged("PrecedingTime");
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Share of the samples recorded before the trigger, in percent; 0 when it cannot be read.
        /// </summary>
        public double PrecedingSamplesRatio {
            get {
                double ratio = 0;
                // Same reset pattern as the other getters: a failed read gives 0 even if the
                // callback had written into the ref.
                if (_proxyCallback != null && !_proxyCallback.GetPrecedingSamplesRatio(ref ratio)) {
                    ratio = 0;
                }
                return ratio;
            }
            set {
                if (_proxyCallback != null && _proxyCallback.SetPrecedingSamplesRatio(value)) {
                    OnPropertyChanged("PrecedingSamplesRatio");
                }
            }
        }

        public string ActiveTriggerGroup {
            get {
                string triggerGroup = string.Empty;
                if (_proxyCallback != null && !_proxyCallback.GetActiveTriggerGroup(ref triggerGroup)) {
                    triggerGroup = string.Empty;
                }
                return triggerGroup;
            }
            set {
                // The event names only ActiveTriggerGroup, though the triggers offered depend on
                // the group; Triggers, TriggerModes and Attributes should be read again after a
                // change.
                if (_proxyCallback != null && _proxyCallback.SetActiveTriggerGroup(value)) {
                    OnPropertyChanged("ActiveTriggerGroup");
                }
            }
        }

        public string ActiveTrigger {
            get {
                string trigger = string.Empty;
                if (_proxyCallback != null && !_proxyCallback.GetActiveTrigger(ref trigger)) {
                    trigger = string.Empty;
                }
                return trigger;
            }
            set {
                if (_proxyCallback != null && _proxyCallback.SetActiveTrigger(value)) {
                    OnPropertyChanged("ActiveTrigger");
                }
            }
        }

        public string ActiveTriggerMode {
            get {
                string triggerMode = string.Empty;
                if (_proxyCallback != null && !_proxyCallback.GetActiveTriggerMode(ref triggerMode)) {
                    triggerMode = string.Empty;
                }
                return triggerMode;
            }
            set {
                if (_proxyCallback != null && _proxyCallback.SetActiveTriggerMode(value)) {
                    OnPropertyChanged("ActiveTriggerMode");
                }
            }
        }

        /// <summary>
        /// The trigger groups to choose from; a new list on each read.
        /// </summary>
        public List<string> TriggerGroups {
            get {
                // The callback fills a list made here; edits to the returned list never reach the
                // callback.
                var triggerGroups = new List<string>();
                if (_proxyCallback != null) {
                    _proxyCallback.GetTriggerGroupSelection(triggerGroups);
                }
                return triggerGroups;
            }
        }

        /// <summary>
        /// The triggers of the active trigger group.
        /// </summary>
        public List<string> Triggers {
            get {
                var triggers = new List<string>();
                if (_proxyCallback != null) {
                    _proxyCallback.GetTriggerSelection(triggers);
                }
                return triggers;
            }
        }

        /// <summary>
        /// The modes of the active trigger.
        /// </summary>
        public List<string> TriggerModes {
            get {
                var triggerModes = new List<string>();
                if (_proxyCallback != null) {
                    _proxyCallback.GetTriggerModeSelection(triggerModes);
                }
                return triggerModes;
            }
        }

        /// <summary>
        /// The attributes of the active trigger.
        /// </summary>
        public List<DataRecorderTriggerAttributeProxy> Attributes {
            get {
                // Returns what the callback currently adds; after the trigger or mode changes,
                // call UpdateAttributes first so this list matches the choice.
                var attributes = new List<DataRecorderTriggerAttributeProxy>();
                if (_proxyCallback != null) {
                    _proxyCallback.GetAttributeList(attributes);
                }
                return attributes;
            }
        }

        /// <summary>
        /// Asks the callback to rebuild the attribute list after the trigger or mode changed.
        /// </summary>
        public bool UpdateAttributes() {
            bool status = false;
            // PropertyChanged("Attributes") tells bound views to fetch a new list; a refused
            // update raises nothing and returns false.
            if (_proxyCallback != null && _proxyCallback.UpdateAttributes()) {
                OnPropertyChanged("Attributes");
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Copies trigger group, trigger, mode, preceding samples ratio and the attribute values
        /// (matched by name). A null source changes nothing.
        /// </summary>
        public void CopyFrom(DataRecorderTriggerProxy source) {
            if (source != null) {
                // Group, trigger and mode are set in the order in which each selection is offered
                // from the one before. Each setter ignores refusal, so a value this instance does
                // not offer leaves its previous choice in place.
                ActiveTriggerGroup = source.ActiveTriggerGroup;
                ActiveTrigger = source.ActiveTrigger;
                ActiveTriggerMode = source.ActiveTriggerMode;
                // Only the ratio is copied; PrecedingTime is not set directly here.
                PrecedingSamplesRatio = source.PrecedingSamplesRatio;
                // Rebuilds this instance's attributes for the newly set trigger and mode before
                // matching. The result is ignored, so on failure the previous list is matched.
                UpdateAttributes();
                // Read once outside the loop, so the source's callback is asked for its list once
                // rather than once per attribute.
                List<DataRecorderTriggerAttributeProxy> sourceAttributes = source.Attributes;
                foreach (DataRecorderTriggerAttributeProxy attribute in Attributes) {
                    DataRecorderTriggerAttributeProxy sourceAttribute =
                        sourceAttributes.FirstOrDefault(item => item != null && attribute != null && item.Name == attribute.Name);
                    if (sourceAttribute != null) {
                        attribute.CopyFrom(sourceAttribute);
                    }
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        [global::ObdeVik.Annotations.NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
