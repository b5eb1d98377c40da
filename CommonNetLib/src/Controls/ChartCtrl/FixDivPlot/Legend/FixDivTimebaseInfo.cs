/*
 * Holds the time axis's legend text and tracker state as bindable properties. Each setter stores
 * the value and raises PropertyChanged with that property's name. FixDivPlotModel exposes
 * IsTrackerActive as its read-only IsTrackerVisible.
 */
using System.ComponentModel;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend
{
    /// <summary>
    /// Legend entry for the time axis: the time per division and the tracker's time while the
    /// tracker is shown.
    /// </summary>
    public class FixDivTimebaseInfo : INotifyPropertyChanged
    {
        private bool _isTrackerActive;
        private string _timebase = string.Empty;
        private string _trackerPosition = string.Empty;

        public bool IsTrackerActive
        {
            get { return _isTrackerActive; }
            // The event is raised on every assignment, including one that repeats the current
            // value, so listeners see each write.
            set
            {
                _isTrackerActive = value;
                NotifyPropertyChanged("IsTrackerActive");
            }
        }

        public string Timebase
        {
            get { return _timebase; }
            set
            {
                _timebase = value;
                NotifyPropertyChanged("Timebase");
            }
        }

        public string TrackerPosition
        {
            get { return _trackerPosition; }
            set
            {
                _trackerPosition = value;
                NotifyPropertyChanged("TrackerPosition");
            }
        }

        // INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When no handler is attached, nothing is raised.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
