using System;
using System.ComponentModel;
using CommonNetLib.ChartCtrl;
using CommonNetLib.Common;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel.Classes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel
{
    /// <summary>
    /// Plot model of a fixed-division plot: adds the tracker and trigger state, the legend items
    /// and timebase/trigger info, and the sample-and-hold display mode of its series.
    /// </summary>
    public class FixDivPlotModel : CommonNetLib.ChartCtrl.PlotModel, INotifyPropertyChanged
    {
        #region Constants and Fields

        private readonly FixDivLegendItems _serieLegendItems = new FixDivLegendItems();
        private readonly FixDivTimebaseInfo _timebaseInfo = new FixDivTimebaseInfo();
        private readonly FixDivTriggerInfo _triggerInfo = new FixDivTriggerInfo();
        private bool _isTriggerVisible;
        private bool _isFixDivLegendVisible;
        private bool _isSampleAndHold;
        private bool _updatingTrigger;

        #endregion

        #region Events

        /// <summary>
        /// Raised with the old and the new mode when sample-and-hold is switched.
        /// </summary>
        public event EventHandler<GenericEventValuePairArgs<bool, bool>> SampleAndHoldChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public FixDivLegendItems SerieLegendItems
        {
            get { return _serieLegendItems; }
        }

        public FixDivTimebaseInfo TimebaseInfo
        {
            get { return _timebaseInfo; }
        }

        public FixDivTriggerInfo TriggerInfo
        {
            get { return _triggerInfo; }
        }

        /// <summary>
        /// True while the plot shows the tracker.
        /// </summary>
        public bool IsTrackerVisible
        {
            get { return _timebaseInfo.IsTrackerActive; }
        }

        /// <summary>
        /// Whether the trigger is shown; the plot's IsTriggerVisible follows it through a binding.
        /// </summary>
        public bool IsTriggerVisible
        {
            get { return _isTriggerVisible; }
            set
            {
                if (_isTriggerVisible != value)
                {
                    _isTriggerVisible = value;
                    OnPropertyChanged("IsTriggerVisible");
                }
            }
        }

        /// <summary>
        /// The tracker can only be shown while the legend is visible.
        /// </summary>
        public bool IsFixDivLegendVisible
        {
            get { return _isFixDivLegendVisible; }
            set
            {
                if (_isFixDivLegendVisible != value)
                {
                    _isFixDivLegendVisible = value;
                    OnPropertyChanged("IsFixDivLegendVisible");
                }
            }
        }

        /// <summary>
        /// True draws the series as steps (each value held until the next point).
        /// </summary>
        public bool IsSampleAndHold
        {
            get { return _isSampleAndHold; }
        }

        #endregion

        #region Methods

        public void SetSampleAndHold(bool sampleAndHold)
        {
            if (_isSampleAndHold != sampleAndHold)
            {
                _isSampleAndHold = sampleAndHold;
                foreach (var series in Series)
                {
                    var lineSeries = series as FixDivLineSeries;
                    if (lineSeries != null)
                    {
                        lineSeries.UpdateYValuesAtCurrentTrackerPosition();
                    }
                }

                var handler = SampleAndHoldChanged;
                if (handler != null)
                {
                    handler(this, new GenericEventValuePairArgs<bool, bool>(!sampleAndHold, sampleAndHold));
                }

                InvalidatePlot(false);
            }
        }

        public void ToggleSampleAndHold()
        {
            SetSampleAndHold(!_isSampleAndHold);
        }

        public void UpdateTracker(bool forceUpdate)
        {
            if (PlotControl != null)
            {
                PlotControl.UpdateTracker(forceUpdate);
            }
        }

        public void ResetTracker()
        {
            if (PlotControl != null)
            {
                PlotControl.ResetTracker();
            }
        }

        /// <summary>
        /// Moves the tracker of every series to the screen position and updates the plot's tracker.
        /// </summary>
        public void SetNewTrackerPosition(ScreenPoint position)
        {
            foreach (var series in Series)
            {
                var lineSeries = series as FixDivLineSeries;
                if (lineSeries != null)
                {
                    lineSeries.DraglineTrackerPosition = position;
                    lineSeries.OnTrackerMoved(position);
                }
            }

            UpdateTracker(true);
        }

        public void SetNewTriggerTrackerPosition(ScreenPoint position)
        {
            TriggerInfo.Position = position;
            if (PlotControl != null)
            {
                PlotControl.UpdateTrigger(true);
            }
        }

        /// <summary>
        /// Stores the trigger time x and places the trigger on the plot area, where minimum..maximum
        /// spans its width. The plot then moves its trigger there.
        /// </summary>
        public void SetNewXPositionOfTriggerTracker(double x, double minimum, double maximum)
        {
            TriggerInfo.XValue = x;
            if (maximum > minimum)
            {
                var positionX = PlotArea.Left + (x - minimum) / (maximum - minimum) * PlotArea.Width;
                TriggerInfo.Position = new ScreenPoint(positionX, TriggerInfo.Position.Y);
            }

            // The plot's UpdateTrigger calls back here, so it is started only from outside.
            if (!_updatingTrigger && PlotControl != null)
            {
                _updatingTrigger = true;
                try
                {
                    PlotControl.UpdateTrigger(false);
                }
                finally
                {
                    _updatingTrigger = false;
                }
            }
        }

        public void SetTrackerColorOfActiveTrigger(OxyColor color)
        {
            TriggerInfo.Color = color;
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
