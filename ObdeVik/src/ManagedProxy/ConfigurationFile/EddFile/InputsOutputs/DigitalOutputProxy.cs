/*
 * Describes one digital output: its identity texts come from a callback interface, while its four
 * settings (function selection, function state, polarity and state) are parameters handed in
 * through the Init methods. Each Init method stores a parameter entry together with the struct
 * variable that entry yields for a given unique id, and the matching public property returns the
 * struct variable when there is one and the whole entry otherwise. Functionality,
 * IsFunctionalityNone and Functionalities all read through the function-selection pair, so they
 * give empty, false or null results until InitFuncSelection has been called with a non-null entry.
 */
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs
{
    /// <summary>
    /// Wrapper class of <see cref="CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel"/>.
    /// </summary>
    public class DigitalOutputProxy : IInteropCallbackInit
    {
        /// <summary>
        /// Interface for communication with the CLR side.
        /// The IInteropCallback reference is from component CommonProxyLib!
        /// </summary>
        private IDigitalOutputProxyCallback _proxyCallback;

        /// <summary>
        /// Each setting keeps two references: the entry passed to its Init method and the struct
        /// variable looked up in that entry. The struct variable, when not null, takes precedence
        /// in every getter and in the Functionality setter.
        /// </summary>
        private ParameterEntryProxy _funcSelectionParameterProxy;
        private ParameterStructVariableProxy _funcSelectionStructVariableProxy;
        private ParameterEntryProxy _funcStateParameterProxy;
        private ParameterStructVariableProxy _funcStateStructVariableProxy;
        private ParameterEntryProxy _polarityParameterProxy;
        private ParameterStructVariableProxy _polarityStructVariableProxy;
        private ParameterEntryProxy _stateParameterProxy;
        private ParameterStructVariableProxy _stateStructVariableProxy;


        /// <summary>
        /// UniqueId from corresponding class <see cref="DigitalOutputList"/>.
        /// </summary>
        public string UniqueId
        {
            get
            {
                // Empty string, not null, when no callback is set; Id and Label below follow the
                // same rule.
                string uniqueId = "";
                if (_proxyCallback != null)
                {
                    uniqueId = _proxyCallback.GetUniqueId();
                }
                return uniqueId;
            }
        }

        /// <summary>
        /// Id from corresponding class <see cref="DigitalOutputList"/>.
        /// </summary>
        public string Id
        {
            get
            {
                string id = "";
                if (_proxyCallback != null)
                {
                    id = _proxyCallback.GetId();
                }
                return id;
            }
        }

        /// <summary>
        /// Label from corresponding class <see cref="DigitalOutputList"/>.
        /// </summary>
        public string Label
        {
            get
            {
                string label = "";
                if (_proxyCallback != null)
                {
                    label = _proxyCallback.GetLabel();
                }
                return label;
            }
        }

        /// <summary>
        /// Parameter from corresponding class <see cref="ParameterStructVariable"/>.
        /// </summary>
        public IParameterModel FunctionalitySelectionParameter
        {
            get
            {
                // The struct variable is chosen first; when its lookup gave null the entry itself
                // is returned, and before InitFuncSelection both fields are null, so the result is
                // null.
                IParameterModel ret;
                if (_funcSelectionStructVariableProxy != null)
                {
                    ret = _funcSelectionStructVariableProxy;
                }
                else
                {
                    ret = _funcSelectionParameterProxy;
                }
                return ret;
            }
        }

        /// <summary>
        /// Parameter from corresponding class <see cref="ParameterStructVariable"/>.
        /// </summary>
        public IParameterModel FunctionalityStateParameter
        {
            get
            {
                // Same precedence as FunctionalitySelectionParameter, for the pair set by
                // InitFuncState.
                IParameterModel ret;
                if (_funcStateStructVariableProxy != null)
                {
                    ret = _funcStateStructVariableProxy;
                }
                else
                {
                    ret = _funcStateParameterProxy;
                }
                return ret;
            }
        }

        /// <summary>
        /// Parameter from corresponding class <see cref="ParameterStructVariable"/>.
        /// </summary>
        public IParameterModel PolarityParameter
        {
            get
            {
                // Same precedence as FunctionalitySelectionParameter, for the pair set by
                // InitPolarity.
                IParameterModel ret;
                if (_polarityStructVariableProxy != null)
                {
                    ret = _polarityStructVariableProxy;
                }
                else
                {
                    ret = _polarityParameterProxy;
                }
                return ret;
            }
        }

        /// <summary>
        /// Parameter from corresponding class <see cref="ParameterStructVariable"/>.
        /// </summary>
        public IParameterModel StateParameter
        {
            get
            {
                // Same precedence as FunctionalitySelectionParameter, for the pair set by
                // InitState.
                IParameterModel ret;
                if (_stateStructVariableProxy != null)
                {
                    ret = _stateStructVariableProxy;
                }
                else
                {
                    ret = _stateParameterProxy;
                }
                return ret;
            }
        }



        public bool IsFunctionalityNone
        {
            get
            {
                // True only when the selection parameter exists, reads successfully as a long and
                // that value equals 0xFF; a missing parameter or a failed read gives false.
                bool isNoneFunc = false;
                if (FunctionalitySelectionParameter != null)
                {
                    long value = 0;
                    string unit = "";
                    if (FunctionalitySelectionParameter.GetValue<long>(ref value, ref unit))
                    {
                        isNoneFunc = value == 0xFF;
                    }
                }
                return isNoneFunc;
            }
        }

        /// <summary>
        /// Gets or sets Functionality.
        /// </summary>
        public string Functionality
        {
            get
            {
                // Starts empty, so the result stays "" when neither source is initialised or the
                // chosen source's read reports false; the struct variable is tried before the
                // entry, as in FunctionalitySelectionParameter.
                string functionality = "";
                string stringVal = "";
                string unit = "";

                // Both sources are read with ValueFormat.Enum, so the label is returned.
                if (_funcSelectionStructVariableProxy != null)
                {
                    if (_funcSelectionStructVariableProxy.GetValue(ref stringVal, ref unit, ValueFormat.Enum))
                    {
                        functionality = stringVal;
                    }
                }
                else if (_funcSelectionParameterProxy != null)
                {
                    if (_funcSelectionParameterProxy.GetValue(ref stringVal, ref unit, ValueFormat.Enum))
                    {
                        functionality = stringVal;
                    }
                }

                return functionality;
            }

            set
            {
                // The string goes to the struct variable if present, else to the entry; with
                // neither set the assignment does nothing, and the SetValue result is not checked,
                // so a rejected value goes unnoticed here.
                string functionality = value;
                if (_funcSelectionStructVariableProxy != null)
                {
                    _funcSelectionStructVariableProxy.SetValue(functionality);
                }
                else if (_funcSelectionParameterProxy != null)
                {
                    _funcSelectionParameterProxy.SetValue(functionality);
                }
            }
        }
        /// <summary>
        /// Gets IdFunctionality.
        /// </summary>
        public string IdFunctionality
        {
            get
            {
                // The separator is always added, e.g. Id "DO3" with no selection parameter set
                // gives "DO3 - ".
                return Id + " - " + Functionality;
            }
        }

        public List<string> Functionalities
        {
            get
            {
                // Returns null, not an empty list, when there is no selection parameter or its
                // enum range cannot be read, so callers need a null check before iterating.
                List<string> funcList = null;
                if (FunctionalitySelectionParameter != null)
                {
                    List<string> funcListLocal = new List<string>();
                    if (FunctionalitySelectionParameter.GetEnumRange(ref funcListLocal))
                    {
                        funcList = funcListLocal;
                    }
                }
                return funcList;
            }
        }

        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            bool ret = false;

            // The result is true whenever callback is non-null; if it does not implement
            // IDigitalOutputProxyCallback the field becomes null and UniqueId, Id and Label return
            // empty strings.
            IDigitalOutputProxyCallback newCallback = callback as IDigitalOutputProxyCallback;
            if (callback != null)
            {
                _proxyCallback = newCallback;
                ret = true;
            }

            return ret;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        public bool InitFuncSelection(ParameterEntryProxy funcSelection, string variableUniqueId)
        {
            // A null entry leaves both fields of the pair unchanged and returns false; otherwise
            // both are overwritten, so a second call replaces the earlier pair, and if the
            // struct-variable lookup returns null the getters fall back to the entry.
            bool ret = false;
            if (funcSelection != null)
            {
                _funcSelectionParameterProxy = funcSelection;
                _funcSelectionStructVariableProxy = funcSelection.GetStructVariable(variableUniqueId);
                ret = true;
            }

            return ret;
        }

        public bool InitFuncState(ParameterEntryProxy funcState, string variableUniqueId)
        {
            // Same contract as InitFuncSelection, for the function-state pair.
            bool ret = false;
            if (funcState != null)
            {
                _funcStateParameterProxy = funcState;
                _funcStateStructVariableProxy = funcState.GetStructVariable(variableUniqueId);
                ret = true;
            }

            return ret;
        }
           
        public bool InitPolarity(ParameterEntryProxy polarity, string variableUniqueId)
        {
            // Same contract as InitFuncSelection, for the polarity pair.
            bool ret = false;
            if (polarity != null)
            {
                _polarityParameterProxy = polarity;
                _polarityStructVariableProxy = polarity.GetStructVariable(variableUniqueId);
                ret = true;
            }

            return ret;
        }

        public bool InitState(ParameterEntryProxy state, string variableUniqueId)
        {
            // Same contract as InitFuncSelection, for the state pair.
            bool ret = false;
            if (state != null)
            {
                _stateParameterProxy = state;
                _stateStructVariableProxy = state.GetStructVariable(variableUniqueId);
                ret = true;
            }

            return ret;
        }
 
    }
}
