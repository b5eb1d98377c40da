/*
 * Drives the regulation page of the startup wizard. It binds three combo view models (current
 * control loop, position control loop and main sensor) to models built from the drive's
 * control-structure parameter, and shows the motor shaft resolution of the selected main sensor.
 * Initialize wires the models to parameters and hooks the SSI, BiSS and EnDat encoders taken from
 * the page view model. Show reads the stored auto-start option, repairs an unset main sensor,
 * refreshes the combos and subscribes to main-sensor and position-control changes; Hide removes
 * those subscriptions. A change in either parameter recomputes the resolution text and refreshes
 * the other combo, and any encoder change rebuilds the quality warning for an absolute main
 * sensor.
 */
#region Using Declarations
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using CommonNetLib.CommunicationModel;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Themes;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.Common.BissEncoder;
using ObdeVik.Common.EnDatEncoder;
using ObdeVik.Common.SsiEncoder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
#endregion

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
	// wizard page Regulation
	#region StartupRegulationViewModel
	public class StartupRegulationViewModel : StartupWizardPageViewModelBase
	{
		// Konstruktoren
		#region StartupRegulationViewModel

		public StartupRegulationViewModel(string pageLabel)
			: base(pageLabel)
		{
			SetHelpId(48, 1, 4, 0);
		}

		public StartupRegulationViewModel(WizardPageViewModel parent)
			: base(parent)
		{
			// The parent-based base constructor receives no label, so the label is looked up in
			// the shared resource dictionary and passed to Init before the help topic is set.
			Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelRegulationKey]);

			SetHelpId(48, 1, 4, 0);
		}
		#endregion // StartupRegulationViewModel

		// Auto start
		#region AutoStart

		private ICommand _autoStartCheckedCommand;

		public ICommand AutoStartCheckedCommand
		{
			get
			{
				// Created on first read and cached. Its can-execute predicate always returns true,
				// so the command never disables the checkbox.
				return _autoStartCheckedCommand ?? (_autoStartCheckedCommand = new DelegateCommand<System.Windows.RoutedEventArgs>(OnAutoStartCheckedCommand, e => true));
			}
		}
		#endregion // AutoStart

		// Public members
		#region Public members

		#region CurrentControlLoopViewModel

		private ParameterComboViewModel _currentControlLoopViewModel;

		public ParameterComboViewModel CurrentControlLoopViewModel
		{
			// Created on first access with its label hidden. ConnectModelsWithParameters reads
			// this property and so creates the instance. Show checks the backing field instead, so
			// it refreshes only instances that already exist.
			get { return _currentControlLoopViewModel ?? (_currentControlLoopViewModel = new ParameterComboViewModel { ShowLabel = false }); }
		}
		#endregion // CurrentControlLoopViewModel

		#region PositionControlLoopViewModel

		private ParameterComboViewModel _positionControlLoopViewModel;

		public ParameterComboViewModel PositionControlLoopViewModel
		{
			get { return _positionControlLoopViewModel ?? (_positionControlLoopViewModel = new ParameterComboViewModel { ShowLabel = false }); }
		}
		#endregion // PositionControlLoopViewModel

		#region MainSensorViewModel

		private ParameterComboViewModel _mainSensorViewModel;

		public ParameterComboViewModel MainSensorViewModel
		{
			get { return _mainSensorViewModel ?? (_mainSensorViewModel = new ParameterComboViewModel { ShowLabel = false }); }
		}
		#endregion // MainSensorViewModel
		
		/// <summary>
		/// Built in ConnectModelsWithParameters from the control-structure entry. Each of these
		/// models stays null when its struct variable is not found, which is why every later use
		/// checks for null.
		/// </summary>
		private PositionControlMainSensorModel _mainSensorModel;
		private PositionControlLoopModel _positionControlLoopModel;
		private CurrentControlControlLoopParameterModel _currentControlLoopModel;
		private ParameterEntryProxy _motorTypeParameterEntry;
		/// <summary>
		/// The main-sensor member of the control-structure entry. Show subscribes to its Changed
		/// event and Hide unsubscribes.
		/// </summary>
		private ParameterStructVariableProxy _mainSensorStructVariable;
		
		// MotorShaftResolution
		#region MotorShaftResolution

		private string _motorShaftResolution;

		/// <summary>
		/// Display text such as "2000 inc/turn". Set by the UpdateMotorShaftResolution branches,
		/// and set to empty when no sensor connector matches the selected index or a bit count
		/// cannot be read.
		/// </summary>
		public string MotorShaftResolution
		{
			get
			{
				return _motorShaftResolution;
			}

			set
			{
				_motorShaftResolution = value;
				OnPropertyChanged("MotorShaftResolution");
			}
		}
		#endregion // MotorShaftResolution

		// Automatically start tuning after finishing
		#region AutoStartTuningAfterStartup

		private bool _autoStartTuningAfterStartup;

		/// <summary>
		/// Mirrors the stored option read in Show. The checkbox command writes the option store
		/// directly rather than going through this setter.
		/// </summary>
		public bool AutoStartTuningAfterStartup
		{
			get
			{
				return _autoStartTuningAfterStartup;
			}
			set
			{
				_autoStartTuningAfterStartup = value;
				OnPropertyChanged("AutoStartTuningAfterStartup");
			}
		}
		#endregion // AutoStartTuningAfterStartup

		// SSI absolute encoder
		#region SsiAbsoluteEncoder

		private SsiAbsoluteEncoder _ssiAbsoluteEncoder;

		/// <summary>
		/// Taken from the page view model in InitSsiAbsoluteEncoder. Null until Initialize has run,
		/// or when the page view model has none.
		/// </summary>
		public SsiAbsoluteEncoder SsiAbsoluteEncoder
		{
			get
			{
				return _ssiAbsoluteEncoder;
			}
		}
		#endregion // SsiAbsoluteEncoder

		// BiSS absolute encoder
		#region BissAbsoluteEncoder

		private BissAbsoluteEncoder _bissAbsoluteEncoder;

		public BissAbsoluteEncoder BissAbsoluteEncoder
		{
			get
			{
				return _bissAbsoluteEncoder;
			}
		}
		#endregion // BissAbsoluteEncoder

		// EnDat absolute encoder
		#region EnDatAbsoluteEncoder

		private EnDatAbsoluteEncoder _enDatAbsoluteEncoder;

		public EnDatAbsoluteEncoder EnDatAbsoluteEncoder
		{
			get
			{
				return _enDatAbsoluteEncoder;
			}
		}
		#endregion // EnDatAbsoluteEncoder

		// Main sensor messages

		#region ShowMainSensorMessage

		private bool _showMainSensorMessage;

		/// <summary>
		/// Raises change notification only when the value actually differs, as do MainSensorMessage
		/// and MainSensorAdvice.
		/// </summary>
		public bool ShowMainSensorMessage
		{
			get
			{
				return _showMainSensorMessage;
			}
			set
			{
				if (_showMainSensorMessage != value)
				{
					_showMainSensorMessage = value;
					OnPropertyChanged("ShowMainSensorMessage");
				}
			}
		}
		#endregion // ShowMainSensorMessage

		#region MainSensorMessage

		private string _mainSensorMessage = "";

		public string MainSensorMessage
		{
			get
			{
				return _mainSensorMessage;
			}
			set
			{
				if (_mainSensorMessage != value)
				{
					_mainSensorMessage = value;
					OnPropertyChanged("MainSensorMessage");
				}
			}
		}
		#endregion // MainSensorMessage

		#region MainSensorAdvice

		private string _mainSensorAdvice = "";

		public string MainSensorAdvice
		{
			get
			{
				return _mainSensorAdvice;
			}
			set
			{
				if (_mainSensorAdvice != value)
				{
					_mainSensorAdvice = value;
					OnPropertyChanged("MainSensorAdvice");
				}
			}
		}
		#endregion // MainSensorAdvice
		#endregion // Public members
		#region Public methods

		#region Initialize

		/// <summary>
		/// ConnectModelsWithParameters runs first. The absolute encoders are hooked whatever its
		/// result, but base initialization runs only when the models could be connected, and its
		/// result becomes the return value.
		/// </summary>
		public override bool Initialize()
		{
			bool success = ConnectModelsWithParameters();
			InitAbsoluteEncoders();

			if (success)
			{
				success = base.Initialize();
			}
			return success;
		}
		#endregion // Initialize

		#region Show

		/// <summary>
		/// The return value depends only on the option read and the base call. A failed read skips
		/// base.Show and returns false, although the combos are still refreshed and the handlers
		/// attached.
		/// </summary>
		public override bool Show()
		{
			bool success = ReadAutomaticallyStartTuningAfterFinishingOption();
			// Runs before the combos reload, so a main sensor reset to a default here already
			// appears in them; its result is not used.
			CheckMainSensor();

			if (_currentControlLoopViewModel != null)
			{
				_currentControlLoopViewModel.InitModelData();
			}

			if (_mainSensorViewModel != null)
			{
				_mainSensorViewModel.InitModelData();
			}

			if (_positionControlLoopViewModel != null)
			{
				_positionControlLoopViewModel.InitModelData();
			}

			if (_mainSensorModel != null)
			{
				// Recomputes the resolution text on every show, since sensor settings may have
				// changed while the page was hidden.
				ReadMotorShaftResolution(_mainSensorModel.MainSensor);
			}

            if (_mainSensorStructVariable != null)
            {
                // Handlers are attached on each Show and removed in Hide, so parameter changes are
                // handled between those two calls.
                _mainSensorStructVariable.Changed += OnMainSensorChanged;
            }
            if (_positionControlLoopModel != null)
            {
                _positionControlLoopModel.Changed += OnPositionControlChanged;
            }

			if (success)
			{
				success = base.Show();
			}
			return success;
		}
		#endregion // Show

		#region Hide

		/// <summary>
		/// Detaches the handlers added in Show before the base hides the page.
		/// </summary>
		public override bool Hide()
		{
            if (_mainSensorStructVariable != null)
            {
                _mainSensorStructVariable.Changed -= OnMainSensorChanged;
            }

            if (_positionControlLoopModel != null)
            {
                _positionControlLoopModel.Changed -= OnPositionControlChanged;
            }

			return base.Hide();
		}
		#endregion // Hide
		#endregion // Public methods
		// Private members
		#region Private members

		#region ReadAutomaticallyStartTuningAfterFinishingOption

		private bool ReadAutomaticallyStartTuningAfterFinishingOption()
		{
			// Returns false and leaves AutoStartTuningAfterStartup unchanged when the page view
			// model or its axis is missing, or when the option cannot be read. On success the
			// property setter notifies the bound checkbox.
			bool success = false;

			if (PageViewModel != null)
			{
				var dtmAxis = PageViewModel.DtmAxis;

				if (dtmAxis != null)
				{
					bool autostart = false;
					success = dtmAxis.GetOptionValue("Dashboards", "AutoStartTuningAfterStartup", ref autostart);
					{
						if (success)
						{
							AutoStartTuningAfterStartup = autostart;
						}
					}
				}
			}
			return success;
		}
		#endregion // ReadAutomaticallyStartTuningAfterFinishingOption

		#region UpdateMotorShaftResolution

		/// <summary>
		/// Picks the formula from the connector's functionality selection, tested in this order:
		/// digital incremental, Hall, analog incremental, SSI, BiSS. For any other functionality
		/// the text is left as it was. The returned flag is set only by the parameter lookup in the
		/// digital incremental branch.
		/// </summary>
		private bool UpdateMotorShaftResolution(ConnectorProxy connectorProxy, long sensorIndex)
		{
			bool success = false;

			if (IsDigitalIncEncoderType(connectorProxy))
			{
				DcsElvetraDrive elvetraDrive = PageViewModel.DcsElvetraDrive;
				ParameterEntryProxy pulseNumberParameterEntry = null;

				// Only sensor indices 1 and 2 have a pulse-number parameter. For any other index
				// the entry stays null and the text is not changed.
				switch (sensorIndex)
				{
					case 1:
						success = SearchParameter(elvetraDrive.PulseNumberIncrementalEncoder1.Index, elvetraDrive.PulseNumberIncrementalEncoder1.SubIndex, out pulseNumberParameterEntry);
						break;
					case 2:
						success = SearchParameter(elvetraDrive.PulseNumberIncrementalEncoder2.Index, elvetraDrive.PulseNumberIncrementalEncoder2.SubIndex, out pulseNumberParameterEntry);
						break;
				}

				long pulseNumber = 0;
				string unit = string.Empty;

				if (pulseNumberParameterEntry != null && pulseNumberParameterEntry.GetValue(ref pulseNumber, ref unit))
				{
					// Four counts per pulse: for example, a pulse number of 500 gives "2000
					// inc/turn".
					MotorShaftResolution = string.Format("{0} inc/turn", 4 * pulseNumber);
				}
			}
			else if (IsHallSensorType(connectorProxy))
			{
				DcsElvetraDrive elvetraDrive = PageViewModel.DcsElvetraDrive;
				if (SearchParameter(elvetraDrive.PolePairNumber.Index, elvetraDrive.PolePairNumber.SubIndex, out ParameterEntryProxy polePairNumberParameterEntry) && polePairNumberParameterEntry != null)
				{
					long polePairNumber = 0;
					string unit = string.Empty;

					if (polePairNumberParameterEntry.GetValue(ref polePairNumber, ref unit))
					{
						// Six counts per pole pair: for example, 4 pole pairs give "24 inc/turn".
						MotorShaftResolution = string.Format("{0} inc/turn", 6 * polePairNumber);
					}
				}
			}
			else if (IsAnalogIncEncoderType(connectorProxy))
			{
				DcsElvetraDrive elvetraDrive = PageViewModel.DcsElvetraDrive;
				double maxIpoValue = 0.0;

				if (SearchParameter(elvetraDrive.AnalogIncrementalEncoderResolution.Index, elvetraDrive.AnalogIncrementalEncoderResolution.SubIndex, out ParameterEntryProxy analogIncrementalEncoderParameterEntry) && analogIncrementalEncoderParameterEntry != null)
				{
					ParameterStructVariableProxy ipoDataBits = analogIncrementalEncoderParameterEntry.GetStructVariable("SAnalogIncEncoderResolution_NumberOfIpoBits");
					ParameterStructVariableProxy periodesPerTurn = analogIncrementalEncoderParameterEntry.GetStructVariable("SAnalogIncEncoderResolution_PeriodsPerTurn");
					string unit = string.Empty;

					if (ipoDataBits != null && periodesPerTurn != null)
					{
						long ipoDataBitsValue = 0;

						if (ipoDataBits.GetValue(ref ipoDataBitsValue, ref unit))
						{
							long periodesPerTurnValue = 0;

							if (periodesPerTurn.GetValue(ref periodesPerTurnValue, ref unit))
							{
								// Interpolation steps per period times periods per turn: for
								// example, 10 bits and 2048 periods give 1024 * 2048 = 2097152.
								maxIpoValue = Math.Pow(2, ipoDataBitsValue) * periodesPerTurnValue;
							}
						}
					}
				}
				// Written even when a lookup or read failed, in which case the text becomes "0
				// inc/turn". The cast truncates the double result.
				MotorShaftResolution = string.Format("{0} inc/turn", (long)maxIpoValue);
			}
			else if (IsSsiEncoderType(connectorProxy))
			{
				DcsElvetraDrive elvetraDrive = PageViewModel.DcsElvetraDrive;
				if (SearchParameter(elvetraDrive.SsiEncoderNumberOfDataBits.Index, elvetraDrive.SsiEncoderNumberOfDataBits.SubIndex, out ParameterEntryProxy parameterEntry) && parameterEntry != null)
				{
					ParameterStructVariableProxy singleTurnDataBits = parameterEntry.GetStructVariable("SSsiNumberOfBitsType_ubNumberOfSingleturnBits");

					// Singleturn resolution; the text becomes empty when the struct variable is
					// missing or unreadable.
					MotorShaftResolution = GetMotorShaftResolution(singleTurnDataBits);
				}
			}
			else if (IsBissEncoderType(connectorProxy))
			{
				DcsElvetraDrive elvetraDrive = PageViewModel.DcsElvetraDrive;
				if (SearchParameter(elvetraDrive.BissEncoderPositionBits.Index, elvetraDrive.BissEncoderPositionBits.SubIndex, out ParameterEntryProxy parameterEntry) && parameterEntry != null)
				{
					ParameterStructVariableProxy singleTurnDataBits = parameterEntry.GetStructVariable("SBissPositionBits_ubNumberOfSingleturnBits");

					MotorShaftResolution = GetMotorShaftResolution(singleTurnDataBits);
				}
			}
			return success;
		}

		/// <summary>
		/// Returns 2 to the power of the singleturn bit count, for example 13 bits give "8192
		/// inc/turn". Returns an empty string if the variable is null or its value cannot be read.
		/// </summary>
		private string GetMotorShaftResolution(ParameterStructVariableProxy singleTurnDataBits)
		{
			string motorShaftResolution = "";

			if (singleTurnDataBits != null)
			{
				long dataBitNumberValue = 0;
				string unit = string.Empty;

				if (singleTurnDataBits.GetValue(ref dataBitNumberValue, ref unit))
				{
					long motorShaftRes = (long)Math.Pow(2, dataBitNumberValue);
					motorShaftResolution = string.Format("{0} inc/turn", motorShaftRes);
				}
			}
			return motorShaftResolution;
		}
		#endregion // UpdateMotorShaftResolution

		#region WriteAutomaticallyStartTuningAfterFinishingOption

		/// <summary>
		/// Returns false without writing when the page view model or its axis is missing; otherwise
		/// returns the result of the axis option store.
		/// </summary>
		private bool WriteAutomaticallyStartTuningAfterFinishingOption(bool autoStartTuningAfterStartup)
		{
			bool success = false;

			if (PageViewModel != null)
			{
				var dtmAxis = PageViewModel.DtmAxis;

				if (dtmAxis != null)
				{
					success = dtmAxis.SetOptionValue("Dashboards", "AutoStartTuningAfterStartup", autoStartTuningAfterStartup);
				}
			}
			return success;
		}
		#endregion // WriteAutomaticallyStartTuningAfterFinishingOption

		#region ConnectModelsWithParameters

		/// <summary>
		/// Builds the position-control and main-sensor models from the matching members of the
		/// control-structure entry, links them to each other, and binds them and a new
		/// current-control model to the three combos. Returns true once the control-structure entry
		/// is found, even if some members are missing. Returns false when there is no page view
		/// model or no entry.
		/// </summary>
		private bool ConnectModelsWithParameters()
		{
			bool success = false;

			if (PageViewModel != null)
			{
				var elvetraDrive = PageViewModel.DcsElvetraDrive;
				ParameterEntryProxy controlStructureParameterEntry;

				if (SearchParameter(elvetraDrive.ControlStructure.Index, elvetraDrive.ControlStructure.SubIndex, out controlStructureParameterEntry))
				{
					ParameterStructVariableProxy controllerTypeParameter = null;

					// A struct variable with any other UniqueId is ignored. If an id appeared
					// twice, the later member would replace the earlier model.
					foreach (ParameterStructVariableProxy parameter in controlStructureParameterEntry.StructVariables)
					{
						switch (parameter.UniqueId)
						{
							case "SControlStructureBits_ControllerType":
								controllerTypeParameter = parameter;
								_positionControlLoopModel = new PositionControlLoopModel(PageViewModel.Connectors, controllerTypeParameter);
								break;

							case "SControlStructureBits_MainSensor":
								_mainSensorStructVariable = parameter;
                                _mainSensorModel = new PositionControlMainSensorModel(PageViewModel.Connectors, _mainSensorStructVariable);
								break;

							default:
								break;
						}
					}

                    // The two models refer to each other, so they are linked only when both exist;
                    // either one may be null if the entry lacks its member.
                    if (_positionControlLoopModel != null && _mainSensorStructVariable != null)
                    {
                        _positionControlLoopModel.InitMainSensorVariable(_mainSensorStructVariable);
                        _positionControlLoopModel.InitMainSensorModel(_mainSensorModel);
                    }
                    if (_mainSensorModel != null && _positionControlLoopModel != null)
                    {
                        _mainSensorModel.InitPositionControlLoopModel(_positionControlLoopModel);
                    }

					// For each combo, the model is set first, then a help topic from the drive's
					// object index, and only then is its data loaded.
					PositionControlLoopViewModel.InitModel(_positionControlLoopModel);
					PositionControlLoopViewModel.SetObjectHelpId(elvetraDrive.PositionBandWidth.Index, 0);
					PositionControlLoopViewModel.InitModelData();

					MainSensorViewModel.InitModel(_mainSensorModel);
					MainSensorViewModel.SetObjectHelpId(elvetraDrive.ControlStructure.Index, elvetraDrive.ControlStructure.SubIndex);
					MainSensorViewModel.InitModelData();

					// A new current-control model is created on every call, replacing any earlier
					// one.
					_currentControlLoopModel = new CurrentControlControlLoopParameterModel();
					CurrentControlLoopViewModel.InitModel(_currentControlLoopModel);
					CurrentControlLoopViewModel.SetObjectHelpId(elvetraDrive.CurrentPGain.Index, 0);
					CurrentControlLoopViewModel.InitModelData();

                    if (_mainSensorStructVariable != null)
                    {
                        // Computes the resolution text from the sensor that is selected at this
                        // point.
                        ReadMotorShaftResolution(_mainSensorStructVariable);
                    }

					DcsCanOpenDrive canOpenDrive = PageViewModel.DcsCanOpenDrive;
					// The motor type entry is kept in a field and given to both models. If it is
					// not found they receive nothing, and success still becomes true.
					if (SearchParameter(canOpenDrive.MotorType.Index, canOpenDrive.MotorType.SubIndex, out _motorTypeParameterEntry))
					{
                        if (_mainSensorModel != null)
                        {
                            _mainSensorModel.InitMotorTypeParameter(_motorTypeParameterEntry);
                        }
                        if (_positionControlLoopModel != null)
                        {
                            _positionControlLoopModel.InitMotorTypeParameter(_motorTypeParameterEntry);
                        }
					}

					success = true;
				}
			}
			return success;
		}

		/// <summary>
		/// Reads the selected sensor index from the parameter and looks up the sensor connector
		/// with that index. A match drives UpdateMotorShaftResolution and no match clears the text.
		/// A null or unreadable parameter leaves the text unchanged.
		/// </summary>
		private void ReadMotorShaftResolution(IParameterModel mainSensorParameter)
		{
            if (mainSensorParameter != null)
            {
                long sensorIndex = 0;
                string unit = string.Empty;

                if (mainSensorParameter.GetValue(ref sensorIndex, ref unit))
                {
                    if (GetConnector(sensorIndex, out var connectorProxy))
                    {
                        UpdateMotorShaftResolution(connectorProxy, sensorIndex);
                    }
                    else
                    {
                        MotorShaftResolution = string.Empty;
                    }
                }
            }
		}

		/// <summary>
		/// Returns the first connector of type Sensor whose Index equals the requested index;
		/// unlike FindConnector, it ignores non-sensor connectors. Returns false and null when
		/// there are no connectors or none match.
		/// </summary>
		private bool GetConnector(long sensorIndex, out ConnectorProxy connectorProxy)
		{
			bool success = false;
			connectorProxy = null;

			if (PageViewModel.Connectors != null)
			{
				var connectors = PageViewModel.Connectors;
				foreach (ConnectorProxy item in connectors.ConnectorItems)
				{
					if (item.Type == ConnectorType.Sensor && item.Index == sensorIndex)
					{
						connectorProxy = item;
						success = true;
						break;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// True only when the connector's functionality selection parameter can be read and equals
		/// the given value. Each helper below passes its own constant.
		/// </summary>
		private static bool IsEncoderType(ConnectorProxy connectorProxy, long sensorTypeValue)
		{
			bool isEncoderType = false;
			string unit = string.Empty;
			IParameterModel functionalityParameter = connectorProxy.FunctionalitySelectionParameter;
			long functionality = 0;
			if (functionalityParameter.GetValue(ref functionality, ref unit))
			{
				if (functionality == sensorTypeValue)
				{
					isEncoderType = true;
				}
			}
			return isEncoderType;
		}

		private static bool IsDigitalIncEncoderType(ConnectorProxy connectorProxy)
		{
			return IsEncoderType(connectorProxy, 1);
		}

		private static bool IsHallSensorType(ConnectorProxy connectorProxy)
		{
			return IsEncoderType(connectorProxy, 16);
		}

		private static bool IsAnalogIncEncoderType(ConnectorProxy connectorProxy)
		{
			return IsEncoderType(connectorProxy, 2);
		}

		private static bool IsSsiEncoderType(ConnectorProxy connectorProxy)
		{
			return IsEncoderType(connectorProxy, 3);
		}

		private static bool IsBissEncoderType(ConnectorProxy connectorProxy)
		{
			return IsEncoderType(connectorProxy, 5);
		}

		/// <summary>
		/// Each encoder that is present gets the same OnAbsoluteEncoderChanged handler, so a change
		/// in any of them rebuilds the main-sensor messages.
		/// </summary>
		private void InitAbsoluteEncoders()
		{
			InitSsiAbsoluteEncoder();
			InitBissAbsoluteEncoder();
			InitEnDatAbsoluteEncoder();
		}

		void InitEnDatAbsoluteEncoder()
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

		void InitBissAbsoluteEncoder()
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

		void InitSsiAbsoluteEncoder()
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
		#endregion // ConnectModelsWithParameters

		#region OnAutoStartCheckedCommand

		/// <summary>
		/// Writes only for a CheckBox source with a definite state. An indeterminate (null) state
		/// is ignored, and the write result is discarded.
		/// </summary>
		void OnAutoStartCheckedCommand(System.Windows.RoutedEventArgs e)
		{
			var checkBox = e.Source as CheckBox;
			if (checkBox != null)
			{
				if (checkBox.IsChecked != null)
				{
					WriteAutomaticallyStartTuningAfterFinishingOption((bool)checkBox.IsChecked);
				}
			}
		}
		#endregion // OnAutoStartCheckedCommand

		#region OnMainSensorChanged

		/// <summary>
		/// If the changed parameter is not a struct variable, the cast yields null and the
		/// resolution read does nothing. The position-control combo is still reloaded after every
		/// non-null change.
		/// </summary>
		void OnMainSensorChanged(object sender, GenericEventArgs<IParameterModel> arg)
		{
			if (arg.Parameter != null)
			{
				var structVariableProxy = arg.Parameter as ParameterStructVariableProxy;
				ReadMotorShaftResolution(structVariableProxy);
				PositionControlLoopViewModel.InitModelData();
			}
		}

		/// <summary>
		/// A controller-type change recomputes the resolution from the stored main-sensor variable
		/// and reloads the main-sensor combo, the counterpart of OnMainSensorChanged.
		/// </summary>
		void OnPositionControlChanged(object sender, GenericEventArgs<IParameterModel> arg)
		{
            if (arg.Parameter != null)
            {
                if (_mainSensorStructVariable != null)
                {
                    ReadMotorShaftResolution(_mainSensorStructVariable);
                }

                MainSensorViewModel.InitModelData();
            }
		}

		#endregion // OnMainSensorChanged

		#region OnAbsoluteEncoderChanged

        void OnAbsoluteEncoderChanged(object sender, EventArgs e)
        {
            UpdateMainSensorMessages();
        }
		#endregion // OnAbsoluteEncoderChanged
		#region CheckMainSensor

		/// <summary>
		/// Makes sure the control structure names a usable main sensor: a value of 0, or a value
		/// whose connector has functionality 0, is replaced through SetDefaultMainSensorValue. A
		/// value with no matching connector is left as it is. Returns the read result or, when a
		/// default is written, the write result; returns false if the variable is missing.
		/// </summary>
		public bool CheckMainSensor ()
		{
			bool success = false;

			if (GetMainSensorVariable(out ParameterStructVariableProxy mainSensorVariable) && mainSensorVariable != null)
			{
				long mainSensorValue = 0;
				string unit = string.Empty;

				success = mainSensorVariable.GetValue(ref mainSensorValue, ref unit);

				if (success && mainSensorValue != 0)
				{
					ConnectorProxy connectorProxy = FindConnector(mainSensorValue);
					if (connectorProxy != null)
					{
						long mainSensorConfiguration = connectorProxy.FunctionalityValue;
						if (mainSensorConfiguration == 0)
						{
							success = SetDefaultMainSensorValue(mainSensorVariable);
						}
					}
				}
				else if (success && mainSensorValue == 0)
				{
					success = SetDefaultMainSensorValue(mainSensorVariable);
				}
			}
			return success;
		}

		/// <summary>
		/// Matches on Index alone, for any connector type, and skips null items. Returns null when
		/// nothing matches or connectors are unavailable.
		/// </summary>
		private ConnectorProxy FindConnector(long sensorIndex)
		{
			ConnectorProxy connectorProxy = null;
			if (PageViewModel != null && PageViewModel.Connectors != null)
			{
				foreach (ConnectorProxy currentConnector in PageViewModel.Connectors.ConnectorItems)
				{
					if (currentConnector != null && currentConnector.Index == sensorIndex)
					{
						connectorProxy = currentConnector;
						break;
					}
				}
			}
			return connectorProxy;
		}

		/// <summary>
		/// Reads DcsElvetraDrive directly rather than through PageViewModel, and returns the first
		/// control-structure member with the main-sensor id.
		/// </summary>
		private bool GetMainSensorVariable(out ParameterStructVariableProxy mainSensorVariable)
		{
			bool success = false;
			mainSensorVariable = null;

			DcsElvetraDrive elvetraDrive = DcsElvetraDrive;
			ParameterEntryProxy controlStructureParameterEntry;

			if (SearchParameter(elvetraDrive.ControlStructure.Index, elvetraDrive.ControlStructure.SubIndex, out controlStructureParameterEntry))
			{
				foreach (ParameterStructVariableProxy parameter in controlStructureParameterEntry.StructVariables)
				{
					if (parameter.UniqueId == "SControlStructureBits_MainSensor")
					{
						mainSensorVariable = parameter;
						success = true;
						break;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Writes the enum entry at the index found by FindFirstConfiguredSensorIndex, or entry 0
		/// when no configured sensor is found; for example, sensor 2 selects the third entry. The
		/// enum range must hold more than three values; otherwise nothing is written and false is
		/// returned.
		/// </summary>
		private bool SetDefaultMainSensorValue(ParameterStructVariableProxy mainSensorVariable)
		{
			bool success = false;
			List<long>enumerationValues = new List<long>();

			if (mainSensorVariable.GetEnumRange(ref enumerationValues) && enumerationValues.Count > 3)
			{
				const int mainSensorFixedIndex = 0;

				int mainSensorIndex = 0;
				if (FindFirstConfiguredSensorIndex(ref mainSensorIndex))
				{
					success = mainSensorVariable.SetValue(enumerationValues[mainSensorIndex]);
				}
				else
				{
					success = mainSensorVariable.SetValue(enumerationValues[mainSensorFixedIndex]);
				}
			}
			return success;
		}

		/// <summary>
		/// Walks connectors by index from 1 upward until FindConnector finds none, and returns the
		/// first whose functionality is not NoSensor. Index 3 counts only for a brushless motor.
		/// For example, with sensors 1 and 2 set to NoSensor and sensor 3 configured, a brushless
		/// motor yields 3, while any other motor moves on to index 4.
		/// </summary>
		private bool FindFirstConfiguredSensorIndex(ref int mainSensorIndex)
		{
			bool success = false;
			const int maxSensorIndex = 3;
			int currentSensorIndex = 1;
			ConnectorProxy connectorProxy = FindConnector(currentSensorIndex);

			while (connectorProxy != null)
			{
				if (IsEcMotorType() || currentSensorIndex != maxSensorIndex)
				{
					if (connectorProxy.FunctionalityValue != (long)SensorFunctionalityType.NoSensor)
					{
						mainSensorIndex = currentSensorIndex;
						success = true;
						break;
					}
				}
				currentSensorIndex++;
				connectorProxy = FindConnector(currentSensorIndex);
			}
			return success;
		}

		/// <summary>
		/// True only when the motor type entry's raw value equals MotorType.BrushlessMotor. A
		/// missing entry or a failed read counts as not brushless.
		/// </summary>
		private bool IsEcMotorType()
		{
			bool isEcMotor = false;
			long motorTypeValue = 0;
			DcsCanOpenDrive canOpenDrive = DcsCanOpenDrive;

			if (SearchParameter(canOpenDrive.MotorType.Index, canOpenDrive.MotorType.SubIndex, out ParameterEntryProxy parameterEntry))
			{
				if (parameterEntry != null && parameterEntry.GetRawValue(ref motorTypeValue))
				{
					if (motorTypeValue == (long)MotorType.BrushlessMotor)
					{
						isEcMotor = true;
					}
				}
			}
			return isEcMotor;
		}
		#endregion // CheckMainSensor

		#region UpdateMainSensorMessages

		/// <summary>
		/// Checks the absolute encoders configured as main sensor in the order BiSS, EnDat, SSI,
		/// and examines only the first configured one. The warning is built only if that encoder's
		/// refresh rate is too low for main-sensor use.
		/// </summary>
		private void UpdateMainSensorMessages()
		{
			bool displayMessage = false;
			String sensorLabel = "";
			String message = "";
			String advice = "";
			
			if (BissAbsoluteEncoder != null && BissAbsoluteEncoder.IsConfiguredForMainSensor)
			{
				if (BissAbsoluteEncoder.IsRefreshRateTooLowForMainSensor())
				{
					sensorLabel = BissAbsoluteEncoder.Label;
					displayMessage = true;
				}
			}
			else if (EnDatAbsoluteEncoder != null && EnDatAbsoluteEncoder.IsConfiguredForMainSensor)
			{
				if (EnDatAbsoluteEncoder.IsRefreshRateTooLowForMainSensor())
				{
					sensorLabel = EnDatAbsoluteEncoder.Label;
					displayMessage = true;
				}
			}
			else if (SsiAbsoluteEncoder != null && SsiAbsoluteEncoder.IsConfiguredForMainSensor)
			{
				if (SsiAbsoluteEncoder.IsRefreshRateTooLowForMainSensor())
				{
					sensorLabel = SsiAbsoluteEncoder.Label;
					displayMessage = true;
				}
			}

			if (displayMessage == true)
			{
				// The resource text is a format string whose placeholder receives the encoder
				// label. The advice is a heading ending in a colon, followed by a single dash
				// item.
				message = string.Format((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.MsgPositionControlQualityReduced], sensorLabel);
				advice = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelPossibleSolutions] + ":\n";
				advice += "- " + (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceIncreaseDataRateOnPage];
			}

			InitMainSensorMessages(displayMessage, message, advice);
		}

		/// <summary>
		/// Clears the texts when the message is hidden. The texts are set before the visibility
		/// flag, so a bound view already holds the new text when it appears.
		/// </summary>
		private void InitMainSensorMessages(bool showMessage, string message, string advice)
		{
			MainSensorMessage = showMessage ? message : "";
			MainSensorAdvice = showMessage ? advice : "";
			ShowMainSensorMessage = showMessage;
		}
		#endregion // UpdateMainSensorMessages
		#endregion // Private members
	}
	#endregion
}
