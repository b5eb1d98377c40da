/*
 * Lets the startup wizard show and change the polarity of the drive's digital Hall sensors as two
 * mutually exclusive direction flags. Construction looks up the Hall sensor type parameter in the
 * parent's parameter dictionary, takes its polarity struct variable and reads the current polarity
 * into the flags. Each command sets one flag, clears the other and writes the matching polarity
 * back to the drive. Without a parent, drive or polarity variable, IsPolaritySupported is false
 * and reads and writes do nothing.
 */
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
  public class DigitalHallSensorsViewModel : SensorViewModelBase
  {
    private readonly SensorSelectionItem _parent;

    private ParameterEntryProxy _hallSensorType;
    private ParameterStructVariableProxy _hallSensorPolarityVariable;

    private bool _isDravovanDirection;
    private bool _isInvertedDirection;

    private ICommand _dravovanDirectionChecked;
    private ICommand _invertedDirectionChecked;

    /// <summary>
    /// Init must run first, because it resolves the polarity variable that InitialShow reads. As a
    /// result the polarity is read twice during construction.
    /// </summary>
    public DigitalHallSensorsViewModel(SensorSelectionItem parent) 
    {
      _parent = parent;

      Init();
      InitialShow();
    }

    /// <summary>
    /// Fixed after construction, and it raises no change notification.
    /// </summary>
    public bool IsPolaritySupported { get { return (null != _hallSensorPolarityVariable); } }

    #region Externally Controlled Properties

    /// <summary>
    /// The setter notifies only on a real change, so repeated assignments from GetDirection send no
    /// extra notifications.
    /// </summary>
    public bool IsDravovanDirection
    {
      get { return _isDravovanDirection; }
      set
      {
        if (_isDravovanDirection != value)
        {
          _isDravovanDirection = value;
          OnPropertyChanged("IsDravovanDirection");
        }
      }
    }
    public bool IsInvertedDirection 
    {
      get { return _isInvertedDirection; }
      set
      {
        if (_isInvertedDirection != value)
        {
          _isInvertedDirection = value;
          OnPropertyChanged("IsInvertedDirection");
        }
      }
    }

    #endregion

    #region Commands

    public ICommand DravovanDirectionChecked
    {
      // Created on first access and then reused. The command can always execute.
      get { return _dravovanDirectionChecked ?? (_dravovanDirectionChecked = new DelegateCommand(OnDravovanDirectionChecked, () => true)); }
    }
    public ICommand InvertedDirectionChecked
    {
      get { return _invertedDirectionChecked ?? (_invertedDirectionChecked = new DelegateCommand(OnInvertedDirectionChecked, () => true)); }
    }

    #endregion


    private void Init()
    {
      InitHallSensorTypeVariable();
      InitDirection();
    }
    private void InitHallSensorTypeVariable()
    {
      if (null != _parent)
      {
        var parameterDictionary = _parent.ParameterDictionary;
        if (null != _parent.DcsElvetraDrive)
        {
          var drive = _parent.DcsElvetraDrive;

          // The lookup runs only once, and a parameter that was already found is kept.
          if (null == _hallSensorType)
          {
            _hallSensorType = parameterDictionary.SearchParameter(drive.DigitalHallSensorType.Index, drive.DigitalHallSensorType.SubIndex);
          }
        }
      }
    }
    private void InitDirection()
    {
      if (null != _hallSensorType)
      {
        // A null result leaves polarity unsupported, so both flags stay false.
        _hallSensorPolarityVariable = _hallSensorType.GetStructVariable("SHallSensorType_Polarity");
        GetDirection();
      }
    }
    /// <summary>
    /// Re-reads the polarity into the flags. It always returns true, even when nothing could be
    /// read.
    /// </summary>
    public bool InitialShow()
    {
      GetDirection();
      return true;
    }

    private void SetDirection()
    {
      if (null != _hallSensorPolarityVariable)
      {
        // Polarity 0 selects the Dravovan direction and 1 the inverted one. GetDirection uses the
        // same mapping.
        _hallSensorPolarityVariable.SetValue(IsDravovanDirection ? 0L : 1L);
      }
    }
    private void GetDirection()
    {
      if (null != _hallSensorPolarityVariable)
      { 
        long value = 0;
        string unit = string.Empty;
        if (_hallSensorPolarityVariable.GetValue(ref value, ref unit))
        {
          // Only the value 1 counts as inverted, and any other value selects Dravovan. If the read
          // fails, both flags keep their previous values.
          IsDravovanDirection = value == 1 ? false : true;
          IsInvertedDirection = IsDravovanDirection ? false : true;
        }
      }
    }

    #region Handle Commands

    private void OnDravovanDirectionChecked()
    {
      // The other flag is cleared first so that bindings never see both set. The drive is written
      // last because SetDirection reads IsDravovanDirection.
      IsInvertedDirection = false;
      IsDravovanDirection = true;
      SetDirection();
    }
    private void OnInvertedDirectionChecked()
    {
      IsDravovanDirection = false;
      IsInvertedDirection = true;
      SetDirection();
    }

    #endregion
  }
}
