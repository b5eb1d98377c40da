/*
 * A settings view model for a recorder panel that holds the sub view models for channel selection,
 * triggers, data sampling, display mode and cursor, each created on first access. Show reads the
 * axis communication status and subscribes to its changes and to recorder state changes. It then
 * enables or disables channel and trigger selection to match the recorder state, and shows the
 * expanded sub pages. Hide undoes those subscriptions, passes the current configuration back to
 * the recorder manager and hides the sub pages. Only the data sampling and triggers pages are
 * shown and hidden. While shown, their TotalTimeChanged and TriggerChanged events are raised again
 * from this object. InitDataRecorderConfiguration supplies the configuration to this object and to
 * the triggers and sampling models.
 */
using System;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using ObdeVik.ManagedProxy.DataRecorderManager.Events;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Channels;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.DisplayMode;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Sampling;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Cursor;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using ObdeVik.ManagedProxy.DtmAxis;
using CommonNetLib.Common;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings
{
  public class SettingsViewModel : UiElementViewModel
  {
    #region Members
    
    private CommunicationStatus _communicationStatus;
    private readonly DtmAxisProxy _dtmAxisProxy = null;
    /// <summary>
    /// Null until InitDataRecorderConfiguration is called; Hide passes this value to the recorder
    /// manager as it stands.
    /// </summary>
    private DataRecorderConfigurationProxy _dataRecorderConfiguration = null;
    private readonly DataRecorderManagerProxy _dataRecorderManagerProxy = null;

    private DataSamplingViewModel _dataSamplingViewModel;
    private DisplayModeViewModel _displayModeViewModel;
    /// <summary>
    /// Set from the constructor's parent; the channel selection and triggers getters pass the value
    /// held at their first access into the new model, so a later change does not reach models
    /// already created.
    /// </summary>
    private RecorderPanelViewModel _recorderPanelViewModel;
    private ChannelSelectionViewModel _channelSelectionViewModel;
    private TriggersViewModel _triggersViewModel;
    private CursorViewModel _cursorViewModel;

    private bool _closeSettingsView;

    private bool _isOnline;
    private bool _triggersViewExpanded;
    private bool _displayModeExpanded;

    /// <summary>
    /// Raised only while the triggers page is subscribed, that is between ShowExpandedPages and
    /// HideExpandedPages with TriggersViewExpanded true.
    /// </summary>
    public event EventHandler TriggerChanged;

    #endregion Members

    // *****************
    // *****************

    #region Constructor
    public SettingsViewModel(RecorderPanelViewModel parent, DtmAxisProxy dtmAxisProxy, FixDivPlotModel plotModel, DataRecorderManagerProxy dataRecorderManagerProxy)
      : base(parent, "SettingsViewModel", false)
    {
      PlotModel = plotModel;

      RecorderPanelViewModel = parent;

      _dtmAxisProxy = dtmAxisProxy;

      _dataRecorderManagerProxy = dataRecorderManagerProxy;
    }
    #endregion Constructor

    // *****************
    // *****************

    #region Properties
    public FixDivPlotModel PlotModel { get; private set; }

    public ParameterViewConnectionManagerProxy ParameterViewConnectionManager { get; set; }

    public DataRecorderConfigurationProxy DataRecorderConfiguration
    {
      get { return _dataRecorderConfiguration; }
    }

    public ChannelSelectionViewModel ChannelSelectionViewModel
    {
      get { return (_channelSelectionViewModel
       ?? (_channelSelectionViewModel = new ChannelSelectionViewModel(this, _recorderPanelViewModel))); }
      set { _channelSelectionViewModel = value; OnPropertyChanged("ChannelSelectionViewModel"); }
    }

    public DataSamplingViewModel DataSamplingViewModel
    {
      // Creating the sampling model reads TriggersViewModel, so the triggers model is created
      // first if it does not exist yet, and the two share that instance.
      get { return (_dataSamplingViewModel
       ?? (_dataSamplingViewModel = new DataSamplingViewModel(this, _dtmAxisProxy, TriggersViewModel))); }
      set { _dataSamplingViewModel = value; OnPropertyChanged("DataSamplingViewModel"); }
    }

    public DisplayModeViewModel DisplayModeViewModel
    {
      get { return (_displayModeViewModel
       ?? (_displayModeViewModel = new DisplayModeViewModel(PlotModel))); }
      set { _displayModeViewModel = value; OnPropertyChanged("DisplayModeViewModel"); }
    }

    public RecorderPanelViewModel RecorderPanelViewModel
    {
      get { return _recorderPanelViewModel; }
      set { _recorderPanelViewModel = value; OnPropertyChanged("RecorderPanelViewModel"); }
    }

    public TriggersViewModel TriggersViewModel
    {
      get { return (_triggersViewModel
       ?? (_triggersViewModel = new TriggersViewModel(this, _recorderPanelViewModel))); }
      set { _triggersViewModel = value; OnPropertyChanged("TriggersViewModel"); }
    }

    public CursorViewModel CursorViewModel
    {
      get
      {
        return _cursorViewModel ?? (_cursorViewModel = new CursorViewModel(PlotModel));
      }
      set
      {
        _cursorViewModel = value;
        OnPropertyChanged("CursorViewModel");
      }
    }

    //Container Control
    private bool _openSettingsView = true;
    /// <summary>
    /// The open and close flags start as true and false, and both button handlers set them to
    /// opposite values.
    /// </summary>
    public bool OpenSettingsView
    {
      get { return _openSettingsView; }
      set { _openSettingsView = value; OnPropertyChanged("OpenSettingsView"); }
    }

    public bool CloseSettingsView
    {
      get { return _closeSettingsView; }
      set { _closeSettingsView = value; OnPropertyChanged("CloseSettingsView"); }
    }

    private bool _channelSelectionViewExpanded = true;
    /// <summary>
    /// Channel selection, data sampling and cursor start expanded; triggers and display mode start
    /// collapsed. Only the data sampling and triggers flags decide which sub models are shown and
    /// subscribed; the other flags are just stored and notified.
    /// </summary>
    public bool ChannelSelectionViewExpanded
    {
      get { return _channelSelectionViewExpanded; }
      set { _channelSelectionViewExpanded = value; OnPropertyChanged("ChannelSelectionViewExpanded"); }
    }

    public bool TriggersViewExpanded
    {
      get { return _triggersViewExpanded; }
      set { _triggersViewExpanded = value; OnPropertyChanged("TriggersViewExpanded"); }
    }


    private bool _dataSamplingViewExpanded = true;
    public bool DataSamplingViewExpanded
    {
      get { return _dataSamplingViewExpanded; }
      set { _dataSamplingViewExpanded = value; OnPropertyChanged("DataSamplingViewExpanded"); }
    }
  
    public bool DisplayModeExpanded
    {
      get { return _displayModeExpanded; }
      set { _displayModeExpanded = value; OnPropertyChanged("DisplayModeExpanded"); }
    }

    private bool _cursorExpanded = true;
    public bool CursorExpanded
    {
      get { return _cursorExpanded; }
      set { _cursorExpanded = value; OnPropertyChanged("CursorExpanded"); }
    }

    public CommunicationStatus CommunicationStatus
    {
      get { return _communicationStatus; }
      set
      {
        _communicationStatus = value;
        OnPropertyChanged("CommunicationStatus");
      }
    }

    public bool IsOnline
    {
      get { return _isOnline; }
      set { _isOnline = value; OnPropertyChanged("IsOnline"); }
    }

    private ICommand _buttonOpenSettingsViewClickedCommand;
    public ICommand ButtonOpenSettingsViewClickedCommand
    {
      get { return _buttonOpenSettingsViewClickedCommand ?? (_buttonOpenSettingsViewClickedCommand = new DelegateCommand(OnButtonOpenSettingsViewClicked, () => true)); }
    }

    private ICommand _buttonCloseSettingsViewClickedCommand;
    public ICommand ButtonCloseSettingsViewClickedCommand
    {
      get { return _buttonCloseSettingsViewClickedCommand ?? (_buttonCloseSettingsViewClickedCommand = new DelegateCommand(OnButtonCloseSettingsViewClicked, () => true)); }
    }

    private ICommand _channelSelectionViewExpandedCommand;
    public ICommand ChannelSelectionViewExpandedCommand
    {
      get { return _channelSelectionViewExpandedCommand ?? (_channelSelectionViewExpandedCommand = new DelegateCommand(OnChannelSelectionViewExpanded, () => true)); }
    }

    private ICommand _triggersViewExpandedCommand;
    public ICommand TriggersViewExpandedCommand
    {
      get { return _triggersViewExpandedCommand ?? (_triggersViewExpandedCommand = new DelegateCommand(OnTriggersViewExpanded, () => true)); }
    }

    private ICommand _dataSamplingViewExpandedCommand;
    public ICommand DataSamplingViewExpandedCommand
    {
      get { return _dataSamplingViewExpandedCommand ?? (_dataSamplingViewExpandedCommand = new DelegateCommand(OnDataSamplingViewExpanded, () => true)); }
    }

    private ICommand _displayModeExpandedCommand;
    public ICommand DisplayModeExpandedCommand
    {
      get { return _displayModeExpandedCommand ?? (_displayModeExpandedCommand = new DelegateCommand(OnDisplayModeExpanded, () => true)); }
    }

    private ICommand _cursorExpandedCommand;
    public ICommand CursorExpandedCommand
    {
      get { return _cursorExpandedCommand ?? (_cursorExpandedCommand = new DelegateCommand(OnCursorExpanded, () => true)); }
    }
    #endregion Properties

    // *****************
    // *****************

    #region Event Handlers
    private void OnDataRecorderManagerStateChange(object sender, DataRecorderStateChangedEventArgs arg)
    {
      // Running disables channel and trigger selection; Stopped and Triggered enable them again.
      // Any other state leaves the current setting as it is.
      if (arg.NewState == DataRecorderManagerProxy.DataRecorderManagerState.Running)
      {
        ChannelSelectionViewModel.EnableChannelsSelection(false);
        TriggersViewModel.IsSelectionEnabled = false;
      }
      else if (arg.NewState == DataRecorderManagerProxy.DataRecorderManagerState.Stopped
        || arg.NewState == DataRecorderManagerProxy.DataRecorderManagerState.Triggered)
      {
        ChannelSelectionViewModel.EnableChannelsSelection(true);
        TriggersViewModel.IsSelectionEnabled = true;
      }
    }

    private void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs args)
    {
      UpdateCommunicationStatus(args.NewStatus);
    }

    private void UpdateCommunicationStatus(CommunicationStatus status)
    {
      CommunicationStatus = status;
      // Only Online counts as online; every other status reads as offline.
      IsOnline = CommunicationStatus == CommunicationStatus.Online;
    }

    /// <summary>
    /// Opening the view shows the expanded pages and subscribes their events; closing hides them
    /// and unsubscribes, keeping the two paired.
    /// </summary>
    private void OnButtonOpenSettingsViewClicked()
    {
      OpenSettingsView = false;
      CloseSettingsView = true;
      ShowExpandedPages();
    }

    private void OnButtonCloseSettingsViewClicked()
    {
      OpenSettingsView = true;
      CloseSettingsView = false;
      HideExpandedPages();
    }

    /// <summary>
    /// Each expand handler hides the currently expanded pages, sets its own flag and shows them
    /// again. This way each shown page is subscribed once and a newly expanded page is added.
    /// </summary>
    private void OnDisplayModeExpanded()
    {
      HideExpandedPages();
      DisplayModeExpanded = true;            
      ShowExpandedPages();
    }

    private void OnCursorExpanded()
    {
      HideExpandedPages();
      CursorExpanded = true;            
      ShowExpandedPages();
    }

    private void OnDataSamplingViewExpanded()
    {
      HideExpandedPages();
      DataSamplingViewExpanded = true;
      ShowExpandedPages();
    }

    /// <summary>
    /// With the default flags, the hide step hides the sampling page and skips triggers. The flag
    /// is then set, and the show step shows and subscribes both sampling and triggers.
    /// </summary>
    private void OnTriggersViewExpanded()
    {
      HideExpandedPages();
      TriggersViewExpanded = true;
      ShowExpandedPages();
    }

    private void OnChannelSelectionViewExpanded()
    {
      HideExpandedPages();
      ChannelSelectionViewExpanded = true;
      ShowExpandedPages();
    }

    // Event Handler

    protected virtual void OnTriggerChanged()
    {
      // The handler is copied to a local so that an unsubscribe between the null check and the
      // call cannot cause a call on null.
      EventHandler handler = TriggerChanged;

      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    public event EventHandler TotalTimeChanged;
    protected virtual void OnTotalTimeChanged()
    {
      EventHandler handler = TotalTimeChanged;

      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// These adapters forward sub model events under this object as sender with EventArgs.Empty, so
    /// listeners do not receive the original sender or arguments.
    /// </summary>
    private void OnTriggerChanged(object sender, EventArgs eventArgs)
    {
      OnTriggerChanged();
    }

    private void OnTotalTimeChanged(object sender, EventArgs eventArgs)
    {
      OnTotalTimeChanged();
    }

    public event EventHandler<GenericEventArgs<RecorderVariableViewModel>> RecorderVariableChanged;
    /// <summary>
    /// Protected internal, so other types in this assembly can raise the event through this object.
    /// </summary>
    protected internal virtual void OnRecorderVariableChanged(GenericEventArgs<RecorderVariableViewModel> e)
    {
      EventHandler<GenericEventArgs<RecorderVariableViewModel>> handler = RecorderVariableChanged;

      if (handler != null)
        handler(this, e);
    }
    #endregion Event Handlers


    // *****************
    // *****************

    #region Public Methods
    public void InitDataRecorderConfiguration(DataRecorderConfigurationProxy configuration)
    {
      // The field is set before the sub models are initialized, and reading each property creates
      // its model if needed; sampling creates triggers first.
      _dataRecorderConfiguration = configuration;

      TriggersViewModel.InitDataRecorderConfiguration(configuration);
      DataSamplingViewModel.InitDataRecorderConfiguration(configuration);
    }

    public override bool Show()
    {
      // The current status is applied before subscribing, so IsOnline is right immediately rather
      // than only after the next change. Selection enabling is then synced with the recorder
      // state, and the expanded pages are shown.
      bool ret = base.Show();

      if (_dtmAxisProxy != null)
      {
        UpdateCommunicationStatus(_dtmAxisProxy.CommunicationStatus);
        _dtmAxisProxy.CommunicationStateChanged += OnCommunicationStateChanged;
      }

      if (_dataRecorderManagerProxy != null)
      {
        _dataRecorderManagerProxy.StateChange += OnDataRecorderManagerStateChange;
      }

      UpdateSubpages();

      ShowExpandedPages();

      return ret;
    }

    /// <summary>
    /// The state is read directly here, and unlike the state change handler, every state other than
    /// Running enables selection.
    /// </summary>
    private void UpdateSubpages()
    {
      // In some cases (e.g. discarding a saved config) the channels are set before to perfom the init
      // of the layout, so we have to call the update method.

      if (_dataRecorderManagerProxy != null)
      {
        DataRecorderManagerProxy.DataRecorderManagerState currentstate;
        _dataRecorderManagerProxy.GetState(out currentstate);
        if (currentstate == DataRecorderManagerProxy.DataRecorderManagerState.Running)
        {
          ChannelSelectionViewModel.EnableChannelsSelection(false);
          TriggersViewModel.IsSelectionEnabled = false;
        }
        else
        {
          ChannelSelectionViewModel.EnableChannelsSelection(true);
          TriggersViewModel.IsSelectionEnabled = true;
        }
      }
    }

    public override bool Hide()
    {
      // Both subscriptions made in Show are removed. The current configuration, which may be null
      // if never initialized, is pushed to the recorder manager, and then the expanded pages are
      // hidden.
      bool ret = base.Hide();

      if (_dtmAxisProxy != null)
      {
        _dtmAxisProxy.CommunicationStateChanged -= OnCommunicationStateChanged;
      }

      if (_dataRecorderManagerProxy != null)
      {
        _dataRecorderManagerProxy.StateChange -= OnDataRecorderManagerStateChange;
      }


      if (_dataRecorderManagerProxy != null)
      {
        _dataRecorderManagerProxy.UpdateCustomRecorderConfiguration(DataRecorderConfiguration);
      }

      HideExpandedPages();

      return ret;
    }

    #region Channel handling
    public void AddChannel(DataRecorderChannelProxy channelProxy)
    {
      // Adds the channel without a line series by passing null for it.
      ChannelSelectionViewModel.AddChannel(channelProxy, null);
    }

    public void AddChannel(DataRecorderChannelProxy channelProxy, FixDivLineSeries serie)
    {
      ChannelSelectionViewModel.AddChannel(channelProxy, serie);
    }

    public void Update()
    {
      UpdateSubpages();
    }

    #endregion Channel handling

    public void DeleteAllChannels()
    {
      ChannelSelectionViewModel.DeleteAllChannels();
    }

    /// <summary>
    /// Reading ChannelSelectionViewModel creates it if needed; the result is true only when
    /// ChannelItems is non-null and holds at least one item, so an empty or missing list gives
    /// false.
    /// </summary>
    public bool AreChannelsInitialized()
    {
      bool ret = false;

      if (ChannelSelectionViewModel.ChannelItems != null)
      {
        ret = ChannelSelectionViewModel.ChannelItems.Count > 0;
      }

      return ret;
    }

    #endregion PublicMethods

    // *****************
    // *****************

    #region Private Methods
    private void HideExpandedPages()
    {
      // The flags are checked as they stand at call time, so a page is unsubscribed and hidden
      // only if its flag is still true.
      if (DataSamplingViewExpanded)
      {
        DataSamplingViewModel.TotalTimeChanged -= OnTotalTimeChanged;
        DataSamplingViewModel.Hide();
      }

      if (TriggersViewExpanded)
      {
        TriggersViewModel.TriggerChanged -= OnTriggerChanged;
        TriggersViewModel.Hide();
      }

    }

    /// <summary>
    /// Mirrors HideExpandedPages by subscribing before showing each page. A second call without a
    /// Hide in between would subscribe the handler again.
    /// </summary>
    private void ShowExpandedPages()
    {
      if (DataSamplingViewExpanded)
      {
        DataSamplingViewModel.TotalTimeChanged += OnTotalTimeChanged;
        DataSamplingViewModel.Show();
      }

      if (TriggersViewExpanded)
      {
        TriggersViewModel.TriggerChanged += OnTriggerChanged;
        TriggersViewModel.Show();
      }
    }
    #endregion PrivateMethods

  }
}
