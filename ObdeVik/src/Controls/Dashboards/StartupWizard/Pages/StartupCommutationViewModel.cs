/*
 * Drives the startup wizard page for choosing commutation sensors and warning about absolute
 * encoders that are too slow for commutation. Initialize finds the commutation-sensors and
 * motor-type parameters in the page's parameter dictionary. It wraps the first of them in a
 * CommutationSensorModel bound to the combo view model, then subscribes to Changed on each SSI,
 * BiSS and EnDat encoder the page provides. Show first replaces a sensor selection the connectors
 * reject with the valid choice covering the most sensors, then loads the combo data. Show depends
 * on the parameter Initialize fetched, so Initialize must run first. Encoder changes recompute the
 * message, advice and visibility properties the view binds to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.Common;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Common.BissEncoder;
using ObdeVik.Common.EnDatEncoder;
using ObdeVik.Common.SsiEncoder;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Each setter raises PropertyChanged only when the value actually changes, so repeated
    /// identical updates cause no view refresh.
    /// </summary>
    public class StartupCommutationViewModel : StartupWizardPageViewModelBase
    {
        #region members

        /// <summary>
        /// Created lazily on first access by SensorsViewModel.
        /// </summary>
        private ParameterComboViewModel _sensorsViewModel;

        private CommutationSensorModel _sensorsModel;

        /// <summary>
        /// Null until ConnectModelsWithParameters finds it; while it is null, the sensor check and
        /// default search do nothing and return false.
        /// </summary>
        private ParameterEntryProxy _commutationSensorsParameter;

        private SsiAbsoluteEncoder _ssiAbsoluteEncoder;

        private BissAbsoluteEncoder _bissAbsoluteEncoder;

        private EnDatAbsoluteEncoder _enDatAbsoluteEncoder;

        /// <summary>
        /// These three fields are written together through InitSensorsMessages.
        /// </summary>
        private bool _showSensorsMessage = false;

        private string _sensorsMessage = "";

        private string _sensorsAdvice = "";

        #endregion

        #region constructor
        #region @label

        /// <summary>
        /// Both constructors register the same help-id sequence; only the parent-based one calls
        /// Init with the localized commutation label.
        /// </summary>
        public StartupCommutationViewModel(string pageLabel)
            : base(pageLabel)
        {
            SetHelpId(StartupWizardPageHelpID.Begin, StartupWizardPageHelpID.Basis, StartupWizardPageHelpID.Commutation,
                      StartupWizardPageHelpID.End);
        }

        #endregion
        #region parent

        public StartupCommutationViewModel(WizardPageViewModel parent)
            : base(parent)
        {
            Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelCommutationKey]);

            SetHelpId(StartupWizardPageHelpID.Begin, StartupWizardPageHelpID.Basis, StartupWizardPageHelpID.Commutation,
                      StartupWizardPageHelpID.End);

        }
        #endregion
        #endregion

        #region public properties

        public ParameterComboViewModel SensorsViewModel
        {
            // The getter never returns null: the first call creates the combo view model with its
            // label hidden.
            get { return _sensorsViewModel ?? (_sensorsViewModel = new ParameterComboViewModel { ShowLabel = false }); }
        }

        public SsiAbsoluteEncoder SsiAbsoluteEncoder { get { return _ssiAbsoluteEncoder; } }

        public BissAbsoluteEncoder BissAbsoluteEncoder { get { return _bissAbsoluteEncoder; } }

        public EnDatAbsoluteEncoder EnDatAbsoluteEncoder { get { return _enDatAbsoluteEncoder; } }

        public bool ShowSensorsMessage
        {
            get
            {
                return _showSensorsMessage;
            }
            set
            {
                if (_showSensorsMessage != value)
                {
                    _showSensorsMessage = value;
                    OnPropertyChanged("ShowSensorsMessage");
                }
            }
        }

        public string SensorsMessage
        {
            get
            {
                return _sensorsMessage;
            }
            set
            {
                if (_sensorsMessage != value)
                {
                    _sensorsMessage = value;
                    OnPropertyChanged("SensorsMessage");
                }
            }
        }

        public string SensorsAdvice
        {
            get
            {
                return _sensorsAdvice;
            }
            set
            {
                if (_sensorsAdvice != value)
                {
                    _sensorsAdvice = value;
                    OnPropertyChanged("SensorsAdvice");
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Parameters are connected before the encoders are hooked up. The result reflects only the
        /// parameter connection, because encoder setup has no result.
        /// </summary>
        public override bool Initialize()
        {
            bool retVal = ConnectModelsWithParameters();

            InitAbsoluteEncoders();

            return retVal;
        }

        /// <summary>
        /// The stored selection is corrected before InitModelData runs, so the combo loads a value
        /// the connectors accept. The outcome of that correction is not part of the result.
        /// </summary>
        public override bool Show()
        {
            var readOk = false;

            CheckCommutationSensors();

            if (SensorsViewModel != null)
            {
                readOk = SensorsViewModel.InitModelData();
            }

            return readOk;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns true when the current raw value is valid or the replacement write succeeds. It
        /// returns false when the page, the connectors or the parameter are missing, or when the
        /// raw read fails.
        /// </summary>
        private bool CheckCommutationSensors()
        {
            var setOk = false;

            long value = 0;

            if ((PageViewModel != null)
                && (PageViewModel.Connectors != null))
            {
                if ((PageViewModel.Connectors != null)
                    && (_commutationSensorsParameter != null)
                    && _commutationSensorsParameter.GetRawValue(ref value))
                {
                    // The raw value is cast to ushort, which keeps only its low 16 bits, before
                    // the connectors judge it.
                    if (!PageViewModel.Connectors.AreSensorIdFunctionalitiesValid((ushort)value))
                    {
                        ushort defaultSensorIndexes = 0;

                        if (!GetDefaultSensorIdFunctionalities(ref defaultSensorIndexes))
                        {
                            // A failed search falls back to writing 0.
                            defaultSensorIndexes = 0;
                        }

                        setOk = _commutationSensorsParameter.SetValue((long)defaultSensorIndexes);
                    }
                    else
                    {
                        setOk = true;
                    }
                }
            }

            return (setOk);
        }

        private bool GetDefaultSensorIdFunctionalities(ref ushort defaultSensorIndexes)
        {
            var retVal = false;

            if ((_commutationSensorsParameter != null)
                && (PageViewModel != null)
                && (PageViewModel.Connectors != null))
            {
                List<long> sensorsRange = new List<long>();

                if (_commutationSensorsParameter.GetEnumRange(ref sensorsRange))
                {
                    // The comparison puts ids with more sensors first. For example, ids using 2, 1
                    // and 3 sensors are ordered 3, 2, 1, so the first valid id found is the one
                    // covering the most sensors. List.Sort is not stable, so the order of ties is
                    // not fixed.
                    sensorsRange.Sort((x, y) => GetNumberOfSensors(y) - GetNumberOfSensors(x));

                    foreach (var id in sensorsRange)
                    {
                        if (PageViewModel.Connectors.AreSensorIdFunctionalitiesValid((ushort)id))
                        {
                            defaultSensorIndexes = (ushort)id;

                            retVal = true;
                            break;
                        }
                    }
                }
            }

            return (retVal);
        }

        /// <summary>
        /// Returns 0 when the page or its connectors are missing, which makes every id tie during
        /// the sort.
        /// </summary>
        private int GetNumberOfSensors(long sensorIndexes)
        {
            var retVal = 0;

            if ((PageViewModel != null)
                && (PageViewModel.Connectors != null))
            {
                retVal = PageViewModel.Connectors.GetNumberOfSensors((ushort) sensorIndexes);
            }

            return (retVal);
        }

        /// <summary>
        /// PageViewModel and its dictionary and drive objects are used without null checks, so they
        /// must exist before Initialize runs. The sensor model is built only when both parameters
        /// are found; otherwise the result is false and the combo gets no model.
        /// </summary>
        private bool ConnectModelsWithParameters()
        {
            var retVal = false;

            var parameterDictionary = PageViewModel.ParameterDictionary;
            var canOpenDrive = PageViewModel.DcsElvetraDrive;
            var canOpenCiA402Drive = PageViewModel.DcsCanOpenDrive;

            _commutationSensorsParameter = parameterDictionary.SearchParameter(canOpenDrive.CommutationSensors.Index,
                canOpenDrive.CommutationSensors.SubIndex);

            var motorTypeParameter = parameterDictionary.SearchParameter(canOpenCiA402Drive.MotorType.Index,
                canOpenCiA402Drive.MotorType.SubIndex);

            if ((_commutationSensorsParameter != null)
                && (motorTypeParameter != null))
            {
                _sensorsModel = new CommutationSensorModel(PageViewModel.Connectors, _commutationSensorsParameter);

                retVal = SensorsViewModel.InitModel(_sensorsModel);


                // Help for the combo is tied to the commutation-sensors object's index and
                // subindex.
                SensorsViewModel.SetObjectHelpId(canOpenDrive.CommutationSensors.Index, canOpenDrive.CommutationSensors.SubIndex);
            }
            return retVal;
        }


        /// <summary>
        /// A change to any subscribed encoder recomputes the whole message set.
        /// </summary>
        private void OnAbsoluteEncoderChanged(object sender, EventArgs e)
        {
            UpdateSensorsMessages();
        }

        #region absolute encoders

        /// <summary>
        /// Each encoder field is taken from the page, and a Changed handler is attached only when
        /// that encoder exists.
        /// </summary>
        private void InitAbsoluteEncoders()
        {
            InitSsiAbsoluteEncoder();

            InitBissAbsoluteEncoder();

            InitEnDatAbsoluteEncoder();
        }

        private void InitEnDatAbsoluteEncoder()
        {
            if (PageViewModel != null)
            {
                _enDatAbsoluteEncoder = PageViewModel.EnDatAbsoluteEncoder;

                if (_enDatAbsoluteEncoder != null)
                {
                    _enDatAbsoluteEncoder.Changed += OnAbsoluteEncoderChanged;
                }
            }
        }

        private void InitBissAbsoluteEncoder()
        {
            if (PageViewModel != null)
            {
                _bissAbsoluteEncoder = PageViewModel.BissAbsoluteEncoder;

                if (_bissAbsoluteEncoder != null)
                {
                    _bissAbsoluteEncoder.Changed += OnAbsoluteEncoderChanged;
                }
            }
        }

        private void InitSsiAbsoluteEncoder()
        {
            if (PageViewModel != null)
            {
                _ssiAbsoluteEncoder = PageViewModel.SsiAbsoluteEncoder;

                if (_ssiAbsoluteEncoder != null)
                {
                    _ssiAbsoluteEncoder.Changed += OnAbsoluteEncoderChanged;
                }
            }
        }

        #endregion

        /// <summary>
        /// BiSS is checked first, then EnDat, then SSI, and only the first encoder configured for
        /// commutation is examined. For example, a BiSS encoder configured with an adequate rate
        /// hides a warning for a configured SSI encoder that is too slow.
        /// </summary>
        private void UpdateSensorsMessages()
        {
            var showMessage = false;
            var encoderLabel = "";
            var message = "";
            var advice = "";

            if ((BissAbsoluteEncoder != null)
                && (BissAbsoluteEncoder.IsConfiguredForCommutation))
            {
                if (BissAbsoluteEncoder.IsRefreshRateTooLowForCommutation())
                {
                    encoderLabel = BissAbsoluteEncoder.Label;

                    showMessage = true;
                }
            }
            else if ((EnDatAbsoluteEncoder != null)
                && (EnDatAbsoluteEncoder.IsConfiguredForCommutation))
            {
                if (EnDatAbsoluteEncoder.IsRefreshRateTooLowForCommutation())
                {
                    encoderLabel = EnDatAbsoluteEncoder.Label;

                    showMessage = true;
                }
            }
            else if ((SsiAbsoluteEncoder != null)
                && (SsiAbsoluteEncoder.IsConfiguredForCommutation))
            {
                if (SsiAbsoluteEncoder.IsRefreshRateTooLowForCommutation())
                {
                    encoderLabel = SsiAbsoluteEncoder.Label;

                    showMessage = true;
                }
            }

            if (showMessage)
            {
                // The localized format string receives the slow encoder's label as its only
                // argument.
                message = string.Format((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgCommutationQualityReduced], encoderLabel);

                // The advice is a heading ending in a colon followed by three dash-prefixed lines;
                // the last line has no trailing newline.
                advice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPossibleSolutions] + ":\n";
                advice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceIncreaseDataRateOnPage] + "\n";
                advice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceDecreaseMaxSpeedOnPage] + "\n";
                advice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceDoNotUseForCommutation];
            }

            InitSensorsMessages(showMessage, message, advice);
        }

        /// <summary>
        /// Text is cleared when hidden, and visibility is set last, so a bound view that shows the
        /// panel already has the new text.
        /// </summary>
        private void InitSensorsMessages(bool showMessage, string message, string advice)
        {
            SensorsMessage = showMessage ? message : "";

            SensorsAdvice = showMessage ? advice : "";

            ShowSensorsMessage = showMessage;
        }
        #endregion
    }
}
