/*
 * Backs the recorder's channel settings panel: it holds one combo-box item per channel, tracks the
 * selected channel index and label, and shows that channel's gain, offset, minimum and maximum in
 * four parameter editors. A channel becomes selected through ChannelSelectedCommand,
 * OnRecorderVariableChanged, or AddChannel when a series points at that channel; each path then
 * reads scaling values from RecorderPanelViewModel into the editor models. Edits typed into the
 * editors travel back to the chart through the models' Changed handlers. Gain and offset changes
 * made on the chart arrive through line-series events. The shared _internalUpdate flag marks
 * programmatic writes so that the Changed handlers do not send those values straight back to the
 * chart.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.Models;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Channels
{
    /// <summary>
    /// The base view model receives the settings parent, a fixed name and a priority one above the
    /// parent's, so this element always ranks just after its SettingsViewModel.
    /// </summary>
    public class ChannelSelectionViewModel : UiElementViewModel
    {
        // The ICommand for the "autoscale" check box in the settings panel
        private ICommand _autoscaleCheckedCommand;

        // The ICommand for the channels selection combo boxes in the settings panel
        private ICommand _channelSelectedCommand;

        // The label of the currently selected channel in the "Settings/Channels" panel
        private string _selectedChannelLabel;

        // A flag indicating whether a model property of this ViewModel is currently being updated.
        private bool _internalUpdate;

        // The ParameterEditViewModel's model of the channel's gain parameter in the settings panel
        private readonly DecimalParameterModel _gainParameterModel                 = new DecimalParameterModel();

        // The ParameterEditViewModel for the channel's gain parameter in the settings panel
        private ParameterEditViewModel _gainParameter;

        // The ParameterEditViewModel's model of the channel's offset parameter in the settings panel
        private readonly DecimalParameterModel _offsetParameterModel                 = new DecimalParameterModel();

        // The ParameterEditViewModel for the channel's offset parameter in the settings panel
        private ParameterEditViewModel _offsetParameter;

        // The ParameterEditViewModel's model of the channel's minimal value parameter in the settings panel
        private readonly DecimalParameterModel _minParameterModel                 = new DecimalParameterModel();

        // The ParameterEditViewModel for the channel's minimal value parameter in the settings panel
        private ParameterEditViewModel _minParameter;

        // The ParameterEditViewModel's model of the channel's maximal value parameter in the settings panel
        private readonly DecimalParameterModel _maxParameterModel                 = new DecimalParameterModel();

        // The ParameterEditViewModel for the channel's maximal value parameter in the settings panel
        private ParameterEditViewModel _maxParameter;

        // The index of the currently selected channel in the "Settings/Channels" panel
        private uint _selectedChannelIndex;

        // Initializes a new instance of the ChannelSelectionViewModel class
        public ChannelSelectionViewModel(SettingsViewModel parent, RecorderPanelViewModel recorderPanelViewModel) :
            base(parent, "ChannelSelectionViewModel", parent.Priority+1)
        {
            // The recorder panel is the single source for chart scaling data; every read and write
            // of gain, offset, autoscale and min/max in this class goes through it.
            RecorderPanelViewModel = recorderPanelViewModel;

            // Starts empty and is filled only by AddChannel; UpdateChannelMinMaxScaling indexes it
            // by channel number, so position N is expected to hold channel N.
            ChannelItems = new ObservableCollection<RecorderChannelsViewModel>();

            // Only gain gets a lower bound of 0, set before the model is attached; offset, min and
            // max have no bound set here, so negative values stay possible for them.
            _gainParameterModel.SetMinValue((long)0);
            // Reading GainParameter here creates the editor lazily with zero decimal places; the
            // real decimal count comes later from the model through SetGainParameterModelValue.
            GainParameter.InitModel(_gainParameterModel);

            OffsetParameter.InitModel(_offsetParameterModel);

            MinParameter.InitModel(_minParameterModel);

            MaxParameter.InitModel(_maxParameterModel);
            
            // All four editors start read-only with hidden spinners, which matches autoscale being
            // on (IsAutoscaleChecked is set true below); OnAutoscaleCheckedCommand is the only
            // place that later flips these two settings together.
            GainParameter.IsReadOnly = true;
            GainParameter.IsSpinnerVisible = false;

            OffsetParameter.IsReadOnly = true;
            OffsetParameter.IsSpinnerVisible = false;

            MinParameter.IsReadOnly = true;
            MinParameter.IsSpinnerVisible = false;

            MaxParameter.IsReadOnly = true;
            MaxParameter.IsSpinnerVisible = false;

             // The handlers are attached only after each model is bound to its editor; every
             // handler returns early while _internalUpdate is true.
             _gainParameterModel.Changed += OnGainParameterChanged;
             _offsetParameterModel.Changed += OnOffsetParameterChanged;
             _minParameterModel.Changed += OnMinParameterChanged;
             _maxParameterModel.Changed += OnMaxParameterChanged;
            // Loads each model's current value into its editor; the same pattern of writing the
            // model and then calling InitModelData recurs wherever a value changes.
            GainParameter.InitModelData();
            OffsetParameter.InitModelData();
            MinParameter.InitModelData();
            MaxParameter.InitModelData();

            // Only raises PropertyChanged; it does not run OnAutoscaleCheckedCommand, so the
            // recorder panel's autoscale state is not touched from here.
            IsAutoscaleChecked = true;
        }

        // Translatable string for "None"
        public string LabelNone
        {
            get
            {
                // When the key is missing this returns null, so an empty label and a "none" label
                // then compare equal in the many checks against LabelNone.
                if (ResourceDictionaries.ResourceDictionary.Contains(Themes.ResourceKeys.LabelNoneKey))
                {
                    return (string)ResourceDictionaries.ResourceDictionary[Themes.ResourceKeys.LabelNoneKey];
                }
                return null;
            }
        }

        // Gets the ParameterEditViewModel for the channel's gain parameter in the settings panel
        public ParameterEditViewModel GainParameter
        {
            // Created once on first access and cached; the constructor's first read is what builds
            // it.
            get { return _gainParameter ?? (_gainParameter = new ParameterEditViewModel {DecimalPlaces = 0}); }
        }

        // Gets the ParameterEditViewModel for the channel's offset parameter in the settings panel
        public ParameterEditViewModel OffsetParameter
        {
            get { return _offsetParameter ?? (_offsetParameter = new ParameterEditViewModel {DecimalPlaces = 0}); }
        }
        
        // Gets the ParameterEditViewModel for the channel's minimal value parameter in the settings panel
        public ParameterEditViewModel MinParameter
        {
            get { return _minParameter ?? (_minParameter = new ParameterEditViewModel {DecimalPlaces = 0}); }
        }
        
        // Gets the ParameterEditViewModel for the channel's maximal value parameter in the settings panel
        public ParameterEditViewModel MaxParameter
        {
            get { return _maxParameter ?? (_maxParameter = new ParameterEditViewModel {DecimalPlaces = 0}); }
        }

        // Gets or sets the channels combo box items list
        public ObservableCollection<RecorderChannelsViewModel> ChannelItems { get; set; }

        // Gets or sets the label of the currently selected channel in the "Settings/Channels" panel
        public string SelectedChannelLabel
        {
            get
            {
                // A null or empty label is replaced by LabelNone and stored, so "no channel" is
                // always represented by the translated None text that the update methods compare
                // against before they query the chart.
                if (String.IsNullOrEmpty(_selectedChannelLabel))
                {
                    _selectedChannelLabel = LabelNone;
                }

                return _selectedChannelLabel;
            }
            set
            {
                // Null or empty is accepted here; the getter turns it into LabelNone on the next
                // read.
                _selectedChannelLabel = value;
                OnPropertyChanged("SelectedChannelLabel");
            }
        }

        // Gets or sets a flag indicating whether the currently selected channel is in "autoscale" mode
        public bool IsAutoscaleChecked
        {
            get
            {
                return _isAutoscaleChecked;
            }
            set
            {
                // PropertyChanged is raised on every set, even when the value is unchanged.
                _isAutoscaleChecked = value;
                OnPropertyChanged("IsAutoscaleChecked");
            }
        }

        // Gets the RecorderPanelViewModel
        public RecorderPanelViewModel RecorderPanelViewModel { get; private set; }

        // Gets the ICommand for the "autoscale" checkbox
        public ICommand AutoscaleCheckedCommand
        {
            // Always executable and created once; the command parameter is the routed event args,
            // whose Source has to be a CheckBox for the handler to act.
            get { return _autoscaleCheckedCommand ?? (_autoscaleCheckedCommand = new DelegateCommand<RoutedEventArgs>(OnAutoscaleCheckedCommand, e => true)); }
        }

        // Gets the ICommand for the "channels selection" combo boxes
        public ICommand ChannelSelectedCommand
        {
            // Always executable; the handler needs the event Source to be a Selector whose
            // SelectedItem is a RecorderChannelsViewModel.
            get { return _channelSelectedCommand ?? (_channelSelectedCommand = new DelegateCommand<RoutedEventArgs>(OnChannelSelectedCommand, e => true)); }
        }

        // Is called when channel data has changed
        public void OnRecorderVariableChanged(uint channelIndex, RecorderVariableViewModel recorderVariableViewModel)
        {
            // Nothing happens when both index and label match the current selection. Example:
            // selected is channel 2 showing "A"; a call with (2, "B") removes channel 2's series
            // and shows "B", while a call with (3, "A") just moves the selection to channel 3
            // without removing anything.
            if (_selectedChannelIndex != channelIndex || SelectedChannelLabel != recorderVariableViewModel.Label)
            {
                if (_selectedChannelIndex == channelIndex && SelectedChannelLabel != recorderVariableViewModel.Label)
                {
                    // The old series is removed only when the same channel gets a different
                    // variable, and this happens before the new one is shown.
                    RecorderPanelViewModel.RemoveChannelSeries(channelIndex);
                }
                _selectedChannelIndex = channelIndex;

                SelectedChannelLabel = recorderVariableViewModel.Label;

                // A channel is shown only for a real variable; switching a channel to None just
                // removes its series above.
                if (SelectedChannelLabel != LabelNone)
                {
                    RecorderPanelViewModel.OnShowChannel(true, channelIndex);
                }

                // Runs after the label is stored, because the update helpers skip the chart
                // queries while the label equals LabelNone.
                UpdateChannelParameters(channelIndex);

                // The parent is told last, after the editors are refreshed; if Parent is not a
                // SettingsViewModel the change is not forwarded.
                var settings = Parent as SettingsViewModel;
                if (settings != null)
                {
                    settings.OnRecorderVariableChanged(new GenericEventArgs<RecorderVariableViewModel>(recorderVariableViewModel));
                }
            }
        }

        // Updates the channel's parameters
        private void UpdateChannelParameters(uint channelIndex)
        {
            // Order: gain, offset and autoscale are read first, then min/max, then series events
            // are hooked, and the chart's axis min/max is updated last with true.
            // UpdateSelectedChannelParameters uses the same steps but passes false and hooks the
            // events after the axis update.
            UpdateChannelGainParameter(channelIndex);
            UpdateChannelOffsetParameter(channelIndex);
            UpdateChannelAutoscale(channelIndex);
            UpdateChannelMinMaxScaling(channelIndex);
            TrackScalingOffsetGainChanges(channelIndex);
            RecorderPanelViewModel.UpdateLineSerieMinMaxAxisValues(channelIndex, true);
        }

        // Is called when a serie's gain in the curve plot has changed
        private void LineSerieOnYAxisScalingGainChanged(object sender, GenericEventArgs<FixDivAxisGainOffsetScaling> arg)
        {
            // Events from every series this object has subscribed to arrive here, so only the
            // series whose title equals the selected label is handled; a NaN gain is ignored.
            var lineSerie = sender as FixDivLineSeries;
            double value = arg.Parameter.Gain;
            if (!Double.IsNaN(value) && lineSerie != null && lineSerie.Title == SelectedChannelLabel)
            {
                // The flag stops the model write from reaching OnGainParameterChanged and sending
                // the gain back to the chart. The value is rounded by SetGainParameterModelValue
                // before it is shown.
                _internalUpdate = true;
                SetGainParameterModelValue(value, arg.Parameter.DecimalPlaces, arg.Parameter.Unit);
                GainParameter.InitModelData();
                UpdateChannelMinMaxScaling(_selectedChannelIndex);
                _internalUpdate = false;
            }
        }

        // Is called when a serie's offset in the curve plot has changed
        private void LineSerieOnYAxisScalingOffsetChanged(object sender, GenericEventArgs<FixDivAxisGainOffsetScaling> arg)
        {
            // Same filter as the gain handler: the series must exist, its title must match the
            // selected label, and the offset must not be NaN.
            var lineSerie = sender as FixDivLineSeries;
            double value = arg.Parameter.Offset;
            if (!Double.IsNaN(value) && lineSerie != null && lineSerie.Title == SelectedChannelLabel)
            {
                // Guards the offset model write so OnOffsetParameterChanged does not push the
                // value back to the chart.
                _internalUpdate = true;
                SetOffsetParameterModelValue(value, arg.Parameter.DecimalPlaces, arg.Parameter.Unit);
                OffsetParameter.InitModelData();
                UpdateChannelMinMaxScaling(_selectedChannelIndex);
                _internalUpdate = false;
            }
        }

        // Is called when the "Autoscale" checkbox is checked or unchecked
        private void OnAutoscaleCheckedCommand(RoutedEventArgs e)
        {
            // Acts only when the source is a CheckBox with a definite state; an indeterminate
            // (null) IsChecked is ignored.
            var autoscaleCheckBox = e.Source as CheckBox;

            if (autoscaleCheckBox != null)
            {
                bool? autoScale = autoscaleCheckBox.IsChecked;
                if (autoScale != null)
                {
                    var isAutoScale = (bool) autoScale;
                    // Editor state changes only if the recorder panel accepts the new autoscale
                    // mode for the selected channel.
                    if (RecorderPanelViewModel.SetSelectedCurveAutoscale(_selectedChannelIndex, isAutoScale))
                    {
                        // Autoscale on makes all four editors read-only without spinners;
                        // autoscale off makes them editable with spinners.
                        GainParameter.IsReadOnly = isAutoScale;
                        GainParameter.IsSpinnerVisible = !isAutoScale;
                        OffsetParameter.IsReadOnly = isAutoScale;
                        OffsetParameter.IsSpinnerVisible = !isAutoScale;
                        MinParameter.IsReadOnly = isAutoScale;
                        MinParameter.IsSpinnerVisible = !isAutoScale;
                        MaxParameter.IsReadOnly = isAutoScale;
                        MaxParameter.IsSpinnerVisible = !isAutoScale;
                        // After the mode switch, gain, offset and min/max are read again from the
                        // chart, and the selected channel's series events are re-hooked.
                        UpdateChannelGainParameter(_selectedChannelIndex);
                        UpdateChannelOffsetParameter(_selectedChannelIndex);
                        TrackScalingOffsetGainChanges(_selectedChannelIndex);
                        UpdateChannelMinMaxScaling(_selectedChannelIndex);
                    }
                }
            }
        }

        // Is called when a channel is selected
        private void OnChannelSelectedCommand(RoutedEventArgs e)
        {
            // A null event, a source that is not a Selector, or choosing the channel that is
            // already selected all leave the state unchanged.
            if (e != null)
            {
                var comboBox = e.Source as Selector;
                if (comboBox != null)
                {
                    var recorderChannelsViewModel = comboBox.SelectedItem as RecorderChannelsViewModel;
                    if (recorderChannelsViewModel != null && _selectedChannelIndex != recorderChannelsViewModel.ChannelIndex)
                    {
                        _selectedChannelIndex = recorderChannelsViewModel.ChannelIndex;

                        // The label comes from the item's selected variable; an empty one reads
                        // back as LabelNone.
                        SelectedChannelLabel = recorderChannelsViewModel.SelectedRecorderVariableLabel;

                        UpdateSelectedChannelParameters();
                    }
                }
            }
        }

        // Updates the parameters of the selected channel
        private void UpdateSelectedChannelParameters()
        {
            // Unlike UpdateChannelParameters, this does not remove or show series and does not
            // notify the parent; the axis update passes false and the series events are hooked
            // last.
            UpdateChannelGainParameter(_selectedChannelIndex);
            UpdateChannelOffsetParameter(_selectedChannelIndex);
            UpdateChannelAutoscale(_selectedChannelIndex);
            UpdateChannelMinMaxScaling(_selectedChannelIndex);
            RecorderPanelViewModel.UpdateLineSerieMinMaxAxisValues(_selectedChannelIndex, false);
            TrackScalingOffsetGainChanges(_selectedChannelIndex);
        }

        // Is called when the maximal value parameter has changed
        private void OnMaxParameterChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            // Starts from 0 and an empty unit; the early return below skips every programmatic
            // write made under _internalUpdate.
            double value = 0;
            string unit = string.Empty;

            if (_internalUpdate)
            {
                return;
            }

            // Nothing happens if the edited value cannot be read or the chart has no min/max
            // scaling for the selected channel.
            if (e.Parameter.GetValue(ref value, ref unit))
            {
                var fixDivAxisMinMaxScaling = RecorderPanelViewModel.GetYAxisMinMaxScaling(_selectedChannelIndex);
                if (fixDivAxisMinMaxScaling != null)
                {
                    // The maximum is sent together with a minimum taken from the chart; when the
                    // chart minimum is NaN, the min editor's value is used. Example: chart min
                    // NaN, min editor 10, max edited to 50 gives SetYAxisMinMaxScaling(channel,
                    // 10, 50).
                    double minValue = fixDivAxisMinMaxScaling.MinValue;
                    if (Double.IsNaN(minValue) && _minParameterModel != null)
                    {
                        string minUnit = string.Empty;
                        _minParameterModel.GetValue(ref minValue, ref minUnit);
                    }
                    RecorderPanelViewModel.SetYAxisMinMaxScaling(_selectedChannelIndex, minValue, value);
                }
            }
        }

        // Is called when the minimal value parameter has changed
        private void OnMinParameterChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            double value = 0;
            string unit = string.Empty;

            if (_internalUpdate)
            {
                return;
            }

            // Mirrors the max handler: the edited minimum is paired with the chart maximum, or
            // with the max editor's value when the chart maximum is NaN.
            if (e.Parameter.GetValue(ref value, ref unit))
            {
                var fixDivAxisMinMaxScaling = RecorderPanelViewModel.GetYAxisMinMaxScaling(_selectedChannelIndex);
                if (fixDivAxisMinMaxScaling != null)
                {
                    double maxValue = fixDivAxisMinMaxScaling.MaxValue;
                    if (Double.IsNaN(maxValue) && _maxParameterModel != null)
                    {
                        string maxUnit = string.Empty;
                        _maxParameterModel.GetValue(ref maxValue, ref maxUnit);
                    }
                    RecorderPanelViewModel.SetYAxisMinMaxScaling(_selectedChannelIndex, value, maxValue);
                }
            }
        }

        // Is called when the offset parameter has changed
        private void OnOffsetParameterChanged(object sender, GenericEventArgs<IParameterModel> arg)
        {
            double value = 0;
            string unit = string.Empty;
            if (_internalUpdate)
            {
                return;
            }
            // The offset is applied to the selected channel's curve; only if the panel accepts it
            // is the offset read back (rounded, with the chart's unit and decimals) and the
            // min/max editors refreshed.
            if (arg.Parameter.GetValue(ref value, ref unit))
            {
                if (RecorderPanelViewModel.SetSelectedCurveOffset(_selectedChannelIndex, value))
                {
                    UpdateChannelOffsetParameter(_selectedChannelIndex);
                    UpdateChannelMinMaxScaling(_selectedChannelIndex);
                }
            }
        }

        // Is called when the gain parameter has changed
        private void OnGainParameterChanged(object sender, GenericEventArgs<IParameterModel> arg)
        {
            double value = 0.0;
            string unit = string.Empty;
            if (_internalUpdate)
            {
                return;
            }
            if (arg.Parameter.GetValue(ref value, ref unit))
            {
                // The gain is applied to the selected channel's curve; only if the panel accepts
                // it is the gain read back and rounded, and min/max refreshed.
                if (RecorderPanelViewModel.SetSelectedCurveGain(_selectedChannelIndex, value))
                {
                    UpdateChannelGainParameter(_selectedChannelIndex);
                    UpdateChannelMinMaxScaling(_selectedChannelIndex);
                }
            }
        }

        // Is called to add a new channel
        public bool AddChannel(DataRecorderChannelProxy channelProxy, FixDivLineSeries serie)
        {
            // Returns true only when this channel becomes selected, has an active variable, and
            // its min/max could be filled from the chart or the parameter entry.
            bool result = false;
            if (channelProxy != null)
            {
                var channelsViewModel = new RecorderChannelsViewModel(RecorderPanelViewModel, this, channelProxy, serie);
                // An item is added for every non-null proxy, even with a null series; because
                // items are later looked up by channel index, channels have to be added in index
                // order starting at 0.
                ChannelItems.Add(channelsViewModel);

                if (serie != null)
                {
                    // The channel becomes the selection only when the series currently points at
                    // this channel index; the series title then becomes the label.
                    if (serie.SelectedIndex == channelProxy.ChannelIndex)
                    {
                        _selectedChannelIndex = channelProxy.ChannelIndex;

                        SelectedChannelLabel = serie.Title;

                        UpdateChannelGainParameter(channelProxy.ChannelIndex);
                        UpdateChannelOffsetParameter(channelProxy.ChannelIndex);
                        UpdateChannelAutoscale(channelProxy.ChannelIndex);
                        if (channelProxy.ActiveVariable != null)
                        {
                            result = UpdateChannelMinMaxScaling(channelProxy.ChannelIndex);
                        }
                        RecorderPanelViewModel.UpdateLineSerieMinMaxAxisValues(channelProxy.ChannelIndex, false);
                        TrackScalingOffsetGainChanges(channelProxy.ChannelIndex);
                    }
                }
            }
            return result;
        }

        // Is called to enable the selection of the channels for another panel
        public void EnableChannelsSelection(bool enable)
        {
            // Sets IsSelectionEnabled on every item, so all channel combo boxes are enabled or
            // disabled together.
            foreach (var item in ChannelItems)
            {
                item.IsSelectionEnabled = enable;
            }
        }

        // Is called to clear the content of the combo boxes of all channels
        public void DeleteAllChannels()
        {
            try
            {
                // Any exception from Clear is discarded; the selected index and label are left as
                // they were.
                ChannelItems.Clear();
            }
            catch (Exception)
            {
            }
        }

        // In the Settings panel, it sets the minimal and the maximal value to the specified value
        private void SetMinMaxChannelValues(FixDivAxisMinMaxScaling fixDivAxisMinMaxScaling, double minValue, double maxValue, string unit, uint decimalPlaces, ValueFormat valueFormat)
        {
            // Writes real values only when min and max differ and neither is NaN; otherwise it
            // falls back to defaults. Example: SetParameterMinMaxChannelValues passes 0 and 0, so
            // the equality test sends it to SetDefaultMinMaxChannelValues with the parameter's
            // value format.
            if (!(Math.Abs(minValue - maxValue) <= double.Epsilon) && !Double.IsNaN(minValue) && !Double.IsNaN(maxValue))
            {
                // Both model writes are guarded so OnMinParameterChanged and OnMaxParameterChanged
                // do not push these values to the chart.
                _internalUpdate = true;
                _minParameterModel.DecimalPlaces = decimalPlaces;
                _minParameterModel.Unit = unit;
                _minParameterModel.DefaultValueFormat = valueFormat;
                _minParameterModel.SetValue(minValue);
                MinParameter.InitModelData();
                _maxParameterModel.DecimalPlaces = decimalPlaces;
                _maxParameterModel.Unit = unit;
                _maxParameterModel.DefaultValueFormat = valueFormat;
                _maxParameterModel.SetValue(maxValue);
                MaxParameter.InitModelData();
                _internalUpdate = false;
                // The chart scaling gets the same decimals and unit plus a parse style: Hex gives
                // HexNumber, more than 0 decimals gives Float, and 0 decimals gives a signed
                // integer style. Example: 3 decimals gives Float.
                fixDivAxisMinMaxScaling.DecimalPlaces = (int)decimalPlaces;
                fixDivAxisMinMaxScaling.Unit = unit;
                if (valueFormat == ValueFormat.Hex)
                {
                    fixDivAxisMinMaxScaling.Style = NumberStyles.HexNumber;
                }
                else
                {
                    fixDivAxisMinMaxScaling.Style = decimalPlaces > 0 ? NumberStyles.Float : NumberStyles.AllowLeadingSign | NumberStyles.Integer;
                }
            }
            else
            {
                SetDefaultMinMaxChannelValues(valueFormat);
            }
        }

        // In the Settings panel, it sets the minimal and the maximal by default and are not read-only
        private void SetDefaultMinMaxChannelValues(ValueFormat valueFormat)
        {
            // Both editors show 0 as a long value with no unit; their DecimalPlaces are not
            // touched, so they keep the last count set.
            _internalUpdate = true;
            _minParameterModel.Unit = string.Empty;
            _minParameterModel.DefaultValueFormat = valueFormat;
            _minParameterModel.SetValue((long)0);
            MinParameter.InitModelData();
            _maxParameterModel.Unit = string.Empty;
            _maxParameterModel.DefaultValueFormat = valueFormat;
            _maxParameterModel.SetValue((long)0);
            MaxParameter.InitModelData();
            _internalUpdate = false;
        }

        // In the Settings panel, it sets the min and the max by choosing the appropriate style (Hex or Numerical)
        private void SetMinMaxChannelValues(FixDivAxisMinMaxScaling fixDivAxisMinMaxScaling)
        {
            // Fills the editors straight from the chart scaling: a HexNumber style shows as Hex
            // and every other style as Float.
            _internalUpdate = true;
            if (fixDivAxisMinMaxScaling != null)
            {
                if (!Double.IsNaN(fixDivAxisMinMaxScaling.MinValue) && !Double.IsNaN(fixDivAxisMinMaxScaling.MaxValue))
                {
                    _minParameterModel.DecimalPlaces = (uint)fixDivAxisMinMaxScaling.DecimalPlaces;
                    _minParameterModel.Unit = fixDivAxisMinMaxScaling.Unit;
                    _minParameterModel.DefaultValueFormat = fixDivAxisMinMaxScaling.Style == NumberStyles.HexNumber ? ValueFormat.Hex : ValueFormat.Float;
                    _minParameterModel.SetValue(fixDivAxisMinMaxScaling.MinValue);
                    MinParameter.InitModelData();
                    _maxParameterModel.DecimalPlaces = (uint)fixDivAxisMinMaxScaling.DecimalPlaces;
                    _maxParameterModel.Unit = fixDivAxisMinMaxScaling.Unit;
                    _maxParameterModel.DefaultValueFormat = fixDivAxisMinMaxScaling.Style == NumberStyles.HexNumber ? ValueFormat.Hex : ValueFormat.Float;
                    _maxParameterModel.SetValue(fixDivAxisMinMaxScaling.MaxValue);
                    MaxParameter.InitModelData();
                    _internalUpdate = false;
                }
                else
                {
                    // When either bound is NaN, both editors are reset to 0 in the format derived
                    // from the scaling's style.
                    var valueFormat = Convert(fixDivAxisMinMaxScaling.Style);
                    SetDefaultMinMaxChannelValues(valueFormat);
                }
            }
        }

        // Converts a style format from NumberStyles to ValueFormat
        private ValueFormat Convert(NumberStyles style)
        {
            // Only an exact HexNumber value maps to Hex; any other style, including combined
            // flags, maps to Float.
            switch (style)
            {
                case NumberStyles.HexNumber:
                    return ValueFormat.Hex;
                default:
                    return ValueFormat.Float;
            }
        }

        // In the Settings panel, it sets the min and the max by getting the unit and format of the channel's parameter entry
        private bool SetParameterMinMaxChannelValues(FixDivAxisMinMaxScaling fixDivAxisMinMaxScaling, DataRecorderChannelVariableProxy channelVariableProxy)
        {
            // Returns false when there is no variable, no parameter entry, or no active unit; the
            // unit, decimals and default format come from the parameter entry.
            bool result = false;
            if (channelVariableProxy != null)
            {
                ParameterEntryProxy parameterEntryProxy = channelVariableProxy.Parameter;

                if (parameterEntryProxy != null)
                {
                    double multiplier = 0.0;
                    double offset = 0.0;
                    string unit = string.Empty;

                    result = parameterEntryProxy.GetActiveUnit(ref multiplier, ref offset, ref unit);

                    if (result)
                    {
                        uint decimalPlaces = parameterEntryProxy.DecimalPlaces;

                        var valueFormat = parameterEntryProxy.DefaultValueFormat;

                        SetMinMaxChannelValues(fixDivAxisMinMaxScaling, 0, 0, unit, decimalPlaces, valueFormat);
                    }
                }
            }
            return result;
        }

        // Updates the Settings panel's minimal and maximal values
        private bool UpdateChannelMinMaxScaling(uint channelIndex)
        {
            // Runs only for a real label and an index inside the item list (index 3 needs at least
            // 4 items); otherwise both editors reset to 0 in Binary format. The result is true
            // only when min/max were set from the chart scaling or from the parameter entry.
            bool result = false;
            if (SelectedChannelLabel != LabelNone && ChannelItems.Count > channelIndex)
            {
                RecorderChannelsViewModel recorderChannelsViewModel = ChannelItems[(int)channelIndex];

                if (recorderChannelsViewModel != null)
                {
                    var recorderVariableViewModel = recorderChannelsViewModel.GetSelectedVariable();
                    if (recorderVariableViewModel != null)
                    {
                        FixDivAxisMinMaxScaling fixDivAxisMinMaxScaling = null;
                        if (SelectedChannelLabel != LabelNone)
                        {
                            fixDivAxisMinMaxScaling = RecorderPanelViewModel.GetYMinMaxScaling(channelIndex);
                        }

                        DataRecorderChannelVariableProxy channelVariableProxy = recorderVariableViewModel.Variable;

                        if (fixDivAxisMinMaxScaling != null)
                        {
                            // If either chart bound is NaN and a variable exists, unit and format
                            // come from the parameter entry. Otherwise the scaling overload is
                            // used, which still resets to defaults on NaN. Example: min NaN with a
                            // null variable goes to that overload, which resets to 0 and still
                            // returns true.
                            if ((Double.IsNaN(fixDivAxisMinMaxScaling.MinValue) || Double.IsNaN(fixDivAxisMinMaxScaling.MaxValue)) && channelVariableProxy != null)
                            {
                                // No value in the log viewer, taking the values from the parameter entry
                                result = SetParameterMinMaxChannelValues(fixDivAxisMinMaxScaling, channelVariableProxy);
                            }
                            else
                            {
                                SetMinMaxChannelValues(fixDivAxisMinMaxScaling);
                                result = true;
                            }
                        }
                        else
                        {
                            // With no chart scaling, the editors reset to 0 using the parameter's
                            // default format, or Binary when there is no parameter entry.
                            if (recorderVariableViewModel.Variable != null && recorderVariableViewModel.Variable.Parameter != null)
                            {
                                SetDefaultMinMaxChannelValues(recorderVariableViewModel.Variable.Parameter.DefaultValueFormat);
                            }
                            else
                            {
                                SetDefaultMinMaxChannelValues(ValueFormat.Binary);
                            }
                        }
                    }
                }
            }
            else
            {
                SetDefaultMinMaxChannelValues(ValueFormat.Binary);
            }
            return result;
        }

        // Updates the gain parameter in the settings panel
        private void UpdateChannelGainParameter(uint channelIndex)
        {
            // With no channel selected, the gain is shown as 0 with no unit and 0 decimals; a NaN
            // gain from the chart is also shown as 0.
            if (RecorderPanelViewModel != null)
            {
                double gainValue = 0;
                string unit = "";
                int decimalPlaces = 0;
                if (SelectedChannelLabel != LabelNone)
                {
                    RecorderPanelViewModel.GetChannelScalingGain(channelIndex, out gainValue, out unit, out decimalPlaces);
                }
                if (Double.IsNaN(gainValue))
                {
                    gainValue = 0;
                }
                // The flag keeps the model write from calling SetSelectedCurveGain through
                // OnGainParameterChanged.
                _internalUpdate = true;
                SetGainParameterModelValue(gainValue, decimalPlaces, unit);
                GainParameter.InitModelData();
                _internalUpdate = false;
            }
        }

        // Sets the gain parameter model with the specified value.
        private void SetGainParameterModelValue(double gainValue, int decimalPlaces, string unit)
        {
            // A value strictly between -1 and 1, excluding 0, gets 2 decimals so it does not round
            // to 0. Example: 0.456 with 0 decimals shows 0.46, while 2.5 with 0 decimals shows 3
            // because of away-from-zero rounding. Math.Round only accepts 0 to 15 decimals.
            if ((gainValue < 1 && gainValue > 0) || (gainValue < 0 && gainValue > -1))
            {
                _gainParameterModel.DecimalPlaces = 2;
            }
            else
            {
                _gainParameterModel.DecimalPlaces = (uint)decimalPlaces;
            }
            gainValue = Math.Round(gainValue, (int)_gainParameterModel.DecimalPlaces, MidpointRounding.AwayFromZero);
            // The rounded value is stored first and the unit after it.
            _gainParameterModel.SetValue(gainValue);
            _gainParameterModel.Unit = unit;
        }

        // Updates the offset parameter in the settings panel
        private void UpdateChannelOffsetParameter(uint channelIndex)
        {
            if (RecorderPanelViewModel != null)
            {
                double offsetValue = 0;
                string unit = "";
                int decimalPlaces = 0;

                // Same rule as for the gain: with no channel selected, or a NaN offset, the offset
                // is shown as 0.
                if (SelectedChannelLabel != LabelNone)
                {
                    RecorderPanelViewModel.GetChannelScalingOffset(channelIndex, out offsetValue, out unit, out decimalPlaces);
                }
                if (Double.IsNaN(offsetValue))
                {
                    offsetValue = 0;
                }
                _internalUpdate = true;
                SetOffsetParameterModelValue(offsetValue, decimalPlaces, unit);
                OffsetParameter.InitModelData();
                _internalUpdate = false;
            }
        }

        // Sets the offset parameter model with the specified value.
        private void SetOffsetParameterModelValue(double offsetValue, int decimalPlaces, string unit)
        {
            // Same fractional rule as for the gain. Example: -0.125 gets 2 decimals and rounds
            // away from zero to -0.13; exactly 0, 1 or -1 keep the chart's decimals.
            if ((offsetValue < 1 && offsetValue > 0) || (offsetValue < 0 && offsetValue > -1))
            {
                _offsetParameterModel.DecimalPlaces = 2;
            }
            else
            {
                _offsetParameterModel.DecimalPlaces = (uint)decimalPlaces;
            }
            offsetValue = Math.Round(offsetValue, (int)_offsetParameterModel.DecimalPlaces, MidpointRounding.AwayFromZero);
            _offsetParameterModel.SetValue(offsetValue);
            _offsetParameterModel.Unit = unit;
        }

        // A flag indicating whether the currently selected channel is in "autoscale" mode
        private bool _isAutoscaleChecked;

        // Whether the "autoscale" checkbox is checked for the selected channel
        private void UpdateChannelAutoscale(uint channelIndex)
        {
            // The flag is changed only when the panel reports an autoscale state; the editors'
            // read-only and spinner settings are left as they are here.
            if (RecorderPanelViewModel != null)
            {
                bool isChecked;
                if (RecorderPanelViewModel.GetSelectedCurveAutoscale(channelIndex, out isChecked))
                {
                    IsAutoscaleChecked = isChecked;
                }
            }
        }

        // Registers change events for the gain and offset.
        private void TrackScalingOffsetGainChanges(uint channelIndex)
        {
            // Removing each handler before adding it keeps exactly one subscription per handler on
            // a series, however often this runs. Series of previously selected channels stay
            // subscribed, which is why both handlers check the series title.
            var lineSerie = RecorderPanelViewModel.GetLineSerie(channelIndex);
            if (lineSerie != null)
            {
                lineSerie.YAxisScalingOffsetChanged -= LineSerieOnYAxisScalingOffsetChanged;
                lineSerie.YAxisScalingOffsetChanged += LineSerieOnYAxisScalingOffsetChanged;

                lineSerie.YAxisScalingGainChanged -= LineSerieOnYAxisScalingGainChanged;
                lineSerie.YAxisScalingGainChanged += LineSerieOnYAxisScalingGainChanged;
            }
        }
    }
}
