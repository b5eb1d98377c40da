using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile
{
    /// <summary>
    /// The digital inputs and outputs of an axis, as the native core adds them, bound to a
    /// parameter dictionary through the callback.
    /// </summary>
    public class InputsOutputsProxy : IInteropCallbackInit
    {
        /// <summary>
        /// <para>Interface for communication with the CLR side.</para>
        /// <para>The IInteropCallback reference is from component CommonProxyLib!</para>
        /// </summary>
        private IInputsOutputsProxyCallback _proxyCallback;

        /// <summary>
        /// The lists are created once and never replaced.
        /// </summary>
        private readonly List<DigitalInputProxy> _digitalInputList = new List<DigitalInputProxy>();
        private readonly List<DigitalOutputProxy> _digitalOutputList = new List<DigitalOutputProxy>();

        /// <summary>
        /// Exposes the live list, not a copy.
        /// </summary>
        public IEnumerable<DigitalInputProxy> DigitalInputItems
        {
            get
            {
                return _digitalInputList;
            }
        }

        /// <summary>
        /// Exposes the live list, not a copy.
        /// </summary>
        public IEnumerable<DigitalOutputProxy> DigitalOutputItems
        {
            get
            {
                return _digitalOutputList;
            }
        }

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool ret = false;

            var newCallback = callback as IInputsOutputsProxyCallback;
            // The check is on the original reference, so a callback of the wrong type still
            // returns true and stores null.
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

        /// <summary>
        /// Entries keep their insertion order; a null input is not added.
        /// </summary>
        public bool AddDigitalInput(DigitalInputProxy digitalInput)
        {
            bool retVal = false;
            if (digitalInput != null)
            {
                _digitalInputList.Add(digitalInput);
                retVal = true;
            }
            return retVal;
        }

        public bool AddDigitalOutput(DigitalOutputProxy digitalOutput)
        {
            bool retVal = false;
            if (digitalOutput != null)
            {
                _digitalOutputList.Add(digitalOutput);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Without a registered callback the dictionary is not connected and false is returned.
        /// </summary>
        public bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.ConnectParameterDictionary(parameterDictionaryProxy);
            }
            return retVal;
        }
    }
}
