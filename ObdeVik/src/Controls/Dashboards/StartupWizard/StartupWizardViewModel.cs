/*
 * Startup wizard dashboard for one axis: it hosts a wizard whose pages edit a filtered parameter
 * dictionary, and it writes the result to the drive. InitView must run first, since it builds the
 * wizard view model, wires its finish, cancel and resize events and shows it in the parent's
 * transition control. Show suspends controller communication, puts the axis into its safe state,
 * creates the dictionary and its dependent inputs/outputs, connector and unit proxies, reads all
 * entries online and prepares the encoder and safe torque off helpers. Finishing resets the
 * digital I/O functions, validates the pages, then writes and saves the parameters, while
 * cancelling restores encoder settings. Hide cancels if neither happened, then releases everything
 * and resumes communication.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Common;
using CommonNetLib.Controls.MessageBoxCtrl;
using CommonNetLib.Controls.Transition;
using CommonNetLib.Controls.WaitCursor;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.Common.BissEncoder;
using ObdeVik.Common.EnDatEncoder;
using ObdeVik.Common.SafeTorqueOff;
using ObdeVik.Common.SsiEncoder;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.BaseClasses;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelManager;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard
{
  public class StartupWizardViewModel : AxisDashboardViewModelBase
  {
    #region Member

    /// <summary>
    /// Created in InitView; Show uses it without a null check, so InitView has to come before Show.
    /// </summary>
    private StartupWizardWizardViewModel _wizardViewModel;

    // Proxies
    private ParameterDictionaryProxy _parameterDictionary;
    /// <summary>
    /// These proxies and the dictionary above are created by CreateStartupParameterDictionary
    /// during PrepareStartup and released, dependents before the dictionary, by
    /// ReleaseStartupParameterDictionary during CleanupStartup.
    /// </summary>
    private InputsOutputsProxy _inputsOutputs;
    private ConnectorsProxy _connectors;
    private ParameterUnitsProxy _units;

    /// <summary>
    /// Helpers built in PrepareStartup once the dictionary exists and dropped in CleanupStartup; an
    /// encoder stays null when its parameters could not be initialized, and later activation or
    /// restore then skips it.
    /// </summary>
    private SafeTorqueOffMonitor _safeTorqueOffMonitor;
    private SsiAbsoluteEncoder _ssiAbsoluteEncoder;
    private BissAbsoluteEncoder _bissAbsoluteEncoder;
    private EnDatAbsoluteEncoder _enDatAbsoluteEncoder;

    #endregion
  
    #region Private methods

    /// <summary>
    /// Cancel restores encoder settings and sets IsCanceled, which keeps Hide from cancelling a
    /// second time.
    /// </summary>
    private void ViewModelOnWizardCanceled(object sender, EventArgs eventArgs)
    {
      Cancel();
      NavigateBack();
    }

    private void ViewModelOnWizardFinished(object sender, EventArgs eventArgs)
    {
      // Both outcomes return to the axis dashboard; only a successful finish may continue on to
      // regulation tuning.
      if(Finish())
      {
        NavigateBack();

        // Navigate automatically to the regulation tuning view, if 
        // the user has defined it.
        NavigateToRegulationTuning();
      }
      else
      {
        NavigateBack();
      }
    }

    /// <summary>
    /// The header description combines the controller and axis labels, so it is rebuilt when either
    /// label changes.
    /// </summary>
    private void OnAxisLabelChanged(object sender, LabelChangedEventArgs arg)
    {
      if(_wizardViewModel != null)
      {
        _wizardViewModel.HeaderDescription = Description;
      }
    }

    private void OnControllerLabelChanged(object sender, LabelChangedEventArgs arg)
    {
      if (_wizardViewModel != null)
      {
        _wizardViewModel.HeaderDescription = Description;
      }
    }

    #endregion
    #region View methods

    public override bool InitView(FrameworkElement parentControl)
    {
      bool flag = base.InitView(parentControl);

      if(parentControl != null)
      {
        // Without a transition control of that name nothing is created and the wizard view model
        // stays null.
        TransitionCtrl pageTransitionControl = parentControl.FindName(TransitionControlName) as TransitionCtrl;
        if(pageTransitionControl != null)
        {
          _wizardViewModel = new StartupWizardWizardViewModel();
          _wizardViewModel.InitStartupViewModel(this);

          WizardView wizardView = new WizardView
          {
            DataContext = _wizardViewModel
          };


          // Initialize the PageTransitionCtrl so that the view model (e.g. Child instance) can
          // access it and invoke the methods NavigateForward or NavigateBack.
          _wizardViewModel.InitPageTransition(wizardView);


          // Finish and cancel come back through these handlers, which write or restore settings
          // and then navigate back.
          _wizardViewModel.WizardFinished += ViewModelOnWizardFinished;
          _wizardViewModel.WizardCanceled += ViewModelOnWizardCanceled;

          _wizardViewModel.HeaderLabel = (string)ResourceDictionary[ResourceKeys.LabelStartupKey];
          _wizardViewModel.HeaderDescription = Description;
          _wizardViewModel.HeaderImage = new BitmapImage(new Uri("pack://application:,,,/ResourcesNetLib;component/Resources/ico/wizard_startup.png"));
          _wizardViewModel.MaximizeParentView += OnMaximizeParentView;
          _wizardViewModel.MinimizeParentView += OnMinimizeParentView;

          _wizardViewModel.IsEnabledFinish = false;

          // Label subscriptions keep the header description current after the wizard is shown.
          if(DtmController != null)
          {
            DtmController.LabelChanged += OnControllerLabelChanged;
          }

          if (DtmAxis != null)
          {
            DtmAxis.LabelChanged += OnAxisLabelChanged;
          }
          pageTransitionControl.ShowPage(wizardView);
        }
      }

      return flag;
    }

    public override bool Minimize(FrameworkElement source)
    {

      if (_wizardViewModel != null)
      {
        // The wizard is told the parent is minimized before the panel manager shrinks the
        // dashboard.
        _wizardViewModel.IsParentMinimized = true;
      }

      if(DashboardPanelManager != null)
      {
        DashboardPanelManager.MinimizeDashboard();
      }

      return base.Minimize(source);
    }

    public override bool Maximize(FrameworkElement source)
    {
      if (_wizardViewModel != null)
      {
        _wizardViewModel.IsParentMinimized = false;
      }

      if(DashboardPanelManager != null)
      {
        DashboardPanelManager.MaximizeDashboard();
      }

      return base.Maximize(source);
    }

    /// <summary>
    /// Raised by the wizard; the dashboard is reported to the panel manager with false after
    /// minimizing here and with true after maximizing below.
    /// </summary>
    protected override void OnMinimizeParentView(object sender, EventArgs eventArgs)
    {
      base.OnMinimizeParentView(sender, eventArgs);
     
      if(DashboardPanelManager != null)
      {
        DashboardPanelManager.UpdateSelectedDashboard(this, false);
      }
    }

    protected override void OnMaximizeParentView(object sender, EventArgs eventArgs)
    {
      base.OnMaximizeParentView(sender, eventArgs);
      if(DashboardPanelManager != null)
      {
        DashboardPanelManager.UpdateSelectedDashboard(this, true);
      }
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Drive objects come from the axis proxy and are null without one; wizard pages read them
    /// through their PageViewModel.
    /// </summary>
    public DcsCanOpenDrive DcsCanOpenDrive
    {
      get
      {
        if (DtmAxis != null)
        {
          return DtmAxis.DcsCanOpenDrive;
        }

        return null;
      }
    }

    public DcsElvetraDrive DcsElvetraDrive
    {
      get
      {
        if (DtmAxis != null)
        {
          return DtmAxis.DcsElvetraDrive;
        }

        return null;
      }
    }

    public DtmControllerProxy DtmController { get; set; }

    /// <summary>
    /// Set by Finish and Cancel and reset by Show; Hide checks them to decide whether it must
    /// cancel.
    /// </summary>
    public bool IsFinished { get; private set; }
    public bool IsCanceled { get; private set; }

    /// <summary>
    /// Yields "controller label - axis label", e.g. "Ctrl - X1" for labels "Ctrl" and "X1", or
    /// "Unknown" when no axis proxy is set; with an axis set it also reads the controller's label.
    /// </summary>
    public string Description
    {
      get
      {
        string axisName = "Unknown";

        if (DtmAxis != null)
        {
          axisName = string.Format("{0} - {1}", DtmController.Label, DtmAxis.Label);
        }

        return axisName;
      }
    }

    /// <summary>
    /// These getters expose the objects built during PrepareStartup and are null until it creates
    /// them.
    /// </summary>
    public ParameterDictionaryProxy ParameterDictionary
    {
      get { return _parameterDictionary; }
    }

    public InputsOutputsProxy InputsOutputs
    {
      get { return _inputsOutputs; }
    }

    public ConnectorsProxy Connectors
    {
      get { return _connectors; }
    }

    public ParameterUnitsProxy Units
    {
      get { return _units; }
    }

    public SafeTorqueOffMonitor SafeTorqueOffMonitor
    {
      get { return _safeTorqueOffMonitor; }
    }

    public SsiAbsoluteEncoder SsiAbsoluteEncoder
    {
      get { return _ssiAbsoluteEncoder; }
    }

    public BissAbsoluteEncoder BissAbsoluteEncoder
    {
      get { return _bissAbsoluteEncoder; }
    }

    public EnDatAbsoluteEncoder EnDatAbsoluteEncoder
    {
      get { return _enDatAbsoluteEncoder; }
    }

    #endregion
 
    #region Constructors & Destructors

    /// <summary>
    /// Registers under the unique id "Startup" as an axis dashboard bound to the given panel
    /// manager.
    /// </summary>
    public StartupWizardViewModel(UiElementViewModel parent, AxisDashboardPanelManager panelManager)
      : base(parent, "Startup")
    {
      DashboardType = DashboardType.Axis;
      DashboardPanelManager = panelManager;
    }

    #endregion
    #region AxisDashboardViewModelBase overrides

    /// <summary>
    /// Resets the finish and cancel flags, prepares the drive and proxies under a wait cursor, and
    /// shows the wizard only if its initialization succeeded; the base Show runs either way.
    /// </summary>
    public override bool Show()
    {
      bool flag;

      using (new WaitCursor())
      {
 
        IsCanceled = false;
        IsFinished = false;

        PrepareStartup();

        flag = _wizardViewModel.Initialize();
      }

      if (flag)
      {
        _wizardViewModel.Show();
      }

      return base.Show();
    }

    public override bool Hide()
    {
      // Leaving without finishing or cancelling counts as a cancel, so encoder settings are
      // restored before cleanup.
      if(!IsCanceled && !IsFinished)
      {
        Cancel();
      }

      // Cleanup releases the proxies and resumes communication before the wizard itself is hidden
      // and released.
      CleanupStartup();

      if (_wizardViewModel != null)
      {
        _wizardViewModel.Hide();
        _wizardViewModel.Release();
      }

      return base.Hide();
    }

    public override bool Release(UiElementInitializeMode mode)
    {
      // A dashboard released while still visible restores encoder settings first.
      if (IsVisible)
      {
        Cancel();
      }

      return base.Release(mode);
    }

    #endregion
    #region Encoder methods

    /// <summary>
    /// Created once per startup and flagged for suspended communication, matching the state
    /// PrepareStartup sets up before calling this.
    /// </summary>
    private void PrepareSafeTorqueOffMonitoring()
    {
      if(_safeTorqueOffMonitor == null)
      {
        _safeTorqueOffMonitor = new SafeTorqueOffMonitor
                                {
                                  SuspendedCommunicationMode = true,
                                  DtmAxis = DtmAxis,
                                  ParameterDictionary = _parameterDictionary
                                };
      }
    }

    /// <summary>
    /// Monitoring is stopped before it is released, and the field is cleared so the next Show
    /// creates a new monitor.
    /// </summary>
    private void CleanupSafeTorqueOffMonitoring()
    {
      if(_safeTorqueOffMonitor != null)
      {
        _safeTorqueOffMonitor.StopSafeTorqueOffMonitoring();
        _safeTorqueOffMonitor.ReleaseSafeTorqueOffMonitoring();
        _safeTorqueOffMonitor = null;
      }
    }

    private void PrepareSsiAbsoluteEncoder()
    {
      if(_ssiAbsoluteEncoder == null)
      {
        var ssiEncoder = new SsiAbsoluteEncoder
                         {
                           DtmAxis = DtmAxis,
                           ParameterDictionary = _parameterDictionary
                         };

        // The encoder is kept only if its parameters initialize; otherwise the field stays null
        // and SsiAbsoluteEncoder returns null.
        if(ssiEncoder.InitParameters())
        {
          _ssiAbsoluteEncoder = ssiEncoder;
        }
      }
    }

    /// <summary>
    /// Cleanup only drops the reference; nothing is restored or released on the encoder itself.
    /// </summary>
    private void CleanupSsiAbsoluteEncoder()
    {
      _ssiAbsoluteEncoder = null;
    }

    private void PrepareBissAbsoluteEncoder()
    {
      if(_bissAbsoluteEncoder == null)
      {
        var bissEncoder = new BissAbsoluteEncoder
                          {
                            DtmAxis = DtmAxis,
                            ParameterDictionary = _parameterDictionary
                          };

        // As with SSI, a failed parameter initialization leaves no encoder, which later makes
        // activation and restore do nothing.
        if (bissEncoder.InitParameters())
        {
          _bissAbsoluteEncoder = bissEncoder;
        }
      }
    }

    private void ActivateBissAbsoluteEncoder()
    {
      // The error set by ActivateSettings is not read afterwards, so it does not affect whether
      // Finish succeeds.
      ObdeVik.Common.BissEncoder.EActivationError error = ObdeVik.Common.BissEncoder.EActivationError.NoError;
      if(_bissAbsoluteEncoder != null)
      {
        _bissAbsoluteEncoder.ActivateSettings(ref error);
      }
    }

    private void RestoreBissAbsoluteEncoder()
    {
      // Restore likewise ignores the returned error; it runs on every Cancel.
      ObdeVik.Common.BissEncoder.EActivationError error = ObdeVik.Common.BissEncoder.EActivationError.NoError;
      if(_bissAbsoluteEncoder != null)
      {
        _bissAbsoluteEncoder.RestoreSettings(ref error);
      }
    }

    private void CleanupBissAbsoluteEncoder()
    {
      _bissAbsoluteEncoder = null;
    }

    private void PrepareEnDatAbsoluteEncoder()
    {
    }

    private void ActivateEnDatAbsoluteEncoder()
    {
      ObdeVik.Common.EnDatEncoder.EActivationError error = ObdeVik.Common.EnDatEncoder.EActivationError.NoError;

      if(_enDatAbsoluteEncoder != null)
      {
        _enDatAbsoluteEncoder.ActivateSettings(ref error);
      }
    }

    private void RestoreEnDatAbsoluteEncoder()
    {
      ObdeVik.Common.EnDatEncoder.EActivationError error = ObdeVik.Common.EnDatEncoder.EActivationError.NoError;
      if (_enDatAbsoluteEncoder != null)
      {
        _enDatAbsoluteEncoder.RestoreSettings(ref error);
      }
    }

    private void CleanupEnDatAbsoluteEncoder()
    {
      _enDatAbsoluteEncoder = null;
    }

    #endregion
    #region Parameter methods

    /// <summary>
    /// Loads every entry of the filtered dictionary from the drive online, so the pages start from
    /// the drive's current values.
    /// </summary>
    private void ReadStartupParameters()
    {
      if(_parameterDictionary != null)
      {
        var entries = _parameterDictionary.ParameterEntryItems;
        DtmAxis.ReadParameters(new List<ParameterEntryProxy>(entries), ReadAccessMode.Online);
      }
    }

    /// <summary>
    /// temporary function that checks if the DriveUnit has all required write access rights to write a startup wizard parameter
    /// </summary>
    private bool HasStartupWizardWriteRights(ParameterEntryProxy parameterEntryProxy)
    {
      // For a non-null entry the result is true unless it matches the CANopen drive's RatedTorque
      // by index and sub-index, in which case it is false and WriteStartupParameters skips it; a
      // null entry gives false.
      bool notDownloadable = false;

      DcsCanOpenDrive dcs = DcsCanOpenDrive;
      List<CANopenObject> nonDownloadableObjects = new List<CANopenObject>
      {
        dcs.RatedTorque
      };

      if (parameterEntryProxy != null)
      {
        notDownloadable = true;
        foreach (var op in nonDownloadableObjects)
        {
          if (op.Index == parameterEntryProxy.Index && op.SubIndex == parameterEntryProxy.SubIndex)
          {
            notDownloadable = false;
            break;
          }
        }
      }

      return notDownloadable;
    }

    /// <summary>
    /// Resets the digital I/O functions, validates all wizard pages, then writes each writable
    /// entry online, stopping at the first write failure. errorMsg is set for a reset, validation
    /// or write failure but left untouched when the dictionary, its entries or the axis are
    /// missing.
    /// </summary>
    public bool WriteStartupParameters(ref string errorMsg)
    {
      bool success = false;
      if (_parameterDictionary != null && DtmAxis != null && _parameterDictionary.ParameterEntryItems != null)
      {
        // The I/O reset must succeed before anything is validated or written.
        success = ResetDigitalInputsOutputsFunctionalities();

        if(success)
        {
          // With no wizard view model the reset result is returned without validating or writing
          // any entry.
          if(_wizardViewModel != null)
          {
            success = _wizardViewModel.ValidateAllPages();
            if(success)
            {
              foreach (ParameterEntryProxy entry in _parameterDictionary.ParameterEntryItems)
              {
                if (entry.IsWritable && HasStartupWizardWriteRights(entry))
                {
                  if (!DtmAxis.WriteParameter(entry, WriteAccessMode.Online))
                  {
                    string value = string.Empty;
                    string unit = string.Empty;
                    entry.GetValue(ref value, ref unit, ValueFormat.Default);
                    // Names the failed entry, e.g. index 8192, sub-index 3, label "Gain", value
                    // "10" and unit "ms" give "0x2000 0x03 Gain: 10ms".
                    errorMsg = string.Format("0x{0:X4} 0x{1:X2} {2}: {3}{4}", entry.Index, entry.SubIndex, entry.Label, value, unit);
                    success = false;
                    break;
                  }
                }
              }
            }
            else
            {
              errorMsg = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.ReasonPageValidationFailed];
            }
          }
        }
        else
        {
          errorMsg = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.ReasonResetDigitalIOFunctionalitiyFailed];
        }
      }

      return success;
    }

    /// <summary>
    /// Writes 255 into the functionality selection parameter of every digital input and then every
    /// output, each online. success is reset to true per item and overwritten by its write, so a
    /// loop ends at the first failed write; the returned value comes from the last item handled,
    /// and with no inputs and no outputs it stays false.
    /// </summary>
    private bool ResetDigitalInputsOutputsFunctionalities()
    {
      bool success = false;

      // Reset digital IOs to avoid setting IOs to drive stop or halt
      InputsOutputsProxy ioProxy = DtmAxis.InputsOutputs;
      if (DtmAxis != null && ioProxy != null)
      {
        foreach (var input in ioProxy.DigitalInputItems)
        {
          success = true;
          IParameterModel funParameter = input.FunctionalitySelectionParameter;
          // Items without a selection parameter, or whose value cannot be set to 255, count as
          // success without a write.
          if (funParameter != null)
          {
            // Settings: RECOMMENDED USERINPUT_NC (255)
            if (funParameter.SetValue(255L) && DtmAxis != null)
            {
              success = DtmAxis.WriteParameter(funParameter as ParameterEntryProxy, WriteAccessMode.Online);
            }
          }

          if (success == false)
          {
            break;
          }
        }

        foreach (var output in ioProxy.DigitalOutputItems)
        {
          success = true;
          IParameterModel funParameter = output.FunctionalitySelectionParameter;
          if (funParameter != null)
          {
            // Settings: RECOMMENDED USEROUTPUT_DESACTIVATED (255).
            if (funParameter.SetValue(255L) && DtmAxis != null)
            {
              success = DtmAxis.WriteParameter(funParameter as ParameterEntryProxy, WriteAccessMode.Online);
            }
          }

          if (success == false)
          {
            break;
          }
        }
      }

      return success;
    }

    #endregion
    #region Private methods

    /// <summary>
    /// Returns true when there is nothing to release or the axis accepted the release, and false
    /// without an axis proxy or when the release is refused, in which case the reference is kept.
    /// The connector and inputs/outputs versions below follow the same rule.
    /// </summary>
    private bool ReleaseUnits()
    {
      bool success = false;

      if (DtmAxis != null)
      {
        if (_units != null)
        {
          if (DtmAxis.ReleaseUnits(_units))
          {
            _units = null;
            success = true;
          }
        }
        else
        {
          success = true;
        }
      }

      return success;
    }

    private bool ReleaseConnectors()
    {
      bool success = false;

      if (DtmAxis != null)
      {
        if (_connectors != null)
        {
          if (DtmAxis.ReleaseConnectors(_connectors))
          {
            _connectors = null;
            success = true;
          }
        }
        else
        {
          success = true;
        }
      }

      return success;
    }

    private bool ReleaseInputsOutputs()
    {
      bool success = false;

      if (DtmAxis != null)
      {
        if (_inputsOutputs != null)
        {
          if (DtmAxis.ReleaseInputsOutputs(_inputsOutputs))
          {
            _inputsOutputs = null;
            success = true;
          }
        }
        else
        {
          success = true;
        }
      }

      return success;
    }

    /// <summary>
    /// The dictionary reference is cleared only when the axis confirms the release.
    /// </summary>
    private void ReleaseParameterDictionary()
    {
      if(DtmAxis != null && _parameterDictionary != null)
      {
        if(DtmAxis.ReleaseParameterDictionary(_parameterDictionary))
        {
          _parameterDictionary = null;
        }
      }
    }

    #endregion
    #region Startup

    /// <summary>
    /// Without a controller proxy this fails, so PrepareStartup does nothing further.
    /// </summary>
    private bool SuspendCommunication()
    {
      bool success = false;
      if (DtmController != null)
      {
        success = DtmController.SuspendCommunication(false, false);
      }

      return success;
    }

    /// <summary>
    /// Called from CleanupStartup on every Hide, whether or not the suspension succeeded.
    /// </summary>
    public void ResumeCommunication()
    {
      if (DtmController != null)
      {
        DtmController.ResumeCommunication(true, false);
      }
    }

    /// <summary>
    /// Needs both the controller and the axis proxy, though only the axis is asked to change state.
    /// </summary>
    private bool GotoSafeState()
    {
      bool success = false;

      if (DtmController != null && DtmAxis != null)
      {
        success = DtmAxis.GotoSafeState();
      }

      return success;
    }

    /// <summary>
    /// Each step runs only if the previous one succeeded, so communication is suspended and the
    /// axis is safe before any parameter is read; if dictionary creation fails, no parameters are
    /// read and no encoder or monitor helper is prepared.
    /// </summary>
    private void PrepareStartup()
    {
      if (SuspendCommunication())
      {
        if (GotoSafeState())
        {
          if (CreateStartupParameterDictionary())
          {
            ReadStartupParameters();

            PrepareSafeTorqueOffMonitoring();
            PrepareSsiAbsoluteEncoder();
            PrepareBissAbsoluteEncoder();
            PrepareEnDatAbsoluteEncoder();
          }
        }
      }
    }

    /// <summary>
    /// Helpers are dropped first, then the dependent proxies and the dictionary are released, and
    /// communication is resumed last.
    /// </summary>
    private void CleanupStartup()
    {
      CleanupSafeTorqueOffMonitoring();
      CleanupSsiAbsoluteEncoder();
      CleanupBissAbsoluteEncoder();
      CleanupEnDatAbsoluteEncoder();

      ReleaseStartupParameterDictionary();
      ResumeCommunication();
    }

    /// <summary>
    /// The dictionary is loaded first because inputs/outputs, connectors and units each connect to
    /// it; the chain stops at the first failure and leaves later proxies uncreated.
    /// </summary>
    private bool CreateStartupParameterDictionary()
    {
      bool success = LoadParameterDictionary();

      if (success)
      {
        success = LoadDigitalInputsOutputs();
      }

      if (success)
      {
        success = LoadConnectors();
      }

      if (success)
      {
        success = LoadUnits();
      }

      return success;
    }

    private bool LoadParameterDictionary()
    {
      bool success = false;

      _parameterDictionary = DtmAxis.CreateParameterDictionary();
      if(_parameterDictionary != null)
      {
        // If the startup filter cannot be applied, the dictionary stays assigned but the load
        // fails, and cleanup still releases it.
        if (_parameterDictionary.SetParameterFilter(DtmAxis.StartupFilter, true))
        {
          success = true;
        }
      }

      return success;
    }

    private bool LoadConnectors()
    {
      bool success = false;

      // Any connectors left from an earlier run are released first; if that release fails, no new
      // connectors are created.
      if (DtmAxis != null && ReleaseConnectors())
      {
        var connectors = DtmAxis.CreateConnectors();
        if(connectors != null && _parameterDictionary != null)
        {
          _connectors = connectors;
          success = connectors.ConnectParameterDictionary(_parameterDictionary);
        }
      }

      return success;
    }

    private bool LoadUnits()
    {
      bool success = false;
      
      if (DtmAxis != null && ReleaseUnits())
      {
        var units = DtmAxis.CreateUnits();

        if (units != null && _parameterDictionary != null)
        {
          _units = units;
          success = _units.ConnectParameterDictionary(_parameterDictionary);
        }
      }

      return success;
    }

    private bool LoadDigitalInputsOutputs()
    {
      bool success = false;

      if (DtmAxis != null && ReleaseInputsOutputs())
      {
        var inputsOutputs = DtmAxis.CreateInputsOutputs();
        if (inputsOutputs != null)
        {
          _inputsOutputs = inputsOutputs;
          success = inputsOutputs.ConnectParameterDictionary(_parameterDictionary);
        }
      }

      return success;
    }

    /// <summary>
    /// Releases in reverse order of creation and stops at the first refusal, so the dictionary is
    /// only released once nothing connected to it remains held.
    /// </summary>
    private void ReleaseStartupParameterDictionary()
    {
      bool success = ReleaseUnits();

      if (success)
      {
        success = ReleaseConnectors();
      }

      if (success)
      {
        success = ReleaseInputsOutputs();
      }

      if (success)
      {
        ReleaseParameterDictionary();
      }
    }

    #endregion
    #region Finish & cancel

    /// <summary>
    /// Success needs both the write and the save to succeed; encoder settings are activated after
    /// writing, and device errors are cleared only after saving. IsFinished is set whatever the
    /// outcome, so Hide will not cancel afterwards.
    /// </summary>
    private bool Finish()
    {
      bool success = false;

      string errorMsg = string.Empty;
      using(new WaitCursor())
      {
        if(WriteStartupParameters(ref errorMsg))
        {
          ActivateBissAbsoluteEncoder();
          ActivateEnDatAbsoluteEncoder();

          if(SaveParameters())
          {
            ClearErrors();
            success = true;
          }
        }
        else
        {
          // An empty message means WriteStartupParameters stopped because the dictionary, its
          // entries or the axis were missing, so no dialog is shown.
          if(!string.IsNullOrEmpty(errorMsg))
          {
            DaltelixMessageBox.Show(MessageType.Error, (string) ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgFailedWritingParameter], errorMsg, string.Empty, string.Empty, string.Empty);
          }
        }

        IsFinished = true;
      }

      return success;
    }

    private bool SaveParameters()
    {
      bool success = false;

      if (DtmAxis != null)
      {
        success = DtmAxis.SaveAllParameters(false, true);
      }

      return success;
    }

    private void ClearErrors()
    {
      if(DtmAxis != null)
      {
        DtmAxis.ClearDevice();
      }
    }

    /// <summary>
    /// Restores the BiSS and EnDat settings and marks the wizard as cancelled; Cancel itself writes
    /// nothing to the drive.
    /// </summary>
    private void Cancel()
    {
      using(new WaitCursor())
      {
        RestoreBissAbsoluteEncoder();
        RestoreEnDatAbsoluteEncoder();
        IsCanceled = true;
      }
    }

    #endregion

    private void NavigateBack()
    {
      // Returns to the axis dashboard only when the parent is an axis dashboard container;
      // otherwise nothing happens.
      AxisDashboardContainerViewModel axisDashboardContainer = Parent as AxisDashboardContainerViewModel;

      if(axisDashboardContainer != null)
      {
        axisDashboardContainer.NavigateToAxisDashboard();
      }
    }

    private void NavigateToRegulationTuning()
    {
      AxisDashboardContainerViewModel axisDashboardContainer = Parent as AxisDashboardContainerViewModel;

      if(axisDashboardContainer != null)
      {
        bool autoStartTuningAfterStartup = false;
        // Tuning is opened only when the option "AutoStartTuningAfterStartup" in section
        // "Dashboards" can be read and is true; a failed read leaves it off.
        if(DtmAxis != null && DtmAxis.GetOptionValue("Dashboards", "AutoStartTuningAfterStartup", ref autoStartTuningAfterStartup))
        {
          if(autoStartTuningAfterStartup)
          {
            axisDashboardContainer.NavigateTo(ControllerViewFunctions.AxisDashboardFunction.Regulation, false);
          }
        }
      }
    }
  }
}
