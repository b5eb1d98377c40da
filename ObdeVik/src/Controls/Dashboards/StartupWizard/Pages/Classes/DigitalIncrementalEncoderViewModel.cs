using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
  /// <summary>
  /// Settings of a digital incremental encoder on sensor connector 1 or 2: its pulses per turn and
  /// its type, bound to that encoder's parameters.
  /// </summary>
  public class DigitalIncrementalEncoderViewModel : SensorViewModelBase
  {
    private readonly SensorSelectionItem _parent;

    private ParameterEditViewModel _numberOfPulsesViewModel;
    private ParameterComboViewModel _typeViewModel;

    public DigitalIncrementalEncoderViewModel(SensorSelectionItem parent)
    {
      _parent = parent;
    }

    public ParameterEditViewModel NumberOfPulsesViewModel
    {
      get { return _numberOfPulsesViewModel ?? (_numberOfPulsesViewModel = new ParameterEditViewModel { ShowLabel = false, IsSpinnerVisible = false }); }
    }

    public ParameterComboViewModel TypeViewModel
    {
      get { return _typeViewModel ?? (_typeViewModel = new ParameterComboViewModel { ShowLabel = false }); }
    }

    /// <summary>
    /// Connector 2 uses the second encoder's parameters, every other connector the first one's.
    /// False when the drive, the dictionary or either parameter is missing.
    /// </summary>
    public override bool Initialize()
    {
      bool success = false;

      if (_parent != null && _parent.DcsElvetraDrive != null && _parent.ParameterDictionary != null && _parent.Connector != null)
      {
        DcsElvetraDrive drive = _parent.DcsElvetraDrive;
        bool isSecondEncoder = _parent.Connector.Index == 2;
        CANopenObject pulseNumber = isSecondEncoder ? drive.PulseNumberIncrementalEncoder2 : drive.PulseNumberIncrementalEncoder1;
        CANopenObject encoderType = isSecondEncoder ? drive.IncrementalEncoder2Type : drive.IncrementalEncoder1Type;

        ParameterEntryProxy pulseNumberEntry = _parent.ParameterDictionary.SearchParameter(pulseNumber.Index, pulseNumber.SubIndex);
        ParameterEntryProxy encoderTypeEntry = _parent.ParameterDictionary.SearchParameter(encoderType.Index, encoderType.SubIndex);

        if (pulseNumberEntry != null && encoderTypeEntry != null)
        {
          success = NumberOfPulsesViewModel.InitModel(pulseNumberEntry);
          success &= TypeViewModel.InitModel(encoderTypeEntry.GetStructVariable("SIncEncoderType_Index"));
        }
      }

      return success;
    }

    /// <summary>
    /// Loads the current values into both editors.
    /// </summary>
    public override bool Show()
    {
      bool success = NumberOfPulsesViewModel.InitModelData();
      success &= TypeViewModel.InitModelData();

      return success;
    }
  }
}
