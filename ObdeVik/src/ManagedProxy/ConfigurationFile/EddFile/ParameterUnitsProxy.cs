/*
 * Keeps the physical-quantity proxies of a set of parameter units in a local list and forwards
 * connecting a parameter dictionary to a callback interface stored by InitCallbackInterface. The
 * list is filled with AddPhysicalQuantity and emptied with RemoveAllPhysicalQuantities
 * independently of the callback, while ConnectParameterDictionary returns false until a callback
 * is stored.
 */
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile
{
    /// <summary>
    /// Wrapper class of <see cref="CommonNetLib.ConfigurationFile.EddFile.Units.ParameterPhysicalQuantity"/>.
    /// </summary>
    public class ParameterUnitsProxy : IInteropCallbackInit
    {
        /// <summary>
        /// <para>Interface for communication with the CLR side.</para>
        /// <para>The IInteropCallback reference is from component CommonProxyLib!</para>
        /// </summary>
        private IParameterUnitsProxyCallback _proxyCallback;

        /// <summary>
        /// Created once and readonly, so the null checks in the add and remove methods always pass
        /// and both methods always return true.
        /// </summary>
        private readonly List<ParameterPhysicalQuantityProxy> _physicalQuantityList =
            new List<ParameterPhysicalQuantityProxy>();

        /// <summary>
        /// Returns the live list itself, so later adds or a clear show up in any enumeration the
        /// caller still holds.
        /// </summary>
        public IEnumerable<ParameterPhysicalQuantityProxy> PhysicalQuantityItems
        {
            get
            {
                return _physicalQuantityList;
            }
        }

        public bool InitCallbackInterface(IInteropCallback callback)
		{
            bool ret = false;

            // The result is true whenever callback is non-null; the field then holds the as-cast
            // result, which is null if callback does not implement IParameterUnitsProxyCallback.
            var newCallback = callback as IParameterUnitsProxyCallback;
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
        /// List.Add accepts null and duplicates, so neither is filtered out here.
        /// </summary>
        public bool AddPhysicalQuantity(ParameterPhysicalQuantityProxy physicalQuantity)
        {
            bool retVal = false;
            if (_physicalQuantityList != null)
            {
                _physicalQuantityList.Add(physicalQuantity);
                retVal = true;
            }
            return retVal;
        }

        public bool RemoveAllPhysicalQuantities()
        {
            bool retVal = false;
            if (_physicalQuantityList != null)
            {
                _physicalQuantityList.Clear();
                retVal = true;
            }
            return retVal;
        }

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
