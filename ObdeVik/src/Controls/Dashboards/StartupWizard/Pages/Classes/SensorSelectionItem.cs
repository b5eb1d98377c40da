/*
 * View model for one sensor connector in the startup wizard. It wraps a ConnectorProxy, exposes
 * the connector's functionality list and selected functionality, and maps the numeric selection
 * value to a predefined sensor kind. The UI changes the selection through TypeSelectionChanged,
 * which writes Functionality back into the connector and raises change notifications for both the
 * string and the numeric value. Per-kind child view models are created lazily by their property
 * getters and tracked in _viewModels; each read makes that child the active one, so one is shown
 * at a time. Release tears down every created child and resets the fields, so later reads rebuild
 * them.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.Common.BissEncoder;
using ObdeVik.Common.EnDatEncoder;
using ObdeVik.Common.SsiEncoder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    public class SensorSelectionItem : ViewModelBase
    {
		/// <summary>
		/// PredefinedFunctionality turns the numeric functionality value into these members; None
		/// covers zero, unmatched values and a BiSS selection whose parent has no
		/// BissAbsoluteEncoder.
		/// </summary>
		public enum ESensorPredefinedFunctionality
		{
			None,
			IncrementalEncoder,
			AnalogIncrementalEncoder,
			SsiEncoder,
			BissEncoder,
			EnDatEncoder,
            HallSensors
		}

		#region events

		/// <summary>
		/// Holds every child view model created by the lazy getters below, so Release can release
		/// each one; a child is added once, when it is first created.
		/// </summary>
		private readonly List<SensorViewModelBase> _viewModels = new List<SensorViewModelBase>();

		#endregion

		#region private members
		private readonly ConnectorProxy _connectorProxy;
		private System.Windows.Input.ICommand _typeSelectionChanged;
		private readonly ParameterDictionaryProxy _parameterDictionary;
		private readonly ViewModelBase _parent;

		private bool _isEcMotorType;
		#endregion
		#region constructor
		public SensorSelectionItem(ViewModelBase parent, ParameterDictionaryProxy parameterDictionary, ConnectorProxy connector)
		{
			_connectorProxy = connector;
			_parameterDictionary = parameterDictionary;
			_parent = parent;
			// Defaults to true, so on connector index 3 FilterHallSensorFunctionalities removes
			// the first list entry until IsEcMotorType is set to false.
			_isEcMotorType = true;
		}
		#endregion
		#region public members

		/// <summary>
		/// Gets the parent view-model.
		/// </summary>
		public ViewModelBase Parent { get { return _parent; } }

		/// <summary>
		/// Gets the parameter dictionary.
		/// </summary>
		public ParameterDictionaryProxy ParameterDictionary { get { return _parameterDictionary; } }

		/// <summary>
		/// Gets the IdLabel of the current connector.
		/// </summary>
		public string IdLabel
		{
			get
			{
				// This getter, Functionality, IdFunctionality and Functionalities all return null
				// when the item was built without a connector.
				return _connectorProxy == null ? null : _connectorProxy.IdLabel;
			}
		}
		/// <summary>
		/// Gets or sets the selected functionality.
		/// </summary>
		public string Functionality
		{
			get
			{
				return _connectorProxy == null ? null : _connectorProxy.Functionality;
			}
			set
			{
				// Without a connector the assignment is ignored and no notification is raised.
				if (this._connectorProxy != null)
				{
					this._connectorProxy.Functionality = value;
					this.OnPropertyChanged("Functionality");
					// FunctionalityValue is read back from the connector's selection parameter, so
					// its bindings must also be told after the string changes.
					this.OnPropertyChanged("FunctionalityValue");
				}
			}
		}

		public long FunctionalityValue
		{
			get
			{
				// Stays 0 when there is no connector or GetValue reports failure; 0 then falls
				// into the default case of PredefinedFunctionality and yields None.
				long result = 0;

				if (_connectorProxy != null)
				{
					string unit = string.Empty;
					long functionality = 0;
					if (
						_connectorProxy.FunctionalitySelectionParameter.GetValue(ref functionality, ref unit) ==
						true)
					{
						result = functionality;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the functionality enum of the selected functionality.
		/// </summary>
		public ESensorPredefinedFunctionality PredefinedFunctionality
		{
			get
			{
				ESensorPredefinedFunctionality result;

				long functionalityValue = this.FunctionalityValue;

				// Example: value 2 gives AnalogIncrementalEncoder, value 4 matches no case and
				// gives None, and value 5 gives BissEncoder only when the parent holds a
				// BissAbsoluteEncoder.
				switch (functionalityValue)
				{
					case 1:
						result = ESensorPredefinedFunctionality.IncrementalEncoder;
						break;
					case 2:
						result = ESensorPredefinedFunctionality.AnalogIncrementalEncoder;
						break;
					case 3:
						result = ESensorPredefinedFunctionality.SsiEncoder;
						break;
					case 5:
						result = IsBissEncocerSupported() ? ESensorPredefinedFunctionality.BissEncoder : ESensorPredefinedFunctionality.None;
						break;
					case 16:
						result = ESensorPredefinedFunctionality.HallSensors;
						break;
					default:
						result = ESensorPredefinedFunctionality.None;
						break;
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the collection of functionalities.
		/// </summary>
		public List<string> Functionalities
		{
			get
			{
				List<string> result = null;

				if (_connectorProxy != null)
				{
					// The connector's list passes through the index-3 filter, which may remove one
					// entry from it before it is returned.
					result = FilterHallSensorFunctionalities(_connectorProxy.Functionalities);
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the current connector.
		/// </summary>
		public ConnectorProxy Connector { get { return _connectorProxy; } }

		/// <summary>
		/// Gets the Id Functionality of the current connector.
		/// </summary>
		public string IdFunctionality
		{
			get
			{
				return _connectorProxy == null ? null : _connectorProxy.IdFunctionality;
			}
		}

		/// <summary>
		/// Determines if the coupled drive is an EC type.
		/// </summary>
		public bool IsEcMotorType
		{
			get { return _isEcMotorType; }
			set
			{
				_isEcMotorType = value;
				OnPropertyChanged("IsEcMotorType");
			}
		}

		/// <summary>
		/// This getter and the two encoder getters after it return the parent's object when the
		/// parent is a StartupSensorViewModel, and null under any other parent.
		/// </summary>
		public SsiAbsoluteEncoder SsiAbsoluteEncoder
		{
			get
			{
				SsiAbsoluteEncoder result = null;

				StartupSensorViewModel viewModel = this.Parent as StartupSensorViewModel;

				if (viewModel != null)
				{
					result = viewModel.SsiAbsoluteEncoder;
				}

				return result;
			}
		}

		public BissAbsoluteEncoder BissAbsoluteEncoder
		{
			get
			{
				BissAbsoluteEncoder result = null;
				
				StartupSensorViewModel viewModel = this.Parent as StartupSensorViewModel;

				if (viewModel != null)
				{
					result = viewModel.BissAbsoluteEncoder;
				}

				return result;
			}
		}

        public EnDatAbsoluteEncoder EnDatAbsoluteEncoder
        {
            get
            {
                EnDatAbsoluteEncoder result = null;

                StartupSensorViewModel viewModel = this.Parent as StartupSensorViewModel;

                if (viewModel != null)
                {
                    result = viewModel.EnDatAbsoluteEncoder;
                }

                return result;
            }
        }

		public DcsCanOpenDrive DcsCanOpenDrive
		{
			get;
			set;
		}

		public DcsElvetraDrive DcsElvetraDrive
		{
			get;
			set;
		}

		#endregion

		#region protected and private members

		private SensorViewModelBase _activeViewModel;
		public SensorViewModelBase ActiveViewModel
		{
			get { return _activeViewModel; }
			set
			{
				// Assigning the same instance does nothing, so repeated reads of a child getter do
				// not call Show again.
				if (value != this._activeViewModel)
				{
					// The previous child is hidden before the new one is shown, which keeps at
					// most one child visible.
					if (_activeViewModel != null)
					{
						_activeViewModel.Hide();
					}
					if (value != null)
					{
						value.Show();
					}
					_activeViewModel = value;
					OnPropertyChanged("ActiveViewModel");
				}
			}
		}

		private AnalogIncrementalEncoderViewModel _analogIncrementalEncoderViewModel;
		public AnalogIncrementalEncoderViewModel AnalogIncrementalEncoderViewModel
		{
			get
			{
				// The first read builds the child with this item as its owner, initializes it and
				// records it in _viewModels. Every read, including later ones, makes it the
				// ActiveViewModel, so a binding that reads this property switches the active
				// child.
				if (_analogIncrementalEncoderViewModel == null)
				{
					_analogIncrementalEncoderViewModel = new AnalogIncrementalEncoderViewModel(this);
					_analogIncrementalEncoderViewModel.Initialize();
					this._viewModels.Add(_analogIncrementalEncoderViewModel);
				}
				this.ActiveViewModel = _analogIncrementalEncoderViewModel;
				return _analogIncrementalEncoderViewModel;
			}
		}

		private DigitalHallSensorsViewModel _digitalHallSensorsViewModel;
        public DigitalHallSensorsViewModel DigitalHallSensorsViewModel
        {
            get
            {
                // Same lazy create, initialize, register and activate sequence as
                // AnalogIncrementalEncoderViewModel.
                if (_digitalHallSensorsViewModel == null)
                {
                    _digitalHallSensorsViewModel = new DigitalHallSensorsViewModel(this);
					_digitalHallSensorsViewModel.Initialize();
					this._viewModels.Add(_digitalHallSensorsViewModel);
				}
                this.ActiveViewModel = _digitalHallSensorsViewModel;
                return _digitalHallSensorsViewModel;
            }
        }

		private DigitalIncrementalEncoderViewModel _digitalIncrementalEncoderViewModel;
		public DigitalIncrementalEncoderViewModel DigitalIncrementalEncoderViewModel
		{
			get
			{
				// Same lazy sequence; reading this property hides whichever child was active
				// before.
				if (_digitalIncrementalEncoderViewModel == null)
				{
					_digitalIncrementalEncoderViewModel = new DigitalIncrementalEncoderViewModel(this);
					_digitalIncrementalEncoderViewModel.Initialize();
					this._viewModels.Add(_digitalIncrementalEncoderViewModel);
				}
				this.ActiveViewModel = _digitalIncrementalEncoderViewModel;
				return _digitalIncrementalEncoderViewModel;
			}
		}

        private SsiAbsoluteEncoderViewModel _ssiAbsoluteEncoderViewModel;
        public SsiAbsoluteEncoderViewModel SsiAbsoluteEncoderViewModel
        {
            get
            {
                // Same lazy sequence; the child is registered in _viewModels only on its first
                // creation.
                if (_ssiAbsoluteEncoderViewModel == null)
                {
                    _ssiAbsoluteEncoderViewModel = new SsiAbsoluteEncoderViewModel(this);
					_ssiAbsoluteEncoderViewModel.Initialize();
					this._viewModels.Add(_ssiAbsoluteEncoderViewModel);
				}
                this.ActiveViewModel = _ssiAbsoluteEncoderViewModel;
                return _ssiAbsoluteEncoderViewModel;
            }
        }

        private BissAbsoluteEncoderViewModel _bissAbsoluteEncoderViewModel;
        public BissAbsoluteEncoderViewModel BissAbsoluteEncoderViewModel
        {
            get
            {
                // Same lazy sequence; after Release the field is null again, so the next read
                // creates a new instance.
                if (_bissAbsoluteEncoderViewModel == null)
                {
                    _bissAbsoluteEncoderViewModel = new BissAbsoluteEncoderViewModel(this);
					_bissAbsoluteEncoderViewModel.Initialize();
					this._viewModels.Add(_bissAbsoluteEncoderViewModel);
				}
                this.ActiveViewModel = _bissAbsoluteEncoderViewModel;
                return _bissAbsoluteEncoderViewModel;
            }
        }

		/// <summary>
		/// Gets the command to execute when the type selection is changed.
		/// </summary>
		public System.Windows.Input.ICommand TypeSelectionChanged
		{
			// The command is created on first read and cached. Its can-execute predicate always
			// returns true, and it passes the RoutedEventArgs to OnTypeSelectionChanged.
			get { return _typeSelectionChanged ?? (_typeSelectionChanged = new DelegateCommand<System.Windows.RoutedEventArgs>(OnTypeSelectionChanged, e => true)); }
		}
		#endregion

		#region Methods
		public bool Initialize()
		{
			return true;
		}

		public bool Release()
		{
			// Releases each created child, then clears the list and the cached fields so that the
			// next getter read builds a fresh instance.
			foreach(SensorViewModelBase viewModel in this._viewModels)
			{
				viewModel.Release();
			}
			this._viewModels.Clear();
			this._analogIncrementalEncoderViewModel = null;
			this._digitalHallSensorsViewModel = null;
			this._digitalIncrementalEncoderViewModel = null;
			this._ssiAbsoluteEncoderViewModel = null;
			this._bissAbsoluteEncoderViewModel = null;
			return true;
		}
		#endregion

        #region events
		public bool Show()
		{
			// Show and Hide only forward to the active child, if there is one, and both report
			// true regardless.
			if(ActiveViewModel != null)
			{
				ActiveViewModel.Show();
			}
			return true;
		}

		public bool Hide()
		{
			if (ActiveViewModel != null)
			{
				ActiveViewModel.Hide();
			}
			return true;
		}

		/// <summary>
		/// Executes the commands when the type selection is changed.
		/// </summary>
		/// <param name="e">The event args.</param>
		private void OnTypeSelectionChanged(System.Windows.RoutedEventArgs e)
		{
			if (e != null)
			{
				// Only a Selector source with a non-null SelectedValue updates Functionality; any
				// other source or an empty selection leaves it unchanged.
				var sender = e.Source as System.Windows.Controls.Primitives.Selector;
				if (sender != null && sender.SelectedValue != null)
				{
					this.Functionality = sender.SelectedValue as string;
				}
			}
		}
		#endregion

		#region helper
		/// <summary>
		/// Filters the Hall Sensor functionalities depending on the drive type.
		/// </summary>
		/// <param name="functionalities">The List of functionalities in the current connector.</param>
		private List<string> FilterHallSensorFunctionalities(List<string> functionalities)
		{
            List<string> result = functionalities;
            // For connector index 3 the first entry is removed for EC motors and the second
            // otherwise, when the list has one; the connector gives a new list on each read.
            if (_connectorProxy != null && _connectorProxy.Index == 3 && result != null && result.Count > (this.IsEcMotorType ? 0 : 1))
            {
                // Example: on index 3 with an EC motor and entries [A, B, C], A is removed, giving
                // [B, C]. With a non-EC motor the list needs at least two entries and B is
                // removed, giving [A, C].
                result.RemoveAt(this.IsEcMotorType ? 0 : 1);
            }
			return result;
		}

		private bool IsBissEncocerSupported()
		{
			bool result = false;

			// Support means the parent is a StartupSensorViewModel whose BissAbsoluteEncoder is
			// non-null.
			StartupSensorViewModel viewModel = _parent as StartupSensorViewModel;

			if (viewModel != null)
			{
				result = (viewModel.BissAbsoluteEncoder != null);
			}

			return result;
		}
		#endregion
	}
}
