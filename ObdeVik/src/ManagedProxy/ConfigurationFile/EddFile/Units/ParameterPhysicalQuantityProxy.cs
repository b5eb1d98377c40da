/*
 * Represents a physical quantity whose id, type and label are read through an attached callback on
 * every access. Its units are kept in a local list that AddUnit fills and RemoveAllUnits empties.
 * Without a callback, the properties return an empty string or PhysicalQuantityType.Unknown.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units
{
    public class ParameterPhysicalQuantityProxy : IInteropCallbackInit
    {
        private IParameterPhysicalQuantityProxyCallback _proxyCallback;

        private readonly List<ParameterUnitProxy> _unitList = new List<ParameterUnitProxy>();

        public string UniqueId
        {
            get
            {
                var result = "";

                if (_proxyCallback != null)
                {
                    result = _proxyCallback.GetUniqueId();
                }

                return result;
            }
        }

        public PhysicalQuantityType Type
        {
            get
            {
                var result = PhysicalQuantityType.Unknown;

                if (_proxyCallback != null)
                {
                    // This is the callback interface's own GetType, which returns
                    // PhysicalQuantityType; it is not object.GetType.
                    result = _proxyCallback.GetType();
                }

                return result;
            }
        }

        public string Label
        {
            get
            {
                var result = "";

                if (_proxyCallback != null)
                {
                    result = _proxyCallback.GetLabel();
                }

                return result;
            }
        }

        /// <summary>
        /// Hands out the live list rather than a copy, so later AddUnit or RemoveAllUnits calls
        /// show through in an enumeration the caller already holds, and changing the list while
        /// that enumeration runs throws.
        /// </summary>
        public IEnumerable<ParameterUnitProxy> UnitItems
        {
            get{return _unitList;}
        }

        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            var proxyCallback = callback as IParameterPhysicalQuantityProxyCallback;

            if (callback != null)
            {
                _proxyCallback = proxyCallback;

                result = true;
            }

            return result;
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
        /// The unit is appended as given, with no check for null or duplicates.
        /// </summary>
        public bool AddUnit(ParameterUnitProxy unit)
        {
            var result = false;

            if (_unitList != null)
            {
                _unitList.Add(unit);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Only the local list is cleared; the callback is not told.
        /// </summary>
        public bool RemoveAllUnits()
        {
            var result = false;

            if (_unitList != null)
            {
                _unitList.Clear();

                result = true;
            }

            return result;
        }
    }
}
