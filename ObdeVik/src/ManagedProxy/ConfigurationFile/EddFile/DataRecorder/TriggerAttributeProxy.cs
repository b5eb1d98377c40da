using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder
{
    /// <summary>
    /// Wraps one data recorder trigger attribute; each member returns a default or false when no
    /// callback is bound or the callback reports failure.
    /// </summary>
    public class TriggerAttributeProxy : IInteropCallbackInit
    {
        private ITriggerAttributeProxyCallback _proxyCallback = null;

        /// <summary>
        /// Returns the referenced channel.
        /// </summary>
        public RecorderChannelProxy Channel
        {
            get
            {
                RecorderChannelProxy retVal = null;
                if (_proxyCallback != null)
                {
                    RecorderChannelProxy temp = null;
                    // The result is only taken over when the callback returns true; otherwise the
                    // getter yields null.
                    if (_proxyCallback.GetReferencedChannel(ref temp))
                    {
                        retVal = temp;
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Returns the default value format.
        /// </summary>
        public ValueFormat DefaultValueFormat
        {
            get
            {
                ValueFormat retVal = default(ValueFormat);
                if (_proxyCallback != null)
                {
                    ValueFormat temp = default(ValueFormat);
                    // On callback failure the default ValueFormat is returned, which cannot be
                    // told apart from a real default-valued result.
                    if (_proxyCallback.GetDefaultValueFormat(ref temp))
                    {
                        retVal = temp;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Returns the decimal places. 
        /// Number of decimal places used to display decimal data. This value has no effect on the data resolution. 
        /// The data resolution is equal to the resolution of the currently selected unit. 
        /// </summary>
        public uint DecimalPlaces
        {
            get
            {
                uint retVal = 0;
                if (_proxyCallback != null)
                {
                    uint temp = 0;
                    if (_proxyCallback.GetDecimalPlaces(ref temp))
                    {
                        retVal = temp;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Get the parameter Id in parameter dictionary
        /// </summary>
        public string GetUniqueId()
        {
            string retVal = string.Empty;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.GetUniqueId();
            }

            return retVal;
        }

        /// <summary>
        /// Returns the name of this trigger attribute.
        /// </summary>
        public string GetName()
        {
            var retVal = string.Empty;
            if(_proxyCallback != null)
            {
                retVal = _proxyCallback.GetName();
            }
            return retVal;
        }

        /// <summary>
        /// Returns the value of the trigger data.
        /// </summary>
        /// <typeparam name="T">The type is BasicDataType.</typeparam>
        /// <param name="value">A reference to return the value.</param>
        /// <param name="unit">A reference to the units of the value.</param>
        public bool GetValue<T>(ref T value, ref string unit)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                // Only double, long and ulong are routed to the callback; for any other T nothing
                // is called, value is left as passed in and false is returned.
                if (typeof (T) == typeof (double))
                {
                    double valueTmp = 0.0;
                    // unit is passed straight through, so the callback may write it even when it
                    // then returns false.
                    if (_proxyCallback.GetValue(ref valueTmp, ref unit))
                    {
                        // Boxing to object and back is needed because C# will not convert a double
                        // to an open T directly; typeof(T) has already been checked to be double.
                        value = (T) (object) valueTmp;
                        retVal = true;
                    }
                }
                else if (typeof (T) == typeof (long))
                {
                    long valueTmp = 0;
                    if (_proxyCallback.GetValue(ref valueTmp, ref unit))
                    {
                        value = (T) (object) valueTmp;
                        retVal = true;
                    }
                }
                else if (typeof (T) == typeof (ulong))
                {
                    ulong valueTmp = 0;
                    if (_proxyCallback.GetValue(ref valueTmp, ref unit))
                    {
                        value = (T) (object) valueTmp;
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Sets the value of the trigger data
        /// </summary>
        /// <typeparam name="T">Input type is BasicDataType.</typeparam>
        public bool SetValue<T>(T value)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                if (typeof (T) == typeof (double))
                {
                    // The unboxing cast succeeds only because T was checked to be exactly double;
                    // a boxed value of another numeric type could not be unboxed this way.
                    double valueTmp = (double) ((object) value);
                    if (_proxyCallback.SetValue(valueTmp))
                    {
                        retVal = true;
                    }
                }
                else if (typeof (T) == typeof (long))
                {
                    long valueTmp = (long) ((object) value);
                    if (_proxyCallback.SetValue(valueTmp))
                    {
                        retVal = true;
                    }
                }
                else if (typeof (T) == typeof (ulong))
                {
                    // Passing ulong as its own type keeps the full unsigned range instead of
                    // converting it through long, which would change values above long.MaxValue.
                    ulong valueTmp = (ulong) ((object) value);
                    if (_proxyCallback.SetValue(valueTmp))
                    {
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checks whether the value is within boundaries.
        /// </summary>
        /// <typeparam name="T">Input type is BasicDataType.</typeparam>
        public bool CheckValue<T>(T value)
        {
            // For types other than double, long and ulong no check is made and false is returned,
            // the same result as an out-of-range value.
            bool retVal = false;
            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double valueTmp = (double)((object)value);
                    if(_proxyCallback.CheckValue(valueTmp))
                    {
                        retVal = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long valueTmp = (long)((object)value);
                    if (_proxyCallback.CheckValue(valueTmp))
                    {
                        retVal = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong valueTmp = (ulong)((object)value);
                    if (_proxyCallback.CheckValue(valueTmp))
                    {
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the minimum and maximum value of this trigger attribute.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                if (typeof(T) == typeof(double))
                {
                    double minValueTmp = 0.0;
                    double maxValueTmp = 0.0;
                    // minValue and maxValue are written only when the callback succeeds; on
                    // failure or an unsupported T, both keep the caller's values.
                    if (_proxyCallback.GetRange(ref minValueTmp, ref maxValueTmp))
                    {
                        minValue = (T)(object)minValueTmp;
                        maxValue = (T)(object)maxValueTmp;
                        
                        retVal = true;
                    }
                }
                else if (typeof(T) == typeof(long))
                {
                    long minValueTmp = 0;
                    long maxValueTmp = 0;
                    if (_proxyCallback.GetRange(ref minValueTmp, ref maxValueTmp))
                    {
                        minValue = (T)(object)minValueTmp;
                        maxValue = (T)(object)maxValueTmp;
                        retVal = true;
                    }
                }
                else if (typeof(T) == typeof(ulong))
                {
                    ulong minValueTmp = 0;
                    ulong maxValueTmp = 0;
                    if (_proxyCallback.GetRange(ref minValueTmp, ref maxValueTmp))
                    {
                        minValue = (T)(object)minValueTmp;
                        maxValue = (T)(object)maxValueTmp;
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        #region IInteropCallbackInit implementation
        /// <summary>
        /// Initialize the proxy callback interface including conversion
        /// from IInteropCallback to ITriggerAttributeProxyCallback
        /// </summary>
        /// <param name="callback">IInteropCallback interface to use as proxy callback</param>
        /// <returns>True if supplied interface type was correct IInteropCallback</returns>
        public virtual bool InitCallbackInterface(IInteropCallback callback)
        {
            bool retVal = false;
            // An incompatible callback type returns false and keeps any previously bound callback.
            ITriggerAttributeProxyCallback temp = callback as ITriggerAttributeProxyCallback;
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
    }
}
