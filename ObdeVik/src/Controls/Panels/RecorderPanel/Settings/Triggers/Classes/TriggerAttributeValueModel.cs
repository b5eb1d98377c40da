/*
 * Adapts a data recorder trigger attribute proxy to IParameterModel so parameter controls can show
 * and edit it. InitModel stores the proxy and, when it is not null, marks the model supported,
 * visible, readable and writable, using the attribute's name as its label. Range, value and
 * default value requests are forwarded only for double and long, chosen from the runtime type of
 * the passed-in value. The string, byte array and description accessors return false, and SetValue
 * raises Changed after every call.
 */
#region Using directives

using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;


#endregion

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers.Classes
{
  internal class TriggerAttributeValueModel : IParameterModel
  {
    #region constructors and destructor

    /// <summary>
    /// Leaves every property at its default and the attribute null until InitModel is called.
    /// </summary>
    public TriggerAttributeValueModel()
    {
    }

    public TriggerAttributeValueModel(DataRecorderTriggerAttributeProxy triggerAttribute)
    {
      InitModel(triggerAttribute);
    }

    #endregion // constructors and destructor

    #region methods

    /// <summary>
    /// Stores the argument even when it is null, but flags and label are set only for a non-null
    /// attribute, so a later null call keeps the earlier flags. Returns true only for a non-null
    /// attribute.
    /// </summary>
    public bool InitModel(DataRecorderTriggerAttributeProxy triggerAttribute)
    {
      var result = false;
      _triggerAttribute = triggerAttribute;
      if (triggerAttribute != null)
      {
        IsSupported = true;
        IsReadable = true;
        IsVisible = true;
        AccessType = AccessType.ReadWrite;
        IsWritable = true;
        Label = triggerAttribute.Name;
        result = true;
      }
      return result;
    }

    #endregion // methods

    #region IParameterModel methods

    public string UniqueId { get; private set; }

    public string Label { get; private set; }

    public ushort Index { get; private set; }

    public byte SubIndex { get; private set; }

    public AccessType AccessType { get; private set; }

    public string AccessTypeLabel { get; private set; }

    public bool IsWritable { get; private set; }

    public bool IsReadable { get; private set; }

    public bool IsSupported { get; private set; }

    public bool IsPersistent { get; private set; }

    public bool IsVisible { get; private set; }

    public bool IsUserLevelAvailable(string userLevel)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Always reports Float, whatever the attribute holds.
    /// </summary>
    public DataType DataType
    {
      get { return DataType.Float; }
    }

    public string DataTypeLabel { get; private set; }

    public uint SizeInBytes { get; private set; }

    public uint SizeInBits { get; private set; }

    public string BitInfo { get; private set; }

    /// <summary>
    /// The branch is chosen from minValue's runtime type: a double reads a double range, a long
    /// reads a long range. Any other type, a missing attribute or a failed proxy GetRange returns
    /// false.
    /// </summary>
    public bool GetRange<T>(ref T minValue, ref T maxValue)
    {
      bool result = false;
      if (_triggerAttribute != null)
      {
        if ((0.0).GetType() == minValue.GetType())
        {
          double min = 0.0;
          double max = 0.0;
          if (_triggerAttribute.GetRange(ref min, ref max))
          {
            minValue = (T)((object)min);
            maxValue = (T)((object)max);
            result = true;
          }
        }
        else if ((0L).GetType() == minValue.GetType())
        {
          long min = 0;
          long max = 0;
          if (_triggerAttribute.GetRange(ref min, ref max))
          {
            minValue = (T)((object)min);
            maxValue = (T)((object)max);
            result = true;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Delegates to the two-argument overload and, on success, sets both messages to empty strings;
    /// on failure the messages are left as passed.
    /// </summary>
    public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
    {
      var result = false;
      if (GetRange(ref minValue, ref maxValue))
      {
        minMessage = "";
        maxMessage = "";
        result = true;
      }
      return result;
    }

    public bool GetEnumRange<T>(ref List<T> enumRange)
    {
      return true;
    }

    /// <summary>
    /// Falls back to Float when there is no attribute or it reports Unknown.
    /// </summary>
    public ValueFormat DefaultValueFormat
    {
      get
      {
        var format = ValueFormat.Float;
        if (_triggerAttribute != null && _triggerAttribute.DefaultValueFormat != ValueFormat.Unknown)
        {
          format = _triggerAttribute.DefaultValueFormat;
        }
        return format;
      }
    }

    /// <summary>
    /// Zero when no attribute is set.
    /// </summary>
    public uint DecimalPlaces
    {
      get
      {
        uint decimalPlaces = 0;
        if (_triggerAttribute != null)
        {
          decimalPlaces = _triggerAttribute.DecimalPlaces;
        }
        return decimalPlaces;
      }
    }

    public bool GetValue(ref byte[] value)
    {
      return false;
    }

    public bool GetValue(ref string value, ref string unit, ValueFormat format)
    {
      return false;
    }

    /// <summary>
    /// The proxy writes its unit into _unit, which is copied to unit whenever an attribute exists,
    /// even if the type matches neither branch. True depends only on T being double or long, not on
    /// the proxy's result.
    /// </summary>
    public bool GetValue<T>(ref T value, ref string unit)
    {
      var result = false;
      if (_triggerAttribute != null)
      {
        if ((0.0).GetType() == value.GetType())
        {
          double val = 0.0;
          _triggerAttribute.GetValue(ref val, ref _unit);
          value = (T)((object)val);
          result = true;
        }
        else if ((0L).GetType() == value.GetType())
        {
          long val = 0;
          _triggerAttribute.GetValue(ref val, ref _unit);
          value = (T)((object)val);
          result = true;
        }
        unit = _unit;
      }
      return result;
    }

    public bool SetValue(string value)
    {
      return false;
    }

    /// <summary>
    /// Casts through object so a T holding a double or long unboxes to that exact type; other types
    /// or a missing attribute give false.
    /// </summary>
    public bool SetValue<T>(T value)
    {
      var result = false;

      if (_triggerAttribute != null)
      {
          if ((0.0).GetType() == value.GetType())
          {
              result = _triggerAttribute.SetValue((double)((object)value));
          }
          else if ((0L).GetType() == value.GetType())
          {
              result = _triggerAttribute.SetValue((long)((object)value));
          }
      }

      // Raised whatever the outcome, so listeners are notified even when nothing was written.
      OnParameterChanged();

      return result;
    }

    public bool GetValueDescription(string value, ref string description)
    {
      return false;
    }

    public bool GetValueDescription<T>(T value, ref string description)
    {
      return false;
    }

    public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
    {
      return false;
    }

    /// <summary>
    /// There is no separate default value; the current value from GetValue is returned as the
    /// default.
    /// </summary>
    public bool GetDefaultValue<T>(ref T value, ref string unit)
    {
      return GetValue(ref value, ref unit);
    }

    public bool SetDefaultValue()
    {
      return false;
    }

    public bool GetRawValue<T>(ref T value)
    {
      return false;
    }

    public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

    public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

    public ParameterSpinnerMode SpinnerMode { get; private set;}

    /// <summary>
    /// Public entry point that raises Changed with this model as the event parameter.
    /// </summary>
    public virtual void OnParameterChanged()
    {
      EventHandler<GenericEventArgs<IParameterModel>> handler = Changed;
      if (handler != null)
      {
        handler(this, new GenericEventArgs<IParameterModel>(this));
      }
    }

    /// <summary>
    /// Called when the value of a parameter has changed.
    /// </summary>
    /// <param name="e">Event argument</param>
    protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
    {
      EventHandler<GenericEventArgs<IParameterModel>> handler = Changed;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// RangeChanged is raised only through this method.
    /// </summary>
    protected virtual void OnRangeChanged(GenericEventArgs<IParameterModel> e)
    {
      EventHandler<GenericEventArgs<IParameterModel>> handler = RangeChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion // IParameterModel methods

    #region fields

    /// <summary>
    /// Null until InitModel receives a non-null attribute; every member that forwards to it checks
    /// for null first.
    /// </summary>
    private DataRecorderTriggerAttributeProxy _triggerAttribute;
    /// <summary>
    /// Holds the last unit written by the proxy and keeps it between GetValue calls.
    /// </summary>
    private string _unit;

    #endregion // fields
  }
}
