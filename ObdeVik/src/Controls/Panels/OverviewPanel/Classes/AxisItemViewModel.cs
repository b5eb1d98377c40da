using System;
using CommonNetLib.MvvmFramework.Models;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.DtmAxis;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using CommonNetLib.Common;

namespace ObdeVik.Controls.Panels.OverviewPanel.Classes
{
    ///<summary>
    /// View model for the Device Tool Manager icons which are shown in the overview panel.
    ///</summary>
    class AxisItemViewModel : ModelBase
    {
        #region Fields

        /// <summary>
        /// Backing fields are set through their properties so that each change raises
        /// PropertyChanged for the bound tile.
        /// </summary>
        private String _axisLabel;

        private Cia402Status _deviceState;

        private CommunicationStatus _communicationStatus;

        private DtmAxisProxy _dtmAxisProxy;

        private ICommand _buttonClickedCommand;

        #endregion //Fields

        #region Properties

        //------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the associated DTM axis proxy managed library object.
        /// </summary>
        //------------------------------------------------------------------------
        public DtmAxisProxy DtmAxisProxy
        {
            // The getter is private, so bindings can assign a proxy but cannot read it back.
            private get
            {
                return _dtmAxisProxy;
            }

            set
            {
                // Assigning a new proxy does not unsubscribe from the previous one. Handlers from
                // an old proxy keep updating this tile.
                _dtmAxisProxy = value;
                if (_dtmAxisProxy != null)
                {
                    // The current values are copied before subscribing, so the tile shows a valid
                    // state even if no change event ever fires.
                    Cia402Status = _dtmAxisProxy.Cia402Status;
                    CommunicationStatus = _dtmAxisProxy.CommunicationStatus;
                    AxisLabel = _dtmAxisProxy.Label;

                    _dtmAxisProxy.Cia402StateChanged += OnCia402StateChanged;
                    _dtmAxisProxy.CommunicationStateChanged += OnCommunicationStateChanged;
                    _dtmAxisProxy.LabelChanged += OnAxisLabelChanged;
                }

            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets an axis label.
        /// </summary>
        //------------------------------------------------------------------------
        public String AxisLabel
        {
            get
            {
                return _axisLabel;
            }

            set
            {
                _axisLabel = value;
                OnPropertyChanged("AxisLabel");
            }
        }


        //------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value which indicates the device state.
        /// </summary>
        //------------------------------------------------------------------------
        public Cia402Status Cia402Status
        {
            get
            {
                return _deviceState;
            }

            set
            {
                _deviceState = value;
                OnPropertyChanged("Cia402Status");
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets a value which indicates the device communication state
        /// </summary>
        //------------------------------------------------------------------------
        public CommunicationStatus CommunicationStatus
        {
            get
            {
                return _communicationStatus;
            }

            set
            {
                _communicationStatus = value;
                OnPropertyChanged("CommunicationStatus");
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Gets the button clicked command.
        /// </summary>
        //---------------------------------------------------------------------------
        public ICommand ButtonClickedCommand
        {
            get
            {
                // Created lazily and cached, so every binding gets the same command instance. It
                // is always executable; the current state decides what a click does.
                return _buttonClickedCommand ?? (_buttonClickedCommand =
                    new DelegateCommand(OnButtonClicked, () => { return true; }));
            }
        }

        #endregion //Properties

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Called when the button has been clicked.
        /// </summary>
        //--------------------------------------------------------------------------------------
        private void OnButtonClicked()
        {
            // A click toggles Enabled and Disabled, and clears a NotOperational axis. Any other
            // status, or a null proxy, makes the click do nothing.
            switch (Cia402Status)
            {
                case Cia402Status.Enabled:
                    if (DtmAxisProxy != null)
                    {
                        DtmAxisProxy.SetDeviceState(Cia402DeviceState.Disabled);
                    }
                    break;
                case Cia402Status.Disabled:
                    if (DtmAxisProxy != null)
                    {
                        DtmAxisProxy.SetDeviceState(Cia402DeviceState.Enabled);
                    }
                    break;
                case Cia402Status.Fault:
                    if (DtmAxisProxy != null)
                    {
                        DtmAxisProxy.ClearDevice();
                    }
                    break;
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Called when the CIA402 status has been changed.
        /// </summary>
        /// <param name="arg">An argument object containing the event data.</param>
        //------------------------------------------------------------------------
        private void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs arg)
        {
            Cia402Status = arg.NewStatus;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Called when the Aliveness state has been changed.
        /// </summary>
        /// <param name="arg">An argument object containing the event data.</param>
        //------------------------------------------------------------------------
        private void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs arg)
        {
            CommunicationStatus = arg.NewStatus;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Called when the axis label has been changed.
        /// </summary>
        /// <param name="arg">An argument object containing the event data.</param>
        //------------------------------------------------------------------------
        private void OnAxisLabelChanged(object sender, LabelChangedEventArgs arg)
        {
            // A null argument is ignored so that the label keeps its last value.
            if (arg != null)
                AxisLabel = arg.Label;
        }
    }
}
