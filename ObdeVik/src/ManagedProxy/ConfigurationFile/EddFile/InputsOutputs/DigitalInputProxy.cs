/*
 * Exposes one digital input. Its unique id, id and label come from an interop callback installed
 * through InitCallbackInterface. Four settings (functionality selection, functionality state,
 * polarity and state) each come from a parameter dictionary entry bound by its own Init method.
 * Each Init method stores the entry and looks up a struct variable inside it by unique id, and the
 * matching accessor returns that variable when present and the entry otherwise. The Init calls are
 * independent of each other, and an accessor whose Init never succeeded returns null.
 * Functionality, IsFunctionalityNone and Functionalities all read through the selection pair.
 */
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs
{
    public class DigitalInputProxy : IInteropCallbackInit
    {
        /// <summary>
        /// Null before InitCallbackInterface and after ResetCallbackInterface, and the identity
        /// getters then return an empty string.
        /// </summary>
        private IDigitalInputProxyCallback _proxyCallback;
        /// <summary>
        /// Each setting keeps an entry plus an optional struct variable within it; in every
        /// accessor the variable, when non-null, wins over the entry.
        /// </summary>
        private ParameterEntryProxy _funcSelectionParameterProxy;
        private ParameterStructVariableProxy _funcSelectionStructVariableProxy;
        private ParameterEntryProxy _funcStateParameterProxy;
        private ParameterStructVariableProxy _funcStateStructVariableProxy;
        private ParameterEntryProxy _polarityParameterProxy;
        private ParameterStructVariableProxy _polarityStructVariableProxy;
        private ParameterEntryProxy _stateParameterProxy;
        private ParameterStructVariableProxy _stateStructVariableProxy;

        public string UniqueId
        {
            get
            {
                string retVal = "";
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetUniqueId();
                }
                return retVal;
            }
        }
        public string Id
        {
            get
            {
                string retVal = "";
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetId();
                }
                return retVal;
            }
        }
        public string Label
        {
            get
            {
                string retVal = "";
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetLabel();
                }
                return retVal;
            }
        }

        /// <summary>
        /// The three accessors below repeat the same fallback rule for their own pair of fields.
        /// </summary>
        public IParameterModel FunctionalitySelectionParameter
        {
            get
            {
                IParameterModel retVal;
                if (_funcSelectionStructVariableProxy != null)
                {
                    retVal = _funcSelectionStructVariableProxy;
                }
                else
                {
                    retVal = _funcSelectionParameterProxy;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Only exposed as a model: this class itself never reads or writes a value through the
        /// state, polarity or state-of-function pairs.
        /// </summary>
        public IParameterModel FunctionalityStateParameter
        {
            get
            {
                IParameterModel retVal;
                if (_funcStateStructVariableProxy != null)
                {
                    retVal = _funcStateStructVariableProxy;
                }
                else
                {
                    retVal = _funcStateParameterProxy;
                }
                return retVal;
            }
        }

        public IParameterModel PolarityParameter
        {
            get
            {
                IParameterModel retVal;
                if (_polarityStructVariableProxy != null)
                {
                    retVal = _polarityStructVariableProxy;
                }
                else
                {
                    retVal = _polarityParameterProxy;
                }
                return retVal;
            }
        }

        public IParameterModel StateParameter
        {
            get
            {
                IParameterModel retVal;
                if (_stateStructVariableProxy != null)
                {
                    retVal = _stateStructVariableProxy;
                }
                else
                {
                    retVal = _stateParameterProxy;
                }
                return retVal;
            }
        }

        public bool IsFunctionalityNone
        {
            get
            {
                // Stays false when there is no selection parameter or the read fails, so false
                // does not prove that a functionality is set.
                bool retVal = false;
                if (FunctionalitySelectionParameter != null)
                {
                    //function name is string but stored as enum value
                    long funcEnum = 0;
                    string funcUnit = "";
                    // Uses the numeric overload without ValueFormat.Enum, unlike Functionality, so
                    // the test compares the stored number and never a label.
                    if(FunctionalitySelectionParameter.GetValue(ref funcEnum, ref funcUnit))
                    {
                        // True only for a stored value of exactly 0xFF; any other number,
                        // including 0, gives false.
                        retVal = (funcEnum == 0xFF);
                    }
                }
                return retVal;
            }
        }

        public string Functionality
        {
            get
            {
                // The variable or entry is read with ValueFormat.Enum so that its label is returned instead
                // of the stored number. A missing proxy or a failed read gives an empty string.
                string retVal = "";
                string value = "";
                string unit = "";
                if (_funcSelectionStructVariableProxy != null)
                {
                    if(_funcSelectionStructVariableProxy.GetValue(ref value, ref unit, ValueFormat.Enum))
                    {
                        retVal = value;
                    }
                }
                else
                {
                    if(_funcSelectionParameterProxy != null)
                    {
                        if(_funcSelectionParameterProxy.GetValue(ref value, ref unit, ValueFormat.Enum))
                        {
                            retVal = value;
                        }
                    }
                }
                return retVal;
            }
            set
            {
                // Writes the label string to whichever model the getter reads; with neither proxy
                // set the value is discarded, and the result of SetValue is not passed back.
                string newFunction = value;
                if (_funcSelectionStructVariableProxy != null)
                {
                    _funcSelectionStructVariableProxy.SetValue(newFunction);
                }
                else
                {
                    if (_funcSelectionParameterProxy != null)
                    {
                        _funcSelectionParameterProxy.SetValue(newFunction);
                    }
                }
            }
        }

        public string IdFunctionality
        {
            get
            {
                // Separated by " - " here, so Id "DI1" and functionality "Start" give "DI1 -
                // Start"; with nothing initialized the result is " - ".
                return Id + " - " + Functionality;
            }
        }

        public List<string> Functionalities
        {
            get 
            {
                // Stays null, not empty, when there is no selection parameter or GetEnumRange
                // fails, so callers must check for null before using the list.
                List<string> retVal = null;
                if (FunctionalitySelectionParameter != null)
                {
                    List<string> stringList = new List<string>();
                    if (FunctionalitySelectionParameter.GetEnumRange(ref stringList))
                    { retVal = stringList; }
                }
                return retVal;
            }
        }
        
        //IInteropCallbackInit
        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            // A null callback returns false and leaves any previously installed callback in place.
            bool retVal = false;
            IDigitalInputProxyCallback callbackConv = callback as IDigitalInputProxyCallback;
            if (callback != null)
            {            
                _proxyCallback = callbackConv;
                retVal = true;
            }
            return retVal;
        }

        public void ResetCallbackInterface()
        {
            // Clears only the callback; all four parameter pairs stay bound.
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }
        //~IInteropCallbackInit

        public bool InitFuncSelection(ParameterEntryProxy funcSelection, string variableUniqueId)
        {
            // A null entry returns false and keeps the earlier pair; otherwise both fields are
            // replaced, and if GetStructVariable returns null for variableUniqueId, the accessors
            // fall back to the entry.
            bool retVal = false;
            if (funcSelection != null)
            {
                _funcSelectionParameterProxy = funcSelection;
                _funcSelectionStructVariableProxy = funcSelection.GetStructVariable(variableUniqueId);
                retVal = true;
            }
            return retVal;
        }

        public bool InitFuncState(ParameterEntryProxy funcState, string variableUniqueId)
        {
            // Follows the same pattern for the functionality state pair: a null entry returns
            // false and leaves the previous pair untouched.
            bool retVal = false;
            if (funcState != null)
            {
                _funcStateParameterProxy = funcState;
                _funcStateStructVariableProxy = funcState.GetStructVariable(variableUniqueId);
                retVal = true;
            }
            return retVal;
        }

        public bool InitPolarity(ParameterEntryProxy polarity, string variableUniqueId)
        {
            // Binds the polarity pair the same way; calling it again with another entry replaces
            // both fields.
            bool retVal = false;
            if (polarity != null)
            {
                _polarityParameterProxy = polarity;
                _polarityStructVariableProxy = polarity.GetStructVariable(variableUniqueId);
                retVal = true;
            }
            return retVal;
        }

        public bool InitState(ParameterEntryProxy state, string variableUniqueId)
        {
            // Binds the state pair; as with the others, a struct variable lookup that yields null
            // makes StateParameter return the entry itself.
            bool retVal = false;
            if (state != null)
            {
                _stateParameterProxy = state;
                _stateStructVariableProxy = state.GetStructVariable(variableUniqueId);
                retVal = true;
            }
            return retVal;
        }
    }
}
