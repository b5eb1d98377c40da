/*
 * Exposes one hardware connector by combining two sources: identity data (unique id, id, type,
 * index, label) fetched on demand through an interop callback, and a functionality selection held
 * in a parameter dictionary entry or one of its struct variables. The identity properties return
 * defaults until InitCallbackInterface installs the callback. The functionality properties do
 * nothing until InitFuncSelection binds the entry. Every functionality read and write prefers the
 * struct variable and falls back to the entry, so Functionality, FunctionalityValue,
 * FunctionalitySelectionParameter and Functionalities all address the same model.
 */
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware
{
    /// <summary>
    /// Stores no identity values of its own: each identity getter asks the callback on every call,
    /// so results follow whatever the callback reports at that moment.
    /// </summary>
    public class ConnectorProxy : IInteropCallbackInit
    {
        /// <summary>
        /// Null until InitCallbackInterface succeeds and again after ResetCallbackInterface, and
        /// each getter below then returns its default value.
        /// </summary>
        private IConnectorProxyCallback _proxyCallback;
        /// <summary>
        /// Set together by InitFuncSelection; the struct variable takes precedence whenever it is
        /// non-null, and the entry is used only as the fallback.
        /// </summary>
        private ParameterEntryProxy _funcSelectionParameterProxy;
        private ParameterStructVariableProxy _funcSelectionStructVariableProxy;

        public string UniqueId
        {
            get
            {
                // An empty string, not null, is returned when no callback is installed.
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

        public ConnectorType Type
        {
            get
            {
                // Unknown is also the result without a callback, so callers cannot tell that case
                // from a callback that reports Unknown itself.
                ConnectorType retVal = ConnectorType.Unknown;
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetType();
                }
                return retVal;
            }
        }

        public int Index
        {
            get
            {
                // 0 without a callback, which callers cannot tell apart from a callback that
                // returns 0.
                int retVal = 0;
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetIndex();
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

        public string IdLabel
        {
            get
            {
                // Built from the two getters: Id "X1" and Label "Main" give "X1 - Main", and with
                // no callback the result is " - ".
                return Id + " - " + Label;
            }
        }

        public string Functionality
        {
            // A missing proxy or a failed read gives an empty string. Both reads use
            // ValueFormat.Enum, so the label is returned instead of the stored number.
            get
            {
                string retVal = "";
                string value = "";
                string unit = "";
                if (_funcSelectionStructVariableProxy != null)
                {
                    if (_funcSelectionStructVariableProxy.GetValue(ref value, ref unit, ValueFormat.Enum))
                    {
                        retVal = value;
                    }
                }
                else
                {
                    if (_funcSelectionParameterProxy != null)
                    {
                        if (_funcSelectionParameterProxy.GetValue(ref value, ref unit, ValueFormat.Enum))
                        {
                            retVal = value;
                        }
                    }
                }
                return retVal;
            }
            set
            {
                // Writes to the same model the getter reads; with neither proxy set the value is
                // dropped, and the result of SetValue is not passed back.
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

        /// <summary>
        /// Reads the same selection as Functionality but without ValueFormat.Enum, so it gives the
        /// stored number rather than its label; a missing proxy or a failed read gives 0.
        /// </summary>
        public long FunctionalityValue
        {
            get
            {
                long retVal = 0;
                long value = 0;
                string unit = "";
                if (_funcSelectionStructVariableProxy != null)
                {
                    if (_funcSelectionStructVariableProxy.GetValue(ref value, ref unit))
                    {
                        retVal = value;
                    }
                }
                else
                {
                    if (_funcSelectionParameterProxy != null)
                    {
                        if (_funcSelectionParameterProxy.GetValue(ref value, ref unit))
                        {
                            retVal = value;
                        }
                    }
                }
                return retVal;
            }
            set
            {
                // The number is written as given; nothing here checks it against the enum range.
                long newValue = value;
                if (_funcSelectionStructVariableProxy != null)
                {
                    _funcSelectionStructVariableProxy.SetValue(newValue);
                }
                else
                {
                    if (_funcSelectionParameterProxy != null)
                    {
                        _funcSelectionParameterProxy.SetValue(newValue);
                    }
                }
            }
        }

        public string IdFunctionality
        {
            get
            {
                // Joined with a single space, so Id "X1" and functionality "Output" give "X1
                // Output"; an empty functionality leaves a trailing space.
                return Id + " " + Functionality;
            }
        }

        public List<string> Functionalities
        {
            get 
            {
                // Stays null, not empty, when there is no selection parameter or GetEnumRange
                // fails, so callers must check for null before iterating.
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

        public IParameterModel FunctionalitySelectionParameter
        {
            get
            {
                // Null only while InitFuncSelection has not succeeded; otherwise it is the struct
                // variable if one was found, else the entry.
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

        //IInteropCallbackInit
        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            // A null callback returns false and leaves any previously installed callback in place.
            bool retVal = false;
            IConnectorProxyCallback callbackConv = callback as IConnectorProxyCallback;
            if (callback != null)
            {
                _proxyCallback = callbackConv;
                retVal = true;
            }
            return retVal;
        }

        public void ResetCallbackInterface()
        {
            // Clears only the callback; the functionality proxies stay bound.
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
            // replaced, and if GetStructVariable returns null for variableUniqueId, every accessor
            // falls back to the entry itself.
            bool retVal = false;
            if (funcSelection != null)
            {
                _funcSelectionParameterProxy = funcSelection;
                _funcSelectionStructVariableProxy = funcSelection.GetStructVariable(variableUniqueId);
                retVal = true;
            }
            return retVal;
        }
    }
}
