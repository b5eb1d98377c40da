/*
 * Serves a parameter whose value is a single constant text to code that expects an
 * IParameterModel. That text comes back both from the string GetValue overload and as the only
 * entry of the enumeration range. Writes are accepted but discarded, numeric reads and defaults
 * report failure, and no numeric range exists. Callers can change only the metadata properties and
 * the unit, which the string GetValue returns alongside the text. Changed fires only when
 * OnParameterChanged or the protected OnChanged is called.
 */
using System.Collections.Generic;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
  public class CurrentControlControlLoopParameterModel: IParameterModel
  {
    private string _uniqueId;
    /// <summary>
    /// The one value this model ever reports. It is assigned once in the constructor and returned
    /// unchanged whatever SetValue receives.
    /// </summary>
    readonly string _stringValue;
    string _unit;
    bool _isWritable = true;
    bool _isReadable = true;
    bool _isSupported = true;
    private string _label;

    /// <summary>
    /// Sets metadata defaults only. Label, UniqueId and Unit stay null, and SizeInBytes and
    /// SizeInBits stay 0, until a caller assigns them.
    /// </summary>
    public CurrentControlControlLoopParameterModel()
    {
      AccessType = AccessType.ReadWrite;
      AccessTypeLabel = string.Empty;
      BitInfo = string.Empty;
      DataType = DataType.UInt8;
      DataTypeLabel = string.Empty;
      DecimalPlaces = 0;
      DefaultValueFormat = ValueFormat.Ascii;

      _stringValue = "PI Controller with Feed Forward";

      Index = 0;
      SubIndex = 0;

      IsPersistent = true;
      IsReadable = true;
      IsSupported = true;
      IsVisible = true;
      IsWritable = true;
    }

    #region Implementation of IParameterModel
    public string UniqueId
    {
      get
      {
        return _uniqueId;
      }
      set
      {
        _uniqueId = value;
      }
    }
    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        _label = value;
      }
    }
    public ushort Index { get; set; }
    public byte SubIndex { get; set; }
    public AccessType AccessType { get; set; }
    public string AccessTypeLabel { get; set; }
    public bool IsWritable
    {
      get
      {
        return _isWritable;
      }
      set
      {
        _isWritable = value;
      }
    }
    public bool IsReadable
    {
      get
      {
        return _isReadable;
      }
      set
      {
        _isReadable = value;
      }
    }
    public bool IsSupported
    {
      get
      {
        return _isSupported;
      }
      set
      {
        _isSupported = value;
      }
    }
    public bool IsPersistent { get; set; }
    public bool IsVisible { get; set; }
    public DataType DataType { get; set; }
    public string DataTypeLabel { get; set; }
    public uint SizeInBytes { get; set; }
    public uint SizeInBits { get; set; }
    public string BitInfo { get; set; }
    public uint DecimalPlaces { get; set; }
    /// <summary>
    /// Null until assigned here or by SetDefaultValue&lt;T&gt;. The string GetValue passes it back
    /// as is, so callers may receive a null unit.
    /// </summary>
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
    /// Always null, so consumers get no spinner configuration from this model.
    /// </summary>
    public ParameterSpinnerMode SpinnerMode
    {
      get
      {
        return null;
      }
    }
    public virtual void OnParameterChanged()
    {
      // Copying the delegate first means a handler removed between the null check and the call
      // cannot cause a null dereference.
      var changed = Changed;
      if (null != changed)
        changed(this, new GenericEventArgs<IParameterModel>(this));
    }
    /// <summary>
    /// Every user level sees the parameter.
    /// </summary>
    public bool IsUserLevelAvailable(string userLevel)
    {
      return true;
    }
    /// <summary>
    /// Always returns false and leaves minValue and maxValue untouched, which tells callers there
    /// is no numeric range.
    /// </summary>
    public bool GetRange<T>(ref T minValue, ref T maxValue)
    {
      return false;
    }
    public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, 
      ref string maxMessage)
    {
      var ret = false;

      // The two-argument overload returns false, so this branch never runs: the messages stay as
      // passed in and the result is false.
      if (GetRange(ref minValue, ref maxValue))
      {
        minMessage = string.Empty;
        maxMessage = string.Empty;
        ret = true;
      }

      return ret;
    }
    /// <summary>
    /// T must be string or object, because the constant text is boxed and cast to T. Any other T
    /// throws InvalidCastException after the list has already been cleared. The list is replaced,
    /// not appended to, so on success it holds exactly one entry.
    /// </summary>
    public bool GetEnumRange<T>(ref List<T> enumRange)
    {
      enumRange.Clear();
      enumRange.Add((T)(object)_stringValue);

      return true;
    }
    public ValueFormat DefaultValueFormat { get; set; }
    public bool GetValue(ref byte[] value)
    {
      return false;
    }
    /// <summary>
    /// The format argument is ignored, so every format yields the same text.
    /// </summary>
    public bool GetValue(ref string value, ref string unit, ValueFormat format)
    {
      value = _stringValue;
      unit = _unit;
      
      return true;
    }
    public bool GetValue<T>(ref T value, ref string unit)
    {
      return false;
    }
    /// <summary>
    /// Both SetValue overloads report success without storing anything, so a later read still
    /// returns the constant.
    /// </summary>
    public bool SetValue(string value)
    {
      return true;
    }
    public bool SetValue<T>(T value)
    {
      return true;
    }
    /// <summary>
    /// Reports success but leaves description untouched.
    /// </summary>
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
      return false;
    }
    public bool GetDefaultValue<T>(ref T value, ref string unit)
    {
      return false;
    }
    public bool SetDefaultValue()
    {
      return false;
    }
    /// <summary>
    /// Only the unit is kept. The value is ignored and the call still returns false.
    /// </summary>
    public bool SetDefaultValue<T>(T value, string unit)
    {
      bool ret = false;

      _unit = unit;
      return ret;
    }
    public bool GetRawValue<T>(ref T value)
    {
      return false;
    }
    public event System.EventHandler<GenericEventArgs<IParameterModel>> Changed;
    /// <summary>
    /// Raised only through the protected OnRangeChanged.
    /// </summary>
    public event System.EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;
    protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
    {
      var changed = Changed;
      if(null != changed)
        changed(this, e);
    }
    protected virtual void OnRangeChanged(GenericEventArgs<IParameterModel> e)
    {
      var rangeChanged = RangeChanged;
      if(null != rangeChanged)
        rangeChanged(this, e);
    }
    #endregion
  }
}
