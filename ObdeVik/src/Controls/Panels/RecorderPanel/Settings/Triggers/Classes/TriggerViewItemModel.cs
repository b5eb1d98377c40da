/*
 * Bindable list entries for the recorder trigger settings, each holding a label, a unique id, a
 * selection flag and references to two view models.
 */
using CommonNetLib.MvvmFramework.Models;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Triggers.Classes
{
    public class TriggerViewItemModel : ModelBase
    {
        #region Attributes
        bool _isSelected = false;

        string _uniqueId;

        string _label;
        #endregion

        #region Properties
        /// <summary>
        /// Plain auto-properties with no change notification, so setting them later does not update
        /// bindings.
        /// </summary>
        public TriggersViewModel TriggersViewModel
        {
            get;
            set;
        }

        public RecorderPanelViewModel RecorderPanelViewModel
        {
            get;
            set;
        }        

        /// <summary>
        /// Every setter in this class raises its notification on each assignment, even when the
        /// value is unchanged.
        /// </summary>
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
                this.OnPropertyChanged("Label");
            }
        }

        public string UniqueId
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                _uniqueId = value;
                this.OnPropertyChanged("UniqueId");
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }
        #endregion
    }

    /// <summary>
    /// Adds nothing to its base; only its runtime type differs from a plain TriggerViewItemModel.
    /// </summary>
    public class TriggerGroupViewItemModel : TriggerViewItemModel
    {
        #region Constructors
        public TriggerGroupViewItemModel()
        { 
        }
        #endregion
    }
}
