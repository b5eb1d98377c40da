/*
 * Backs a status window dialog: Init creates a StatusPanelViewModel bound to the given axis,
 * OnLoaded refreshes that panel's status list, and DialogResult carries the dialog outcome to the
 * view through PropertyChanged.
 */
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.StatusPanel;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Classes.StatusWindow
{
    class StatusWindowViewModel : UiElementViewModel
    {
        private bool? _dialogResult;
        private StatusPanelViewModel _statusPanelModel;

        public StatusWindowViewModel(UiElementViewModel parent) :
            base(parent, nameof(Controls.StatusWindow), false) 
        {
        }

        public StatusPanelViewModel StatusPanelModel
        {
            get
            {
                return _statusPanelModel;
            }
            set
            {
                _statusPanelModel = value;
            }
        }

        public bool? DialogResult
        {
            get 
            { 
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }

        /// <summary>
        /// Returns false and leaves StatusPanelModel unchanged when no axis is given, so OnLoaded
        /// then does nothing on a fresh window.
        /// </summary>
        public bool Init(DtmAxisProxy dtmAxis)
        {
            if (dtmAxis != null)
            {
                StatusPanelModel = new StatusPanelViewModel(this, 3, string.Empty)
                {
                    DtmAxisProxy = dtmAxis
                };
            }
            return (dtmAxis != null);
        }

        public void OnLoaded()
        {
            if (StatusPanelModel != null)
            {
                StatusPanelModel.UpdateStatusList();
            }
        }
    }
}
