/*
 * Presents a drive's touch probe function parameter to a view and warns when the chosen trigger
 * source lacks a configuration it depends on. Initialize looks up parameter entries in the
 * dictionary by the index and subindex held by the two drive description objects, binds three
 * combo view models and caches the struct members it reads later. Release drops those references.
 * Show refreshes the combo data, edge flags and message, so it expects Initialize to have run
 * first. UpdateMessage runs on Initialize, on Show and whenever the state or source member raises
 * Changed, and reads the cached sensor and encoder members to choose the text.
 */
using System;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Common;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Classes.TouchProbe
{
  /// <summary>
  /// The edge flags are read from the drive parameter on every get, so the view model keeps no
  /// lasting copy of them; the message fields are the only state it computes itself.
  /// </summary>
  public class TouchProbeViewModel : ViewModelBase
  {
    #region Enums

    /// <summary>
    /// Matched against the raw value of the source member; 0, 1 and 2 map to these members in
    /// order, and any other value takes the default branch of UpdateMessage and clears the message.
    /// </summary>
    private enum ESource
    {
      DigitalInput = 0,
      MainSensorIndex,
      DefinedByParameter
    }

    /// <summary>
    /// The value a digital input's functionality selection parameter must hold for
    /// IsDigitalInputWithTouchProbeConfigured to count that input.
    /// </summary>
    private enum EDigitalInputFunctionality
    {
      TouchProbe = 26
    }

    /// <summary>
    /// Compared with the raw Sensor1Type value; only this one value is checked for sensor 1.
    /// </summary>
    private enum ESensor1Functionality
    {
      DigitalIncrementalEncoder = 1
    }

    /// <summary>
    /// Compared with the raw Sensor2Type value: 1 selects the digital encoder 2 check and 2 selects
    /// the analog encoder check.
    /// </summary>
    private enum ESensor2Functionality
    {
      DigitalIncrementalEncoder = 1,
      AnalogIncrementalEncoder
    }

    /// <summary>
    /// Compared with the MainSensor member of the control structure; a value other than 1 or 2
    /// matches neither, so IsMainSensorWithIndexConfigured returns false.
    /// </summary>
    private enum EMainSensor
    {
      Sensor1 = 1,
      Sensor2
    }

    #endregion
    
    #region Members

    /// <summary>
    /// The four injected dependencies may be null; every Init method checks its drive object or the
    /// dictionary before use.
    /// </summary>
    private readonly ParameterDictionaryProxy            _parameterDictionary;
    private readonly InputsOutputsProxy                  _inputsOutputs;
    private readonly DcsCanOpenDrive                     _dcsCanOpenDrive;
    private readonly DcsElvetraDrive                      _dcsElvetraDrive;

    /// <summary>
    /// Starts false; Initialize sets it true and any failed touch probe lookup clears it again.
    /// </summary>
    private bool                                         _isTouchProbeSupported;
    /// <summary>
    /// Written only by the constructor, which sets it true.
    /// </summary>
    private bool                                         _isUsedInStartupWizard;

    /// <summary>
    /// Created lazily by the property getters; Release nulls these fields so the next access builds
    /// fresh, unbound combo view models.
    /// </summary>
    private ParameterComboViewModel                      _stateViewModel;
    private ParameterComboViewModel                      _modeViewModel;
    private ParameterComboViewModel                      _sourceViewModel;

    /// <summary>
    /// Null when the drive entry lacks the member; the edge getters then report false and the
    /// setters write nothing.
    /// </summary>
    private ParameterStructVariableProxy                 _positiveEdgeState;
    private ParameterStructVariableProxy                 _negativeEdgeState;

    /// <summary>
    /// Caches only; both are overwritten from the parameter on every get and set.
    /// </summary>
    private bool                                         _isPositiveEdgeEnabled;
    private bool                                         _isNegativeEdgeEnabled;

    /// <summary>
    /// Read only by the warning logic; each stays null when its entry or member is missing, which
    /// makes the matching check return false.
    /// </summary>
    private ParameterStructVariableProxy                 _mainSensor;
    private ParameterStructVariableProxy                 _sensor1;
    private ParameterStructVariableProxy                 _sensor2;

    private ParameterStructVariableProxy                 _digitalIncrementalEncoder1Index;
    private ParameterStructVariableProxy                 _digitalIncrementalEncoder2Index;
    private ParameterStructVariableProxy                 _analogIncrementalEncoderIndex;

    /// <summary>
    /// Bound message state; IsWarning is true only while UpdateMessage leaves a message shown.
    /// </summary>
    private bool                                         _isMessageVisible;
    private bool                                         _isWarning;
    private string                                       _messageText = "";
    private string                                       _adviceText = "";

    #endregion
    
    #region Constructor

    public TouchProbeViewModel( ParameterDictionaryProxy parameterDictionary, InputsOutputsProxy inputsOutputs, DcsCanOpenDrive dcsCanOpenDrive, DcsElvetraDrive dcsElvetraDrive )
    {
      // Goes through the setter, so a property change is raised even before any field is assigned.
      IsUsedInStartupWizard = true;

      _parameterDictionary = parameterDictionary;
      _inputsOutputs       = inputsOutputs;
      _dcsCanOpenDrive     = dcsCanOpenDrive;
      _dcsElvetraDrive      = dcsElvetraDrive;
    }

    #endregion

    #region Properties

    public bool IsTouchProbeSupported
    {
      get 
      {
        return _isTouchProbeSupported;
      }

      private set
      {
        if( value != _isTouchProbeSupported )
        {
          _isTouchProbeSupported = value;

          OnPropertyChanged( "IsTouchProbeSupported" );
        }
      }
    }

    public bool IsUsedInStartupWizard 
    {
      get
      {
        return _isUsedInStartupWizard;
      }

      private set
      {
        if( value != _isUsedInStartupWizard )
        {
          _isUsedInStartupWizard = value;

          OnPropertyChanged( "IsUsedInStartupWizard" );
        }
      }
    }

    public ParameterDictionaryProxy ParameterDictionary
    {
      get
      {
        return _parameterDictionary;
      }
    }

    public InputsOutputsProxy InputsOutputs
    {
      get
      {
        return _inputsOutputs;
      }
    }

    public DcsCanOpenDrive DcsCanOpenDrive
    {
      get
      {
        return _dcsCanOpenDrive;
      }
    }

    public DcsElvetraDrive DcsElvetraDrive
    {
      get
      {
        return _dcsElvetraDrive;
      }
    }

    /// <summary>
    /// Nullable so it can bind to a three-state control. The setter first re-reads the parameter,
    /// then writes 1 or 0 only when the value differs and is not null. Example: the parameter holds
    /// 0 and the user checks the box, so value is true, SetValue(1) runs and on success the cache
    /// becomes true.
    /// </summary>
    public bool? IsPositiveEdgeEnabled
    {
      get 
      {
        _isPositiveEdgeEnabled = GetPositiveEdgeState();

        return _isPositiveEdgeEnabled;
      }
      set 
      {
        _isPositiveEdgeEnabled = GetPositiveEdgeState();

        // A null value differs from any bool, but the check below stops it from being written.
        if( _isPositiveEdgeEnabled != value )
        {
          if( _positiveEdgeState != null && value != null )
          {
            long                               newPositiveEdgeState = value.Value ? 1 : 0;

            if( _positiveEdgeState.SetValue( newPositiveEdgeState ) )
            {
              _isPositiveEdgeEnabled = (bool)value;
            }
          }
        }

        // Raised even when nothing was written or SetValue failed, so the bound view re-reads the
        // getter and shows the value the parameter actually holds.
        OnPropertyChanged( "IsPositiveEdgeEnabled" );
      }
    }

    public bool? IsNegativeEdgeEnabled
    {
      get 
      {
        _isNegativeEdgeEnabled = GetNegativeEdgeState();

        return _isNegativeEdgeEnabled;
      }
      set 
      {
        _isNegativeEdgeEnabled = GetNegativeEdgeState();

        if( _isNegativeEdgeEnabled != value )
        {
          if( _negativeEdgeState != null && value != null )
          {
            long                               newNegativeEdgeState = value.Value ? 1 : 0;

            if( _negativeEdgeState.SetValue( newNegativeEdgeState ) )
            {
              _isNegativeEdgeEnabled = (bool)value;
            }
          }
        }

        // Same reason as for the positive edge: the view re-queries and reverts if the write did
        // not take.
        OnPropertyChanged( "IsNegativeEdgeEnabled" );
      }
    }

    /// <summary>
    /// The getter creates the combo view model on first access through the private setter, so
    /// listeners are notified of the new instance.
    /// </summary>
    public ParameterComboViewModel StateViewModel
    {
      get
      {
        if( _stateViewModel == null )
        {
          // Labels are hidden on all three combos created here.
          StateViewModel = new ParameterComboViewModel{ ShowLabel = false };
        }

        return _stateViewModel;
      }
      private set
      {
        if( value != _stateViewModel )
        {
          _stateViewModel = value;
          
          OnPropertyChanged( "StateViewModel" );
        }
      }
    }

    public ParameterComboViewModel ModeViewModel
    {
      get
      {
        if( _modeViewModel == null )
        {
          ModeViewModel = new ParameterComboViewModel{ ShowLabel = false };
        }

        return _modeViewModel;
      }
      private set
      {
        if( value != _modeViewModel )
        {
          _modeViewModel = value;
          
          OnPropertyChanged( "ModeViewModel" );
        }
      }
    }

    public ParameterComboViewModel SourceViewModel
    {
      get
      {
        if( _sourceViewModel == null )
        {
          SourceViewModel = new ParameterComboViewModel{ ShowLabel = false };
        }

        return _sourceViewModel;
      }
      private set
      {
        if( value != _sourceViewModel )
        {
          _sourceViewModel = value;
          
          OnPropertyChanged( "SourceViewModel" );
        }
      }
    }

    /// <summary>
    /// The setters of these four message properties raise a change on every assignment, even when
    /// the value is the same.
    /// </summary>
    public bool IsMessageVisible
    {
      get
      {
        return _isMessageVisible;
      }
      set
      {
        _isMessageVisible = value;

        OnPropertyChanged( "IsMessageVisible"  );
      }
    }

    public bool IsWarning
    {
      get
      {
        return _isWarning;
      }
      set
      {
        _isWarning = value;

        OnPropertyChanged( "IsWarning" );
      }
    }

    public string MessageText
    {
      get 
      { 
        return _messageText;
      }
      set 
      { 
        _messageText = value;

        OnPropertyChanged( "MessageText" );
      } 
    }

    public string AdviceText
    {
      get 
      { 
        return _adviceText;
      }
      set 
      { 
        _adviceText = value;

        OnPropertyChanged( "AdviceText" );
      } 
    }

    #endregion

    #region Methods

    /// <summary>
    /// Order matters: InitTouchProbeFunction must run before InitTriggers because the edge getters
    /// read the members it caches, and all sensor and encoder lookups must finish before
    /// UpdateMessage, which reads them.
    /// </summary>
    public void Initialize()
    {
      // Set true first so that any failed lookup in the steps below can clear it; if the CANopen
      // drive object is null it stays true.
      IsTouchProbeSupported = true;

      InitTouchProbeFunction();
      InitTriggers();

      InitMainSensor();            // From Control Structure
      InitSensorConfiguration();   // Sensor1_2Type
      InitDigitalIncrementalEncoder1();
      InitDigitalIncrementalEncoder2();
      InitAnalogIncrementalEncoder();

      UpdateMessage();
    }

    /// <summary>
    /// Drops the cached references and combo view models; Initialize has to run again before the
    /// warning logic can find any configuration.
    /// </summary>
    public void Release()
    {
      ReleaseTouchProbeFunction();
      ReleaseTriggers();

      ReleaseMainSensor();
      ReleaseSensorConfiguration();
      ReleaseDigitalIncrementalEncoder1();
      ReleaseDigitalIncrementalEncoder2();
      ReleaseAnalogIncrementalEncoder();
    }

    private void ReleaseAnalogIncrementalEncoder()
    {
      _analogIncrementalEncoderIndex = null;
    }

    private void ReleaseDigitalIncrementalEncoder2()
    {
      _digitalIncrementalEncoder2Index = null;
    }

    private void ReleaseDigitalIncrementalEncoder1()
    {
      _digitalIncrementalEncoder1Index = null;
    }

    private void ReleaseSensorConfiguration()
    {
      _sensor1 = null;
      _sensor2 = null;
    }

    private void ReleaseMainSensor()
    {
      _mainSensor = null;
    }

    private void ReleaseTriggers()
    {
      // Only the cached flags are cleared; the edge getters still read from their members on the
      // next access.
      _isPositiveEdgeEnabled = false;
      _isNegativeEdgeEnabled = false;
    }

    private void ReleaseTouchProbeFunction()
    {
      // Assigned to the fields directly, bypassing the setters, so no property change is raised
      // here.
      _stateViewModel  = null;
      _modeViewModel   = null;
      _sourceViewModel = null;
    }

    /// <summary>
    /// The setter compares the freshly read value with itself, so nothing is written back; the
    /// assignment only raises the change notifications that refresh the view.
    /// </summary>
    private void InitTriggers()
    {
      IsPositiveEdgeEnabled = GetPositiveEdgeState();
      IsNegativeEdgeEnabled = GetNegativeEdgeState();
    }

    /// <summary>
    /// Finds the touch probe function entry by the CANopen drive's index and subindex; when the
    /// entry is missing the feature is marked unsupported and no combo is bound.
    /// </summary>
    private void InitTouchProbeFunction()
    {
      if( DcsCanOpenDrive != null )
      {
        ParameterEntryProxy                    touchProbeFunction;

        if( SearchParameter( DcsCanOpenDrive.TouchProbeFunction.Index, DcsCanOpenDrive.TouchProbeFunction.SubIndex, out touchProbeFunction ) )
        {
          InitState( touchProbeFunction );
          InitMode( touchProbeFunction );
          InitSource( touchProbeFunction );
          InitPositiveEdge( touchProbeFunction );
          InitNegativeEdge( touchProbeFunction );
        }
        else
        {
          IsTouchProbeSupported = false;
        }
      }
    }

    /// <summary>
    /// Binds the state combo to its member and subscribes to Changed so a new state value reruns
    /// UpdateMessage and updates IsWarning.
    /// </summary>
    private void InitState( ParameterEntryProxy touchProbeFunction )
    {
      if( touchProbeFunction != null )
      {
        ParameterStructVariableProxy           variable;
        
        variable = touchProbeFunction.GetStructVariable( "STouchProbeFunctionType_State" );

        if( variable != null )
        {
          StateViewModel.InitModel( variable );

          variable.Changed += OnStateChanged;
        }
        else
        {
          IsTouchProbeSupported = false;
        }
      }
    }

    /// <summary>
    /// The mode combo is bound but not subscribed, because the message logic never reads the mode.
    /// </summary>
    private void InitMode( ParameterEntryProxy touchProbeFunction )
    {
      if( touchProbeFunction != null )
      {
        ParameterStructVariableProxy           variable;
        
        variable = touchProbeFunction.GetStructVariable( "STouchProbeFunctionType_Mode" );

        if( variable != null )
        {
          ModeViewModel.InitModel( variable );
        }
        else
        {
          IsTouchProbeSupported = false;
        }
      }
    }

    /// <summary>
    /// Subscribed like the state member, since the source value decides which warning check
    /// UpdateMessage runs.
    /// </summary>
    private void InitSource( ParameterEntryProxy touchProbeFunction )
    {
      if( touchProbeFunction != null )
      {
        ParameterStructVariableProxy           variable;
        
        variable = touchProbeFunction.GetStructVariable( "STouchProbeFunctionType_Source" );

        if( variable != null )
        {
          SourceViewModel.InitModel( variable );

          variable.Changed += OnSourceChanged;
        }
        else
        {
          IsTouchProbeSupported = false;
        }
      }
    }

    /// <summary>
    /// Keeps the member rather than a value, so the edge getter always reads the current parameter.
    /// </summary>
    private void InitPositiveEdge( ParameterEntryProxy touchProbeFunction )
    {
      if( touchProbeFunction != null )
      {
        _positiveEdgeState = touchProbeFunction.GetStructVariable( "STouchProbeFunctionType_SamplingAtPositiveEdge" );

        if( _positiveEdgeState == null )
        {
          IsTouchProbeSupported = false;
        }
      }
    }

    private void InitNegativeEdge( ParameterEntryProxy touchProbeFunction )
    {
      if( touchProbeFunction != null )
      {
        _negativeEdgeState = touchProbeFunction.GetStructVariable( "STouchProbeFunctionType_SamplingAtNegativeEdge" );

        if( _negativeEdgeState == null )
        {
          IsTouchProbeSupported = false;
        }
      }
    }

    /// <summary>
    /// Reads the main sensor member of the control structure entry; a missing entry or member
    /// leaves the field null and does not change IsTouchProbeSupported.
    /// </summary>
    private void InitMainSensor()
    {
      if( DcsElvetraDrive != null )
      {
        ParameterEntryProxy                    parameterEntry;

        if( SearchParameter( DcsElvetraDrive.ControlStructure.Index, DcsElvetraDrive.ControlStructure.SubIndex, out parameterEntry ) )
        {
          if( parameterEntry != null )
          {
            _mainSensor = parameterEntry.GetStructVariable( "SControlStructureBits_MainSensor" );
          }
        }
      }
    }

    /// <summary>
    /// Both sensor type members come from the same sensors configuration entry; either may be null
    /// on its own.
    /// </summary>
    private void InitSensorConfiguration()
    {
      if( DcsElvetraDrive != null )
      {
        ParameterEntryProxy                    parameterEntry;

        if( SearchParameter( DcsElvetraDrive.SensorsConfiguration.Index, DcsElvetraDrive.SensorsConfiguration.SubIndex, out parameterEntry ) )
        {
          if( parameterEntry != null )
          {
            _sensor1 = parameterEntry.GetStructVariable( "SSensorConfigBits_Sensor1Type" );
            _sensor2 = parameterEntry.GetStructVariable( "SSensorConfigBits_Sensor2Type" );
          }
        }
      }
    }

    /// <summary>
    /// Encoders 1 and 2 use the same member name but come from different entries, selected by the
    /// index and subindex of each type.
    /// </summary>
    private void InitDigitalIncrementalEncoder1()
    {
      if( DcsElvetraDrive != null )
      {
        ParameterEntryProxy                    parameterEntry;

        if( SearchParameter( DcsElvetraDrive.IncrementalEncoder1Type.Index, DcsElvetraDrive.IncrementalEncoder1Type.SubIndex, out parameterEntry ) )
        {
          if( parameterEntry != null )
          {
            _digitalIncrementalEncoder1Index = parameterEntry.GetStructVariable( "SIncEncoderType_Index" );
          }
        }
      }
    }

    private void InitDigitalIncrementalEncoder2()
    {
      if( DcsElvetraDrive != null )
      {
        ParameterEntryProxy                    parameterEntry;

        if( SearchParameter( DcsElvetraDrive.IncrementalEncoder2Type.Index, DcsElvetraDrive.IncrementalEncoder2Type.SubIndex, out parameterEntry ) )
        {
          if( parameterEntry != null )
          {
            _digitalIncrementalEncoder2Index = parameterEntry.GetStructVariable( "SIncEncoderType_Index" );
          }
        }
      }
    }

    private void InitAnalogIncrementalEncoder()
    {
      if( DcsElvetraDrive != null )
      {
        ParameterEntryProxy                    parameterEntry;

        if( SearchParameter( DcsElvetraDrive.AnalogIncrementalEncoderType.Index, DcsElvetraDrive.AnalogIncrementalEncoderType.SubIndex, out parameterEntry ) )
        {
          if( parameterEntry != null )
          {
            _analogIncrementalEncoderIndex = parameterEntry.GetStructVariable( "SAnalogIncEncoderType_Index" );
          }
        }
      }
    }
    
    /// <summary>
    /// Refreshes the combo data from the bound models, re-reads both edge flags and recomputes the
    /// message on each display.
    /// </summary>
    public void Show()
    {
      InitModelData();
      InitTriggers();
      UpdateMessage();
    }

    public void Hide()
    {
    }

    /// <summary>
    /// Reloads the data of each combo from its bound parameter member.
    /// </summary>
    private void InitModelData()
    {
      InitStateModelData();
      InitModeModelData();
      InitSourceModelData();
    }

    private void InitStateModelData()
    {
      // The getter creates the view model on demand, so this check passes on every call.
      if( StateViewModel != null )
      {
        StateViewModel.InitModelData();
      }
    }

    private void InitModeModelData()
    {
      if( ModeViewModel != null )
      {
        ModeViewModel.InitModelData();
      }
    }

    private void InitSourceModelData()
    {
      if( SourceViewModel != null )
      {
        SourceViewModel.InitModelData();
      }
    }
    
    /// <summary>
    /// Returns true only when a dictionary exists and its search yields a non-null entry; the out
    /// parameter is assigned on every path, null when there is no dictionary.
    /// </summary>
    private bool SearchParameter( ushort index, byte subIndex, out ParameterEntryProxy parameterEntry )
    {
      bool                                     found = false;

      if( ParameterDictionary != null )
      {
        parameterEntry = ParameterDictionary.SearchParameter( index, subIndex );

        if( parameterEntry != null )
        {
          found = true;
        }
      }
      else
      {
        parameterEntry = null;
      }

      return found;
    }

    /// <summary>
    /// True only when the read succeeds and the raw value is exactly 1; a value such as 2, a failed
    /// read or a missing member all give false.
    /// </summary>
    private bool GetPositiveEdgeState()
    {
      bool                                     currentState = false;

      if( _positiveEdgeState != null )
      {
        long                                   currentPositiveEdgeState = 0;
        string                                 unit = string.Empty;

        if( _positiveEdgeState.GetValue( ref currentPositiveEdgeState, ref unit ) )
        {
          currentState = currentPositiveEdgeState == 1;
        }
      }

      return currentState;
    }

    private bool GetNegativeEdgeState()
    {
      bool                                     currentState = false;

      if( _negativeEdgeState != null )
      {
        long                                   currentNegativeEdgeState = 0;
        string                                 unit = string.Empty;

        if( _negativeEdgeState.GetValue( ref currentNegativeEdgeState, ref unit ) )
        {
          currentState = currentNegativeEdgeState == 1;
        }
      }

      return currentState;
    }
    
    /// <summary>
    /// Sets IsWarning from the state (non-zero means warning), then picks a check by source.
    /// Example: state 1 and source 0 with one digital input set to 26 gives IsWarning true, then
    /// ResetMessage clears it, so a warning survives only alongside a visible message.
    /// </summary>
    private void UpdateMessage()
    {
      // Without both bound models nothing can be read, so any leftover message is cleared.
      if( StateViewModel != null && StateViewModel.Model != null && SourceViewModel != null && SourceViewModel.Model != null )
      {
        long                                   stateValue = 0;
        long                                   sourceValue = 0;
        // The unit returned by each read is ignored; the same variable is reused for both reads.
        string                                 unit = "";

        if( StateViewModel.Model.GetValue( ref stateValue, ref unit ))
        {
          IsWarning = ( stateValue == 0 ? false : true );

          if( SourceViewModel.Model.GetValue( ref sourceValue, ref unit ))
          {
            // The long is cast to the enum without a range check, so out-of-range values reach the
            // default branch.
            switch( (ESource)sourceValue )
            {
              case ESource.DigitalInput:
              // Defined-by-parameter is treated like a digital input source and needs an input set
              // to the touch probe function.
              case ESource.DefinedByParameter:
              {
                UpdateDigitalInputWarnings();
                break;
              }
              case ESource.MainSensorIndex:
              {
                UpdateMainSensorWarnings();
                break;
              }
              default:
              {
                ResetMessage();
                break;
              }
            }
          }
          else
          {
            ResetMessage();
          }
        }
        else
        {
          ResetMessage();
        }
      }
      else
      {
        ResetMessage();
      }
    }

    /// <summary>
    /// Shows the no-digital-input message and advice when no digital input is set to the touch
    /// probe function, and clears the message otherwise.
    /// </summary>
    private void UpdateDigitalInputWarnings()
    {
      if( IsDigitalInputWithTouchProbeConfigured() == false )
      {
        IsMessageVisible = true;
        MessageText      = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgNoDigitalInputForTouchProbe];
        AdviceText       = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceNoDigitalInputForTouchProbe];
      }
      else
      {
        ResetMessage();
      }
    }

    /// <summary>
    /// Two levels: when no sensor has an index configured, the message has no advice; when some
    /// sensor has one but the main sensor does not, both message and advice are shown.
    /// </summary>
    private void UpdateMainSensorWarnings()
    {
      if( IsSensorWithIndexConfigured() )
      {
        if( IsMainSensorWithIndexConfigured() )
        {
          ResetMessage();
        }
        else
        {
          IsMessageVisible = true;
          MessageText      = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgMainSensorNoIndexSupport];
          AdviceText       = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceMainSensorNoIndexSupport];
        }
      }
      else
      {        
        IsMessageVisible = true;
        MessageText      = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgNoSensorWithIndex];
        AdviceText       = "";
      }
    }

    /// <summary>
    /// Tries encoder 1 on sensor 1, then digital encoder 2 on sensor 2, then the analog encoder on
    /// sensor 2, stopping at the first success. Example: Sensor1Type 1 with encoder 1 index 0, and
    /// Sensor2Type 2 with analog index 3, returns true from the third check.
    /// </summary>
    private bool IsSensorWithIndexConfigured()
    {
      bool                                     indexSupported = false;

      if( IsSensor1ConfiguredFor( ESensor1Functionality.DigitalIncrementalEncoder ) )
      {
        indexSupported = IsDigitalIncrementalEncoder1ConfiguredForIndex();
      }

      if( indexSupported == false && IsSensor2ConfiguredFor( ESensor2Functionality.DigitalIncrementalEncoder ) )
      {
        indexSupported = IsDigitalIncrementalEncoder2ConfiguredForIndex();
      }

      if( indexSupported == false && IsSensor2ConfiguredFor( ESensor2Functionality.AnalogIncrementalEncoder ) )
      {
        indexSupported = IsAnalogIncrementalEncoderConfiguredForIndex();
      }

      return indexSupported;
    }

    /// <summary>
    /// Checks only the sensor the main sensor member selects; if it selects neither sensor 1 nor 2,
    /// the result is false.
    /// </summary>
    private bool IsMainSensorWithIndexConfigured()
    {
      bool                                     indexSupported = false;

      if( IsMainSensorConfiguredForSensor( EMainSensor.Sensor1 ) )
      {
        if( IsSensor1ConfiguredFor( ESensor1Functionality.DigitalIncrementalEncoder ) )
        {
          indexSupported = IsDigitalIncrementalEncoder1ConfiguredForIndex();
        }
      }
      else if( IsMainSensorConfiguredForSensor( EMainSensor.Sensor2 ) )
      {
        if( IsSensor2ConfiguredFor( ESensor2Functionality.DigitalIncrementalEncoder ) )
        {
          indexSupported =  IsDigitalIncrementalEncoder2ConfiguredForIndex();
        }
        else if( IsSensor2ConfiguredFor( ESensor2Functionality.AnalogIncrementalEncoder ) )
        {
          indexSupported = IsAnalogIncrementalEncoderConfiguredForIndex();
        }
      }
      
      return indexSupported;
    }

    /// <summary>
    /// Compares the raw member value with the enum cast to int; a failed read counts as not
    /// configured.
    /// </summary>
    private bool IsMainSensorConfiguredForSensor( EMainSensor eMainSensor )
    {
      bool                                     configured = false;

      if( _mainSensor != null )
      {
        long                                   mainSensorConfiguration = 0;
        string                                 unit = "";

        if( _mainSensor.GetValue( ref mainSensorConfiguration, ref unit) && mainSensorConfiguration == (int)eMainSensor )
        {
          configured = true;
        }
      }

      return configured;
    }

    /// <summary>
    /// Same pattern for the sensor type members; a missing member or failed read gives false.
    /// </summary>
    private bool IsSensor1ConfiguredFor( ESensor1Functionality eSensor1Functionality )
    {
      bool                                     configured = false;

      if( _sensor1 != null )
      {
        long                                   sensor1Configuration = 0;
        string                                 unit = "";

        if( _sensor1.GetValue( ref sensor1Configuration, ref unit) && sensor1Configuration == (int)eSensor1Functionality )
        {
          configured = true;
        }
      }

      return configured;
    }

    private bool IsSensor2ConfiguredFor( ESensor2Functionality eSensor2Functionality )
    {
      bool                                     configured = false;

      if( _sensor2 != null )
      {
        long                                   sensor2Configuration = 0;
        string                                 unit = "";

        if( _sensor2.GetValue( ref sensor2Configuration, ref unit) && sensor2Configuration == (int)eSensor2Functionality )
        {
          configured = true;
        }
      }

      return configured;
    }

    /// <summary>
    /// Any non-zero index value counts as configured; zero, a failed read or a missing member give
    /// false.
    /// </summary>
    private bool IsDigitalIncrementalEncoder1ConfiguredForIndex()
    {
      bool                                     configured = false;

      if( _digitalIncrementalEncoder1Index != null )
      {
        long                                   index = 0;
        string                                 unit = "";

        if( _digitalIncrementalEncoder1Index.GetValue( ref index, ref unit ) && index != 0 )
        {
          configured = true;
        }
      }

      return configured;
    }

    private bool IsDigitalIncrementalEncoder2ConfiguredForIndex()
    {
      bool                                     configured = false;

      if( _digitalIncrementalEncoder2Index != null )
      {
        long                                   index = 0;
        string                                 unit = "";

        if( _digitalIncrementalEncoder2Index.GetValue( ref index, ref unit ) && index != 0 )
        {
          configured = true;
        }
      }

      return configured;
    }

    private bool IsAnalogIncrementalEncoderConfiguredForIndex()
    {
      bool                                     configured = false;

      if( _analogIncrementalEncoderIndex != null )
      {
        long                                   index = 0;
        string                                 unit = "";

        if( _analogIncrementalEncoderIndex.GetValue( ref index, ref unit ) && index != 0 )
        {
          configured = true;
        }
      }

      return configured;
    }

    /// <summary>
    /// Scans the digital inputs in order and stops at the first whose functionality selection reads
    /// 26; inputs without that parameter or with a failed read are skipped, and an empty list gives
    /// false.
    /// </summary>
    private bool IsDigitalInputWithTouchProbeConfigured()
    {
      bool                                     digitalInputConfigured = false;

      if( InputsOutputs != null )
      {
        IParameterModel                        functionalitySelectionParameter;
        long                                   functionalitySelectionValue;
        string                                 unit;

        foreach( DigitalInputProxy digitalInput in InputsOutputs.DigitalInputItems )
        {
          functionalitySelectionParameter = digitalInput.FunctionalitySelectionParameter;

          if( functionalitySelectionParameter != null )
          {
            // Reset on each pass so a failed read cannot reuse the previous input's value.
            functionalitySelectionValue = 0;
            unit                        = "";

            if( functionalitySelectionParameter.GetValue( ref functionalitySelectionValue, ref unit ) )
            {
              if( functionalitySelectionValue == (int)EDigitalInputFunctionality.TouchProbe )
              {
                digitalInputConfigured = true;
                break;
              }
            }
          }
        }
      }

      return digitalInputConfigured;
    }

    /// <summary>
    /// Also clears IsWarning, so a non-zero state shows no warning once every condition is met.
    /// </summary>
    private void ResetMessage()
    {
      IsMessageVisible = false;
      IsWarning        = false;
      MessageText      = "";
      AdviceText       = "";
    }

    #endregion

    #region EventHandlers

    /// <summary>
    /// Changes to the source member rerun the whole message evaluation.
    /// </summary>
    private void OnSourceChanged( object sender, GenericEventArgs<IParameterModel> args )
    {
      UpdateMessage();
    }

    /// <summary>
    /// Changes to the state member rerun it too, since the state sets IsWarning.
    /// </summary>
    private void OnStateChanged( object sender, GenericEventArgs<IParameterModel> args )
    {
      UpdateMessage();
    }

    #endregion
  }
}
