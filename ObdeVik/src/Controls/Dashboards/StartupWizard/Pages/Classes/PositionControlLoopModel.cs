/*
 * Presents the position-control loop choice as one enum-valued string parameter that merges the
 * first main-sensor entry with the controller-type entries. The constructor stores the connectors
 * and the controller type. The main-sensor variable, the main-sensor model and the motor-type
 * entry arrive later through the three Init methods, and until the main-sensor variable is set,
 * reads return the cached value and the enum list stays empty. Reading, listing and writing all
 * decide their outcome by asking the connector list whether any sensor index has a nonzero
 * functionality and whether the currently selected main sensor has one. Many remaining interface
 * members just return fixed results.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.Communication.Definitions;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
#endregion Using Directives

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
   #region PositionControlLoopModel
   public class PositionControlLoopModel : IParameterModel
   #endregion
   {
      #region Private Variables
      private string _uniqueId;
      /// <summary>
      /// Cached display value; only ReadCurrentValue refreshes it, so it stays null until a
      /// controller-type read succeeds with the main-sensor variable set.
      /// </summary>
      private string _stringValue;
      /// <summary>
      /// Unit reported with the cached value; it is taken from the controller-type read, even when
      /// the value shown is a main-sensor entry.
      /// </summary>
      private string _unit;
      private string _label;
      /// <summary>
      /// Source for mapping a sensor index to its functionality; when null, every index counts as
      /// having no functionality.
      /// </summary>
      private readonly ConnectorsProxy _connectors;
      /// <summary>
      /// Used without a null check in AddControllerTypeValueRange, so it must be non-null whenever
      /// the list includes controller-type entries.
      /// </summary>
      private readonly ParameterStructVariableProxy _controllerType;
      /// <summary>
      /// Null until InitMainSensorVariable; while null, ReadCurrentValue does nothing, GetEnumRange
      /// yields an empty list and SetValue returns false.
      /// </summary>
      private ParameterStructVariableProxy _mainSensorStructVariable;
      /// <summary>
      /// Target of writes in SetValue and receiver of change notifications; SetValue returns false
      /// while this is null.
      /// </summary>
      private PositionControlMainSensorModel _mainSensorModel;
      /// <summary>
      /// Read only by IsEcMotorType; while null, the motor never counts as EC.
      /// </summary>
      private ParameterEntryProxy _motorTypeParameterEntry;
      #endregion Private Variables

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the PositionControlLoopModel class.
      /// </summary>
      /// <param name="connectors"></param>
      /// <param name="controllerType"></param>
      public PositionControlLoopModel(ConnectorsProxy connectors, ParameterStructVariableProxy controllerType)
      {
          // Runs before the fields are assigned; it only sets properties, so order does not matter
          // here.
          SetPredefinedProperties();
          _connectors        = connectors;
          _controllerType    = controllerType;
      }
      #endregion Constructor

      #region Properties
      /// <summary>
      /// Gets the ControllerType.
      /// </summary>
      public IParameterModel ControllerType{ get { return _controllerType; } }
      /// <summary>
      /// Gets or sets the UniqueId.
      /// </summary>
      public string UniqueId                                              { get { return _uniqueId; } set { _uniqueId = value; } }
      /// <summary>
      /// Gets or sets the Label.
      /// </summary>
      public string Label                                                 { get { return _label; } set { _label = value; } }
      /// <summary>
      /// Gets or sets the Index.
      /// </summary>
      public UInt16 Index                                                 { get; set; }
      /// <summary>
      /// Gets or sets the SubIndex.
      /// </summary>
      public byte SubIndex                                                { get; set; }
      /// <summary>
      /// Gets or sets the AccessType.
      /// </summary>
      public AccessType AccessType                                        { get; set; }
      /// <summary>
      /// Gets or sets the AccessTypeLabel.
      /// </summary>
      public string AccessTypeLabel                                       { get; set; }
      /// <summary>
      /// Starts true and is set to true again by SetPredefinedProperties, so both must change
      /// together to alter the default.
      /// </summary>
      private bool _isWritable = true;
      /// <summary>
      /// Gets or sets the IsWritable.
      /// </summary>
      public bool IsWritable                                              { get { return _isWritable; } set { _isWritable = value; } }
      private bool _isReadable = true;
      /// <summary>
      /// Gets or sets the IsReadable.
      /// </summary>
      public bool IsReadable                                              { get { return _isReadable; } set { _isReadable = value; } }
      private bool _isSupported = true;
      /// <summary>
      /// Gets or sets the IsSupported.
      /// </summary>
      public bool IsSupported                                             { get { return _isSupported; } set { _isSupported = value; } }
      /// <summary>
      /// Gets or sets the IsPersistent.
      /// </summary>
      public bool IsPersistent                                            { get; set; }
      /// <summary>
      /// Gets or sets a value indicating whether IsVisible.
      /// </summary>
      public bool IsVisible                                               { get; set; }
      /// <summary>
      /// Gets or sets the DataType.
      /// </summary>
      public DataType DataType                                            { get; set; }
      /// <summary>
      /// Gets or sets the DataTypeLabel.
      /// </summary>
      public string DataTypeLabel                                         { get; set; }
      /// <summary>
      /// Gets or sets the SizeInBytes.
      /// </summary>
      public UInt32 SizeInBytes                                           { get; set; }
      /// <summary>
      /// Gets or sets the SizeInBits.
      /// </summary>
      public UInt32 SizeInBits                                            { get; set; }
      /// <summary>
      /// Gets or sets the BitInfo.
      /// </summary>
      public string BitInfo                                               { get; set; }
      /// <summary>
      /// Gets or sets the DecimalPlaces.
      /// </summary>
      public UInt32 DecimalPlaces                                         { get; set; }
      /// <summary>
      /// Gets or sets the Unit.
      /// </summary>
      public string Unit                                                  { get { return _unit; } set { _unit = value; } }
      /// <summary>
      /// Gets the SpinnerMode.
      /// </summary>
      public ParameterSpinnerMode SpinnerMode                             { get { return null; } }
      #endregion Properties

      #region SetPredefinedProperties
      /// <summary>
      /// Fixes the metadata that marks this as a read/write, visible, persistent string parameter
      /// whose value is normally shown in enum form; index and subindex are zero because it maps to
      /// no single object entry.
      /// </summary>
      private void SetPredefinedProperties()
      {
          AccessType            = AccessType.ReadWrite;
          AccessTypeLabel       = "";
          BitInfo               = "";
          DataType              = DataType.String;
          DataTypeLabel         = "";
          DecimalPlaces         = 0;
          DefaultValueFormat    = ValueFormat.Enum;
          Index                 = 0;
          SubIndex              = 0;
          IsPersistent          = true;
          IsReadable            = true;
          IsSupported           = true;
          IsVisible             = true;
          IsWritable            = true;
      }
      #endregion SetPredefinedProperties

      #region ReadCurrentValue
      private void ReadCurrentValue()
      {
         string value = string.Empty;
         string unit  = string.Empty;
         // Both sources are required; if either is missing or the controller-type read fails, the
         // previous cache stays in place.
         if (_controllerType != null && _mainSensorStructVariable != null && _controllerType.GetValue(ref value, ref unit, ValueFormat.Enum))
         {
            _stringValue   = value;
            _unit          = unit;

            var enumValues = new List<string>();
            var enumIndices = new List<long>();
            // Indices and labels are read as two lists; the code treats position 0 of the labels
            // as the first main-sensor choice and uses the indices only for functionality checks.
            if (_mainSensorStructVariable != null && _mainSensorStructVariable.GetEnumRange(ref enumIndices) && _mainSensorStructVariable.GetEnumRange(ref enumValues))
            {
               bool hasHallValues = false;
               // Stops at the first index whose connector has a nonzero functionality; with no
               // connectors or no matching sensor connectors, hasHallValues stays false.
               foreach (var enumIndex in enumIndices)
               {
                  if (!HasSensorNoneFunctionality(enumIndex))
                  {
                     hasHallValues = true;
                     break;
                  }
               }
               // The controller-type value is shown only when some sensor has a functionality and
               // the selected main sensor does too; otherwise the first main-sensor label is
               // shown.
               if (hasHallValues && !HasMainSensorNoneFunctionality())
               {
                  _stringValue = value;
                  _unit        = unit;
               }
               else
               {
                  // Example: labels [E0, E1] with no sensor functionality set anywhere gives E0 as
                  // the value, paired with the controller-type unit.
                  var mainSensorValue = enumValues[0];
                  _stringValue        = mainSensorValue;
                  _unit               = unit;
               }
               if (_mainSensorModel != null)
               {
                  // Notifies the main-sensor model after every successful enum read, whichever
                  // branch ran.
                  _mainSensorModel.OnParameterChanged();
               }
            }
         }
      }
      /// <summary>
      /// Reads the main-sensor selection as an index and checks that connector; a missing variable
      /// or a failed read counts as "none".
      /// </summary>
      private bool HasMainSensorNoneFunctionality()
      {
         long sensorIndex  = 0;
         var hasNoneSensor = true;
         string unit = string.Empty;
         if (_mainSensorStructVariable != null && _mainSensorStructVariable.GetValue(ref sensorIndex, ref unit))
         {
            hasNoneSensor = HasSensorNoneFunctionality(sensorIndex);
         }
         return hasNoneSensor;
      }
      #endregion ReadCurrentValue

      #region IsUserLevelAvailable
      /// <summary>
      /// Determines whether userLevel available.
      /// </summary>
      public bool IsUserLevelAvailable(string userLevel){ return true;}
      #endregion IsUserLevelAvailable

      #region GetRange
      /// <summary>
      /// Gets the range.
      /// </summary>
      public bool GetRange<T>(ref T minValue, ref T maxValue){ return false; }
      /// <summary>
      /// Gets the range.
      /// </summary>
      public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
      {
         // The two-argument overload always returns false, so this one does too and leaves both
         // messages untouched.
         bool result = false;
         if (GetRange(ref minValue, ref maxValue))
         {
            minMessage  = "";
            maxMessage  = "";
            result      = true;
         }
         return result;
      }
      #endregion GetRange

      #region GetEnumRange
      /// <summary>
      /// Gets the enum range.
      /// </summary>
      public bool GetEnumRange<T>(ref List<T> enumRange)
      {
         // Cleared first so the caller sees only this call's entries; if the main-sensor variable
         // is missing or its ranges cannot be read, the method still returns true with an empty
         // list.
         enumRange.Clear();
         var enumValues    = new List<string>();
         var enumIndices   = new List<long>();
         if (_mainSensorStructVariable != null && _mainSensorStructVariable.GetEnumRange(ref enumIndices) && _mainSensorStructVariable.GetEnumRange(ref enumValues))
         {
            bool hasHallValues = false;
            foreach (var enumIndex in enumIndices)
            {
               if (!HasSensorNoneFunctionality(enumIndex))
               {
                  hasHallValues = true;
                  break;
               }
            }
            // Example with first label E0 and controller types [C1, C2]: if the selected sensor
            // has a functionality, a non-EC motor gets [E0, C1, C2] and an EC motor gets [C1, C2].
            if (hasHallValues && !HasMainSensorNoneFunctionality())
            {
               // For an EC motor, the first main-sensor entry is left out, so only controller
               // types are offered.
               if (!IsEcMotorType())
               {
                  var mainSensorValue = enumValues[0];
                  enumRange.Add((T)(object)mainSensorValue);
               }
               AddControllerTypeValueRange(enumRange);
            }
            else if (hasHallValues && HasMainSensorNoneFunctionality())
            {
               var mainSensorValue = enumValues[0];
               enumRange.Add((T)(object)mainSensorValue);
               AddControllerTypeValueRange(enumRange);
            }
            else
            {
               // No sensor has any functionality, so the list holds E0 alone and the controller
               // types are hidden.
               var mainSensorValue = enumValues[0];
               enumRange.Add((T)(object)mainSensorValue);
            }
            if (_mainSensorModel != null)
            {
               _mainSensorModel.OnParameterChanged();
            }
         }
     
         // The result does not tell the caller whether any entries were added; check the list
         // count instead.
         return true; 
      }

      /// <summary>
      /// Appends controller-type labels in their own order, skipping null or empty ones; if that
      /// range cannot be read, nothing is added.
      /// </summary>
      private void AddControllerTypeValueRange<T>(List<T> enumRange)
      {
         var controllerTypeValueSet = new List<string>();
         if (_controllerType.GetEnumRange(ref controllerTypeValueSet))
         {
            foreach (var s in controllerTypeValueSet)
            {
               var controllerType = s;
               if (!string.IsNullOrEmpty(controllerType))
               {
                  // The boxed-string cast means T must be string, otherwise an
                  // InvalidCastException is thrown.
                  enumRange.Add((T)(object)controllerType);
               }
            }
         }
      }
      #endregion GetEnumRange

      #region DefaultValueFormat
      /// <summary>
      /// Gets or sets the DefaultValueFormat.
      /// </summary>
      public ValueFormat DefaultValueFormat { get; set; }
      #endregion DefaultValueFormat

      #region GetValue
      /// <summary>
      /// Gets the value.
      /// </summary>
      public bool GetValue(ref byte[] value) { return true;}
      /// <summary>
      /// Gets the value.
      /// </summary>
      public bool GetValue(ref string value, ref string unit, ValueFormat format )
      {
         // The caller must pass a non-null string, for example string.Empty; format is ignored,
         // and the result is always true.
         if (null == value) { throw new ArgumentNullException( "value" ); }
         // Refreshes the cache first; if the refresh cannot run, the value returned is whatever
         // was cached before, possibly null.
         ReadCurrentValue();
         value = _stringValue;
         unit  = _unit;
         return true; 
      }
      /// <summary>
      /// Gets the value.
      /// </summary>
      public bool GetValue<T>(ref T value, ref string unit) { return true; }
      #endregion GetValue

      #region HasSensorNoneFunctionality
      /// <summary>
      /// Finds the first sensor-type connector whose Index matches and reads its functionality
      /// selection; zero means none, and a failed read or no match also counts as none.
      /// </summary>
      private bool HasSensorNoneFunctionality(long sensorIndex)
      {
         var hasNoneFunctionality = true;
         if (_connectors != null)
         {
            foreach (var connector in _connectors.ConnectorItems)
            {
               if (connector.Type == ConnectorType.Sensor && connector.Index == sensorIndex)
               {
                  long functionality = 0;
                  string unit        = string.Empty;
                  if (connector.FunctionalitySelectionParameter.GetValue(ref functionality, ref unit) == false)
                     break;
                  
                  hasNoneFunctionality = (functionality == 0);
                  break;
               }
            }
         }
         return hasNoneFunctionality;
      }
      #endregion HasSensorNoneFunctionality

      #region SetValue
      /// <summary>
      /// Sets the value.
      /// </summary>
      public bool SetValue(string value)
      {
         bool result                = false;
         var enumValues             = new List<string>();
         var enumIndices            = new List<long>();
         // Needs both main-sensor objects and non-empty index and label ranges; otherwise nothing
         // is written and the result is false.
         if (_mainSensorStructVariable != null && _mainSensorModel != null 
             && _mainSensorStructVariable.GetEnumRange(ref enumIndices) && enumIndices.Count > 0 && _mainSensorStructVariable.GetEnumRange(ref enumValues) && enumValues.Count > 0)
         {
            var mainSensorValue = enumValues[0];
            // Choosing the first main-sensor label writes that label to the main-sensor model.
            if (value == mainSensorValue)
            {
               // While the main-sensor model reports InternalUpdate, the write is skipped and
               // success is reported.
               if (_mainSensorModel.InternalUpdate == false)
               {
                  result = _mainSensorModel.SetValue(mainSensorValue);
               }
               else
               {
                  result = true;
               }
            }
            else
            {
               // Any other value is treated as a controller-type choice; it is not written here.
               // Instead, the first index with a functionality is found, and the main sensor is
               // moved there if it currently has none.
               foreach (var enumIndex in enumIndices)
               {
                  if (!HasSensorNoneFunctionality(enumIndex))
                  {
                     if (HasMainSensorNoneFunctionality())
                     {
                        // Asks the connectors for the sensor-id text of that index, passing true,
                        // and uses it as the new main-sensor value.
                        string selectedSensorValue = _connectors.GetSensorIdFunctionality((int)enumIndex, true);
                        // An empty trim-character array makes TrimEnd remove trailing white space.
                        selectedSensorValue = selectedSensorValue.TrimEnd(new char[0]);
                        if (_mainSensorModel.InternalUpdate == false)
                        {
                           result = _mainSensorModel.SetValue(selectedSensorValue);
                        }
                        else
                        {
                           result = true; 
                        }
                     }
                     else
                     {
                        // The main sensor already has a functionality, so nothing needs to change.
                        // If no index has a functionality at all, the loop ends and the result
                        // stays false.
                        result = true; 
                     }
                     break;
                  }
               }
            }
            
         }
      
         return result; 
      }
      /// <summary>
      /// Sets the value.
      /// </summary>
      public bool SetValue<T>(T value) { return true; }
      #endregion SetValue

      #region GetValueDescription
      /// <summary>
      /// Gets the value description.
      /// </summary>
      public bool GetValueDescription(string value, ref string description) { return true; }
      /// <summary>
      /// Gets the value description.
      /// </summary>
      public bool GetValueDescription<T>(T value, ref string description){ return true;}
      #endregion GetValueDescription

      #region GetDefaultValue Overloads
      /// <summary>
      /// Gets the default value.
      /// </summary>
      public  bool GetDefaultValue(ref string value, ref string unit, ValueFormat format) { return false; }
      /// <summary>
      /// Gets the default value.
      /// </summary>
      public  bool GetDefaultValue<T>(ref T value, ref string unit){ return false; }
      /// <summary>
      /// Sets the default value.
      /// </summary>
      public  bool SetDefaultValue() { return false; }
      /// <summary>
      /// Sets the default value.
      /// </summary>
      public bool SetDefaultValue<T>(T value, string unit) { return true; }
      /// <summary>
      /// Gets the raw value.
      /// </summary>
      public bool GetRawValue<T>(ref T value) { return true; }
      /// <summary>
      /// Gets the raw value.
      /// </summary>
      public bool GetRawValue(ref byte[] value) { return true; }
      #endregion GetDefaultValue Overloads

      #region Property Interface
      #region Changed
      /// <summary>
      /// Backing delegate for Changed; it is swapped atomically by the accessors below and read
      /// once per raise.
      /// </summary>
      private EventHandler<GenericEventArgs<IParameterModel>> _changed;

      /// <summary>
      /// Occurs when Changed.
      /// </summary>
      public event EventHandler<GenericEventArgs<IParameterModel>> Changed
      {
         // Lock-free subscribe: combine with the current delegate and store it only if no other
         // thread replaced it meanwhile; otherwise retry with the newer delegate.
         add
         {
            EventHandler<GenericEventArgs<IParameterModel>> changed;
            EventHandler<GenericEventArgs<IParameterModel>> current = _changed;
            do
            {
               changed = current;
               current = System.Threading.Interlocked.CompareExchange(ref _changed, changed + value, changed);
            }
            while (current != changed);
         }
         // Same compare-and-swap retry as add, removing the handler; removing a handler that is
         // not subscribed leaves the delegate unchanged.
         remove
         {
            EventHandler<GenericEventArgs<IParameterModel>> changed;
            EventHandler<GenericEventArgs<IParameterModel>> current = _changed;
            do
            {
               changed = current;
               current = System.Threading.Interlocked.CompareExchange(ref _changed, changed - value, changed);
            }
            while (current != changed);
         }
      }

      #endregion Changed
      #region RangeChanged
      /// <summary>
      /// Backing delegate for RangeChanged; nothing shown here raises it except OnRange.
      /// </summary>
      private EventHandler<GenericEventArgs<IParameterModel>> _rangeChanged;

      /// <summary>
      /// Occurs when Range changed.
      /// </summary>
      public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged
      {
         add
         {
            EventHandler<GenericEventArgs<IParameterModel>> rangeChanged;
            EventHandler<GenericEventArgs<IParameterModel>> current = _rangeChanged;
            do
            {
               rangeChanged = current;
               current = System.Threading.Interlocked.CompareExchange(ref _rangeChanged, rangeChanged + value, rangeChanged);
            }
            while (current != rangeChanged);
         }
         remove
         {
            EventHandler<GenericEventArgs<IParameterModel>> rangeChanged;
            EventHandler<GenericEventArgs<IParameterModel>> current = _rangeChanged;
            do
            {
               rangeChanged = current;
               current = System.Threading.Interlocked.CompareExchange(ref _rangeChanged, rangeChanged - value, rangeChanged);
            }
            while (current != rangeChanged);
         }
      }

      #endregion RangeChanged

      /// <summary>
      /// Called when [value changed].
      /// </summary>
      public virtual void OnParameterChanged()
      {
         // Copies the delegate so an unsubscribe between the null check and the call cannot cause
         // a null invocation; the argument carries this model.
         EventHandler<GenericEventArgs<IParameterModel>> changed = _changed;
         if (changed != null)
         {
            changed(this, new GenericEventArgs<IParameterModel>(this));
         }
      }

      #region OnChanged
      /// <summary>
      /// Same as OnParameterChanged, but the caller supplies the event arguments.
      /// </summary>
      protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
      {
         EventHandler<GenericEventArgs<IParameterModel>> changed = _changed;
         if (changed != null) { changed(this, e); }
      }
      #endregion OnChanged

      #region OnRange
      /// <summary>
      /// Raises RangeChanged using the same local-copy pattern as the Changed raisers.
      /// </summary>
      protected virtual void OnRange(GenericEventArgs<IParameterModel> e)
      {
         EventHandler<GenericEventArgs<IParameterModel>> rangeChanged = _rangeChanged;
         if (rangeChanged != null) { rangeChanged(this, e); }
      }
      #endregion OnRange
      #endregion Property Interface

      /// <summary>
      /// Initializes the main sensor variable.
      /// </summary>
      /// <param name="mainSensorStructVariable">The main sensor struct variable.</param>
      public void InitMainSensorVariable(ParameterStructVariableProxy mainSensorStructVariable)
      {
         // Without this call, ReadCurrentValue, GetEnumRange and SetValue all stop at their null
         // checks.
         _mainSensorStructVariable = mainSensorStructVariable;
      }

      /// <summary>
      /// Initializes the main sensor model.
      /// </summary>
      /// <param name="mainSensorModel">The main sensor model.</param>
      public void InitMainSensorModel(PositionControlMainSensorModel mainSensorModel)
      {
         // Enables SetValue and the change notifications sent from the read paths.
         _mainSensorModel = mainSensorModel;
      }

      /// <summary>
      /// Initializes the motor type parameter.
      /// </summary>
      /// <param name="motorTypeParameterEntry">The motor type parameter entry.</param>
      public void InitMotorTypeParameter(ParameterEntryProxy motorTypeParameterEntry)
      {
         // Only IsEcMotorType reads this, to decide whether GetEnumRange drops the first
         // main-sensor entry.
         _motorTypeParameterEntry = motorTypeParameterEntry;
      }

      /// <summary>
      /// Returns true only when the raw motor-type value equals the EC motor id; a missing entry or
      /// a failed read gives false.
      /// </summary>
      private bool IsEcMotorType()
      {
         long motorType    = 0;
         bool isCommutatedMotor = false;
         if (_motorTypeParameterEntry != null && _motorTypeParameterEntry.GetRawValue(ref motorType))
         {
            if (motorType != (long)EMotorTypeId.DcMotor && motorType == (long)EMotorTypeId.EcMotor)
            {
               isCommutatedMotor = true;
            }
         }
         return isCommutatedMotor;
      }
   }
}
