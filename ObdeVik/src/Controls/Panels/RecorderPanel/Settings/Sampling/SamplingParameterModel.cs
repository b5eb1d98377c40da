/*
 * Adapts one of three data recorder sampling settings (total time, sampling period, maximum number
 * of samples) to IParameterModel, so a panel can show and edit it like a device parameter. The
 * constructor reads the current value from the sampling proxy, and every GetValue call reads it
 * again, caching the value, unit and decimal places in private fields. SetValue stores the new
 * value in the field that matches its runtime type, writes it through the proxy, then raises
 * Changed. The two time settings are carried as doubles and the sample count as an Int64, which is
 * narrowed to Int32 when written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling;
using CommonNetLib.Common;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Sampling
{
  public partial class SamplingParameterModel : IParameterModel
  {
    public SamplingParameterModel(SamplingParameterType type, DataRecorderSamplingProxy sampling)
    {
      _type = type;
      _sampling = sampling;

      // The cached fields are filled here before any property is queried; the result is ignored,
      // so a null proxy leaves them at their defaults.
      ReadValue();
    }

    public event EventHandler<GenericEventArgs<IParameterModel>> Changed;
    public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

    public string UniqueId { get; private set; }
    public string Label { get; set; }

    public ushort Index { get; private set; }
    public byte SubIndex { get; private set; }

    public AccessType AccessType { get; private set; }
    public string AccessTypeLabel { get; private set; }
    public bool IsReadable { get { return true; } }
    public bool IsSupported { get { return true; } }
    public bool IsPersistent { get; private set; }
    public bool IsVisible { get { return true; } }

    public string DataTypeLabel { get; private set; }
    public uint SizeInBytes { get; private set; }
    public uint SizeInBits { get; private set; }
    public string BitInfo { get; private set; }
    public ParameterSpinnerMode SpinnerMode { get { return null; } }

    /// <summary>
    /// Overwrite value from IParameterModel because the value changed is not the one
    /// in the EDD file but corresponds to a specific one.
    /// </summary>
    public bool IsWritable
    {
      get
      {
        bool writable = false;

        // Only the sampling period is writable; any type outside this switch is also reported as
        // read-only.
        switch (_type)
        {
          case SamplingParameterType.TotalTime:
            writable = false;
            break;
          case SamplingParameterType.SamplingPeriod:
            writable = true;
            break;
          case SamplingParameterType.MaxNbOfSamples:
            writable = false;
            break;
        }

        return writable;
      }
    }

    /// <summary>
    ///  Possible results :
    ///  - TotalTime : Double
    ///  - SampingPeriod : Double
    ///  - MaxNbOfSamples : UInt32
    /// </summary>
    public DataType DataType
    {
      get
      {
        DataType ret = DataType.Float;

        // Any type not listed keeps the Float default.
        switch (_type)
        {
          case SamplingParameterType.TotalTime:     ret = DataType.Float; break;
          case SamplingParameterType.SamplingPeriod:ret = DataType.Float; break;
          case SamplingParameterType.MaxNbOfSamples:ret = DataType.UInt32; break;
        }

        return ret;
      }
    }

    public uint DecimalPlaces
    {
      get
      {
        // The count is an integer, so zero is stored and reported whatever the proxy last gave.
        if (_type == SamplingParameterType.MaxNbOfSamples)
        {
          _decimalPlaces = 0;
        }
        return _decimalPlaces;
      }
    }

    /// <summary>
    /// Holds the unit cached by the last ReadValue, which is empty for the sample count.
    /// </summary>
    public string Unit { get { return _unit; } }

    public ValueFormat DefaultValueFormat
    {
      get
      {
        ValueFormat ret = ValueFormat.Float;

        switch (_type)
        {
          case SamplingParameterType.TotalTime:      ret = ValueFormat.Float; break;
          case SamplingParameterType.SamplingPeriod: ret = ValueFormat.Float; break;
          case SamplingParameterType.MaxNbOfSamples: ret = ValueFormat.Dec; break;
        }

        return ret;
      }
    }

    /// <summary>
    /// These members report that every user level is allowed and that no enum range, byte value or
    /// raw value exists. Description lookups succeed without touching the description.
    /// </summary>
    public bool IsUserLevelAvailable(string userLevel) { return true; }
    public bool GetEnumRange<T>(ref List<T> enumRange) { return false; }
    public bool GetValue(ref byte[] value) { return false; }
    public bool GetValueDescription(string value, ref string description) { return true; }
    public bool GetValueDescription<T>(T value, ref string description) { return true; }
    public bool GetRawValue<T>(ref T value) { return false; }

    /// <summary>
    /// Get Range values.
    ///
    /// Possible ranges :
    /// - TotalTime : Double
    /// - SampingPeriod : Double
    /// - MaxNbOfSamples : Int64
    ///
    /// The minimum and maximum messages are always empty.
    /// </summary>
    public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
    {
      bool ret = false;

      // The messages are cleared only when the lookup succeeds; on failure, every ref argument
      // keeps what the caller passed.
      if (GetRange(ref minValue, ref maxValue))
      {
        minMessage = "";
        maxMessage = "";
        ret = true;
      }

      return ret;
    }

    public bool GetRange<T>(ref T minValue, ref T maxValue)
    {
      bool ret = false;

      // T must be exactly the boxed type or the unboxing casts throw InvalidCastException: double
      // for the time settings, Int64 for the count. For example, asking the count range with T =
      // int fails, because the Int32 bounds are widened first.
      if (_sampling != null)
      {
        switch (_type)
        {
          case SamplingParameterType.TotalTime:
            {
              double min = 0;
              double max = 0;
              if (_sampling.GetTotalTimeRange(ref min, ref max))
              {
                minValue = (T)(object)min;
                maxValue = (T)(object)max;
                ret = true;
              }
              break;
            }
          case SamplingParameterType.SamplingPeriod:
            {
              double min = 0;
              double max = 0;
              if (_sampling.GetSamplingPeriodRange(ref min, ref max))
              {
                minValue = (T)(object)min;
                maxValue = (T)(object)max;
                ret = true;
              }
              break;
            }
          case SamplingParameterType.MaxNbOfSamples:
            {
              Int32 min = 0;
              Int32 max = 0;
              if (_sampling.GetMaxNbOfSamplesRange(ref min, ref max))
              {
                // Widened so the range uses the same Int64 type as _intValue and SetValue<T>.
                minValue = (T)(object)(Int64)min;
                maxValue = (T)(object)(Int64)max;
                ret = true;
              }
              break;
            }
        }
      }
      return ret;
    }

    public bool GetValue<T>(ref T value, ref string unit)
    {
      // Reads from the proxy again so the result reflects the recorder rather than the cache.
      bool ret = ReadValue();

      if (ret)
      {
        ret = false;

        // The runtime type of the caller's value picks the result, so pass 0.0 for a double or 0L
        // for the count. Because double and long differ, at most one of the two checks matches.
        if (_doubleValue.GetType() == value.GetType())
        {
          value = (T)(object)_doubleValue;
          unit = _unit;
          ret = true;
        }

        if (_intValue.GetType() == value.GetType())
        {
          value = (T)(object)_intValue;
          unit = _unit;
          ret = true;
        }
      }
      return ret;
    }

    /// <summary>
    /// The value read from the device as text in the current culture, with its decimal places;
    /// format is not used.
    /// </summary>
    public bool GetValue(ref string value, ref string unit, ValueFormat format)
    {
      bool ret = ReadValue();

      if (ret)
      {
        // For example, a period of 0.5 with two decimal places gives "0.50" in an English culture
        // and "0,50" in a French one.
        value = (_type == SamplingParameterType.MaxNbOfSamples) ? _intValue.ToString(CultureInfo.CurrentCulture) : _doubleValue.ToString("F" + _decimalPlaces, CultureInfo.CurrentCulture);
        unit = _unit;
      }
      return ret;
    }

    /// <summary>
    /// Parses the text in the current culture as the type of the setting (Int64 for the sample
    /// count, double otherwise); text that does not parse returns false and writes nothing.
    /// </summary>
    public bool SetValue(string value)
    {
      bool ret = false;

      if (_type == SamplingParameterType.MaxNbOfSamples)
      {
        // Parsing to Int64 makes SetValue<T> take its long branch, and the double below takes the
        // double branch.
        Int64 intValue;
        if (Int64.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out intValue))
        {
          ret = SetValue(intValue);
        }
      }
      else
      {
        double doubleValue;
        if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out doubleValue))
        {
          ret = SetValue(doubleValue);
        }
      }
      return ret;
    }

    /// <summary>
    /// The sampling settings have no default value.
    /// </summary>
    public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format) { return false; }
    public bool GetDefaultValue<T>(ref T value, ref string unit) { return false; }
    public bool SetDefaultValue() { return false; }

    public bool SetValue<T>(T value)
    {
      bool ret = false;

      // Only an exact double or long is stored. Other types, such as int or float, leave both
      // fields unchanged, return false and skip the write, yet Changed is still raised below.
      Type type = value.GetType();

      if (type == _doubleValue.GetType())
      {
        _doubleValue = (Double)(Object) value;
        ret = true;
      }
      else if (type == _intValue.GetType())
      {
        _intValue = (Int64)(Object)value;
        ret = true;
      }

      if (ret)
      {
        // Write the value to the instrument
        WriteValue();
      }

      // Raised after the attempt whatever its outcome.
      OnParameterChanged();

      return ret;
    }

    /// <summary>
    /// Fills the cached fields for this setting from the proxy and returns false with a null proxy.
    /// The count comes from a property that cannot report failure, so that case always succeeds and
    /// clears the unit.
    /// </summary>
    private bool ReadValue()
    {
      bool ret = false;
      
      if (_sampling != null)
      {
        switch (_type)
        {
          case SamplingParameterType.TotalTime:
            ret = _sampling.GetTotalTime(ref _doubleValue, ref _unit, ref _decimalPlaces);
            break;
          case SamplingParameterType.SamplingPeriod:
            ret = _sampling.GetSamplingPeriod(ref _doubleValue, ref _unit, ref _decimalPlaces);
            break;
          case SamplingParameterType.MaxNbOfSamples:
            // Widens the proxy's Int32 count into the Int64 cache.
            _intValue = _sampling.MaxNbOfSamples;
            _unit = String.Empty;
            ret = true;
            break;
        }
      }
      
      return ret;
    }

    /// <summary>
    /// Pushes the cached field for this setting to the proxy; it does nothing with a null proxy and
    /// does not read the value back.
    /// </summary>
    private void WriteValue()
    {
      if (_sampling != null)
      {
        switch (_type)
        {
          case SamplingParameterType.TotalTime:
            _sampling.SetTotalTime(_doubleValue);
            break;

          case SamplingParameterType.SamplingPeriod:
            _sampling.SetSamplingPeriod(_doubleValue);
            break;

          case SamplingParameterType.MaxNbOfSamples:
            // Narrowed back to the proxy's Int32 type; counts within the Int32 range reported by
            // GetRange pass through unchanged.
            _sampling.MaxNbOfSamples = (Int32) _intValue;
            break;
        }
      }
    }

    /// <summary>
    /// Raises Changed
    /// </summary>
    public virtual void OnParameterChanged()
    {
      // Copying the delegate first keeps a concurrent unsubscribe from nulling it between the
      // check and the call.
      var handler = Changed;
      if (handler != null)
      {
        handler(this, new GenericEventArgs<IParameterModel>(this));
      }
    }

    /// <summary>
    /// Raises Changed
    /// </summary>
    protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
    {
      // Unlike OnParameterChanged, this passes the caller's event args through unchanged.
      var handler = Changed;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises RangeChanged
    /// </summary>
    protected virtual void OnRangeChanged(GenericEventArgs<IParameterModel> e)
    {
      // Raised with the caller's args; nothing in this class signals a range change itself.
      var handler = RangeChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #region Private members

    /// <summary>
    /// Only one of these two values is used per instance, chosen by _type: the count uses _intValue
    /// and both time settings use _doubleValue. Their declared types also serve as the type keys in
    /// GetValue&lt;T&gt; and SetValue&lt;T&gt;.
    /// </summary>
    long _intValue;
    double _doubleValue;
    /// <summary>
    /// Set by the proxy for the time settings and used as the "F" precision in the string GetValue.
    /// </summary>
    uint _decimalPlaces = 0;

    string _unit = String.Empty;

    /// <summary>
    /// Fixed at construction; it picks the proxy calls in every switch.
    /// </summary>
    readonly SamplingParameterType _type;

    /// <summary>
    /// May be null, in which case reads, ranges and writes all fail or do nothing.
    /// </summary>
    readonly DataRecorderSamplingProxy _sampling;

    #endregion
  }
}
