/*
 * Holds one list entry's label, selection flag and channel variable proxy. Each setter stores the
 * value and raises a change notification with the property's name, even when the value is
 * unchanged, so bindings refresh on every assignment.
 */
using CommonNetLib.MvvmFramework.Models;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Channels
{
    /// <summary>
    /// One entry in the variable list of a recorder channel; the "none" entry has no Variable.
    /// </summary>
    public class RecorderVariableViewModel : ModelBase
    {
        #region Attributes
        private string _label;
        private bool _isSelected;
        private DataRecorderChannelVariableProxy _variable;
        #endregion

        #region Properties
        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                // The string must match the property name exactly, or bound views miss the change.
                OnPropertyChanged("Label");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Readers must check for null before using the proxy.
        /// </summary>
        public DataRecorderChannelVariableProxy Variable
        {
            get { return _variable; }
            set
            {
                _variable = value;
                OnPropertyChanged("Variable");
            }
        }
        #endregion
    }
}
