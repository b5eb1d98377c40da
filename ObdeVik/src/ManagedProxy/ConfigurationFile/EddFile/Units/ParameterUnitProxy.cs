using System;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units
{
    /// <summary>
    /// Cpp/Cli proxy class for UnitsDictionaryEntry in EDD v5 Elvetra config file
    /// </summary>
    public class ParameterUnitProxy : IInteropCallbackInit
    {
        /// <summary>
        /// Null until InitCallbackInterface succeeds and again after ResetCallbackInterface; every
        /// getter then falls back to a neutral default instead of throwing.
        /// </summary>
        private IParameterUnitProxyCallback _proxyCallback;

        /// <summary>
        /// Gets the Id of this parameter unit in the unit dictionary
        /// </summary>
        public string UniqueId
        {
            get
            {
                var retVal = "";
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetUniqueId();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the label of this parameter unit
        /// </summary>
        public string Label
        {
            get
            {
                var retVal = "";
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetLabel();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the multiplier of this parameter unit
        /// </summary>
        public double Multiplier
        {
            get
            {
                // Defaults to 1 so an unbound unit scales values unchanged rather than zeroing
                // them.
                double retVal = 1;
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetMultiplier();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the offset of this parameter unit
        /// </summary>
        public double Offset
        {
            get
            {
                // Defaults to 0, matching the identity multiplier of 1, so an unbound unit applies
                // no conversion.
                double retVal = 0;
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetOffset();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the number of decimal places for display of this parameter unit
        /// </summary>
        public uint DecimalPlaces
        {
            get
            {
                uint retVal = 0;
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.GetDecimalPlaces();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the combined multiplier and label of this parameter unit
        /// </summary>
        public string ResolutionLabel
        {
            get
            {
                string retVal = "";
                // Builds the format at runtime from DecimalPlaces, e.g. 2 places gives "{0:F2}
                // {1}", so multiplier 0.001 with label "mm" renders as "0.00 mm".
                string format = "{0:F" + DecimalPlaces + "} {1}";
                // Reads through the public properties, so an unbound proxy still formats, giving
                // "1 " from multiplier 1, zero places and an empty label.
                retVal = String.Format(format, Multiplier, Label);
                return retVal;
            }
        }

        /// <summary>
        /// Gets flag indicating if this parameter is supported by drive
        /// </summary>
        public bool IsSupported
        {
            get
            {
                bool retVal = false;
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.IsSupported();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets flag indicating if this parameter is configured in the drive
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                bool retVal = false;
                if (_proxyCallback != null)
                {
                    retVal = _proxyCallback.IsConfigured();
                }
                return retVal;
            }
        }

        #region IInteropCallbackInit implementation
        /// <summary>
        /// Initialize the proxy callback interface including conversion
        /// from IInteropCallback to IParameterUnitProxyCallback
        /// </summary>
        /// <param name="callback">IInteropCallback interface to use as proxy callback</param>
        /// <returns>True if supplied interface type was correct IInteropCallback</returns>
        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            var retVal = false;
            // A callback of any other interface type is rejected and leaves the current callback
            // untouched, so a failed call never clears an existing binding.
            var temp = callback as IParameterUnitProxyCallback;
            if (temp != null)
            {
                _proxyCallback = temp;
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Reset the previously set proxy callback interface.
        /// This implementation only resets derived callback interface.
        /// </summary>
        public void ResetCallbackInterface()
        {
            // Afterwards all getters return their defaults and ActivateConfiguration returns
            // false.
            _proxyCallback = null;
        }

        /// <summary>
        /// Get the current proxy callback interface.
        /// This implementation returns derived interface.
        /// </summary>
        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }
        #endregion
        
        /// <summary>
        /// Activate this parameter unit configuration in drive
        /// </summary>
        /// <returns>True if resolution configuration was successfully activated in drive.</returns>
        public bool ActivateConfiguration()
        {
            var retVal = false;
            if (_proxyCallback != null)
            {
                // Returns false without calling anything when no callback is bound, so false can
                // mean either unbound or rejected by the drive.
                retVal = _proxyCallback.ActivateConfiguration();
            }
            return retVal;
        }
    }
}
