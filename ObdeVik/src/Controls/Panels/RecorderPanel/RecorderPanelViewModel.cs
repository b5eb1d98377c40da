/*
 * Shows data-recorder samples for one axis as a chart panel. The constructor stores the proxies
 * and the configuration, loads resources, then builds the label, the settings view model and the
 * plot axes. Show creates one line series per configured channel and subscribes to the recorder
 * manager's NewSamples and StateChange events. New samples replace the series points, but only
 * while this panel is the selected one in its container. State changes lock or unlock navigation
 * and place the trigger cursor. Editing a predefined configuration while maximized copies it into
 * the custom configuration, persists it and rebuilds the panel. Channel lookups treat a series'
 * position in PlotModel.Series as its channel index.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using Microsoft.Win32;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.AxisDashboard.PanelContainers;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.Controls.Panels.RecorderPanel.Settings;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;
using ObdeVik.ManagedProxy.DataRecorderManager.Events;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.Themes;
using HorizontalAlignment = CommonNetLib.Controls.ChartCtrl.OxyPlot.Foundation.HorizontalAlignment;

#endregion

namespace ObdeVik.Controls.Panels.RecorderPanel
{
  public class RecorderPanelViewModel : PanelViewModelBase
  {
    #region Fields
    /// <summary>
    /// Fraction of the Y range added above and below the data. It is used both as the axis padding
    /// and in UpdateYScaling: a range of 10 gains 1 unit on each side.
    /// </summary>
    private const double VerticalPadding = 0.1;
    /// <summary>
    /// Series colours indexed by channel index. Channels 0 to 3 get these, and any higher index
    /// falls back to black in GetChartSerieColor.
    /// </summary>
    private readonly List<OxyColor> _colors = new List<OxyColor> {OxyColors.DarkRed, OxyColors.DarkBlue, OxyColors.DarkGreen, OxyColors.DarkViolet};
    private ResourceDictionary _resourceDictionary;
    /// <summary>
    /// Only InitLabel reads this, to decide whether the configuration's own label is appended to
    /// the panel label.
    /// </summary>
    private readonly int _configurationsCount;
    /// <summary>
    /// Created at field initialisation, so PlotViewModel and SettingsViewModel receive this
    /// instance when they are first accessed.
    /// </summary>
    private FixDivPlotModel _plotModel = new FixDivPlotModel();
    private RecorderPanelFooterViewModel _footerViewModel;
    private DataRecorderPlotViewModel _dataRecorderPlotViewModel;
    private SettingsViewModel _settingsViewModel;
    private readonly DtmAxisProxy _dtmAxisProxy;
    /// <summary>
    /// The active configuration. It starts as the constructor argument and is replaced by
    /// _dataRecorderCustomConfiguration when an edited predefined configuration is switched to
    /// custom.
    /// </summary>
    private DataRecorderConfigurationProxy _dataRecorderConfiguration;
    /// <summary>
    /// Receives the copy in CloneCurrentConfigurationToCustom. Being readonly, the same custom
    /// object is reused for every switch.
    /// </summary>
    private readonly DataRecorderConfigurationProxy _dataRecorderCustomConfiguration;
    #endregion
    #region Properties
    /// <summary>
    /// Null when there is no axis proxy, which is why most callers check it before use.
    /// </summary>
    private DataRecorderManagerProxy DataRecorderManager => DtmAxisProxy?.DataRecorderManager;

    private DataRecorderConfigurationProxy DataRecorderConfiguration => _dataRecorderConfiguration;

    /// <summary>
    /// The negation of Predefined for the active configuration, or false when no configuration is
    /// set.
    /// </summary>
    public bool IsConfigurationCustom
    {
      get
      {
        var myCustom = false;
        if (_dataRecorderConfiguration != null)
        {
          myCustom = !_dataRecorderConfiguration.Predefined;
        }

        return myCustom;
      }
    }

    public FixDivPlotModel PlotModel
    {
      get => _plotModel;

      set
      {
        _plotModel = value;
        OnPropertyChanged("PlotModel");
      }
    }

    /// <summary>
    /// Created on first access. This passes SettingsViewModel, so reading the footer also creates
    /// the settings view model if it does not exist yet.
    /// </summary>
    public RecorderPanelFooterViewModel FooterViewModel => _footerViewModel ?? (_footerViewModel = new RecorderPanelFooterViewModel(this, DtmAxisProxy, SettingsViewModel));

    public DataRecorderPlotViewModel PlotViewModel => _dataRecorderPlotViewModel ?? (_dataRecorderPlotViewModel = new DataRecorderPlotViewModel(this, _plotModel));

    /// <summary>
    /// Captures PlotModel and DataRecorderManager as they are at first access. When a configuration
    /// is given, that first access happens inside InitSettings during construction.
    /// </summary>
    public SettingsViewModel SettingsViewModel => _settingsViewModel ?? (_settingsViewModel = new SettingsViewModel(this, DtmAxisProxy, PlotModel, DataRecorderManager));

    public DtmAxisProxy DtmAxisProxy => _dtmAxisProxy;

    /// <summary>
    /// Falls back to 0 when there is no configuration or no trigger. The value is passed as the
    /// trigger tracker's X position in UpdateTriggerInfo.
    /// </summary>
    private double PrecedingTime
    {
      get
      {
        var result = 0.0d;

        if (DataRecorderConfiguration != null)
        {
          DataRecorderTriggerProxy dataRecorderTriggerProxy = DataRecorderConfiguration.Trigger;
          if (dataRecorderTriggerProxy != null)
          {
            result = dataRecorderTriggerProxy.PrecedingTime;
          }
        }

        return result;
      }
    }

    /// <summary>
    /// False when the manager is missing or GetState fails; true only for the Running state.
    /// </summary>
    public bool DataRecorderRunning
    {
      get
      {
        var result = false;
        DataRecorderManagerProxy.DataRecorderManagerState state;
        if (DataRecorderManager != null && DataRecorderManager.GetState(out state))
        {
          result = state == DataRecorderManagerProxy.DataRecorderManagerState.Running;
        }

        return result;
      }
    }

    /// <summary>
    /// Reads the dictionary filled by InitResources, so it must not be used before that call. A
    /// missing key gives null, which string interpolation in InitLabel renders as empty text.
    /// </summary>
    private string LabelDataRecorder => _resourceDictionary.Contains(ResourceKeys.LabelDataRecorderKey) ? (string)_resourceDictionary[ResourceKeys.LabelDataRecorderKey] : null;
    #endregion
    #region CTor/DTor
    public RecorderPanelViewModel(IDashboardPanelManager dashboardPanelManager, UiElementViewModel parent, int priority, DtmAxisProxy dtmAxisProxy, DataRecorderConfigurationProxy configuration, DataRecorderConfigurationProxy customConfiguration, int configurationsCount)
      : base(dashboardPanelManager, parent, "RecorderPanel", priority)
    {
      _configurationsCount = configurationsCount;
      _dataRecorderConfiguration = configuration;
      _dataRecorderCustomConfiguration = customConfiguration;
      _dtmAxisProxy = dtmAxisProxy;

      // InitResources must run before InitLabel, because the label text comes from the resource
      // dictionary. InitSettings runs before InitPlotModel, so the settings view model is created
      // with this same PlotModel instance before its axes are rebuilt.
      InitObserver();
      InitResources();
      InitLabel();
      InitSettings();
      InitPlotModel();

      SetHelpId(HelpIdGenerator.HelpIdChapter.WorkingWithAxes, HelpIdGenerator.HelpIdTopic.RecorderPanel, 0, 0);
    }

    /// <summary>
    /// The legend follows the settings window's visibility. Update(false) then re-lays out the plot
    /// with the new legend state.
    /// </summary>
    public void OnSettingsVisibilityChange(bool settingsWindowVisible)
    {
      EnableLegend(settingsWindowVisible);
      if (settingsWindowVisible)
      {
        SettingsViewModel.Show();
      }
      else
      {
        SettingsViewModel.Hide();
      }

      PlotModel.Update(false);
    }

    /// <summary>
    /// Panels that are not selected ignore the event, so samples arriving while another panel is
    /// selected are not drawn here. The plot is refreshed only when GetSamples succeeds.
    /// </summary>
    private void OnDataRecorderManagerNewSamples(object sender, EventArgs eventArgs)
    {
      if (IsPanelSelected())
      {
        if (DataRecorderManager != null)
        {
          List<DataRecorderChannelSamples> recorderSamples;
          var samplesRetrieved = DataRecorderManager.GetSamples(out recorderSamples);
          if (samplesRetrieved)
          {
            UpdatePlotSeries(recorderSamples);
            RefreshPlot();
          }
        }
      }
    }

    /// <summary>
    /// Triggered unlocks navigation, shows the trigger cursor and positions it. Running locks
    /// navigation and hides the cursor. Stopped only unlocks, leaving the cursor's visibility as it
    /// was. Any other state is ignored.
    /// </summary>
    private void OnDataRecorderManagerStateChange(object sender, DataRecorderStateChangedEventArgs args)
    {
      if (args.NewState == DataRecorderManagerProxy.DataRecorderManagerState.Triggered)
      {
        NavigationLocked = false;
        PlotModel.IsTriggerVisible = true;

        UpdateTriggerInfo();

        EnablePanelNavigation();
      }
      else if (args.NewState == DataRecorderManagerProxy.DataRecorderManagerState.Running)
      {
        NavigationLocked = true;
        PlotModel.IsTriggerVisible = false;

        EnablePanelNavigation(false);
      }
      else if (args.NewState == DataRecorderManagerProxy.DataRecorderManagerState.Stopped)
      {
        NavigationLocked = false;

        EnablePanelNavigation();
      }
    }

    // Fired if sample-and-hold option is changed
    private void OnSeriesSampleAndHoldChanged(object sender, GenericEventValuePairArgs<bool, bool> args)
    {
      // If the option cannot be read, nothing is written. Comparing first keeps an unchanged value
      // from being set again.
      var sampleAndHoldEnabled = false;

      // update option in axis-description-file
      if (DtmAxisProxy.GetOptionValue("DataRecorder", "UseSampleAndHold", ref sampleAndHoldEnabled))
      {

        // only change, if state of check-box and option value differ
        if (sampleAndHoldEnabled != args.NewValue)
        {
          DtmAxisProxy.SetOptionValue("DataRecorder", "UseSampleAndHold", args.NewValue);
        }
      }
    }

    /// <summary>
    /// Runs on any option change of the axis, not only sample-and-hold, and re-applies the stored
    /// value to the plot.
    /// </summary>
    private void OnOptionChanged(object sender, EventArgs eventArgs)
    {
      var sampleAndHoldEnabled = false;

      // get option state from axis-description-file
      if (DtmAxisProxy.GetOptionValue("DataRecorder", "UseSampleAndHold", ref sampleAndHoldEnabled))
      {
        if (PlotModel != null)
        {
          PlotModel.SetSampleAndHold(sampleAndHoldEnabled);
        }
      }
    }

    /// <summary>
    /// The trigger settings changed, so the cursor colour and the legend's trigger name and mode
    /// are refreshed.
    /// </summary>
    private void OnTriggerChanged(object sender, EventArgs eventArgs)
    {
      UpdateTriggerCursorColor();
      UpdateLegendTriggerInfo();
    }

    /// <summary>
    /// Subscribed only for predefined configurations (see InitObserver). A confirmed change turns
    /// the panel to the custom configuration.
    /// </summary>
    private void OnConfigurationChanged(object sender, PropertyChangedEventArgs args)
    {
      if (IsPredefinedConfigurationChanged())
      {
        SwitchConfigurationToCustom();
      }
    }
    #endregion
    #region Public methods
    /// <summary>
    /// An axis id of 3 gives "Axis 3"; without an axis proxy the id is empty.
    /// </summary>
    protected override string GetSourceItemId()
    {
      var sourceItemId = "";

      if (DtmAxisProxy != null)
      {
        sourceItemId = $"Axis {DtmAxisProxy.AxisId}";
      }

      return sourceItemId;
    }

    /// <summary>
    /// With a resource text of "Recorder" and a configuration label of "Fast", two or more
    /// configurations give "Recorder - Fast", and a single one gives just "Recorder". Without a
    /// configuration the label is left unchanged.
    /// </summary>
    private void InitLabel()
    {
      if (_dataRecorderConfiguration != null)
      {
        Label = _configurationsCount > 1 ? $"{LabelDataRecorder} - {_dataRecorderConfiguration.Label}" : $"{LabelDataRecorder}";
      }
    }

    private void InitSettings()
    {
      if (_dataRecorderConfiguration != null)
      {
        // Removing before adding keeps a single subscription when ReinitializePanel calls this
        // again.
        SettingsViewModel.TriggerChanged -= OnTriggerChanged;
        SettingsViewModel.TriggerChanged += OnTriggerChanged;
        SettingsViewModel.InitDataRecorderConfiguration(_dataRecorderConfiguration);
      }
    }

    private void InitResources()
    {
      // Loads Themes/Generic.xaml from the executing assembly through a component URI relative to
      // that assembly's name.
      _resourceDictionary = new ResourceDictionary { Source = new Uri($"/{Assembly.GetExecutingAssembly().GetName().Name};component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute) };
    }

    private void InitObserver()
    {
      // Only predefined configurations are observed, so edits to a custom configuration never
      // start another switch.
      if (_dataRecorderConfiguration != null && _dataRecorderConfiguration.Predefined)
      {
        _dataRecorderConfiguration.PropertyChanged += OnConfigurationChanged;
      }
    }

    /// <summary>
    /// Runs only when the parent is a recorder panel container. The order matters: the copy becomes
    /// active first, is then persisted, and the panel is then rebuilt around it.
    /// </summary>
    private void SwitchConfigurationToCustom()
    {
      if (Parent is RecorderPanelContainerViewModel container)
      {
        CloneCurrentConfigurationToCustom(container);
        MakeCustomConfigurationPersistent();
        ReinitializePanel();
      }
    }

    /// <summary>
    /// True only when the parent container's selected panel is this instance.
    /// </summary>
    private bool IsPanelSelected()
    {
      var result = false;

      if (Parent is PanelContainerViewModel container && container.SelectedPanelViewModel == this)
      {
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Reports a change only while the panel is maximized and the configuration is predefined. If
    /// the manager's comparison by UniqueId fails, it counts as unchanged.
    /// </summary>
    private bool IsPredefinedConfigurationChanged()
    {
      var result = false;

      if (_dataRecorderConfiguration != null && IsMaximized)
      {
        if (_dataRecorderConfiguration.Predefined)
        {
          var changed = false;
          if ((DataRecorderManager.IsRecorderConfigurationChanged(_dataRecorderConfiguration.UniqueId, _dataRecorderConfiguration, ref changed)))
          {
            if (changed)
            {
              result = true;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Sends whichever configuration is active, predefined or custom. Hide calls this as well.
    /// </summary>
    private void MakeCustomConfigurationPersistent()
    {
      if (DataRecorderManager != null)
      {
        DataRecorderManager.UpdateCustomRecorderConfiguration(_dataRecorderConfiguration);
      }
    }

    /// <summary>
    /// Label, settings and axes are rebuilt for the new configuration. The old channels are deleted
    /// before ShowPlot, so the channel list is rebuilt from the new configuration.
    /// </summary>
    private void ReinitializePanel()
    {
      InitLabel();
      InitSettings();
      InitPlotModel();

      SettingsViewModel.DeleteAllChannels();

      ShowPlot();
    }

    private void CloneCurrentConfigurationToCustom(RecorderPanelContainerViewModel container)
    {
      // Captured before the swap, because afterwards _dataRecorderConfiguration points to the
      // custom object and its UniqueId.
      var originalUniqueId = _dataRecorderConfiguration.UniqueId;

      container.BeforeSwitchingToCustom(this, originalUniqueId);

      // Copies into the existing custom object rather than creating a new one, then makes that
      // object the active configuration.
      _dataRecorderCustomConfiguration.CopyFrom(_dataRecorderConfiguration);

      _dataRecorderConfiguration = _dataRecorderCustomConfiguration;

      container.AfterSwitchingToCustom(this, originalUniqueId);
    }

    /// <summary>
    /// Series must exist before InitPlotModelSeries looks them up by index. Sample-and-hold is
    /// applied before the final update, so the first draw already uses it.
    /// </summary>
    public void ShowPlot()
    {
      AddPlotModelSeries();
      InitPlotModelSeries();
      InitSampleAndHold();

      UpdatePlotModel();
    }

    private void InitPlotModel()
    {
      InitPlotModelLegend();
      InitPlotModelMargins();
      InitPlotModelAxis();
    }

    private void InitPlotModelMargins()
    {
      // All outer spacing is zero, so the plot area fills the panel apart from the legend.
      PlotModel.Padding = new OxyThickness(0.0d, 0.0d, 0.0d, 0.0d);
      PlotModel.PlotMargins = new OxyThickness(0.0d, 0.0d, 0.0d, 0.0d);
      PlotModel.AxisTierDistance = 0.0d;
    }

    private void InitPlotModelAxis()
    {
      // Axes are cleared first, so calling this again from ReinitializePanel does not stack extra
      // axes.
      PlotModel.Axes.Clear();

      // x-Axis
      var axisX = new FixDivLinearAxis(PlotModel, AxisPosition.Bottom)
      {
        MajorGridlineStyle = LineStyle.DashDot,
        MinorGridlineStyle = LineStyle.Hidden,
        AxisTickToLabelDistance = 0.0,
        AxisTitleDistance = 0.0,
        MajorTickSize = 0.0
      };
      // The bottom axis gets 10 fixed divisions and the left axis gets 8.
      axisX.SetNbOfDivs(10);
      PlotModel.Axes.Add(axisX);

      // y-Axis
      var axisY = new FixDivLinearAxis(PlotModel, AxisPosition.Left)
      {
        MajorGridlineStyle = LineStyle.DashDot,
        MinorGridlineStyle = LineStyle.Hidden,
        AxisTitleDistance = 0.0,
        MajorTickSize = 0.0,
        AxisTickToLabelDistance = 0.0,
        MinimumPadding = VerticalPadding,
        MaximumPadding = VerticalPadding
      };
      axisY.SetNbOfDivs(8);
      PlotModel.Axes.Add(axisY);

      UpdateYScaling();

      PlotModel.Update(false);
    }

    /// <summary>
    /// The body runs once per FixDivLineSeries, and with no series the axis is untouched. With
    /// Maximum 10 and Minimum 0, the range is 10, max is 11 and min is -1. Each shift of 1 exceeds
    /// 0.5 (5% of the range), so the bounds become 11 and -1. A zero range gives a zero shift, so
    /// nothing changes.
    /// </summary>
    private void UpdateYScaling()
    {
      foreach (var seriesObject in PlotModel.Series)
      {
        if (seriesObject is FixDivLineSeries series)
        {
          var yAxis = PlotModel.DefaultYAxis;
          if (yAxis != null)
          {
            var range = yAxis.Maximum - yAxis.Minimum;
            var max = yAxis.Maximum + VerticalPadding * range;
            var min = yAxis.Minimum - VerticalPadding * range;

            if (double.IsNaN(yAxis.Maximum) || Math.Abs(max - yAxis.Maximum) > range * 0.05)
            {
              yAxis.Maximum = max;
            }

            if (double.IsNaN(yAxis.Minimum) || Math.Abs(min - yAxis.Minimum) > range * 0.05)
            {
              yAxis.Minimum = min;
            }
          }
        }
      }
    }

    private void InitPlotModelLegend()
    {
      if (PlotModel != null)
      {
        // Places a borderless, transparent horizontal legend outside the plot at the bottom left,
        // with items in normal order.
        PlotModel.LegendTitle = string.Empty;
        PlotModel.LegendOrientation = LegendOrientation.Horizontal;
        PlotModel.LegendPlacement = LegendPlacement.Outside;
        PlotModel.LegendPosition = LegendPosition.BottomLeft;
        PlotModel.LegendBackground = OxyColors.Transparent;
        PlotModel.LegendBorder = OxyColors.Transparent;
        PlotModel.LegendPadding = 4;
        PlotModel.LegendItemAlignment = HorizontalAlignment.Left;
        PlotModel.LegendItemOrder = LegendItemOrder.Normal;
      }
    }

    /// <summary>
    /// The view model's flag and the plot model's flag are kept in step. Enabling also refreshes
    /// the total-time X limits shown in the legend.
    /// </summary>
    private void EnableLegend(bool enable)
    {
      if (PlotViewModel != null)
      {
        PlotViewModel.IsLegendVisible = enable;
      }

      if (PlotModel != null)
      {
        PlotModel.IsFixDivLegendVisible = enable;
      }

      if (enable)
      {
        UpdateTotalTime();
      }
    }

    public override bool Maximize(FrameworkElement source)
    {
      // The legend is shown only if at least one series is visible.
      EnableLegend(PlotModel.Series.Any(serie => serie.IsVisible));

      return base.Maximize(source);
    }

    public override bool Minimize(FrameworkElement source)
    {
      EnableLegend(false);

      return base.Minimize(source);
    }

    /// <summary>
    /// Series whose X axis the user has zoomed keep their range. Only unzoomed series get the range
    /// 0 to the total time, with its unit and decimals. For example, a total time of 2 s gives an X
    /// range of 0 to 2. Nothing happens when the sampling data cannot provide a total time.
    /// </summary>
    private void UpdateTotalTime()
    {
      // set minValue/maxValue on serie (remove points out of range and tells serie that min/max values are valid)
      var decimalPlaces = 3u;
      var minValue = 0.0d;
      var maxValue = 0.0d;
      var unit = string.Empty;

      var result = GetXAxisInfos(ref minValue, ref maxValue, ref unit, ref decimalPlaces);
      if (result)
      {
        PlotModel.Update(false);

        var lineSeries = GetLineSeriesList();

        foreach (var item in lineSeries)
        {
          if (item != null)
          {
            if (item.XAxis != null)
            {
              if (!item.IsXAxisZoomed)
              {
                item.SetXAxisMinMaxValue(minValue, maxValue);
                item.SetXAxisUnit(unit);
                item.SetXAxisDecimalPlaces((int)decimalPlaces);
              }
            }
          }
        }

        PlotViewModel.UpdateLegend();
      }
    }

    private void AddPlotModelSeries()
    {
      if (DataRecorderConfiguration != null)
      {
        foreach (var channel in DataRecorderConfiguration.Channels)
        {
          // Existing series are kept, so repeated ShowPlot calls do not duplicate them. New series
          // are appended, and since lookups use list position as the channel index, channels are
          // expected in ascending index order from 0.
          var lineSerie = GetLineSerie(channel.ChannelIndex);
          if (lineSerie == null)
          {
            lineSerie = new FixDivLineSeries
            {
              StrokeThickness = 0.6,
              CanTrackerInterpolatePoints = true,
              TrackerKey = string.Format("Tracker{0}", channel.ChannelIndex),
              Smooth = false,
              Color = GetChartSerieColor((int)channel.ChannelIndex),
              LineStyle = LineStyle.Solid,
              MarkerSize = 0,    // 0: no vertex displayed
              MarkerType = MarkerType.None,   // MarkerType.None:  no vertex displayed
              IsVisible = channel.Active
            };
            PlotModel.Series.Add(lineSerie);
          }
        }

        EnableLegend(PlotModel.Series.Any(serie => serie.IsVisible));
      }
    }

    /// <summary>
    /// Returns null when the series is missing or has no scaling. A series without a title reports
    /// a range of 0 to 0.
    /// </summary>
    public FixDivAxisMinMaxScaling GetYMinMaxScaling(uint channelIndex)
    {
      FixDivAxisMinMaxScaling result = null;

      var lineSerie = GetLineSerie(channelIndex);
      if (lineSerie != null)
      {
        if (lineSerie.GetYAxisMinMaxScaling(out var scaling))
        {
          if (string.IsNullOrEmpty(lineSerie.Title))
          {
            scaling.MaxValue = 0.0;
            scaling.MinValue = 0.0;
          }

          result = scaling;
        }
      }

      return result;
    }

    /// <summary>
    /// Each matching series is cleared and refilled with the new samples as (timestamp, value)
    /// points. A channel without a series is skipped, and a channel with null samples is left
    /// empty.
    /// </summary>
    private void UpdatePlotSeries(IEnumerable<DataRecorderChannelSamples> recorderSamples)
    {
      if (PlotModel.Series.Any() && recorderSamples != null)
      {
        foreach (var channel in recorderSamples)
        {
          var lineSerie = GetPlotLineSerie(channel.ChannelIndex);

          if (lineSerie != null)
          {
            lineSerie.ClearPoints();

            if (channel.Samples != null)
            {
              foreach (var sample in channel.Samples)
              {
                lineSerie.AddPoint(new DataPoint(sample.Timestamp, sample.Value));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Axes are recalculated from the series before the full update.
    /// </summary>
    public void UpdatePlotModel()
    {
      UpdateAxis();
      PlotModel.Update(true);
    }

    private void UpdateAxis()
    {
      foreach (var serie in PlotModel.Series)
      {
        if (serie is FixDivLineSeries lineSerie)
        {
          lineSerie.RefreshAutoAxes(false);
        }
      }
    }

    /// <summary>
    /// On success the minimum is 0 and the maximum is the total time, for example 0 to 0.5 for a
    /// total time of 0.5. Unit and decimal places come from GetTotalTime. On failure, minValue and
    /// maxValue keep the caller's values.
    /// </summary>
    private bool GetXAxisInfos(ref double minValue, ref double maxValue, ref string unit, ref uint decimalPlaces)
    {
      var result = false;

      // total time
      var totalTime = 0.0d;

      if ((DataRecorderManager != null && DataRecorderConfiguration != null && DataRecorderConfiguration.Sampling.GetTotalTime(ref totalTime, ref unit, ref decimalPlaces)))
      {
        // set minValue/maxValue on serie (remove points out of range and tells serie that min/max values are valid)
        minValue = 0.0d;
        maxValue = totalTime;
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Returns false for an inactive channel or a missing variable or parameter. Hex format maps to
    /// HexNumber and every other format to Float. A parameter without a range gets 0 to 0. For a
    /// struct, the loop stops after the first member in both branches, so that member supplies the
    /// unit, decimals and result; a struct without members returns false.
    /// </summary>
    private bool GetYAxisInfos(DataRecorderChannelProxy channel, ref string recorderVariableLabel, ref string recorderVariableUnit, ref uint recorderVariableDecimalPlaces, ref NumberStyles recorderVariableNumberStyle, ref uint recorderVariableDataSize, ref double recorderVariableMinValue, ref double recorderVariableMaxValue)
    {
      var result = false;

      if (channel != null && channel.Active)
      {
        var recorderVariable = channel.ActiveVariable;
        if (recorderVariable != null)
        {
          var param = recorderVariable.Parameter;
          if (param != null)
          {
            recorderVariableLabel = param.Label;
            recorderVariableNumberStyle = NumberStyles.Float;
            switch (param.DefaultValueFormat)
            {
              case ValueFormat.Hex:
                recorderVariableNumberStyle = NumberStyles.HexNumber;
                break;
              case ValueFormat.Float:
                recorderVariableNumberStyle = NumberStyles.Float;
                break;
            }

            recorderVariableDataSize = param.SizeInBytes;

            if (param.DataType != DataType.Struct)
            {
              var dummy1 = 0.0;
              var dummy2 = 0.0;

              result = param.GetActiveUnit(ref dummy1, ref dummy2, ref recorderVariableUnit);

              recorderVariableDecimalPlaces = param.DecimalPlaces;

              if (!param.GetRange(ref recorderVariableMinValue, ref recorderVariableMaxValue))
              {
                recorderVariableMinValue = 0.0d;
                recorderVariableMaxValue = 0.0d;
              }
            }
            else
            {
              foreach (var member in param.StructVariables)
              {
                var dummy = string.Empty;

                result = member.GetDefaultValue(ref dummy, ref recorderVariableUnit, ValueFormat.Dec);

                recorderVariableDecimalPlaces = member.DecimalPlaces;

                if (param.GetRange(ref recorderVariableMinValue, ref recorderVariableMaxValue))
                {
                  break;
                }

                recorderVariableMinValue = 0.0d;
                recorderVariableMaxValue = 0.0d;
                break;
              }
            }
          }
        }
      }

      return result;
    }

    private void InitPlotModelSeries()
    {
      // unitYAxis is passed by value, so every channel starts with an empty unit.
      // decimalPlacesYAxis is passed by ref, so one channel's decimals become the next channel's
      // starting value.
      var decimalPlacesXAxis = 0u;
      var xAxisMinValue = 0.0d;
      var xAxisMaxValue = 0.0d;
      var unitXAxis = string.Empty;
      var unitYAxis = string.Empty;
      var decimalPlacesYAxis = 3u;

      // The series are rebuilt only when the settings view model reports its channels as
      // uninitialized.
      if (!SettingsViewModel.AreChannelsInitialized())
      {
        // repaint the new data at first without cursor-position,...
        PlotModel.Update(true);
        PlotModel.RefreshPlot(true);
        // ...and delete all old channels and cursor-positions
        SettingsViewModel.DeleteAllChannels();

        // If the total time is unavailable, no channel is set up and the settings view model is
        // not updated.
        var result = GetXAxisInfos(ref xAxisMinValue, ref xAxisMaxValue, ref unitXAxis, ref decimalPlacesXAxis);

        if (result)
        {
          foreach (var channel in DataRecorderConfiguration.Channels)
          {
            var lineSerie = GetPlotLineSerie(channel.ChannelIndex);
            if (lineSerie != null)
            {
              InitPlotModelLineSerie(lineSerie, xAxisMinValue, xAxisMaxValue, unitXAxis, decimalPlacesXAxis, unitYAxis, channel, ref decimalPlacesYAxis);
            }
          }

          SettingsViewModel.Update();
        }
      }
    }

    /// <summary>
    /// The X axis gets a fixed range of 0 to the total time. The Y axis starts with autoscaling and
    /// zero gain and offset. A channel whose Y information cannot be read is hidden, but it is
    /// still registered with the settings view model.
    /// </summary>
    private void InitPlotModelLineSerie(FixDivLineSeries lineSerie, double xAxisMinValue, double xAxisMaxValue, string unitXAxis, uint decimalPlacesXAxis, string unitYAxis, DataRecorderChannelProxy channel, ref uint decimalPlacesYAxis)
    {
      var recorderVariableLabel = string.Empty;
      var recorderVariableMinValue = 0.0d;
      var recorderVariableMaxValue = 0.0d;
      var numberStyle = NumberStyles.Float;
      var dataSize = 0u;

      if (lineSerie != null)
      {
        // X-Achse
        lineSerie.SetXAxisAutoscaling(false);
        lineSerie.SetXAxisMinMaxValue(xAxisMinValue, xAxisMaxValue);
        lineSerie.SetXAxisUnit(unitXAxis);
        lineSerie.SetXAxisDecimalPlaces((int)decimalPlacesXAxis);

        // Y-Achse
        lineSerie.SetYAxisAutoscaling(true);
        lineSerie.SetYAxisScalingGain(0.0);
        lineSerie.SetYAxisScalingOffset(0.0);
        lineSerie.SetYAxisUnit(unitYAxis);
        lineSerie.SetYAxisDecimalPlaces((int)decimalPlacesYAxis);

        var result = GetYAxisInfos(channel, ref recorderVariableLabel, ref unitYAxis, ref decimalPlacesYAxis, ref numberStyle, ref dataSize, ref recorderVariableMinValue, ref recorderVariableMaxValue);
        if (result)
        {
          lineSerie.Title = recorderVariableLabel;
          lineSerie.SetYAxisUnit(unitYAxis);
          lineSerie.SetYAxisDecimalPlaces((int)decimalPlacesYAxis);
          lineSerie.SetYAxisNumberStyle(numberStyle);
          lineSerie.SetYAxisDataSize(dataSize);
          lineSerie.SetYAxisVariableRange(recorderVariableMinValue, recorderVariableMaxValue);

          SettingsViewModel.AddChannel(channel, lineSerie);
        }
        else
        {
          lineSerie.IsVisible = false;
          SettingsViewModel.AddChannel(channel, lineSerie);
        }
      }
    }

    private void InitSampleAndHold()
    {
      // The plot's change handler is registered only when the option can be read, but
      // OptionChanged is registered either way. Removing before adding avoids duplicate handlers
      // across repeated ShowPlot calls.
      var sampleAndHoldEnabled = false;

      // Set option state at the first time
      if (DtmAxisProxy.GetOptionValue("DataRecorder", "UseSampleAndHold", ref sampleAndHoldEnabled))
      {
        PlotModel.SetSampleAndHold(sampleAndHoldEnabled);

        // Register event handlers
        // - handle series state (enable/disable) changes
        PlotModel.SampleAndHoldChanged -= OnSeriesSampleAndHoldChanged;
        PlotModel.SampleAndHoldChanged += OnSeriesSampleAndHoldChanged;
      }

      // Register event handlers
      // - handle option changes
      DtmAxisProxy.OptionChanged -= OnOptionChanged;
      DtmAxisProxy.OptionChanged += OnOptionChanged;
    }


    /// <summary>
    /// Index 1 gives DarkBlue, and index 4 or higher gives Black.
    /// </summary>
    private OxyColor GetChartSerieColor(int index)
    {
      OxyColor result = OxyColors.Black;
      if (index < _colors.Count)
      {
        result = _colors[index];
      }

      return result;
    }

    /// <summary>
    /// Collects series by channel index, skipping indices beyond the series count and entries that
    /// are not line series.
    /// </summary>
    private IEnumerable<FixDivLineSeries> GetLineSeriesList()
    {
      var result = new List<FixDivLineSeries>();
      foreach (var item in DataRecorderConfiguration.Channels)
      {
        var index = item.ChannelIndex;

        if (index < PlotModel.Series.Count)
        {
          if (PlotModel.Series[(int)index] is FixDivLineSeries series)
          {
            result.Add(series);
          }

        }
      }

      return result;
    }

    /// <summary>
    /// Uses the first channel with the matching index, and returns false when none matches.
    /// </summary>
    private bool IsChannelActive(int channelIndex)
    {
      var result = false;

      foreach (var channel in DataRecorderConfiguration.Channels)
      {
        if (channel.ChannelIndex == channelIndex)
        {
          result = channel.Active;
          break;
        }
      }

      return result;
    }

    private void UpdateTriggerCursorColor()
    {
      // Each trigger attribute on an active channel sets the colour, so the last such attribute in
      // the list decides it.
      if (DataRecorderConfiguration != null)
      {
        DataRecorderTriggerProxy dataRecorderTriggerProxy = DataRecorderConfiguration.Trigger;
        if (dataRecorderTriggerProxy != null)
        {
          List<DataRecorderTriggerAttributeProxy> activeDataRecorderTrigger = dataRecorderTriggerProxy.Attributes;
          if (activeDataRecorderTrigger != null)
          {
            foreach (var item in activeDataRecorderTrigger)
            {
              var channelIndex = item.ChannelIndex;

              if (IsChannelActive(channelIndex))
              {
                PlotModel.SetTrackerColorOfActiveTrigger(GetChartSerieColor(channelIndex));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Trigger info is updated only in single-trigger mode. GetXAxisInfos always returns 0 as the
    /// minimum, so the absolute trigger position passed on is 0 and the window runs up to the total
    /// time.
    /// </summary>
    private void UpdateTriggerInfo()
    {
      if (DataRecorderConfiguration.AcquisitionMode == DataRecorderAcquisitionMode.SingleTrigger)
      {
        var xAxisMinValue = 0.0d;
        var totalTime = 0.0d;
        var unit = string.Empty;
        var decimalPlaces = 0u;

        var result = GetXAxisInfos(ref xAxisMinValue, ref totalTime, ref unit, ref decimalPlaces);
        if (result)
        {
          // The colour is reset to black first, so it stays black when no trigger channel is
          // active.
          PlotModel.SetTrackerColorOfActiveTrigger(OxyColors.Black);
          UpdateTriggerCursorColor();

          PlotModel.SetNewXPositionOfTriggerTracker(PrecedingTime, xAxisMinValue, totalTime);

          UpdateLegendTriggerInfo();
        }
      }
    }

    /// <summary>
    /// Returns true whenever the series exists, even if its visibility did not change. The
    /// configuration's Active flag is written only on an actual change.
    /// </summary>
    public bool OnShowChannel(bool show, uint channelIndex)
    {
      var result = false;

      var serie = GetPlotLineSerie(channelIndex);
      if (serie != null)
      {
        if (serie.IsVisible != show)
        {
          serie.IsVisible = show;
          SetRecorderConfigurationChannelActive(show, channelIndex);
        }

        EnableLegend(PlotModel.Series.Any(serieObject => serieObject.IsVisible));
        PlotModel.Update(false);
        PlotModel.UpdateTracker(true);
        PlotModel.RefreshPlot(false);
        PlotViewModel.UpdateLegend();

        result = true;
      }

      return result;
    }

    /// <summary>
    /// Uses the channel's list position, not its ChannelIndex, and indices beyond the list are
    /// ignored.
    /// </summary>
    private void SetRecorderConfigurationChannelActive(bool show, uint channelIndex)
    {
      if (_dataRecorderConfiguration != null)
      {
        if (_dataRecorderConfiguration.Channels.Count > channelIndex)
        {
          _dataRecorderConfiguration.Channels[(int)channelIndex].Active = show;
        }
      }
    }

    public string GetChannelLabel(uint channelIndex)
    {
      var result = string.Empty;

      var serie = GetPlotLineSerie(channelIndex);

      if (serie != null)
      {
        result = serie.Title;
      }

      return result;
    }

    /// <summary>
    /// Returns false with zero gain, an empty unit and zero decimals when there is no series for
    /// the index.
    /// </summary>
    public bool GetChannelScalingGain(uint channelIndex, out double selectedScalingGainValue, out string selectedScalingGainUnit, out int selectedScalingGainDecimalPlaces)
    {
      var result = false;

      selectedScalingGainValue = 0.0;
      selectedScalingGainUnit = string.Empty;
      selectedScalingGainDecimalPlaces = 0;

      var serie = GetPlotLineSerie(channelIndex);

      if (serie != null)
      {
        serie.GetYAxisScalingGain(out selectedScalingGainValue, out selectedScalingGainUnit);
        serie.GetYAxisDecimalPlaces(out selectedScalingGainDecimalPlaces);
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Same as the gain getter, but for the Y offset.
    /// </summary>
    public bool GetChannelScalingOffset(uint channelIndex, out double selectedScalingOffsetValue, out string selectedScalingOffsetUnit, out int selectedScalingOffsetDecimalPlaces)
    {
      var result = false;

      selectedScalingOffsetValue = 0.0d;
      selectedScalingOffsetUnit = string.Empty;
      selectedScalingOffsetDecimalPlaces = 0;

      var serie = GetPlotLineSerie(channelIndex);

      if (serie != null)
      {
        serie.GetYAxisScalingOffset(out selectedScalingOffsetValue, out selectedScalingOffsetUnit);
        serie.GetYAxisDecimalPlaces(out selectedScalingOffsetDecimalPlaces);
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Returns false when the series is missing or already in the requested mode. Scaling is
    /// recalculated only when autoscaling is switched on; switching it off keeps the current scale.
    /// </summary>
    public bool SetSelectedCurveAutoscale(uint channelIndex, bool autoscaling)
    {
      var result = false;

      var serie = GetPlotLineSerie(channelIndex);

      if (serie != null)
      {
        var scalingActivated = serie.IsYAxisAutoscaling();

        // check if value is changed
        if (scalingActivated != autoscaling)
        {
          // update user configuration
          serie.SetYAxisAutoscaling(autoscaling);

          if (autoscaling)
          {
          serie.CalculateYAxisScaling();
          }

          RefreshAxis();
          result = true;
        }
      }

      return result;
    }

    public bool GetSelectedCurveAutoscale(uint channelIndex, out bool autoscaling)
    {
      var result = false;

      // Defaults to autoscaling on when no series exists for the index.
      autoscaling = true;

      var serie = GetPlotLineSerie(channelIndex);

      if (serie != null)
      {
        autoscaling = serie.IsYAxisAutoscaling();
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Comparing against double.Epsilon treats any value that differs at all as a change. Returns
    /// false when there is no change or no series.
    /// </summary>
    public bool SetSelectedCurveGain(uint channelIndex, double newGainValue)
    {
      var result = false;

      var serie = GetPlotLineSerie(channelIndex);

      if (serie != null)
      {
        serie.GetYAxisScalingGain(out var prevGainValue, out var dummyUnit);

        // check if gain is changed at all
        if (Math.Abs(newGainValue - prevGainValue) > double.Epsilon)
        {
          // update user configuration
          serie.SetYAxisScalingGain(newGainValue);
          RefreshCurve();
          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// Update, then axis recalculation, then redraw without a data refresh; RefreshAxis performs
    /// the same steps.
    /// </summary>
    private void RefreshCurve()
    {
      PlotModel.Update(false);
      UpdateAxis();
      PlotModel.RefreshPlot(false);
    }

    /// <summary>
    /// Position-only lookup. Unlike GetLineSerie, it does not require the channel to exist in the
    /// configuration.
    /// </summary>
    private FixDivLineSeries GetPlotLineSerie(uint channelIndex)
    {
      FixDivLineSeries result = null;

      if (PlotModel.Series.Count > channelIndex)
      {
        if (PlotModel.Series[(int)channelIndex] is FixDivLineSeries lineSerie)
        {
          result = lineSerie;
        }
      }

      return result;
    }

    /// <summary>
    /// Same change check as SetSelectedCurveGain; prevGainValue holds the previous offset.
    /// </summary>
    public bool SetSelectedCurveOffset(uint channelIndex, double newOffsetValue)
    {
      var result = false;

      var serie = GetPlotLineSerie(channelIndex);

      if (serie != null)
      {
        serie.GetYAxisScalingOffset(out var prevGainValue, out var dummyUnit);

        // check if offset is changed at all
        if ((Math.Abs(newOffsetValue - prevGainValue) > double.Epsilon))
        {
          // update user configuration
          serie.SetYAxisScalingOffset(newOffsetValue);
          RefreshCurve();
          result = true;
        }
      }

      return result;
    }

    public void UpdateLegendTriggerInfo()
    {
      // update trigger info at legend
      if (PlotModel != null)
      {
        // Copies the active trigger's name and mode into the legend's trigger info. Nothing
        // happens when the trigger info, configuration or trigger is missing.
        FixDivTriggerInfo triggerInfo = PlotModel.TriggerInfo;
        if (triggerInfo != null && DataRecorderConfiguration != null)
        {
          DataRecorderTriggerProxy dataRecorderTriggerProxy = DataRecorderConfiguration.Trigger;
          if (dataRecorderTriggerProxy != null)
          {
            triggerInfo.Name = dataRecorderTriggerProxy.ActiveTrigger;
            triggerInfo.Mode = dataRecorderTriggerProxy.ActiveTriggerMode;
          }
        }
      }
    }

    private void RefreshAxis()
    {
      PlotModel.Update(false);
      UpdateAxis();
      PlotModel.RefreshPlot(false);
    }

    public void SetYAxisMinMaxScaling(uint selectedChannelIndex, double minValue, double maxValue)
    {
      var index = 0;
      // Finds the series by counting positions, casting each element to FixDivLineSeries as it
      // goes. The loop ends at the matching position whether or not that series has a scaling.
      foreach (FixDivLineSeries item in PlotModel.Series)
      {
        if (index == selectedChannelIndex)
        {
          if (item.GetYAxisMinMaxScaling(out var scaling))
          {
            scaling.MinValue = minValue;
            scaling.MaxValue = maxValue;

            item.SetYAxisMinMaxScaling(scaling);
            RefreshAxis();
          }

          break;
        }

        index++;
      }
    }

    /// <summary>
    /// Returns null when the index is past the end or the series has no scaling.
    /// </summary>
    public FixDivAxisMinMaxScaling GetYAxisMinMaxScaling(uint selectedChannelIndex)
    {
      var index = 0;
      FixDivAxisMinMaxScaling result = null;

      foreach (FixDivLineSeries item in PlotModel.Series)
      {
        if (index == selectedChannelIndex)
        {
          if (item.GetYAxisMinMaxScaling(out var scaling))
          {
            result = scaling;
          }

          break;
        }

        index++;
      }

      return result;
    }

    /// <summary>
    /// Returns the first channel with the given ChannelIndex, or null.
    /// </summary>
    private DataRecorderChannelProxy GetChannel(uint channelIndex)
    {
      DataRecorderChannelProxy result = null;

      if (DataRecorderConfiguration != null)
      {
        foreach (var item in DataRecorderConfiguration.Channels)
        {
          if (item.ChannelIndex == channelIndex)
          {
            result = item;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns a series only when the channel exists in the configuration and its index is within
    /// the series count.
    /// </summary>
    public FixDivLineSeries GetLineSerie(uint channelIndex)
    {
      FixDivLineSeries result = null;

      if (DataRecorderConfiguration != null)
      {
        foreach (var channel in DataRecorderConfiguration.Channels)
        {
          if (channel.ChannelIndex < PlotModel.Series.Count)
          {
            if (channelIndex == channel.ChannelIndex)
            {
              result = PlotModel.Series[(int)channel.ChannelIndex] as FixDivLineSeries;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// unitXAxis and unitYAxis start empty for each call. With updatePlot, the series is cleared
    /// and stays empty until new samples arrive.
    /// </summary>
    public void UpdateLineSerieMinMaxAxisValues(uint channelIndex, bool updatePlot = false)
    {
      var unitXAxis = string.Empty;
      var unitYAxis = string.Empty;
      var lineSerie = GetLineSerie(channelIndex);

      if (lineSerie != null)
      {
        var recorderChannelProxy = GetChannel(channelIndex);

        if (recorderChannelProxy != null)
        {
          PlotModel.Update(true);

          UpdateChannelMinMaxAxisValues(recorderChannelProxy, unitXAxis, lineSerie, unitYAxis);
        }

        if (updatePlot)
        {
          lineSerie.ClearPoints();
          RefreshPlot();
        }
      }
    }

    /// <summary>
    /// The unit strings are parameters passed by value, so changes made here do not reach the
    /// caller. A channel without an active variable is hidden instead.
    /// </summary>
    private void UpdateChannelMinMaxAxisValues(DataRecorderChannelProxy recorderChannelProxy, string unitXAxis, FixDivLineSeries lineSerie, string unitYAxis)
    {
      var decimalPlacesYAxis = 3u;
      var recorderVariableMinValue = 0.0d;
      var recorderVariableMaxValue = 0.0d;
      var dataSize = 0u;

      var recorderVariable = recorderChannelProxy.ActiveVariable;
      if (recorderVariable != null)
      {

        var minValue = 0.0d;
        var maxValue = 0.0d;
        var decimalPlacesXAxis = 0u;
        if (GetXAxisInfos(ref minValue, ref maxValue, ref unitXAxis, ref decimalPlacesXAxis))
        {
          lineSerie.SetXAxisMinMaxValue(minValue, maxValue);
        }

        var recorderVariableLabel = string.Empty;
        var recorderVariableNumberStyle = NumberStyles.Float;
        var result = GetYAxisInfos(recorderChannelProxy, ref recorderVariableLabel, ref unitYAxis, ref decimalPlacesYAxis, ref recorderVariableNumberStyle, ref dataSize, ref recorderVariableMinValue, ref recorderVariableMaxValue);
        if (result)
        {
          lineSerie.Title = recorderVariableLabel;
          lineSerie.SetYAxisUnit(unitYAxis);
          lineSerie.SetYAxisDecimalPlaces((int)decimalPlacesYAxis);
          lineSerie.SetYAxisNumberStyle(recorderVariableNumberStyle);
          lineSerie.SetYAxisDataSize(dataSize);
          lineSerie.SetYAxisVariableRange(recorderVariableMinValue, recorderVariableMaxValue);
        }
      }
      else
      {
        lineSerie.IsVisible = false;

      }

    }

    public bool ForceTrigger()
    {
      var result = false;

      if (DataRecorderManager != null)
      {
        // False when there is no manager; otherwise the manager's result.
        result = DataRecorderManager.ForceTrigger();
      }

      return result;
    }

    private void EnablePanelNavigation(bool enable = true)
    {
      if (Parent is PanelContainerViewModel panelContainer && DataRecorderManager != null)
      {
        // A maximized panel never enables container navigation, whatever enable is.
        panelContainer.EnableNavigation(enable && !IsMaximized);
      }
    }

    /// <summary>
    /// Restores the X range first, then clears cursor, points and zoom, so the new recording starts
    /// on a clean plot.
    /// </summary>
    public bool Start()
    {
      // restore plot scaling
      UpdateTotalTime();
      ResetPlot();
      return StartDataRecorder();
    }

    private bool StartDataRecorder()
    {
      var result = false;
      if (DataRecorderManager != null)
      {
        // The method's return value is the result of setting the inhibit time. The configuration
        // is saved before Start, so the recorder runs with the current settings.
        result = DataRecorderManager.SetInhibitTime(50u);
        DataRecorderManager.SaveRecorderConfiguration(DataRecorderConfiguration);
        DataRecorderManager.Start(DataRecorderConfiguration.AcquisitionMode);
      }

      return result;
    }

    private void ResetPlot()
    {
      // The tracker is reset first, then points are removed, then the axes are reset and the plot
      // redrawn.
      ResetCursor();
      ClearAllSeries();
      ResetZoom();
    }

    private void ResetCursor()
    {
      if (PlotModel.IsTrackerVisible)
      {
        PlotModel.ResetTracker();
      }
    }

    private void ResetZoom()
    {
      foreach (var axisObject in PlotModel.Axes)
      {
        if (axisObject is FixDivLinearAxis axis)
        {
          axis.Reset();
        }
      }

      RefreshPlot();
    }

    private void ClearAllSeries()
    {
      foreach (var serie in PlotModel.Series)
      {
        if (serie is FixDivLineSeries lineSerie)
        {
          lineSerie.ClearPoints();
        }
      }
    }

    public override bool Release(UiElementInitializeMode mode)
    {
      // A running recorder is stopped and the option handler detached before the base release.
      ReleaseDataRecorder();

      if (DtmAxisProxy != null)
      {
        DtmAxisProxy.OptionChanged -= OnOptionChanged;
      }

      return base.Release(mode);
    }

    private void ReleaseDataRecorder()
    {
      if (DataRecorderManager != null)
      {
        // Stop is called only when the reported state is Running.
        DataRecorderManager.GetState(out var state);
        if (state == DataRecorderManagerProxy.DataRecorderManagerState.Running)
        {
          DataRecorderManager.Stop();
        }
      }
    }

    public bool Stop()
    {
      // The recorder's stop result is returned after a forced garbage collection.
      var result = StopDataRecorder();

      Cleanup();

      return result;
    }

    private void Cleanup()
    {
      GC.Collect();
    }

    private bool StopDataRecorder()
    {
      var result = false;
      if (DataRecorderManager != null)
      {
        result = DataRecorderManager.Stop();
      }

      return result;
    }

    #region UiElementViewModel members
    public override bool Show()
    {
      // Events are registered after ShowPlot, so incoming samples find their series already
      // created.
      var result = base.Show();

      FooterViewModel?.Show();

      PlotViewModel?.Show();

      ShowPlot();

      RegisterDataRecorderEvents();

      return result;
    }

    private void RegisterDataRecorderEvents()
    {
      if (DataRecorderManager != null)
      {
        DataRecorderManager.NewSamples -= OnDataRecorderManagerNewSamples;
        DataRecorderManager.NewSamples += OnDataRecorderManagerNewSamples;

        DataRecorderManager.StateChange -= OnDataRecorderManagerStateChange;
        DataRecorderManager.StateChange += OnDataRecorderManagerStateChange;
      }
    }

    public override bool Hide()
    {
      // Events are detached first, so no samples are drawn while the panel is being hidden. The
      // active configuration is persisted before the child view models are hidden.
      UnregisterDataRecorderEvents();

      MakeCustomConfigurationPersistent();

      PlotViewModel?.Hide();

      FooterViewModel?.Hide();

      return base.Hide();
    }

    private void UnregisterDataRecorderEvents()
    {
      if (DataRecorderManager != null)
      {
        DataRecorderManager.NewSamples -= OnDataRecorderManagerNewSamples;

        DataRecorderManager.StateChange -= OnDataRecorderManagerStateChange;
      }
    }
    #endregion
    #endregion

    private void OpenContainingFolder(string fileName)
    {
      // Explorer's /select switch opens the folder with the file highlighted, and the quotes keep
      // paths with spaces intact.
      var proc = new ProcessStartInfo("Explorer.exe", "/select,\"" + fileName + "\"");
      Process.Start(proc);
    }

    /// <summary>
    /// A cancelled dialog does nothing. The configuration is saved before exporting, and the folder
    /// is opened only when the export succeeds.
    /// </summary>
    public void ExportRecordedDataToCsv()
    {
      var saveFileDialog = new SaveFileDialog { Filter = ".csv files|*.csv", DefaultExt = ".csv" };
      DataRecorderManagerProxy.DataRecorderExportError error;

      if (saveFileDialog.ShowDialog() == true)
      {
        DataRecorderManager.SaveRecorderConfiguration(_dataRecorderConfiguration);

        if (DataRecorderManager.ExportRecorderDataToCsvFile(saveFileDialog.FileName, _dataRecorderConfiguration, out error))
        {
          OpenContainingFolder(saveFileDialog.FileName);
        }
      }
    }

    /// <summary>
    /// Points are removed and the channel is hidden, which also marks it inactive in the
    /// configuration.
    /// </summary>
    public void RemoveChannelSeries(uint channelIndex)
    {
      var serie = GetLineSerie(channelIndex);

      if (serie != null)
      {
        serie.ClearPoints();
        OnShowChannel(false, channelIndex);
      }
    }

    /// <summary>
    /// The X range is refreshed, then the axes, then the redraw, and finally the tracker values at
    /// the new data.
    /// </summary>
    public void RefreshPlot()
    {
      UpdateTotalTime();
      UpdateAxis();
      InvalidatePlot();
      UpdateTracker();
    }

    private void InvalidatePlot()
    {
      PlotModel.InvalidatePlot(true);
    }

    /// <summary>
    /// Only when the tracker is visible, each line series re-reads its Y value at the current
    /// tracker position.
    /// </summary>
    private void UpdateTracker()
    {
      if (PlotModel.IsTrackerVisible)
      {
        PlotModel.UpdateTracker(true);

        foreach (var serie in PlotModel.Series)
        {
          if (serie is FixDivLineSeries lineSerie)
          {
            lineSerie.UpdateYValuesAtCurrentTrackerPosition();
          }
        }
      }
    }
  }
}
