/*
 * Shows whether the touch-probe function of one drive axis is in a warning state and whether an
 * extra message applies. The constructor builds the label and takes the CANopen drive description
 * from the axis. The first Maximized Initialize connects the TouchProbeFunction parameter through
 * that drive's index and subindex, then its State and Source struct members, whose Changed events
 * call UpdateMessage. Show and Hide start and stop the parameter's auto update. Release in
 * Maximized mode hides the view and disconnects the members before the parameter. IsWarning and
 * IsMessageVisible, the properties the view binds to, are derived only in UpdateMessage.
 */
using System;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Common;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.Controls.Classes.UiElement;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Views
{
    public class TouchProbeFunctionalityViewModel : UiElementViewModel
    {
        /// <summary>
        /// The numeric value read from the Source struct member is cast to this enum in
        /// UpdateMessage.
        /// </summary>
        private enum ESource
        {
            DigitalInput = 0,
            MainSensorIndex = 1,
            DefinedByParameter = 2
        }

        #region Member fields

        private readonly DtmAxisProxy _dtmAxisProxy;

        /// <summary>
        /// Stays null when no axis was given; Init and Release then skip all connection work.
        /// </summary>
        private DcsCanOpenDrive _dcsCanOpenDrive;

        private ViewConnectedParameterProxy _touchProbeFunction;

        /// <summary>
        /// Connected struct member holding the touch-probe state; null until connected and again
        /// after a successful disconnect.
        /// </summary>
        private ViewConnectedStructVariableProxy _touchProbeState;

        private ViewConnectedStructVariableProxy _touchProbeSource;

        private bool _isMessageVisible;

        private bool _isWarning;

        #endregion


        #region Constructor

        public TouchProbeFunctionalityViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy, string inputLabel, string functionalityLabel)
            : base(parent, "TouchProbeFunctionalityViewModel", false)
        {
            _dtmAxisProxy = dtmAxisProxy;

            Label = FormatLabel(inputLabel, functionalityLabel);

            InitDictionaryInfos(dtmAxisProxy);
        }

        #endregion

        #region Properties

        public DtmAxisProxy DtmAxisProxy
        {
            get { return _dtmAxisProxy; }
        }

        public DcsCanOpenDrive DcsCanOpenDrive
        {
            get { return _dcsCanOpenDrive; }
        }

        public bool IsMessageVisible
        {
            get { return _isMessageVisible; }

            set
            {
                _isMessageVisible = value;
                OnPropertyChanged("IsMessageVisible");
            }
        }

        public bool IsWarning
        {
            get { return _isWarning; }

            set
            {
                _isWarning = value;
                OnPropertyChanged("IsWarning");
            }
        }
        #endregion

        #region Public methods

        private void InitDictionaryInfos(DtmAxisProxy dtmAxisProxy)
        {
            if (dtmAxisProxy != null)
            {
                // Cached once here; InitTouchProbeFunction and ReleaseTouchProbeFunction both need
                // this drive description to be non-null.
                _dcsCanOpenDrive = dtmAxisProxy.DcsCanOpenDrive;
            }
        }

        /// <summary>
        /// Beim InitializeMode.Maximized werden alle benötigten Parameter aus der Maschine ausgelesen und die
        /// dazugehörigen Controls dargestellt.
        /// Spätere Aufrufe haben keine Wirkung.
        /// </summary>
        /// <param name="mode">InitializeMode</param>
        /// <returns>Operation erfolgreich abgeschlossen.</returns>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Maximized && !IsInitializedMaximized)
            {
                // The parameter is connected and the message computed before base.Initialize runs.
                InitTouchProbeFunction();

                UpdateMessage();
            }

            return base.Initialize(mode);
        }

        /// <summary>
        /// Beim UiElementInitializeMode.Maximized werden die Event-HandlerFunktionen von den Parametern abgemeldet.
        /// Die angezeigten Controls werden 'weggeblendet' (sichtbar = false)
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Maximized && IsInitializedMaximized)
            {
                // Hide runs first, so auto update is stopped before the parameter it drives is
                // disconnected.
                Hide();
                ReleaseTouchProbeFunction();
            }
            return base.Release(mode);
        }

        /// <summary>
        /// Den View einmalig mit Leben füllen und Parameter anmelden, d.h. Datentransport mit DCS initiieren.
        /// </summary>
        private void InitTouchProbeFunction()
        {
            if (DtmAxisProxy != null && DcsCanOpenDrive != null)
            {
                // The parameter address is taken from the drive description; only a successful
                // connect sets up caching and the two struct members.
                bool result = DtmAxisProxy.ConnectParameter(DcsCanOpenDrive.TouchProbeFunction.Index,
                                                            DcsCanOpenDrive.TouchProbeFunction.SubIndex,
                                                            out _touchProbeFunction);
                if (result)
                {
                    _touchProbeFunction.ReadAccessMode = ReadAccessMode.Cache;
                    InitTouchProbeState(_touchProbeFunction);
                    InitTouchProbeSource(_touchProbeFunction);
                }
            }
        }

        private void InitTouchProbeState(ViewConnectedParameterProxy touchProbeFunction)
        {
            if (DtmAxisProxy != null && touchProbeFunction != null)
            {
                // State and Source are members of the already connected TouchProbeFunction
                // parameter, so they can only be connected after it.
                bool result = DtmAxisProxy.ConnectStructVariable(_touchProbeFunction, "STouchProbeFunctionType_State", out _touchProbeState);

                if (result && _touchProbeState != null)
                {
                    _touchProbeState.ReadAccessMode = ReadAccessMode.Cache;
                    // Every change of the state value recomputes the warning and message flags.
                    _touchProbeState.Changed += OnStateChanged;
                }
            }
        }

        private void InitTouchProbeSource(ViewConnectedParameterProxy touchProbeFunction)
        {
            if (DtmAxisProxy != null && touchProbeFunction != null)
            {
                bool result = DtmAxisProxy.ConnectStructVariable(_touchProbeFunction, "STouchProbeFunctionType_Source", out _touchProbeSource);

                if (result && _touchProbeSource != null)
                {
                    _touchProbeSource.ReadAccessMode = ReadAccessMode.Cache;
                    _touchProbeSource.Changed += OnSourceChanged;
                }
            }
        }

        private void ReleaseTouchProbeFunction()
        {
            if (DtmAxisProxy != null && DcsCanOpenDrive != null)
            {
                // The struct members are disconnected before their parent parameter; each field is
                // cleared only when its disconnect reports success.
                if (DtmAxisProxy.DisconnectStructVariable(_touchProbeState))
                {
                    _touchProbeState = null;
                }

                if (DtmAxisProxy.DisconnectStructVariable(_touchProbeSource))
                {
                    _touchProbeSource = null;
                }

                if (DtmAxisProxy.DisconnectParameter(_touchProbeFunction))
                {
                    _touchProbeFunction = null;
                }
            }
        }


        /// <summary>
        /// Den Anzeigetext für ein FieldbusIo mit Alias zusammensetzen.
        /// </summary>
        private string FormatLabel(string inputLabel, string functionalityLabel)
        {
            // "In1" and "Latch" give "In1 - Latch"; when either part is null or empty, no
            // separator is added and only the other part remains.
            string formatedLabel = inputLabel;

            if (!string.IsNullOrEmpty(inputLabel) && !string.IsNullOrEmpty(functionalityLabel))
            {
                formatedLabel += " - ";
            }

            formatedLabel += functionalityLabel;

            return formatedLabel;
        }

        public override bool Show()
        {
            if (!IsVisible)
            {
                // Starting updates and refreshing the message only when hidden keeps repeated Show
                // calls from starting auto update again.
                StartTouchProbeFunctionUpdate();

                UpdateMessage();
            }

            return base.Show();
        }

        public override bool Hide()
        {
            if (IsVisible)
            {
                StopTouchProbeFunctionUpdate();
            }

            return base.Hide();
        }

        private void StartTouchProbeFunctionUpdate()
        {
            if (_touchProbeFunction != null)
            {
                // Starts periodic reading of the parameter with the argument 1; the struct members
                // read from the cache and report changes.
                _touchProbeFunction.StartAutoUpdate(1);
            }
        }

        private void StopTouchProbeFunctionUpdate()
        {
            if (_touchProbeFunction != null)
            {
                _touchProbeFunction.StopAutoUpdate();
            }
        }

        private void UpdateMessage()
        {
            // Without both struct members connected, the message is hidden and IsWarning keeps its
            // previous value.
            if (_touchProbeState != null && _touchProbeSource != null)
            {
                long state = 0;
                long source = 0;
                string unit = "";

                if (_touchProbeState.GetValue(ref state, ref unit))
                {
                    // Any non-zero state counts as a warning, e.g. state 3 gives IsWarning true.
                    IsWarning = (state != 0);

                    if (_touchProbeSource.GetValue(ref source, ref unit))
                    {
                        // Only source value 1 shows the message; 0, 2 and any unknown value such
                        // as 7 hide it, as does a failed source read.
                        switch ((ESource)source)
                        {
                            case ESource.DigitalInput:
                            case ESource.DefinedByParameter:
                                IsMessageVisible = false;
                                break;
                            case ESource.MainSensorIndex:
                                IsMessageVisible = true;

                                break;

                            default:
                                IsMessageVisible = false;
                                break;
                        }
                    }
                    else
                    {
                        IsMessageVisible = false;
                    }
                }
                else
                {
                    // When the state cannot be read, the message is hidden and IsWarning is left
                    // as it was.
                    IsMessageVisible = false;
                }
            }
            else
            {
                IsMessageVisible = false;
            }
        }

        #endregion


        #region Event Handler

        /// <summary>
        /// The event arguments are not used; any change of the source or the state leads to a full
        /// recomputation from both values.
        /// </summary>
        private void OnSourceChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            UpdateMessage();
        }

        private void OnStateChanged(object sender, GenericEventArgs<IParameterModel> args)
        {
            UpdateMessage();
        }
        #endregion
    }
}
