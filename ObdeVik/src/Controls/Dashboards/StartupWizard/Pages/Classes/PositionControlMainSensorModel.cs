#region Using Directives
using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
#endregion Using Directives

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
   #region PositionControlMainSensorModel
   /// <summary>
   /// Presents the main sensor member of the control structure as text: a range entry of value 0 by
   /// its own label, every other entry by the sensor id and functionality text of the sensor
   /// connector with that index. Only sensors with a function are offered, sensor 3 only for an EC
   /// motor. A chosen text is mapped back to its index before writing.
   /// </summary>
   public class PositionControlMainSensorModel : IParameterModel
   #endregion
   {
      #region Private Variables
      private const int EcOnlySensorIndex = 3;
      private const long EcMotorTypeValue = 10;
      private readonly ConnectorsProxy _connectors;
      private readonly ParameterStructVariableProxy _mainSensorStructVariable;
      private PositionControlLoopModel _positionControlLoopModel;
      private ParameterEntryProxy _motorTypeParameterEntry;
      #endregion Private Variables

      #region Constructor
      public PositionControlMainSensorModel(ConnectorsProxy connectors, ParameterStructVariableProxy mainSensorStructVariable)
      {
         _connectors               = connectors;
         _mainSensorStructVariable = mainSensorStructVariable;
         AccessType                = AccessType.ReadWrite;
         DataType                  = DataType.String;
         DefaultValueFormat        = ValueFormat.Enum;
      }
      #endregion Constructor

      #region Properties
      /// <summary>
      /// Gets the main sensor struct variable, whose value is the index of the main sensor.
      /// </summary>
      public IParameterModel MainSensor { get { return _mainSensorStructVariable; } }
      /// <summary>
      /// True while this model writes a new main sensor and tells the position control loop model
      /// about it; the loop model then does not write back.
      /// </summary>
      public bool InternalUpdate { get; private set; }
      public string UniqueId { get { return _mainSensorStructVariable == null ? string.Empty : _mainSensorStructVariable.UniqueId; } }
      public string Label { get { return _mainSensorStructVariable == null ? string.Empty : _mainSensorStructVariable.Label; } }
      public UInt16 Index { get { return _mainSensorStructVariable == null ? (UInt16)0 : _mainSensorStructVariable.Index; } }
      public byte SubIndex { get { return _mainSensorStructVariable == null ? (byte)0 : _mainSensorStructVariable.SubIndex; } }
      public AccessType AccessType { get; private set; }
      public string AccessTypeLabel { get { return string.Empty; } }
      public bool IsWritable { get { return true; } }
      public bool IsReadable { get { return true; } }
      public bool IsSupported { get { return _mainSensorStructVariable != null; } }
      public bool IsPersistent { get { return true; } }
      public bool IsVisible { get { return true; } }
      public DataType DataType { get; private set; }
      public string DataTypeLabel { get { return string.Empty; } }
      public UInt32 SizeInBytes { get { return 0; } }
      public UInt32 SizeInBits { get { return 0; } }
      public string BitInfo { get { return string.Empty; } }
      public ValueFormat DefaultValueFormat { get; private set; }
      public UInt32 DecimalPlaces { get { return 0; } }
      public ParameterSpinnerMode SpinnerMode { get { return null; } }
      #endregion Properties

      #region Init
      public void InitPositionControlLoopModel(PositionControlLoopModel positionControlLoopModel)
      {
         _positionControlLoopModel = positionControlLoopModel;
      }

      public void InitMotorTypeParameter(ParameterEntryProxy motorTypeParameterEntry)
      {
         _motorTypeParameterEntry = motorTypeParameterEntry;
      }
      #endregion Init

      #region IParameterModel
      public bool IsUserLevelAvailable(string userLevel)
      {
         return _mainSensorStructVariable != null && _mainSensorStructVariable.IsUserLevelAvailable(userLevel);
      }

      public bool GetRange<T>(ref T minValue, ref T maxValue) { return false; }

      public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage) { return false; }

      /// <summary>
      /// Offers an entry of value 0 and the sensors with a function, as texts; T must be string.
      /// </summary>
      public bool GetEnumRange<T>(ref List<T> enumRange)
      {
         enumRange.Clear();
         var enumIndices = new List<long>();
         var enumValues  = new List<string>();
         bool result     = ReadEnumRange(ref enumIndices, ref enumValues);
         if (result)
         {
            for (int i = 0; i < enumIndices.Count; i++)
            {
               if (enumIndices[i] == 0 || IsSensorOffered(enumIndices[i]))
               {
                  enumRange.Add((T)(object)GetText(i, enumIndices, enumValues));
               }
            }
         }
         return result;
      }

      public bool GetValue(ref byte[] value) { return false; }

      public bool GetValue(ref string value, ref string unit, ValueFormat format)
      {
         bool result     = false;
         long sensorIndex = 0;
         var enumIndices = new List<long>();
         var enumValues  = new List<string>();
         if (_mainSensorStructVariable != null && _mainSensorStructVariable.GetValue(ref sensorIndex, ref unit) && ReadEnumRange(ref enumIndices, ref enumValues))
         {
            int position = enumIndices.IndexOf(sensorIndex);
            if (position >= 0)
            {
               value  = GetText(position, enumIndices, enumValues);
               unit   = string.Empty;
               result = true;
            }
         }
         return result;
      }

      public bool GetValue<T>(ref T value, ref string unit)
      {
         return _mainSensorStructVariable != null && _mainSensorStructVariable.GetValue(ref value, ref unit);
      }

      /// <summary>
      /// Takes the label of a range entry or the text of a sensor, writes that entry's index and
      /// then tells the position control loop model. False when no entry matches.
      /// </summary>
      public bool SetValue(string value)
      {
         bool result     = false;
         var enumIndices = new List<long>();
         var enumValues  = new List<string>();
         if (ReadEnumRange(ref enumIndices, ref enumValues))
         {
            for (int i = 0; i < enumIndices.Count; i++)
            {
               if (value == enumValues[i] || value == GetText(i, enumIndices, enumValues))
               {
                  InternalUpdate = true;
                  result         = _mainSensorStructVariable.SetValue(enumIndices[i]);
                  OnParameterChanged();
                  if (_positionControlLoopModel != null)
                  {
                     _positionControlLoopModel.OnParameterChanged();
                  }
                  InternalUpdate = false;
                  break;
               }
            }
         }
         return result;
      }

      public bool SetValue<T>(T value)
      {
         return SetValue(Convert.ToString(value));
      }

      public bool GetValueDescription(string value, ref string description) { return false; }

      public bool GetValueDescription<T>(T value, ref string description) { return false; }

      public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format) { return false; }

      public bool GetDefaultValue<T>(ref T value, ref string unit) { return false; }

      public bool SetDefaultValue() { return false; }

      public bool GetRawValue<T>(ref T value)
      {
         return _mainSensorStructVariable != null && _mainSensorStructVariable.GetRawValue(ref value);
      }

      public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

      public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

      /// <summary>
      /// Raises Changed (and RangeChanged, since the offered sensors follow the connectors), so the
      /// combo reloads the value and the range.
      /// </summary>
      public virtual void OnParameterChanged()
      {
         EventHandler<GenericEventArgs<IParameterModel>> changed = Changed;
         if (changed != null)
         {
            changed(this, new GenericEventArgs<IParameterModel>(this));
         }
         EventHandler<GenericEventArgs<IParameterModel>> rangeChanged = RangeChanged;
         if (rangeChanged != null)
         {
            rangeChanged(this, new GenericEventArgs<IParameterModel>(this));
         }
      }
      #endregion IParameterModel

      #region Helper
      private bool ReadEnumRange(ref List<long> enumIndices, ref List<string> enumValues)
      {
         return _mainSensorStructVariable != null
                && _mainSensorStructVariable.GetEnumRange(ref enumIndices) && _mainSensorStructVariable.GetEnumRange(ref enumValues)
                && enumIndices.Count > 0 && enumIndices.Count == enumValues.Count;
      }

      /// <summary>
      /// An entry of value 0 keeps its own label; a sensor without text from the connectors does too.
      /// </summary>
      private string GetText(int position, List<long> enumIndices, List<string> enumValues)
      {
         string text = enumValues[position];
         if (enumIndices[position] != 0 && _connectors != null)
         {
            string sensorText = _connectors.GetSensorIdFunctionality((int)enumIndices[position], true);
            if (!string.IsNullOrEmpty(sensorText))
            {
               text = sensorText.TrimEnd();
            }
         }
         return text;
      }

      private bool IsSensorOffered(long sensorIndex)
      {
         bool offered = false;
         if (_connectors != null && (sensorIndex != EcOnlySensorIndex || IsEcMotorType()))
         {
            foreach (var connector in _connectors.ConnectorItems)
            {
               if (connector.Type == ConnectorType.Sensor && connector.Index == sensorIndex)
               {
                  offered = connector.FunctionalityValue != 0;
                  break;
               }
            }
         }
         return offered;
      }

      private bool IsEcMotorType()
      {
         long motorType = 0;
         return _motorTypeParameterEntry != null && _motorTypeParameterEntry.GetRawValue(ref motorType) && motorType == EcMotorTypeValue;
      }
      #endregion Helper
   }
}
