/*
 * Holds one chart series' legend strings (title, scale, offset, tracker name) and its color, and
 * raises PropertyChanged with the property name after each setter so bound views refresh. Setters
 * store the value without comparing it to the old one, so every assignment notifies, even a repeat
 * of the same value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CommonNetLib.ChartCtrl;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend
{
    public class FixDivSerieInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Strings start empty rather than null, so bindings begin with blank text.
        /// </summary>
        private string _title = string.Empty;
        private string _scale = string.Empty;
        private string _offset = string.Empty;
        private string _trackerName = string.Empty;
        private OxyColor _color = OxyColors.Transparent;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public string Scale
        {
            get { return _scale; }
            set
            {
                _scale = value;
                NotifyPropertyChanged("Scale");
            }
        }

        public string Offset
        {
            get { return _offset; }
            set
            {
                _offset = value;
                NotifyPropertyChanged("Offset");
            }
        }

        public string TrackerName
        {
            get { return _trackerName; }
            set
            {
                _trackerName = value;
                NotifyPropertyChanged("TrackerName");
            }
        }

        /// <summary>
        /// The getter returns Visibility.Hidden whatever was assigned; the setter keeps nothing and
        /// only raises the change notification.
        /// </summary>
        public Visibility IsTrackerVisible
        {
            get { return Visibility.Hidden; }
            set { NotifyPropertyChanged("IsTrackerVisible"); }
        }

        public OxyColor Color
        {
            get { return _color; }
            set
            {
                _color = value;
                NotifyPropertyChanged("Color");
            }
        }

        // INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        // INotifyPropertyChanged
        private void NotifyPropertyChanged(String propertyName)
        {
            // With no subscriber the event field is null, so the notification is skipped instead
            // of throwing.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
