/*
 * Drives the recorder settings section that edits three sampling parameters: total time, sampling
 * period and maximum number of samples. Each is edited through a ParameterEditViewModel bound to a
 * SamplingParameterModel over the configuration's Sampling data. InitDataRecorderConfiguration
 * creates and attaches the models and must run first; Show then reloads the editors and subscribes
 * to model changes and recorder state events, and Hide removes those subscriptions. A change to
 * any parameter makes the TriggersViewModel update its preceding-samples values, reloads the
 * dependent editor and raises TotalTimeChanged.
 */
using System;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using static ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy;
using ObdeVik.ManagedProxy.DataRecorderManager.Events;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Sampling
{
    public class DataSamplingViewModel : UiElementViewModel
    {
        private ICommand _buttonOpenSamplingViewClickedCommand;
        private ICommand _buttonCloseSamplingViewClickedCommand;
        private SamplingParameterModel _totalTimeModel;
        private SamplingParameterModel _samplingPeriodModel;
        private SamplingParameterModel _maxNumberOfSamplesModel;
        private bool _closeSamplingView;
        /// <summary>
        /// The two commands always set the Open and Close flags as opposites; the section starts
        /// with Open true and Close false.
        /// </summary>
        private bool _openSamplingView = true;
        private DataRecorderConfigurationProxy _dataRecorderConfiguration;
        private ParameterEditViewModel _samplingPeriodViewModel;
        private ParameterEditViewModel _maxNumberOfSamplesViewModel;
        private ParameterEditViewModel _samplingTotalTimeViewModel;
        /// <summary>
        /// Starts true and stays true until a Running state is seen.
        /// </summary>
        private bool _recorderStopped = true;

        /// <summary>
        /// The change handlers dereference TriggersViewModel without a check, so it must be
        /// non-null whenever a model change can arrive.
        /// </summary>
        public DataSamplingViewModel(SettingsViewModel parent, DtmAxisProxy dtmAxisProxy, TriggersViewModel triggersViewModel) : base(parent, "DataSamplingViewModel", false)
        {
            DtmAxisProxy = dtmAxisProxy;
            TriggersViewModel = triggersViewModel;
        }

        #region Commands

        public ICommand ButtonOpenSamplingViewClickedCommand
        {
            get
            {
                return _buttonOpenSamplingViewClickedCommand ?? (_buttonOpenSamplingViewClickedCommand = new DelegateCommand(OnButtonOpenSamplingViewClicked, () => true));
            }
        }

        public ICommand ButtonCloseSamplingViewClickedCommand
        {
            get
            {
                return _buttonCloseSamplingViewClickedCommand ?? (_buttonCloseSamplingViewClickedCommand = new DelegateCommand(OnButtonCloseSamplingViewClicked, () => true));
            }
        }

        #endregion

        #region Properties

        public bool OpenSamplingView
        {
            get
            {
                return _openSamplingView;
            }
            set
            {
                _openSamplingView = value;
                OnPropertyChanged("OpenSamplingView");
            }
        }

        public bool CloseSamplingView
        {
            get
            {
                return _closeSamplingView;
            }
            set
            {
                _closeSamplingView = value;
                OnPropertyChanged("CloseSamplingView");
            }
        }

        /// <summary>
        /// Recorder is stopped or triggered
        /// </summary>
        public bool RecorderStopped
        {
            get
            {
                return _recorderStopped;
            }
            set
            {
                _recorderStopped = value;
                OnPropertyChanged("RecorderStopped");
            }
        }

        #endregion

        #region Binding Properties

        public DataRecorderConfigurationProxy DataRecorderConfiguration
        {
            get
            {
                return _dataRecorderConfiguration;
            }
        }

        public DtmAxisProxy DtmAxisProxy
        {
            get;
            private set;
        }

        public TriggersViewModel TriggersViewModel
        {
            get;
            private set;
        }

        public ParameterEditViewModel TotalTimeViewModel
        {
            get
            {
                // Created on first use with two decimal places; the sample-count editor below uses
                // zero.
                return _samplingTotalTimeViewModel ?? (_samplingTotalTimeViewModel = new ParameterEditViewModel { DecimalPlaces = 2 });
            }
        }

        public ParameterEditViewModel SamplingPeriodViewModel
        {
            get
            {
                return _samplingPeriodViewModel ?? (_samplingPeriodViewModel = new ParameterEditViewModel { DecimalPlaces = 2 });
            }
        }

        public ParameterEditViewModel MaxNumberOfSamplesViewModel
        {
            get
            {
                return _maxNumberOfSamplesViewModel ?? (_maxNumberOfSamplesViewModel = new ParameterEditViewModel { DecimalPlaces = 0 });
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after any of the three parameters changes, once the triggers and the dependent
        /// editor have been refreshed.
        /// </summary>
        public event EventHandler TotalTimeChanged;

        #endregion

        #region Command Methods

        private void OnButtonOpenSamplingViewClicked()
        {
            OpenSamplingView = false;
            CloseSamplingView = true;
        }

        private void OnButtonCloseSamplingViewClicked()
        {
            OpenSamplingView = true;
            CloseSamplingView = false;
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Reloads the total-time editor, not the period editor the change came from; a change that
        /// arrives with a null Parameter is ignored.
        /// </summary>
        private void OnSamplingPeriodChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            if (e.Parameter != null)
            {
                TriggersViewModel.UpdatePrecedingSamplesRatio();
                TriggersViewModel.ReadPrecedingTime();
                TotalTimeViewModel.InitModelData();
                OnTotalTimeChanged();
            }
        }

        private void OnMaxNumberOfSamplesChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            if (e.Parameter != null)
            {
                TriggersViewModel.UpdatePrecedingSamplesRatio();
                TriggersViewModel.ReadPrecedingTime();
                TotalTimeViewModel.InitModelData();
                OnTotalTimeChanged();
            }
        }

        /// <summary>
        /// A total-time change reloads the sampling-period editor instead; none of these handlers
        /// reloads the sample-count editor.
        /// </summary>
        private void OnTotalTimeChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            if (e.Parameter != null)
            {
                TriggersViewModel.UpdatePrecedingSamplesRatio();
                TriggersViewModel.ReadPrecedingTime();
                SamplingPeriodViewModel.InitModelData();
                OnTotalTimeChanged();
            }
        }

        #endregion

        #region Device Events

        private void OnDataRecorderManagerStateChange(object sender, DataRecorderStateChangedEventArgs args)
        {
            UpdateDataRecorderState(args.NewState);
        }

        #endregion

        #region Event Triggers

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot lead to invoking null.
        /// </summary>
        protected virtual void OnTotalTimeChanged()
        {
            var handler = TotalTimeChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Turns labels off on all three editors. When configuration is null, the model fields keep
        /// their previous values (null on the first call) and those are passed to InitModel. Call
        /// this while hidden, because Show and Hide attach and detach handlers on whatever models
        /// the fields hold at that moment.
        /// </summary>
        public void InitDataRecorderConfiguration(DataRecorderConfigurationProxy configuration)
        {
            _dataRecorderConfiguration = configuration;

            SamplingPeriodViewModel.ShowLabel = false;
            TotalTimeViewModel.ShowLabel = false;
            MaxNumberOfSamplesViewModel.ShowLabel = false;

            if (DataRecorderConfiguration != null)
            {
                _totalTimeModel = new SamplingParameterModel(SamplingParameterType.TotalTime, DataRecorderConfiguration.Sampling);
                _samplingPeriodModel = new SamplingParameterModel(SamplingParameterType.SamplingPeriod, DataRecorderConfiguration.Sampling);
                _maxNumberOfSamplesModel = new SamplingParameterModel(SamplingParameterType.MaxNbOfSamples, DataRecorderConfiguration.Sampling);
            }

            TotalTimeViewModel.InitModel(_totalTimeModel);
            SamplingPeriodViewModel.InitModel(_samplingPeriodModel);
            MaxNumberOfSamplesViewModel.InitModel(_maxNumberOfSamplesModel);
        }

        /// <summary>
        /// Running clears RecorderStopped; Stopped and Triggered set it; any other state leaves it
        /// as it was.
        /// </summary>
        private void UpdateDataRecorderState(DataRecorderManagerState state)
        {
            switch (state)
            {
                case DataRecorderManagerState.Running:
                    RecorderStopped = false;
                    break;
                case DataRecorderManagerState.Stopped:
                case DataRecorderManagerState.Triggered:
                    RecorderStopped = true;
                    break;
            }
        }
        #endregion

        #region UiElementViewModel

        /// <summary>
        /// Reloads all three editors before subscribing, then reads the recorder state once so
        /// RecorderStopped is current without waiting for an event; if GetState fails, the previous
        /// value stays. Every call adds handlers, so each Show must be paired with one Hide to keep
        /// a single subscription.
        /// </summary>
        public override bool Show()
        {
            TotalTimeViewModel.InitModelData();
            MaxNumberOfSamplesViewModel.InitModelData();
            SamplingPeriodViewModel.InitModelData();

            if (_totalTimeModel != null)
            {
                _totalTimeModel.Changed += OnTotalTimeChanged;
            }
            if (_samplingPeriodModel != null)
            {
                _samplingPeriodModel.Changed += OnSamplingPeriodChanged;
            }
            if (_maxNumberOfSamplesModel != null)
            {
                _maxNumberOfSamplesModel.Changed += OnMaxNumberOfSamplesChanged;
            }

            if (DtmAxisProxy != null && DtmAxisProxy.DataRecorderManager != null)
            {
                DataRecorderManagerState state;
                if (DtmAxisProxy.DataRecorderManager.GetState(out state))
                {
                    UpdateDataRecorderState(state);
                }

                DtmAxisProxy.DataRecorderManager.StateChange += OnDataRecorderManagerStateChange;
            }

            return base.Show();
        }

        /// <summary>
        /// Removes the handlers Show added, from the same model fields and recorder manager, before
        /// calling base.Hide.
        /// </summary>
        public override bool Hide()
        {
            if (_totalTimeModel != null)
            {
                _totalTimeModel.Changed -= OnTotalTimeChanged;
            }
            if (_samplingPeriodModel != null)
            {
                _samplingPeriodModel.Changed -= OnSamplingPeriodChanged;
            }
            if (_maxNumberOfSamplesModel != null)
            {
                _maxNumberOfSamplesModel.Changed -= OnMaxNumberOfSamplesChanged;
            }

            if (DtmAxisProxy != null && DtmAxisProxy.DataRecorderManager != null)
            {
                DtmAxisProxy.DataRecorderManager.StateChange -= OnDataRecorderManagerStateChange;
            }

            return base.Hide();
        }
        #endregion
    }
}
