/*
 * Backs the recorder's trigger settings page. It keeps three chained selections (trigger group,
 * trigger and trigger mode) in step with a DataRecorderConfigurationProxy, and shows the active
 * trigger's attributes as parameters. A change higher in the chain rebuilds every list below it
 * and then the attribute parameters, and each chosen label is stored in the configuration before
 * the next list is filled. The preceding-samples ratio, a percentage, is written to the
 * configuration. The resulting preceding time is then read back into a read-only delay parameter
 * whose range is the time at 0 and at 100. InitDataRecorderConfiguration must supply the
 * configuration before Show fills anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.Models;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Channels;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers.Classes;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;


namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers
{
    public class TriggersViewModel : UiElementViewModel
    {
        #region Fields

        /// <summary>
        /// Backs DelayParameter. ReadPrecedingTime sets its unit, decimal places, range and value,
        /// and Show and Hide attach and detach its Changed handler.
        /// </summary>
        private readonly DecimalParameterModel _delayParameterModel = new DecimalParameterModel();
        /// <summary>
        /// Index 0 is true while continuous acquisition is active and index 1 while single-trigger
        /// acquisition is. UpdateTriggerAcquisitionMode keeps the two opposite; the list starts as
        /// continuous.
        /// </summary>
        private ObservableCollection<bool> _triggerModeActivityList = new ObservableCollection<bool>(new[] { true, false });

        /// <summary>
        /// Each command is created by its getter on first access and can always execute.
        /// </summary>
        private ICommand _continousModeClickedCommand;
        private ICommand _singleTriggerModeClickedCommand;
        private ICommand _triggerGroupSelectionCommand;
        private ICommand _triggerSelectionCommand;
        private ICommand _triggerModeSelectionCommand;
        private ICommand _precedingTime0ClickedCommand;
        private ICommand _precedingTime25ClickedCommand;
        private ICommand _precedingTime50ClickedCommand;
        private ICommand _precedingTime75ClickedCommand;
        private ICommand _precedingTime100ClickedCommand;
        private ICommand _precedingSamplesRatioChangedCommand;

        /// <summary>
        /// Positions in the three item lists. FillTriggerGroup, FillTrigger and FillTriggerMode set
        /// them, and set them to -1 when their list is empty.
        /// </summary>
        private int _selectedTriggerGroupIndex;
        private int _selectedTriggerBaseIndex;
        private int _selectedTriggerModeIndex;
        /// <summary>
        /// Percentage of the preceding samples; the preset buttons set 0, 25, 50, 75 or 100.
        /// </summary>
        private double _precedingSamplesRatioValue;
        private ParameterGroupViewModel _triggerValueParametersModel;
        private ParameterEditViewModel _delayParameter;
        private DataRecorderConfigurationProxy _dataRecorderConfiguration;
        private bool _isSelectionEnabled;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a group, trigger or mode chosen in a selector has been stored and the lists
        /// below it rebuilt. UpdateViewModel refreshes the lists without raising it.
        /// </summary>
        public event EventHandler TriggerChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Setting replaces the whole collection, while UpdateTriggerAcquisitionMode changes its
        /// two elements in place.
        /// </summary>
        public ObservableCollection<bool> TriggerModeActivityList
        {
            get
            {
                return _triggerModeActivityList;
            }
            set
            {
                _triggerModeActivityList = value;
                OnPropertyChanged("TriggerModeActivityList");
            }
        }

        /// <summary>
        /// Receives a value-changed argument carrying the old and new values; only NewValue is
        /// used.
        /// </summary>
        public ICommand PrecedingSamplesRatioChangedCommand
        {
            get { return _precedingSamplesRatioChangedCommand ?? (_precedingSamplesRatioChangedCommand = new DelegateCommand<RoutedPropertyChangedEventArgs<double>>(OnPrecedingSamplesRatioChanged, e => true)); }
        }

        /// <summary>
        /// Each selection command receives the SelectionChanged arguments of its list and acts only
        /// on the first added item.
        /// </summary>
        public ICommand TriggerGroupSelectionCommand
        {
            get { return _triggerGroupSelectionCommand ?? (_triggerGroupSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(OnTriggerGroupSelectionCommand, e => true)); }
        }

        public ICommand TriggerSelectionCommand
        {
            get { return _triggerSelectionCommand ?? (_triggerSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(OnTriggerSelectionCommand, e => true)); }
        }

        public ICommand TriggerModeSelectionCommand
        {
            get { return _triggerModeSelectionCommand ?? (_triggerModeSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(OnTriggerModeSelectionCommand, e => true)); }
        }

        public ICommand ContinousModeClickedCommand
        {
            get { return _continousModeClickedCommand ?? (_continousModeClickedCommand = new DelegateCommand(OnContinousModeClicked, () => true)); }
        }

        public ICommand SingleTriggerModeClickedCommand
        {
            get { return _singleTriggerModeClickedCommand ?? (_singleTriggerModeClickedCommand = new DelegateCommand(OnSingleTriggerModeClicked, () => true)); }
        }

        public ICommand PrecedingTime0ClickedCommand
        {
            get { return _precedingTime0ClickedCommand ?? (_precedingTime0ClickedCommand = new DelegateCommand(OnPreceding0TimeClicked, () => true)); }
        }

        public ICommand PrecedingTime25ClickedCommand
        {
            get { return _precedingTime25ClickedCommand ?? (_precedingTime25ClickedCommand = new DelegateCommand(OnPreceding25TimeClicked, () => true)); }
        }

        public ICommand PrecedingTime50ClickedCommand
        {
            get { return _precedingTime50ClickedCommand ?? (_precedingTime50ClickedCommand = new DelegateCommand(OnPreceding50TimeClicked, () => true)); }
        }

        public ICommand PrecedingTime75ClickedCommand
        {
            get { return _precedingTime75ClickedCommand ?? (_precedingTime75ClickedCommand = new DelegateCommand(OnPreceding75TimeClicked, () => true)); }
        }

        public ICommand PrecedingTime100ClickedCommand
        {
            get { return _precedingTime100ClickedCommand ?? (_precedingTime100ClickedCommand = new DelegateCommand(OnPreceding100TimeClicked, () => true)); }
        }

        /// <summary>
        /// Item lists bound to the three selectors; the fill methods clear and refill these same
        /// collections rather than replacing them.
        /// </summary>
        public ObservableCollection<TriggerGroupViewItemModel> TriggerGroupItems { get; set; }

        public ObservableCollection<TriggerBaseViewItemModel> TriggerBaseItems { get; set; }

        public ObservableCollection<TriggerModeViewItemModel> TriggerModeItems { get; set; }

        public double PrecedingSamplesRatioValue
        {
            get
            {
                return _precedingSamplesRatioValue;
            }
            set
            {
                _precedingSamplesRatioValue = value;
                OnPropertyChanged("PrecedingSamplesRatioValue");
            }
        }

        /// <summary>
        /// Reads element 0 of TriggerModeActivityList; no change notification is raised for this
        /// property itself.
        /// </summary>
        public bool IsContinousModeEnabled
        {
            get
            {
                return TriggerModeActivityList[0];
            }
        }

        public int SelectedTriggerGroupIndex
        {
            get
            {
                return _selectedTriggerGroupIndex;
            }
            set
            {
                _selectedTriggerGroupIndex = value;
                OnPropertyChanged("SelectedTriggerGroupIndex");
            }
        }

        public int SelectedTriggerBaseIndex
        {
            get
            {
                return _selectedTriggerBaseIndex;
            }
            set
            {
                _selectedTriggerBaseIndex = value;
                OnPropertyChanged("SelectedTriggerBaseIndex");
            }
        }

        public int SelectedTriggerModeIndex
        {
            get
            {
                return _selectedTriggerModeIndex;
            }
            set
            {
                _selectedTriggerModeIndex = value;
                OnPropertyChanged("SelectedTriggerModeIndex");
            }
        }

        /// <summary>
        /// Null until InitDataRecorderConfiguration runs; the fill and read methods check for that
        /// and then do nothing.
        /// </summary>
        public DataRecorderConfigurationProxy DataRecorderConfiguration
        {
            get
            {
                return _dataRecorderConfiguration;
            }
        }

        /// <summary>
        /// May be null, and the acquisition-mode handlers then change neither the footer nor the
        /// configuration.
        /// </summary>
        public RecorderPanelViewModel RecorderPanel { get; private set; }

        /// <summary>
        /// Created on first access with no decimal places, then bound to _delayParameterModel by
        /// InitDataRecorderConfiguration.
        /// </summary>
        public ParameterEditViewModel DelayParameter
        {
            get
            {
                return _delayParameter ?? (_delayParameter = new ParameterEditViewModel { DecimalPlaces = 0 });
            }
        }

        /// <summary>
        /// Holds one parameter view model per attribute of the active trigger;
        /// FillTriggerAttributes replaces its contents.
        /// </summary>
        public ParameterGroupViewModel TriggerValueParameters
        {
            get
            {
                return _triggerValueParametersModel ?? (_triggerValueParametersModel = new ParameterGroupViewModel { ShowLabel = false });
            }
        }
        

        public bool IsSelectionEnabled
        {
            get
            {
                return _isSelectionEnabled;
            }
            set
            {
                _isSelectionEnabled = value;
                OnPropertyChanged("IsSelectionEnabled");
            }
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Subscribes to the parent's RecorderVariableChanged so the attribute parameters are
        /// rebuilt when the recorder variable changes. The three item lists start empty until Show
        /// fills them.
        /// </summary>
        public TriggersViewModel(SettingsViewModel parent, RecorderPanelViewModel recorderPanelViewModel)
            : base(parent, "TriggersViewModel")
        {
            this.RecorderPanel = recorderPanelViewModel;

            TriggerGroupItems = new ObservableCollection<TriggerGroupViewItemModel>();
            TriggerBaseItems = new ObservableCollection<TriggerBaseViewItemModel>();
            TriggerModeItems = new ObservableCollection<TriggerModeViewItemModel>();

            parent.RecorderVariableChanged += OnRecorderVariableChanged;
        }
        #endregion

        #region Events

        #region Private methods

        /// <summary>
        /// Stores the new value, then UpdatePrecedingSamplesRatio writes it to the configuration
        /// and reloads the preceding time.
        /// </summary>
        private void OnPrecedingSamplesRatioChanged(RoutedPropertyChangedEventArgs<double> obj)
        {
            PrecedingSamplesRatioValue = obj.NewValue;
            UpdatePrecedingSamplesRatio();
        }

        /// <summary>
        /// Single-trigger acquisition allows Start and Force Trigger but not Stop on the footer,
        /// and stores SingleTrigger as the configuration's acquisition mode.
        /// </summary>
        private void OnSingleTriggerModeClicked()
        {
            if (RecorderPanel != null)
            {
                RecorderPanel.FooterViewModel.StartSupported = true;
                RecorderPanel.FooterViewModel.StopSupported = false;
                RecorderPanel.FooterViewModel.ForceTriggerSupported = true;
                DataRecorderConfiguration.AcquisitionMode = DataRecorderAcquisitionMode.SingleTrigger;
            }
        }

        /// <summary>
        /// Same as the single-trigger case, except Force Trigger is not allowed and the mode stored
        /// is Continuous.
        /// </summary>
        private void OnContinousModeClicked()
        {
            if (RecorderPanel != null)
            {
                RecorderPanel.FooterViewModel.StartSupported = true;
                RecorderPanel.FooterViewModel.StopSupported = false;
                RecorderPanel.FooterViewModel.ForceTriggerSupported = false;
                DataRecorderConfiguration.AcquisitionMode = DataRecorderAcquisitionMode.Continuous;
            }
        }

        /// <summary>
        /// Ignores deselections, items of another type and re-selection of the group already
        /// active. Otherwise it stores the group and rebuilds triggers, then modes, then
        /// attributes, each fill running after the selection above it is stored, and then raises
        /// TriggerChanged.
        /// </summary>
        private void OnTriggerGroupSelectionCommand(SelectionChangedEventArgs obj)
        {
            if(obj != null && (obj.AddedItems != null && obj.AddedItems.Count > 0))
            {
                TriggerGroupViewItemModel item = obj.AddedItems[0] as TriggerGroupViewItemModel;

                if (item != null && (item.IsSelected && DataRecorderConfiguration.Trigger.ActiveTriggerGroup != item.Label))
                {
                    DataRecorderConfiguration.Trigger.ActiveTriggerGroup = item.Label;
                    FillTrigger();
                    FillTriggerMode();
                    FillTriggerAttributes();
                    OnTriggerChanged();
                }                
            }
        }

        /// <summary>
        /// Works like the group handler one level down: a new trigger rebuilds the modes and
        /// attributes but leaves the group list alone.
        /// </summary>
        private void OnTriggerSelectionCommand(SelectionChangedEventArgs obj)
        {
            if (obj != null && (obj.AddedItems != null && obj.AddedItems.Count > 0))
            {
                TriggerBaseViewItemModel item = obj.AddedItems[0] as TriggerBaseViewItemModel;

                if (item != null && (item.IsSelected && DataRecorderConfiguration.Trigger.ActiveTrigger != item.Label))
                {
                    DataRecorderConfiguration.Trigger.ActiveTrigger = item.Label;
                    FillTriggerMode();
                    FillTriggerAttributes();
                    OnTriggerChanged();
                }
            }
        }


        /// <summary>
        /// A new mode only rebuilds the attribute parameters before TriggerChanged is raised.
        /// </summary>
        private void OnTriggerModeSelectionCommand(SelectionChangedEventArgs obj)
        {
            if (obj != null && (obj.AddedItems != null && obj.AddedItems.Count > 0))
            {
                TriggerModeViewItemModel item = obj.AddedItems[0] as TriggerModeViewItemModel;

                if (item != null && (item.IsSelected && DataRecorderConfiguration.Trigger.ActiveTriggerMode != item.Label))
                {
                    DataRecorderConfiguration.Trigger.ActiveTriggerMode = item.Label;
                    FillTriggerAttributes();
                    OnTriggerChanged();
                }
            }
        }

        /// <summary>
        /// The preset buttons set a fixed percentage and push it to the configuration the same way
        /// the ratio-changed command does.
        /// </summary>
        private void OnPreceding0TimeClicked()
        {
            PrecedingSamplesRatioValue = 0;
            UpdatePrecedingSamplesRatio();
        }

        private void OnPreceding25TimeClicked()
        {
            PrecedingSamplesRatioValue = 25;
            UpdatePrecedingSamplesRatio();
        }

        private void OnPreceding50TimeClicked()
        {
            PrecedingSamplesRatioValue = 50;
            UpdatePrecedingSamplesRatio();
        }
        
         private void OnPreceding75TimeClicked()
        {
            PrecedingSamplesRatioValue = 75;
            UpdatePrecedingSamplesRatio();
        }

         private void OnPreceding100TimeClicked()
         {
             PrecedingSamplesRatioValue = 100;
             UpdatePrecedingSamplesRatio();
         }

         /// <summary>
         /// The handler is copied to a local first, so an unsubscribe between the null check and
         /// the call cannot leave a null to invoke.
         /// </summary>
         protected virtual void OnTriggerChanged()
         {
             EventHandler handler = TriggerChanged;
             if (handler != null)
             {
                 handler(this, EventArgs.Empty);
             }
         }

         /// <summary>
         /// Asks the configuration's trigger to refresh its attributes, then rebuilds the parameter
         /// view models from that refreshed set.
         /// </summary>
         private void OnRecorderVariableChanged(object sender, GenericEventArgs<RecorderVariableViewModel> arg)
        {
            UpdateAttributes();
            FillTriggerAttributes();
        }

        /// <summary>
        /// Converts the delay value back into a percentage of the delay range's maximum: a delay of
        /// 5 with a maximum of 20 gives 5 / 20 * 100 = 25. The ratio is written only when it
        /// differs from the current one. A delay that already matches therefore starts no further
        /// round of UpdatePrecedingSamplesRatio and ReadPrecedingTime, which sets the delay model
        /// again.
        /// </summary>
        private void OnDelayParameterModelChanged(object sender, GenericEventArgs<IParameterModel> arg)
        {
            if (arg.Parameter != null)
            {
                double delayParamValue = 0;
                double minDelayRange = 0d;
                double maxDelayRange = 0d;
                string unit = String.Empty;
                arg.Parameter.GetValue(ref delayParamValue, ref unit);
                arg.Parameter.GetRange(ref minDelayRange, ref maxDelayRange);

                double precedingSamplesRatioValue = delayParamValue / maxDelayRange * 100.0;

                if (Math.Abs(PrecedingSamplesRatioValue - precedingSamplesRatioValue) > Double.Epsilon)
                {
                    PrecedingSamplesRatioValue = precedingSamplesRatioValue;
                    UpdatePrecedingSamplesRatio();
                }                
            }
        }
        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Attributes are refreshed and the acquisition mode is reflected before the lists and the
        /// delay are read. The delay model's Changed handler is attached only after UpdateViewModel
        /// has set the delay value.
        /// </summary>
        public override bool Show()
        {
            UpdateAttributes();
            UpdateTriggerAcquisitionMode();
            UpdateViewModel();
            InitDelayModel();

            return base.Show();
        }

        /// <summary>
        /// Adds the Changed handler on each Show, and Hide removes it. InitModelData then loads the
        /// model's current state into DelayParameter.
        /// </summary>
        private void InitDelayModel()
        {
            if (_delayParameterModel != null)
            {
                _delayParameterModel.Changed += OnDelayParameterModelChanged;
            }

            DelayParameter.InitModelData();
        }

        /// <summary>
        /// Detaches the delay handler, so delay changes made while the page is hidden no longer
        /// write a ratio back to the configuration.
        /// </summary>
        public override bool Hide()
        {
            if (_delayParameterModel != null)
            {
                _delayParameterModel.Changed -= OnDelayParameterModelChanged;
            }
            return base.Hide();
        }

        /// <summary>
        /// An acquisition mode other than SingleTrigger or Continuous leaves both flags as they
        /// were. The property notification is raised whenever a configuration exists.
        /// </summary>
        private void UpdateTriggerAcquisitionMode()
        {
            if (_dataRecorderConfiguration != null)
            {
                switch (DataRecorderConfiguration.AcquisitionMode)
                {
                    case DataRecorderAcquisitionMode.SingleTrigger:
                        TriggerModeActivityList[0] = false;
                        TriggerModeActivityList[1] = true;
                        break;
                    case DataRecorderAcquisitionMode.Continuous:
                        TriggerModeActivityList[0] = true;
                        TriggerModeActivityList[1] = false;
                        break;
                }
                
                OnPropertyChanged("TriggerModeActivityList");
            }
        }

        /// <summary>
        /// Must run before Show, because every fill and read method works on the configuration
        /// stored here. It also binds DelayParameter to the delay model and makes it read-only, so
        /// the delay changes only through the ratio.
        /// </summary>
        public void InitDataRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            _dataRecorderConfiguration = configuration;

            DelayParameter.InitModel(_delayParameterModel);
            DelayParameter.IsReadOnly = true;
        }

        /// <summary>
        /// Rebuilds the trigger lists, then loads the preceding time into the delay parameter and
        /// the configuration's ratio into PrecedingSamplesRatioValue; TriggerChanged is not raised.
        /// </summary>
        public void UpdateViewModel()
        {
            UpdateTriggers();
            ReadPrecedingTime();
            ReadPrecedingSamplesRatio();
        }

        /// <summary>
        /// Re-applies the selections down the chain. FillTriggerGroup has already set
        /// SelectedTriggerGroupIndex, or -1 when there are no groups, so each deeper level runs
        /// only when the level above has a valid index, and each label is stored before the next
        /// list is filled.
        /// </summary>
        private void UpdateTriggers()
        {
            FillTriggerGroup();
            if(    TriggerGroupItems != null
                && (   SelectedTriggerGroupIndex >= 0
                    && TriggerGroupItems.Count > SelectedTriggerGroupIndex))
            {
                DataRecorderConfiguration.Trigger.ActiveTriggerGroup = TriggerGroupItems[SelectedTriggerGroupIndex].Label;
                FillTrigger();
                if(   SelectedTriggerBaseIndex >= 0
                    && TriggerBaseItems.Count > SelectedTriggerBaseIndex)
                {
                    DataRecorderConfiguration.Trigger.ActiveTrigger = TriggerBaseItems[SelectedTriggerBaseIndex].Label;
                    FillTriggerMode();
                    if(    SelectedTriggerModeIndex >= 0
                        && TriggerModeItems.Count > SelectedTriggerModeIndex)
                    {
                        DataRecorderConfiguration.Trigger.ActiveTriggerMode = TriggerModeItems[SelectedTriggerModeIndex].Label;
                        FillTriggerAttributes();
                    }
                }
            }
            
        }

        /// <summary>
        /// Rebuilds the group items from the configuration and marks the one matching the active
        /// group. If none matches, the first group becomes active: groups A and B with active C
        /// give index 0 and active A. With no groups, the index becomes -1 and the active group is
        /// cleared.
        /// </summary>
        private void FillTriggerGroup()
        {
            if (DataRecorderConfiguration != null)
            {
                int index = -1;

                if(TriggerGroupItems != null)
                {
                    TriggerGroupItems.Clear();

                    int counter = 0;
                    foreach (string triggerGroup in DataRecorderConfiguration.Trigger.TriggerGroups)
                    {
                        bool isSelected = DataRecorderConfiguration.Trigger.ActiveTriggerGroup == triggerGroup;
                        if (isSelected)
                        {
                            index = counter;
                        }
                        TriggerGroupItems.Add(new TriggerGroupViewItemModel { IsSelected = isSelected, Label = triggerGroup});
                        counter++;
                    }

                    if (index == -1 && TriggerGroupItems.Count > 0)
                    {
                        SelectedTriggerGroupIndex = 0;
                        DataRecorderConfiguration.Trigger.ActiveTriggerGroup = TriggerGroupItems[SelectedTriggerGroupIndex].Label;
                    }
                    else if (TriggerGroupItems.Count > 0)
                    {
                        DataRecorderConfiguration.Trigger.ActiveTriggerGroup = TriggerGroupItems[index].Label;
                        SelectedTriggerGroupIndex = index;
                    }
                    else
                    {
                        SelectedTriggerGroupIndex = -1;
                        DataRecorderConfiguration.Trigger.ActiveTriggerGroup = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for the triggers listed by the configuration. When the active trigger is
        /// not listed and the first one is picked, the active trigger mode is also set to an empty
        /// string. It is left as it was when the active trigger is found or the list is empty.
        /// </summary>
        private void FillTrigger()
        {
            if (DataRecorderConfiguration != null)
            {
                int index = -1;

                TriggerBaseItems.Clear();

                int counter = 0;
                foreach (string trigger in DataRecorderConfiguration.Trigger.Triggers)
                {
                    bool isSelected = DataRecorderConfiguration.Trigger.ActiveTrigger == trigger;
                    if(isSelected)
                    {
                        index = counter;
                    }
                    TriggerBaseItems.Add(new TriggerBaseViewItemModel { IsSelected = isSelected, Label = trigger });
                    counter++;
                }

                if (index == -1 && TriggerBaseItems.Count > 0)
                {
                    SelectedTriggerBaseIndex = 0;
                    DataRecorderConfiguration.Trigger.ActiveTrigger = TriggerBaseItems[SelectedTriggerBaseIndex].Label;

                    DataRecorderConfiguration.Trigger.ActiveTriggerMode = string.Empty;
                }
                else if(TriggerBaseItems.Count > 0)
                {                    
                    DataRecorderConfiguration.Trigger.ActiveTrigger = TriggerBaseItems[index].Label;
                    SelectedTriggerBaseIndex = index;
                }
                else
                {
                    SelectedTriggerBaseIndex = -1;
                    DataRecorderConfiguration.Trigger.ActiveTrigger = string.Empty;
                }

            }
        }
        
        /// <summary>
        /// Same pattern for trigger modes: it keeps the active mode if it is listed, otherwise
        /// picks the first, otherwise clears the mode and sets the index to -1.
        /// </summary>
        private void FillTriggerMode()
        {
            int index = -1;

            if(DataRecorderConfiguration != null)
            {
                TriggerModeItems.Clear();

                int counter = 0;
                foreach(string triggerMode in DataRecorderConfiguration.Trigger.TriggerModes)
                {
                    bool isSelected = DataRecorderConfiguration.Trigger.ActiveTriggerMode == triggerMode;
                    if (isSelected)
                    {
                        index = counter;
                    }
                    TriggerModeItems.Add(new TriggerModeViewItemModel { IsSelected = isSelected, Label = triggerMode });
                    counter++;
                }
                if (index == -1 && TriggerModeItems.Count > 0)
                {
                    SelectedTriggerModeIndex = 0;
                    DataRecorderConfiguration.Trigger.ActiveTriggerMode = TriggerModeItems[SelectedTriggerModeIndex].Label;
                }
                else if (TriggerModeItems.Count > 0)
                {                    
                    DataRecorderConfiguration.Trigger.ActiveTriggerMode = TriggerModeItems[index].Label;
                    SelectedTriggerModeIndex = index;
                }
                else
                {
                    DataRecorderConfiguration.Trigger.ActiveTriggerMode = string.Empty;
                    SelectedTriggerModeIndex = -1;
                }
            }            
        }
        
        /// <summary>
        /// Discards the previous attribute parameters and wraps each attribute of the
        /// configuration's trigger in a TriggerAttributeValueModel. InitModelData on every
        /// resulting view model then loads the current values, and the property notification lets
        /// the view rebind.
        /// </summary>
        private void FillTriggerAttributes()
        {
            if (DataRecorderConfiguration != null)
            {
                var trigger = DataRecorderConfiguration.Trigger;
                if (trigger != null)
                {
                    TriggerValueParameters.RemoveAllModels();
                    var valueModelList = new List<IParameterModel>();

                    foreach (var attribute in trigger.Attributes)
                    {
                        var valueModel = new TriggerAttributeValueModel();
                        valueModel.InitModel(attribute);
                        valueModelList.Add(valueModel);
                    }

                    TriggerValueParameters.InitModels(valueModelList);

                    foreach (var parameterModelViewModelPair in TriggerValueParameters.ParameterViewModels)
                    {
                        parameterModelViewModelPair.InitModelData();
                    }
                    OnPropertyChanged("TriggerValueParameters");
                }
            }
        }

        /// <summary>
        /// Finds the upper delay bound by setting the configuration's ratio to 100, reading the
        /// preceding time and storing it as the delay model's maximum. It then restores the
        /// previous ratio, so the user's setting is kept. If GetPrecedingTime fails, the maximum is
        /// left unchanged.
        /// </summary>
        private void InitMaxDelayParameterModel()
        {
            double oldSampleRatioVal = DataRecorderConfiguration.Trigger.PrecedingSamplesRatio;

            if (DataRecorderConfiguration != null)
            {
                DataRecorderConfiguration.Trigger.PrecedingSamplesRatio = 100;
                double precedingTime = 0.0;
                string precedingTimeUnit = String.Empty;
                UInt32 precedingTimeDecimalPlaces = 0;
                if (DataRecorderConfiguration.Trigger.GetPrecedingTime(ref precedingTime, ref precedingTimeUnit, ref precedingTimeDecimalPlaces))
                {
                    _delayParameterModel.SetMaxValue<double>(precedingTime);
                }
                DataRecorderConfiguration.Trigger.PrecedingSamplesRatio = oldSampleRatioVal;
            }
        }

        /// <summary>
        /// Same probe at a ratio of 0, used for the delay model's minimum.
        /// </summary>
        private void InitMinDelayParameterModel()
        {
            double oldSampleRatioVal = DataRecorderConfiguration.Trigger.PrecedingSamplesRatio;

            if (DataRecorderConfiguration != null)
            {
                DataRecorderConfiguration.Trigger.PrecedingSamplesRatio = 0;
                double precedingTime = 0.0;
                string precedingTimeUnit = String.Empty;
                UInt32 precedingTimeDecimalPlaces = 0;
                if (DataRecorderConfiguration.Trigger.GetPrecedingTime(ref precedingTime, ref precedingTimeUnit, ref precedingTimeDecimalPlaces))
                {
                    _delayParameterModel.SetMinValue<double>(precedingTime);
                }
                DataRecorderConfiguration.Trigger.PrecedingSamplesRatio = oldSampleRatioVal;
            }
        }
        
        /// <summary>
        /// Returns true only when the configuration yields a preceding time. It sets the unit and
        /// decimal places, probes the minimum and maximum (both restore the ratio) and reloads
        /// DelayParameter. It then stores the value as an Int64 when there are no decimal places,
        /// truncating 12.7 to 12, and as a double otherwise.
        /// </summary>
        public bool ReadPrecedingTime()
        {
            bool retval = false;
            
            if (DataRecorderConfiguration != null)
            {
                double precedingTime = 0.0;
                string precedingTimeUnit = String.Empty;
                UInt32 precedingTimeDecimalPlaces = 0;
                if (DataRecorderConfiguration.Trigger.GetPrecedingTime(ref precedingTime, ref precedingTimeUnit, ref precedingTimeDecimalPlaces))
                {
                    _delayParameterModel.DecimalPlaces = precedingTimeDecimalPlaces;
                    _delayParameterModel.Unit = precedingTimeUnit;

                    InitMinDelayParameterModel();
                    InitMaxDelayParameterModel();
                    DelayParameter.InitModelData();

                    if (precedingTimeDecimalPlaces == 0)
                    {
                        _delayParameterModel.SetValue<Int64>((Int64)precedingTime);
                    }
                    else
                    {
                        _delayParameterModel.SetValue<double>(precedingTime);
                    }
                    retval = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// Copies the configuration's ratio into the bound property without writing anything back.
        /// </summary>
        public void ReadPrecedingSamplesRatio()
        {
            if (DataRecorderConfiguration != null)
            {
                PrecedingSamplesRatioValue = DataRecorderConfiguration.Trigger.PrecedingSamplesRatio;
            }
        }

        /// <summary>
        /// Writes the ratio to the configuration, then recomputes the delay from it.
        /// ReadPrecedingTime still runs without a configuration, and then returns false.
        /// </summary>
        public void UpdatePrecedingSamplesRatio()
        {
            if (DataRecorderConfiguration != null)
            {
                DataRecorderConfiguration.Trigger.PrecedingSamplesRatio = PrecedingSamplesRatioValue;
            }
            ReadPrecedingTime();
        }

        /// <summary>
        /// Lets the configuration's trigger refresh its attribute set; OnRecorderVariableChanged
        /// follows it with FillTriggerAttributes to rebuild the parameters.
        /// </summary>
        private void UpdateAttributes()
        {
            if (DataRecorderConfiguration != null)
            {
                var trigger = DataRecorderConfiguration.Trigger;
                if (trigger != null)
                {
                    trigger.UpdateAttributes();
                }
            }
        }
        #endregion
    }
}
