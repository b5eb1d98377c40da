/*
 * Presents the drive's torque pulse target torque, which the axis stores relative to the nominal
 * current, as an absolute value in nominal-current units through the IParameterModel interface.
 * Initialize connects both underlying parameters through the axis proxy and must succeed before
 * values mean anything. Reading converts the torque parameter's raw value once and caches the
 * result. Writing converts back to a per-thousand-of-nominal figure, scaled by the torque
 * parameter's decimal places, and writes that figure. Unit, data type, format, decimal places,
 * spinner mode and range come from the nominal current parameter, with the range made symmetric
 * around zero.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using CommonNetLib.Common;
using CommonNetLib.MvvmFramework.Commands;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.Classes
{
    public class TorquePulseTargetTorque : IParameterModel
    {
        readonly DtmAxisProxy _dtmAxis;
        private ViewConnectedParameterProxy _torquePulseTargetTorque1;
        private ViewConnectedParameterProxy _nominalCurrent;

        /// <summary>
        /// _longValue is the value in nominal-current units, _torquePulseTargetTorque1Value is the
        /// same value in the form written to the torque parameter, and _valueInitialized gates the
        /// one-time read done by GetValue&lt;T&gt;.
        /// </summary>
        private long _longValue;
        private string _unit;
        private double _torquePulseTargetTorque1Value;
        private bool _valueInitialized = false;

        public TorquePulseTargetTorque(DtmAxisProxy dtmAxis)
        {
            _dtmAxis = dtmAxis;        
        }

        /// <summary>
        /// Returns true only when both the torque parameter and the nominal current parameter
        /// connect. The nominal current is tried only after the torque parameter succeeds, and a
        /// null axis gives false.
        /// </summary>
        public bool Initialize()
        {
            bool result = false;
            if (_dtmAxis != null)
            {
                var dcs = _dtmAxis.DcsElvetraDrive;

                if (_dtmAxis.ConnectParameter(dcs.TorquePulseTargetTorque1.Index, dcs.TorquePulseTargetTorque1.SubIndex, out _torquePulseTargetTorque1))
                {
                    result = true;
                }

                if (result && !_dtmAxis.ConnectParameter(dcs.NominalCurrent.Index, dcs.NominalCurrent.SubIndex, out _nominalCurrent))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the nominal current again on each access and gives 0 when the parameter is not
        /// connected or the read leaves the value untouched.
        /// </summary>
        private long NominalCurrent
        {
            get
            {
                long nominalCurrent = 0;
                string unit = string.Empty;
                if (_nominalCurrent != null)
                {
                    _nominalCurrent.GetValue<long>(ref nominalCurrent, ref unit);
                }
                return nominalCurrent;
            }
        }

        public ParameterSpinnerMode SpinnerMode
        {
            get
            {
                ParameterSpinnerMode spinnerMode = null;
                if (_nominalCurrent != null)
                {
                    spinnerMode = _nominalCurrent.SpinnerMode;
                }
                return spinnerMode;
            }
        }

        #region IParameterModel implementation
       
        public string UniqueId { get; private set; }

        public string Label { get; private set; }

        public ushort Index { get; private set; }

        public byte SubIndex { get; private set; }

        public AccessType AccessType
        {
            get
            {
                return AccessType.ReadWrite;
            }
        }

        public string AccessTypeLabel
        {
            get
            {
                if (_nominalCurrent != null)
                {
                    return _nominalCurrent.AccessTypeLabel;
                }
                return string.Empty;
            }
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
            get
            {
                return false;
            }
        }

        public bool IsVisible
        {
            get
            {
                return true;
            }
        }

        public bool IsUserLevelAvailable(string userLevel)
        {
            return true;
        }

        public DataType DataType 
        {
            get
            {
                if (_nominalCurrent != null)
                {
                    return _nominalCurrent.DataType;
                }
                return DataType.Int32;
            }
        }

        public string DataTypeLabel
        {
            get
            {
                if (_nominalCurrent != null)
                {
                    return _nominalCurrent.DataTypeLabel;
                }
                return string.Empty;
            }
        }

        public uint SizeInBytes { get; private set; }

        public uint SizeInBits { get; private set; }

        public string BitInfo { get; private set; }

        /// <summary>
        /// The range is built from the nominal current's maximum alone, so a nominal range of 0 to
        /// 5000 gives -5000 to 5000. T must be long, because the boxed long is unboxed directly to
        /// T.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            bool rangeUpdated = false;
            if (_nominalCurrent != null)
            {
                long minValueLong = 0;
                long maxValueLong = 0;
                if (_nominalCurrent.GetRange<long>(ref minValueLong, ref maxValueLong))
                {
                    minValue = (T)(object)(-maxValueLong);
                    maxValue = (T)(object)maxValueLong;
                    rangeUpdated = true;
                }
            }
            return rangeUpdated;
        }

        /// <summary>
        /// Gives the same symmetric range as the two-argument overload, and the messages come from
        /// the nominal current parameter unchanged.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            bool rangeUpdated = false;
            if (_nominalCurrent != null)
            {
                long minValueLong = 0;
                long maxValueLong = 0;
                if (_nominalCurrent.GetRange<long>(ref minValueLong, ref maxValueLong, ref minMessage, ref maxMessage))
                {
                    minValue = (T)(object)(-maxValueLong);
                    maxValue = (T)(object)maxValueLong;
                    rangeUpdated = true;
                }
            }
            return rangeUpdated;
        }

        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            throw new NotSupportedException();
        }

        public ValueFormat DefaultValueFormat
        {
            get
            {
                if (_nominalCurrent != null)
                {
                    return _nominalCurrent.DefaultValueFormat;
                }
                return ValueFormat.Dec;
            }
        }

        public uint DecimalPlaces
        {
            get
            {
                if (_nominalCurrent != null)
                {
                    return _nominalCurrent.DecimalPlaces;
                }
                return 0;
            }
        }

        /// <summary>
        /// The formatted string value and the defaults below are taken from the nominal current
        /// parameter, not computed from the cached torque value.
        /// </summary>
        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            return (_nominalCurrent != null && _nominalCurrent.GetValue(ref value, ref unit, format));
        }

        /// <summary>
        /// Converts the torque parameter's raw value into nominal-current units and caches both
        /// forms. With nominal current 2000 and raw 500, _longValue is 2000 * 500 / 1000 = 1000;
        /// with one decimal place the stored double is 1000 * 1000 / 2000 / 10 = 50.0. Integer
        /// division truncates, so 2000 * 333 / 1000 gives 666.
        /// </summary>
        private void InitializeValue()
        {
            if (_nominalCurrent != null)
            {
                long nominalCurrent = 0;
                if (_nominalCurrent.GetValue<long>(ref nominalCurrent, ref _unit))
                {
                    long torquePulseTargetTorque1RawValue = 0;
                    if (_torquePulseTargetTorque1 != null)
                    {
                        _torquePulseTargetTorque1.GetRawValue<long>(ref torquePulseTargetTorque1RawValue);
                        _longValue = nominalCurrent * torquePulseTargetTorque1RawValue / 1000;

                        _torquePulseTargetTorque1Value = (1000.0 * _longValue / (double)NominalCurrent * 1.0 / Math.Pow(10, _torquePulseTargetTorque1.DecimalPlaces));

                        // Stays false when either read is skipped, so the next GetValue<T> call
                        // tries again.
                        _valueInitialized = true;
                    }
                }
            }
        }

        public bool GetValue(ref byte[] value)
        {
            return false;
        }

        /// <summary>
        /// Always returns true, even before a successful initialization, when it reports the
        /// default 0 and an unset unit; T must be long for the unboxing cast to succeed.
        /// </summary>
        public bool GetValue<T>(ref T value, ref string unit)
        {
            if (!_valueInitialized)
            {
                InitializeValue();
            }
            unit = _unit;
            value = (T)(object)_longValue;
            return true;
        }

        public bool SetValue(string value)
        {
            return false;
        }

        /// <summary>
        /// Only long values are accepted. Any other T, or a value equal to the cached one, writes
        /// nothing, raises no event and returns false. Changed is raised whether or not the write
        /// reports success.
        /// </summary>
        public bool SetValue<T>(T value)
        {
            bool success = false;
            if (typeof(T) == typeof(long))
            {
                long longValue = (long)(object)value;
                if (longValue != _longValue)
                {
                    _longValue = (long)(object)value;
                    if (_torquePulseTargetTorque1 != null)
                    {
                        // This is the reverse of InitializeValue: with nominal current 2000 and
                        // one decimal place, 1000 becomes 1000 * 1000 / 2000 / 10 = 50.0.
                        _torquePulseTargetTorque1Value = (1000.0 * _longValue / (double)NominalCurrent * 1.0 / Math.Pow(10, _torquePulseTargetTorque1.DecimalPlaces));
                    }

                    if (_torquePulseTargetTorque1 != null)
                    {
                        success = _torquePulseTargetTorque1.SetValue<double>(_torquePulseTargetTorque1Value);
                    }
                    OnParameterChanged();
                }
            }
            return success;
        }

        public bool GetValueDescription(string value, ref string description)
        {           
            return true;
        }

        public bool GetValueDescription<T>(T value, ref string description)
        {
            return true;
        }

        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            return (_nominalCurrent != null && _nominalCurrent.GetDefaultValue(ref value, ref unit, format));
        }

        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            return (_nominalCurrent != null && _nominalCurrent.GetDefaultValue(ref value, ref unit));
        }

        /// <summary>
        /// After the torque parameter is reset on the drive, the cache is cleared and rebuilt so
        /// that GetValue&lt;T&gt; reports the new default.
        /// </summary>
        public bool SetDefaultValue()
        {
            bool success = (_torquePulseTargetTorque1 != null && _torquePulseTargetTorque1.SetDefaultValue());
            if (success)
            {
                _valueInitialized = false;
                InitializeValue();
            }
            return success;
        }

        /// <summary>
        /// Writes the cached double back to the torque parameter first, so the raw value read
        /// afterwards matches the last converted value; returns false if that write fails.
        /// </summary>
        public bool GetRawValue<T>(ref T value)
        {
            bool success = false;

            if ((_torquePulseTargetTorque1 != null && _torquePulseTargetTorque1.SetValue<double>(_torquePulseTargetTorque1Value))) 
            {
                success = _torquePulseTargetTorque1.GetRawValue<T>(ref value);
            }

            return success;
        }
        #endregion

        #region Events

        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
        {
            EventHandler<GenericEventArgs<IParameterModel>> changed = Changed;
            if (changed != null) changed(this, e);
        }

        /// <summary>
        /// Raises Changed directly with this model as the payload; SetValue&lt;T&gt; calls it to
        /// notify listeners.
        /// </summary>
        public virtual void OnParameterChanged()
        {
            if (Changed != null) Changed(this, new GenericEventArgs<IParameterModel>(this));            
        }

        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        protected virtual void OnRangeChanged(GenericEventArgs<IParameterModel> e)
        {
            EventHandler<GenericEventArgs<IParameterModel>> rangeChanged = RangeChanged;
            if (rangeChanged != null) rangeChanged(this, e);            
        }
        #endregion
    }
}
