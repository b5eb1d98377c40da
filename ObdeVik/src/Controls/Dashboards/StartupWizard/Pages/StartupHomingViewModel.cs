/*
 * Binds a drive's homing parameters to a wizard page and shows or hides entries to suit the
 * selected homing method. Initialize must run first: ConnectModelsWithParameters looks up each
 * parameter entry by index and subindex, hooks the homing-method Changed event and hands each
 * entry to its view model. Show then loads data into each view model in the same order, starting
 * with the homing method so the visibility flags are set first.
 * SetHomingMethodPropertiesVisibility writes the four flags on every Show and on every
 * homing-method change.
 */
namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
  using System;
  using CommonNetLib.Common;
  using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
  using CommonNetLib.Controls.Parameters;
  using CommonNetLib.Controls.WizardCtrl;
  using ManagedProxy.DtmAxis.Definitions;
  using ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
  using Controls.Dashboards.StartupWizard.Pages.BaseClasses;
  using Themes;

  public class StartupHomingViewModel :StartupWizardPageViewModelBase
  {
    #region member

    /// <summary>
    /// Edit and combo view models the page binds to, each created on first access through its
    /// property.
    /// </summary>
    private ParameterEditViewModel _homePositionViewModel;
    private ParameterEditViewModel _homeOffsetViewModel;
    private ParameterEditViewModel _homingSpeedSwitchViewModel;
    private ParameterEditViewModel _homingSpeedZeroViewModel;
    private ParameterEditViewModel _homingAccelerationViewModel;
    private ParameterEditViewModel _currentThresholdViewModel;
    private ParameterComboViewModel _homingMethodViewModel;

    /// <summary>
    /// Parameter entries found by SearchParameter in ConnectModelsWithParameters, each paired with
    /// the view model of the same name.
    /// </summary>
    private ParameterEntryProxy _homePositionModel;
    private ParameterEntryProxy _homeOffsetModel;
    private ParameterEntryProxy _homingSpeedSwitchModel;
    private ParameterEntryProxy _homingSpeedZeroModel;
    private ParameterEntryProxy _homingMethodModel;
    private ParameterEntryProxy _homingAccelerationModel;
    private ParameterEntryProxy _currentThresholdModel;

    /// <summary>
    /// Visibility flags written only by SetHomingMethodPropertiesVisibility, each raising a change
    /// notification when set.
    /// </summary>
    private bool _isHomingConfigurable;
    private bool _isCurrentThresholdVisible;
    private bool _isSpeedForIndexSearchVisible;
    private bool _isSpeedForSwitchSearchVisible;

    #endregion member

    #region Constructors and Destructors

    /// <summary>
    /// Passes the label straight to the base class, which takes care of it.
    /// </summary>
    public StartupHomingViewModel(String pageLabel)
      : base(pageLabel)
    {
      SetHelpId(0x30, 0x01, 0x0D, 0x00);
    }

    public StartupHomingViewModel(WizardPageViewModel parent)
      : base(parent)
    {
      // Looks up the page label in the shared resource dictionary and casts it to string, so that
      // key must hold a string value.
      Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelHomingKey]);
      SetHelpId(0x30, 0x01, 0x0D, 0x00);
    }

    #endregion

    #region publci interface
    public ParameterEditViewModel HomeOffsetViewModel
    {
      // Because the getter creates the instance when the field is null, it never returns null, and
      // the null checks in Show always pass.
      get { return _homeOffsetViewModel ?? (_homeOffsetViewModel = new ParameterEditViewModel() { ShowLabel = false, IsSpinnerVisible = false }); }
    }

    public ParameterEditViewModel HomePositionViewModel
    {
      get { return _homePositionViewModel ?? (_homePositionViewModel = new ParameterEditViewModel() { ShowLabel = false, IsSpinnerVisible = false }); }
    }

    public ParameterEditViewModel HomingSpeedSwitchViewModel
    {
      get { return _homingSpeedSwitchViewModel ?? (_homingSpeedSwitchViewModel = new ParameterEditViewModel() { ShowLabel = false, IsSpinnerVisible = false }); }
    }

    public ParameterEditViewModel HomingSpeedZeroViewModel
    {
      get { return _homingSpeedZeroViewModel ?? (_homingSpeedZeroViewModel = new ParameterEditViewModel() { ShowLabel = false, IsSpinnerVisible = false }); }
    }

    public ParameterComboViewModel HomingMethodViewModel
    {
      // Uses a combo rather than an edit box, since the homing method is picked from a list of
      // values.
      get { return _homingMethodViewModel ?? (_homingMethodViewModel = new ParameterComboViewModel() { ShowLabel = false }); }

    }

    public ParameterEditViewModel HomingAccelerationViewModel
    {
      get { return _homingAccelerationViewModel ?? (_homingAccelerationViewModel = new ParameterEditViewModel() { ShowLabel = false, IsSpinnerVisible = false }); }
    }

    public ParameterEditViewModel CurrentThresholdViewModel
    {
      get { return _currentThresholdViewModel ?? (_currentThresholdViewModel = new ParameterEditViewModel() { ShowLabel = false, IsSpinnerVisible = false}); }
    }

    /// <summary>
    /// The setter raises the notification even when the value is unchanged.
    /// </summary>
    public bool IsCurrentThresholdVisible
    {
      get { return _isCurrentThresholdVisible; }
      set
        {
        _isCurrentThresholdVisible = value;
        OnPropertyChanged("IsCurrentThresholdVisible");
        }
    }

    public bool IsSpeedForIndexSearchVisible
    {
      get { return _isSpeedForIndexSearchVisible; }
      set
      {
        _isSpeedForIndexSearchVisible = value;
        OnPropertyChanged("IsSpeedForIndexSearchVisible");
      }
    }

    public bool IsSpeedForSwitchSearchVisible
    {
      get { return _isSpeedForSwitchSearchVisible; }
      set
      {
        _isSpeedForSwitchSearchVisible = value;
        OnPropertyChanged("IsSpeedForSwitchSearchVisible");
      }
    }

    public bool IsHomingConfigurable
    {
      get { return _isHomingConfigurable; }
      set
        {
        _isHomingConfigurable = value;
        OnPropertyChanged("IsHomingConfigurable");
        }
    }

    #endregion public interface

    #region event handler

    /// <summary>
    /// Runs on each change to the homing-method parameter, so the shown fields follow the selection
    /// without waiting for the next Show.
    /// </summary>
    private void OnHomingMethodChanged(Object sender, GenericEventArgs<IParameterModel> arg)
    {
      SetHomingMethodPropertiesVisibility();
    }
    #endregion event handler

    #region Public Functions

    /// <summary>
    /// Returns false if the homing method is not found or any InitModel call fails.
    /// </summary>
    public override Boolean Initialize()
    {
      return ConnectModelsWithParameters();
    }

    public override Boolean Show()
    {
      // Starts false, so the result is true only if the homing-method data loads.
      bool result = false;
      if (HomingMethodViewModel != null)
      {
        result = HomingMethodViewModel.InitModelData();
        // Visibility is set right after the method value loads and before the other fields, so it
        // follows the value just read.
        SetHomingMethodPropertiesVisibility();
      }
      // Each later step runs only while every earlier InitModelData has returned true, so the
      // first failure skips the rest.
      if (result && HomePositionViewModel != null)
      {
        result = HomePositionViewModel.InitModelData();
      }
      if (result && HomeOffsetViewModel != null)
      {
        result = HomeOffsetViewModel.InitModelData();
      }
      if (result && HomingSpeedSwitchViewModel != null)
      {
        result = HomingSpeedSwitchViewModel.InitModelData();
      }
      if (result && HomingSpeedZeroViewModel != null)
      {
        result = HomingSpeedZeroViewModel.InitModelData();
      }
      if (result && HomingAccelerationViewModel != null)
      {
        result = HomingAccelerationViewModel.InitModelData();
      }
      if (result && CurrentThresholdViewModel != null)
      {
        result = CurrentThresholdViewModel.InitModelData();
      }

      return result;
    }

    #endregion

    #region private methods
    /// <summary>
    /// Maps the current homing method value to the four flags. If the model is null or GetValue
    /// fails, no flag changes.
    /// </summary>
    private void SetHomingMethodPropertiesVisibility()
    {
      long hmVal = 0;
      String unit = String.Empty;

      //Show or hide the speed and threshold entries based on the selected option
      if (_homingMethodModel != null && _homingMethodModel.GetValue(ref hmVal, ref unit))
      {
        // The cast does not check the value, so any number that matches no case below goes to the
        // default branch.
        Cia402HomingMethod hm = (Cia402HomingMethod)hmVal;

        switch (hm)
        {
          // Current-threshold methods show every entry, including the threshold. For example,
          // selecting one sets all four flags true.
          case Cia402HomingMethod.CurrentThresholdNegativeSpeed:
          case Cia402HomingMethod.CurrentThresholdPositiveSpeed:
          case Cia402HomingMethod.CurrentThresholdNegativeSpeedIndex:
          case Cia402HomingMethod.CurrentThresholdPositiveSpeedIndex:
            IsCurrentThresholdVisible = true;
            IsSpeedForIndexSearchVisible = true;
            IsSpeedForSwitchSearchVisible = true;
            IsHomingConfigurable =true;
            break;
          // Switch, limit-switch and index methods show both speeds but hide the current
          // threshold.
          case Cia402HomingMethod.HomeSwitchPositiveSpeed:
          case Cia402HomingMethod.HomeSwitchNegativeSpeed:
          case Cia402HomingMethod.HomeSwitchPositiveSpeedIndex:
          case Cia402HomingMethod.HomeSwitchNegativeSpeedIndex:
          case Cia402HomingMethod.NegativeLimitSwitch:
          case Cia402HomingMethod.PositiveLimitSwitch:
          case Cia402HomingMethod.NegativeLimitSwitchIndex:
          case Cia402HomingMethod.PositiveLimitSwitchIndex:
          case Cia402HomingMethod.IndexNegativeSpeed:
          case Cia402HomingMethod.IndexPositiveSpeed:
            IsCurrentThresholdVisible = false;
            IsSpeedForIndexSearchVisible = true;
            IsSpeedForSwitchSearchVisible = true;
            IsHomingConfigurable = true;

            break;
          // Homing on the actual position hides the index-search speed and keeps the switch-search
          // speed.
          case Cia402HomingMethod.ActualPosition:
            IsCurrentThresholdVisible = false;
            IsSpeedForIndexSearchVisible = false;
            IsSpeedForSwitchSearchVisible = true;
            IsHomingConfigurable = true;
            break;

          default:
            // Only this flag is cleared here; the three other flags keep whatever values they had
            // before.
            IsHomingConfigurable = false;
            break;
        }
      }

    }

    /// <summary>
    /// Connects each parameter in a fixed order and returns whether every InitModel that ran
    /// succeeded.
    /// </summary>
    private Boolean ConnectModelsWithParameters()
    {
      Boolean result = false;

      // Method, speeds and acceleration come from the first drive description; home position,
      // offset and current threshold come from the second.
      var lowDrive = PageViewModel.DcsCanOpenDrive;
      var dtmDrive = PageViewModel.DcsElvetraDrive;

      // homing configuration

      if (SearchParameter(lowDrive.HomingMethod.Index, lowDrive.HomingMethod.SubIndex, out _homingMethodModel))
        {
        // Subscribed before InitModel so later value changes keep the visibility flags current.
        _homingMethodModel.Changed += OnHomingMethodChanged;
        result = HomingMethodViewModel.InitModel(_homingMethodModel);
        }

      // If a later search fails, result keeps its earlier true value. That view model gets no
      // InitModel, but the following parameters are still connected.
      if (result && SearchParameter(dtmDrive.HomePosition.Index, dtmDrive.HomePosition.SubIndex, out _homePositionModel))
      {
        result = HomePositionViewModel.InitModel(_homePositionModel);
      }

      if (result && SearchParameter(dtmDrive.HomeOffset.Index, dtmDrive.HomeOffset.SubIndex, out _homeOffsetModel))
      {
        result = HomeOffsetViewModel.InitModel(_homeOffsetModel);
      }

      if (result && SearchParameter(lowDrive.HomingSpeedSwitch.Index, lowDrive.HomingSpeedSwitch.SubIndex, out _homingSpeedSwitchModel))
      {
        result = HomingSpeedSwitchViewModel.InitModel(_homingSpeedSwitchModel);
      }

      if (result && SearchParameter(lowDrive.HomingSpeedZero.Index, lowDrive.HomingSpeedZero.SubIndex, out _homingSpeedZeroModel))
      {
        result = HomingSpeedZeroViewModel.InitModel(_homingSpeedZeroModel);
      }

      if (result && SearchParameter(lowDrive.HomingAcceleration.Index, lowDrive.HomingAcceleration.SubIndex, out _homingAccelerationModel))
      {
        result = HomingAccelerationViewModel.InitModel(_homingAccelerationModel);
      }

      // The current threshold comes last, so a failure in any earlier InitModel leaves it
      // unconnected.
      if (result && SearchParameter(dtmDrive.HomingCurrentThreshold.Index, dtmDrive.HomingCurrentThreshold.SubIndex, out _currentThresholdModel))
      {
        result = CurrentThresholdViewModel.InitModel(_currentThresholdModel);
      }

      return result;
    }

    #endregion
  }
}
