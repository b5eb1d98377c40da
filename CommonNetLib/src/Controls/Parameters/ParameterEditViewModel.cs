/*
 * Provides the view model for editing one parameter, on top of ParameterViewModelBase. InitModel
 * runs the base initialisation and then copies the spinner settings from the model; InitModelData
 * copies the label, format and decimal places, then loads the read-only state and the string, int
 * and double values. Edits go back through WriteModelData when focus is lost or Return is
 * released, but only while Valid is true. A spin step writes back whenever the view model is not
 * read-only, and Format decides which value it changes.
 */
using System.Windows;
using System.Windows.Input;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.SpinCtrl;
using CommonNetLib.Controls.TextBoxCtrl;
using CommonNetLib.MvvmFramework.Commands;


namespace CommonNetLib.Controls.Parameters
{
    public class ParameterEditViewModel : ParameterViewModelBase
    {
        #region ### private fields ##########################################################################
        /// <summary>
        /// Starts true, so losing focus or pressing Return writes back until something sets it
        /// false.
        /// </summary>
        private bool _valid = true;
        /// <summary>
        /// Visible by default; InitReadOnlyMode is the only code here that hides it.
        /// </summary>
        private bool _isSpinnerVisible = true;
        private SpinMode _spinnterMode = SpinMode.DeltaDecimalWhenPressed;
        private uint _spinnerDelta = 1;
        private uint _spinnerMinDelta = 1;
        private double _spinnterFactor = 0.01;
        #endregion ### private fields ##########################################################################

        #region ### public properties #########################################################################
        /// <summary>
        /// Gates the write-back in OnLostFocus and OnKeyUp but not in OnSpin. The change
        /// notification is raised only when the value actually changes.
        /// </summary>
        public bool Valid
        {
            get { return _valid; }
            set
            {
                if (value != _valid)
                {
                    _valid = value;
                    OnPropertyChanged("Valid");
                }
            }
        }
        #region ### Commands ###
        private ICommand _lostFocusCommand;
        public ICommand LostFocusCommand
        {
            // Created on first access and then cached, so bindings always get the same instance;
            // it can always execute.
            get { return _lostFocusCommand ?? (_lostFocusCommand = new DelegateCommand(OnLostFocus, () => true)); }
        }

        private ICommand _keyUpCommand;
        public ICommand KeyUpCommand
        {
            // The command parameter must be the KeyEventArgs of the key-up event, which OnKeyUp
            // checks for Return.
            get { return _keyUpCommand ?? (_keyUpCommand = new DelegateCommand<KeyEventArgs>(OnKeyUp, (e) => true)); }
        }

        private ICommand _spinCommand;
        public ICommand SpinCommand
        {
            get { return _spinCommand ?? (_spinCommand = new DelegateCommand<SpinEventArgs>(OnSpin, (e) => true)); }
        }
        #endregion Commands

        #region ### Spinner properties ###
        public bool IsSpinnerVisible
        {
            get { return _isSpinnerVisible; }
            set
            {
                if (value != _isSpinnerVisible)
                {
                    _isSpinnerVisible = value;
                    OnPropertyChanged("IsSpinnerVisible");
                }
            }
        }

        /// <summary>
        /// Modus, ob der Spinner absolute oder inkrementelle Werte vermittelt.
        /// </summary>
        public SpinMode SpinnerMode
        {
            get { return _spinnterMode; }
            set
            {
                if (value != _spinnterMode)
                {
                    _spinnterMode = value;
                    OnPropertyChanged("SpinnerMode");   // mode shall shift to 'runtime property'
                }
            }
        }

        /// <summary>
        /// Schrittweite im *DeltaFix* Modus
        /// </summary>
        public uint SpinnerDelta
        {
            get { return _spinnerDelta; }
            set
            {
                if (value != _spinnerDelta)
                {
                    _spinnerDelta = value;
                    OnPropertyChanged("SpinnerDelta");  // shall be a 'runtime' property
                }
            }
        }

        /// <summary>
        /// Schrittweite im *DeltaDecimal...* Modus für die Basis 1.
        /// </summary>
        public uint SpinnerMinDelta
        {
            get { return _spinnerMinDelta; }
            set
            {
                if (value != _spinnerMinDelta)
                {
                    _spinnerMinDelta = value;
                    OnPropertyChanged("SpinnerMinDelta");   // shall be a 'runtime' property
                }
            }
        }

        /// <summary>
        /// Faktor im *Proportional* Modus
        /// </summary>
        public double SpinnerFactor
        {
            get { return _spinnterFactor; }
            set
            {
                // Unlike the other setters this has no equality check, so every assignment raises
                // SpinnerFactor, including each call of InitSpinnerMode.
                _spinnterFactor = value;
                OnPropertyChanged("SpinnerFactor");     // shall be a 'runtime' property
            }
        }
        #endregion Spinner
        #endregion ### public properties ########################################################################

        #region ### init functions ##############################################################################
        /// <summary>
        /// Only ever hides the spinner; clearing IsReadOnly later does not make it visible again
        /// here.
        /// </summary>
        public override void InitReadOnlyMode()
        {
            if (IsReadOnly)
            {
                // don't show spinner in readonly mode
                IsSpinnerVisible = false;
            }
        }

        public override bool InitModel(IParameterModel parameterModel)
        {
            var ret = false;
            // Spinner settings are applied only after the base initialisation succeeds. The result
            // of InitSpinnerMode is ignored, so a model without spinner settings keeps the current
            // spinner values and InitModel still returns true.
            if (base.InitModel(parameterModel))
            {
                InitSpinnerMode(parameterModel);
                ret = true;
            }
            return ret;
        }

        public override bool InitModelData()
        {
            var ret = false;
            // Without a model nothing is changed and false is returned.
            if (ParameterModel != null)
            {
                Label = ParameterModel.Label;
                // Format is derived from five model attributes and later selects, in OnSpin,
                // whether the int, double or string value is stepped.
                Format = ConvertFormat(ParameterModel.DefaultValueFormat, ParameterModel.DecimalPlaces, ParameterModel.SizeInBytes, ParameterModel.DataType, ParameterModel.AccessType);
                DecimalPlaces = ParameterModel.DecimalPlaces;

                InitReadOnly();
                InitStringValues();
                InitIntValues();
                InitDoubleValues();
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Spinner-Mode automatisch aus dem Parametermodel oder manuell initialisieren.
        /// </summary>
        /// <param name="mode">Mode des Spinsteuerelements</param>
        /// <param name="delta">Prä-Dezimalpunkt Schrittweite im Dezimalmodus</param>
        /// <param name="minDelta">Post-Dezimalpunkt Schrittweite im Dezimalmodus</param>
        /// <param name="factor">Umrechnungsfaktor im proportionalen Mode</param>
        public void InitSpinnerMode(SpinMode mode, uint delta, uint minDelta, double factor)
        {
            // Assigns all four settings as given, with no range checks; useful when the model
            // carries no spinner settings.
            SpinnerMode = mode;
            SpinnerDelta = delta;
            SpinnerMinDelta = minDelta;
            SpinnerFactor = factor;
        }

        public bool InitSpinnerMode(IParameterModel parameterModel)
        {
            bool ret = false;
            // Returns false and leaves every spinner property unchanged when either the model or
            // its spinner settings are null.
            if (parameterModel != null && parameterModel.SpinnerMode != null)
            {
                // Direct cast, so the model's numeric mode must use the same values as the
                // SpinMode enum.
                SpinnerMode = (SpinMode)parameterModel.SpinnerMode.Mode;
                SpinnerDelta = parameterModel.SpinnerMode.Delta;
                SpinnerMinDelta = parameterModel.SpinnerMode.MinDelta;
                SpinnerFactor = parameterModel.SpinnerMode.Factor;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Empty body; calling it has no effect.
        /// </summary>
        public void InitView(ParameterEditView parameterEditView)
        {
        }
        #endregion ### init functions ##############################################################################

        #region ### event handler #################################################################################
        protected virtual void OnLostFocus()
        {
            if (Valid)
            {
                WriteModelData();
            }
        }

        protected virtual void OnKeyUp(KeyEventArgs e)
        {
            // Any key other than Return is ignored, so typing alone never writes the model.
            if (Valid && e.Key == System.Windows.Input.Key.Return)
            {
                WriteModelData();
            }
        }

        protected virtual void OnSpin(CommonNetLib.Controls.SpinCtrl.SpinEventArgs e)
        {
            // Null arguments and read-only mode are ignored; Valid is not checked here.
            if (e != null && !IsReadOnly)
            {
                // Hex and int formats are both stepped as the integer value, clamped by the event
                // args to IntValueMin..IntValueMax.
                if (Format == DaltelixTextBox.EDataFormat.DF_HEX || Format == DaltelixTextBox.EDataFormat.DF_INT)
                {
                    IntValue = e.GetNewValue(IntValue, IntValueMin, IntValueMax);
                }
                else if (Format == DaltelixTextBox.EDataFormat.DF_DOUBLE)
                {
                    // DecimalPlaces is passed so the step can follow the shown precision.
                    DoubleValue = e.GetNewValue(DoubleValue, DoubleValueMin, DoubleValueMax, DecimalPlaces);
                }
                else if (Format == DaltelixTextBox.EDataFormat.DF_TEXT)
                {
                    // The event args receive a new list copied from StringValueRange and choose
                    // the next string from it.
                    StringValue = e.GetNewValue(StringValue, new System.Collections.Generic.List<string>(StringValueRange));
                }
                // Runs for every non-null spin while not read-only, even when Format matches none
                // of the three branches and no value was changed.
                WriteModelData();
            }
        }
        #endregion ### event handler #################################################################################
    }
}
