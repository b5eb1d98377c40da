/*
 * Holds one numeric parameter value and an optional min/max range in boxed fields, switching
 * between double and long storage as setters are called, and answers most of the parameter
 * interface with fixed results. Typed getters branch on the runtime type of the ref argument and
 * convert the stored box with Convert.ChangeType, so either storage type can be read back as
 * double or long. SetValue<T> is the only path that raises Changed, and the string SetValue and
 * SetDefaultValue both go through it. Range getters fill in wide type-based defaults when no bound
 * has been set.
 */
using System;
using System.Globalization;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using System.Collections.Generic;

namespace ObdeVik.Controls.Classes.Models
{
    /// <summary>
    /// Parameter model holding one value and an optional range, each stored boxed as double or
    /// long. The type passed to the most recent setter decides DataType (Float or int64). Most
    /// other members return fixed answers.
    /// </summary>
    public class DecimalParameterModel : IParameterModel
    {
        /// <summary>
        /// Stays Float until a setter receives a long.
        /// </summary>
        protected DataType _dataType = DataType.Float;

        /// <summary>
        /// Only stored and returned by DefaultValueFormat; the string getters take a format
        /// argument but do not read this field.
        /// </summary>
        private ValueFormat _valueFormat = ValueFormat.Dec;

        /// <summary>
        /// Boxed double or long; null means no value has been set yet, which makes
        /// GetValue&lt;T&gt; return false and the string GetValue produce an empty string.
        /// </summary>
        private object _Value;

        /// <summary>
        /// Boxed lower bound, null until SetMinValue or SetMinMaxValue stores one; GetRange then
        /// substitutes a type-wide default.
        /// </summary>
        private object _MinValue;

        /// <summary>
        /// Boxed upper bound with the same null-means-unset rule as _MinValue.
        /// </summary>
        private object _MaxValue;

        /// <summary>
        /// Handed back as the unit by the getters; no unit conversion is applied to values.
        /// </summary>
        protected string _unit;

        public string UniqueId
        {
            get;
            private set;
        }

        public string Label
        {
            get;
            set;
        }

        public ushort Index
        {
            get;
            private set;
        }

        public byte SubIndex
        {
            get;
            private set;
        }

        public AccessType AccessType
        {
            get;
            set;
        }

        public string AccessTypeLabel
        {
            get;
            private set;
        }

        public bool IsWritable
        {
            get
            {
                return true;
            }
        }

        public bool IsReadable
        {
            get
            {
                return true;
            }
        }

        public bool IsSupported
        {
            get
            {
                return true;
            }
        }

        public bool IsPersistent
        {
            get;
            private set;
        }

        public bool IsVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Changes only as a side effect of the typed setters, which switch it to the type they
        /// were given.
        /// </summary>
        public DataType DataType
        {
            get
            {
                return _dataType;
            }
        }

        public string DataTypeLabel
        {
            get;
            private set;
        }

        public uint SizeInBytes
        {
            get;
            private set;
        }

        public uint SizeInBits
        {
            get;
            private set;
        }

        public string BitInfo
        {
            get;
            private set;
        }

        public uint DecimalPlaces
        {
            get;
            set;
        }

        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }

        /// <summary>
        /// Always the enum's default member, whatever the stored type.
        /// </summary>
        public ParameterSpinnerMode SpinnerMode
        {
            get
            {
                return default(ParameterSpinnerMode);
            }
        }

        /// <summary>
        /// Every user level is reported available; the argument is not inspected.
        /// </summary>
        public bool IsUserLevelAvailable(string userLevel)
        {
            return true;
        }

        /// <summary>
        /// The runtime type of minValue picks the branch, so minValue must be non-null; the
        /// incoming maxValue is ignored and overwritten. A stored bound of the other type is
        /// converted, so a stored long 5 read through the double branch gives 5.0. Types other than
        /// double and long return false and leave both refs as they were.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            bool found = false;

            if(typeof(double) == minValue.GetType())
            {
                if(_MinValue == null)
                {
                    // With no lower bound the double range opens to double.MinValue, the most
                    // negative double.
                    minValue = (T)Convert.ChangeType(double.MinValue, typeof(T));
                }
                else
                {
                    minValue = (T)Convert.ChangeType(_MinValue, typeof(T));
                }

                if(_MaxValue == null)
                {
                    maxValue = (T)Convert.ChangeType(double.MaxValue, typeof(T));
                }
                else
                {
                    maxValue = (T)Convert.ChangeType(_MaxValue, typeof(T));
                }

                found = true;
            }
            else if(typeof(long) == minValue.GetType())
            {
                if (_MinValue == null)
                {
                    // The unset long range runs from long.MinValue + 1 to long.MaxValue - 1, one
                    // step inside the type limits.
                    minValue = (T)Convert.ChangeType((long.MinValue + 1), typeof(T));
                }
                else
                {
                    minValue = (T)Convert.ChangeType(_MinValue, typeof(T));
                }

                if (_MaxValue == null)
                {
                    maxValue = (T)Convert.ChangeType((long.MaxValue - 1), typeof(T));
                }
                else
                {
                    maxValue = (T)Convert.ChangeType(_MaxValue, typeof(T));
                }

                found = true;
            }

            return found;
        }

        /// <summary>
        /// Delegates to the two-argument GetRange; both messages are cleared to empty only on
        /// success and stay untouched when the type is unsupported.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            bool found = false;

            if (GetRange<T>(ref minValue, ref maxValue))
            {
                minMessage = string.Empty;
                maxMessage = string.Empty;
                found = true;
            }

            return found;
        }

        /// <summary>
        /// No enumeration values are offered, so the list is left as passed.
        /// </summary>
        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            return false;
        }

        public ValueFormat DefaultValueFormat
        {
            get
            {
                return _valueFormat;
            }
            set
            {
                _valueFormat = value;
            }
        }

        /// <summary>
        /// Raw byte access is not offered; the array is left as passed.
        /// </summary>
        public bool GetValue(ref byte[] value)
        {
            return false;
        }

        /// <summary>
        /// The value as text in the current culture; format is not used.
        /// </summary>
        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            value = Convert.ToString(_Value, CultureInfo.CurrentCulture);
            unit = _unit;
            return true;
        }

        /// <summary>
        /// Parses the text in the current culture as the stored type (double or long); text that
        /// does not parse returns false and leaves the value.
        /// </summary>
        public bool SetValue(string value)
        {
            bool ret = false;
            if (_dataType == DataType.int64)
            {
                long longValue;
                // NumberStyles.Integer rejects a decimal point, so "2.5" fails for an int64 model
                // and the stored value stays.
                if (long.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out longValue))
                {
                    ret = SetValue(longValue);
                }
            }
            else
            {
                double doubleValue;
                // NumberStyles.Float allows a decimal point and exponent but no group separators,
                // so in a culture that groups with ',' the text "1,234.5" fails.
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out doubleValue))
                {
                    ret = SetValue(doubleValue);
                }
            }
            return ret;
        }

        /// <summary>
        /// A value stored as either type can be read as either double or long, converted with
        /// Convert, so a stored 2.5 read as long gives 2. Other types return false and leave value
        /// and unit unchanged, as does a model whose value was never set.
        /// </summary>
        public bool GetValue<T>(ref T value, ref string unit)
        {
            bool found = false;

            // Both storage types take the same conversion path; what matters is that _Value is
            // non-null and the requested type is double or long.
            if (_Value != null && _dataType == DataType.Float)
            {
                if(typeof(double) == value.GetType())
                {
                    value = (T)Convert.ChangeType(_Value, typeof(T));
                    unit = _unit;
                    found = true;
                }
                if (typeof(long) == value.GetType())
                {
                    value = (T)Convert.ChangeType(_Value, typeof(T));
                    unit = _unit;
                    found = true;
                }
            }
            else if (_Value != null && _dataType == DataType.int64)
            {
                if (typeof(double) == value.GetType())
                {
                    value = (T)Convert.ChangeType(_Value, typeof(T));
                    unit = _unit;
                    found = true;
                }
                if (typeof(long) == value.GetType())
                {
                    value = (T)Convert.ChangeType(_Value, typeof(T));
                    unit = _unit;
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Only double and long are accepted; any other type returns false and stores nothing. The
        /// new value is stored and DataType follows its type even when the value is equal to the
        /// old one, but Changed fires only when it differs.
        /// </summary>
        public bool SetValue<T>(T value)
        {
            bool found = false;
            Type type = value.GetType();

            bool isChanged = false;

            if (type == typeof(double))
            {
                Double v_old = Convert.ToDouble(_Value);
                Double v_new = Convert.ToDouble(value);

                // double.Epsilon is the smallest positive double, so any nonzero difference counts
                // as a change.
                if (Math.Abs(v_new - v_old) > double.Epsilon)
                {
                    isChanged = true;
                }

                _Value = value;
                _dataType = DataType.Float;
                found = true;
            }
            else if (type == typeof(long))
            {
                // The old box may hold a double: after SetValue(2.5), SetValue(2L) converts 2.5 to
                // 2 and sees no change, so no Changed event fires although storage switches to
                // int64.
                Int64 v_old = Convert.ToInt64(_Value);
                Int64 v_new = Convert.ToInt64(value);

                if (v_old != v_new)
                {
                    isChanged = true;
                }

                _Value = value;
                _dataType = DataType.int64;
                found = true;
            }

            // Raised after _Value and _dataType are updated, so handlers reading the model see the
            // new value.
            if (isChanged)
            {
                OnParameterChanged();
            }

            return found;
        }

        /// <summary>
        /// The storage type comes from minValue alone; both bounds are replaced together and
        /// DataType switches to match, which also changes how the string SetValue parses
        /// afterwards.
        /// </summary>
        public bool SetMinMaxValue<T>(T minValue, T maxValue)
        {
            bool found = false;
            Type type = minValue.GetType();

            if (type == typeof(double))
            {
                _MinValue = minValue;
                _MaxValue = maxValue;
                _dataType = DataType.Float;
                found = true;
            }
            else if (type == typeof(long))
            {
                _MinValue = minValue;
                _MaxValue = maxValue;
                _dataType = DataType.int64;
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Replaces only the lower bound; like the other typed setters it also switches DataType to
        /// the type passed.
        /// </summary>
        public bool SetMinValue<T>(T minValue)
        {
            bool found = false;
            Type type = minValue.GetType();

            if (type == typeof(double))
            {
                _MinValue = minValue;
                _dataType = DataType.Float;
                found = true;
            }
            else if (type == typeof(long))
            {
                _MinValue = minValue;
                _dataType = DataType.int64;
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Upper-bound counterpart of SetMinValue, with the same type rule.
        /// </summary>
        public bool SetMaxValue<T>(T maxValue)
        {
            bool found = false;
            Type type = maxValue.GetType();

            if (type == typeof(double))
            {
                _MaxValue = maxValue;
                _dataType = DataType.Float;
                found = true;
            }
            else if (type == typeof(long))
            {
                _MaxValue = maxValue;
                _dataType = DataType.int64;
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Both description overloads report success without writing description, so callers keep
        /// whatever text they passed in.
        /// </summary>
        public bool GetValueDescription(string value, ref string description)
        {
            return true;
        }

        public bool GetValueDescription<T>(T value, ref string description)
        {
            return true;
        }

        /// <summary>
        /// The default is zero in the requested type; unit is written even when the type is
        /// unsupported and false is returned.
        /// </summary>
        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            bool found = false;

            if (typeof(double) == value.GetType())
            {
                value = (T)Convert.ChangeType(0.0, typeof(T));
                found = true;
            }
            else if (typeof(long) == value.GetType())
            {
                value = (T)Convert.ChangeType(0, typeof(T));
                found = true;
            }

            unit = _unit;
            return found;
        }

        /// <summary>
        /// The default, zero, as text; format is not used.
        /// </summary>
        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            value = Convert.ToString(0, CultureInfo.CurrentCulture);
            unit = _unit;
            return true;
        }

        /// <summary>
        /// Sets the value to the default, zero, of the stored type.
        /// </summary>
        public bool SetDefaultValue()
        {
            return _dataType == DataType.int64 ? SetValue(0L) : SetValue(0.0);
        }

        /// <summary>
        /// No raw value is provided; value stays as passed.
        /// </summary>
        public bool GetRawValue<T>(ref T value)
        {
            return false;
        }

        /// <summary>
        /// Raised by OnParameterChanged when SetValue&lt;T&gt; stores a value that differs from the
        /// old one.
        /// </summary>
        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation; the argument carries this model.
        /// </summary>
        public virtual void OnParameterChanged()
        {
            EventHandler<GenericEventArgs<IParameterModel>> eh = Changed;
            if (eh != null)
            {
                eh(this, new GenericEventArgs<IParameterModel>(this));
            }
        }

        /// <summary>
        /// Same guarded raise as OnParameterChanged, but with caller-supplied arguments and open to
        /// overriding.
        /// </summary>
        protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
        {
            EventHandler<GenericEventArgs<IParameterModel>> eh = Changed;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Guarded raise of RangeChanged with caller-supplied arguments.
        /// </summary>
        protected virtual void OnRangeChanged(GenericEventArgs<IParameterModel> e)
        {
            EventHandler<GenericEventArgs<IParameterModel>> eh = RangeChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }
    }
}
