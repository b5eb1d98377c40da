/*
 * Holds the trigger's legend and marker state as bindable properties, and each setter stores the
 * value and raises PropertyChanged with its property name. FixDivPlotModel writes XValue, Position
 * and Color. FixDivTriggerManipulator strokes its line with Color.
 */
using System.ComponentModel;
using CommonNetLib.ChartCtrl;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend
{
    /// <summary>
    /// Legend entry for the trigger: its name and mode, the trigger time (XValue), its screen
    /// position and the colour of the triggering channel.
    /// </summary>
    public class FixDivTriggerInfo : INotifyPropertyChanged
    {
        private string _name = string.Empty;
        private string _mode = string.Empty;
        /// <summary>
        /// Trigger time in axis units. FixDivPlotModel.SetNewXPositionOfTriggerTracker stores it
        /// here before mapping it to a screen X in Position.
        /// </summary>
        private double _xValue;
        private ScreenPoint _position;
        /// <summary>
        /// Stays black until SetTrackerColorOfActiveTrigger assigns the colour of the triggering
        /// channel.
        /// </summary>
        private OxyColor _color = OxyColors.Black;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                NotifyPropertyChanged("Mode");
            }
        }

        public double XValue
        {
            get { return _xValue; }
            set
            {
                _xValue = value;
                NotifyPropertyChanged("XValue");
            }
        }

        /// <summary>
        /// Screen coordinates. SetNewXPositionOfTriggerTracker replaces only X and keeps the
        /// previous Y, while SetNewTriggerTrackerPosition replaces both.
        /// </summary>
        public ScreenPoint Position
        {
            get { return _position; }
            set
            {
                _position = value;
                NotifyPropertyChanged("Position");
            }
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
