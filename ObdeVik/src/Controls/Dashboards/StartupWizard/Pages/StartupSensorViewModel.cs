/*
 * Drives the sensors page of the startup wizard. It builds one SensorSelectionItem per connector
 * from the page view model, reads the drive's motor type parameter to decide whether the motor is
 * EC, and shows the selected connector while hiding the one it replaces. Initialize sets up the
 * connector list and the motor type entry that Show later uses, and Release tears both down again.
 * The EC flag is a field that CheckMotorType writes; Show copies it onto a connector and then
 * prefers the first connector flagged as EC. A preview mouse command puts the last cell of a
 * clicked data grid row into edit mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using CommonNetLib.Common;
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Common.BissEncoder;
using ObdeVik.Common.EnDatEncoder;
using ObdeVik.Common.SsiEncoder;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
	public class StartupSensorViewModel : StartupWizardPageViewModelBase
	{
		#region fields

		/// <summary>
		/// Raw motor type values recognised by CheckMotorType; any other raw value leaves the EC
		/// flag unchanged.
		/// </summary>
		private const Int64 DcMotorTypeValue = 1;
		private const Int64 EcMotorTypeValue = 10;

		private SensorSelectionItem _selectedConnector;
		private List<SensorSelectionItem> _connectors;
		private ParameterEntryProxy _motorTypeParameterEntry;
		private ParameterEntryProxy _commutationSensorsParameter;
		/// <summary>
		/// Last motor type decoded by CheckMotorType; it starts false, so a motor type that was
		/// never read counts as not EC.
		/// </summary>
		private Boolean _isEcMotorType;

		/* ------- Connector selection -------*/
		private ICommand _connectorSelectionChanged;

		/* ------- MouseButton Event ------- */
		private ICommand _previewMouseLeftButtonDownCommand;

		#endregion

		#region ctor

		public StartupSensorViewModel(String pageLabel)
			: base(pageLabel)
		{
			SetHelpId(48, 1, 2, 0);
		}

		public StartupSensorViewModel(WizardPageViewModel parent)
			: base(parent)
		{
            base.Init((String)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelSensorsKey]);
			SetHelpId(48, 1, 2, 0);
		}

		#endregion

		#region properties

		public List<SensorSelectionItem> Connectors
		{
			get { return _connectors; }
			set
			{
				if (value != _connectors)
				{
					_connectors = value;
					OnPropertyChanged("Connectors");
				}
			}
		}

		public SensorSelectionItem SelectedConnector
		{
			get { return _selectedConnector; }
			set
			{
				// Hide and Show are called only when the value changes while the page is active.
				// The field is stored and the notification raised in every case, so a selection
				// made while inactive is shown later by Show.
				if (value != _selectedConnector && IsActivePage)
				{
					if (_selectedConnector != null)
					{
						_selectedConnector.Hide();
					}

					if (value != null)
					{
						value.Show();
					}
				}
				_selectedConnector = value;
				OnPropertyChanged("SelectedConnector");
			}
		}

		#endregion

		#region commands

		public ICommand PreviewMouseLeftButtonDownCommand
		{
			get { return _previewMouseLeftButtonDownCommand ?? (_previewMouseLeftButtonDownCommand = new DelegateCommand<MouseButtonEventArgs>(OnPreviewMouseLeftButtonDown, (e) => true)); }
		}

		#endregion

		#region Absolute Encoder

		public SsiAbsoluteEncoder SsiAbsoluteEncoder
		{
			get
			{
				SsiAbsoluteEncoder retVal = null;
				if (PageViewModel != null)
				{
					retVal = PageViewModel.SsiAbsoluteEncoder;
				}
				return retVal;
			}
		}

		public BissAbsoluteEncoder BissAbsoluteEncoder
		{
			get
			{
				BissAbsoluteEncoder retVal = null;
				if (PageViewModel != null)
				{
					retVal = PageViewModel.BissAbsoluteEncoder;
				}
				return retVal;
			}
		}

		public EnDatAbsoluteEncoder EnDatAbsoluteEncoder
		{
			get
			{
				EnDatAbsoluteEncoder retVal = null;
				if (PageViewModel != null)
				{
					retVal = PageViewModel.EnDatAbsoluteEncoder;
				}
				return retVal;
			}
		}

		#endregion

		#region connector selection changed

		public ICommand ConnectorSelectionChanged
		{
			get { return _connectorSelectionChanged ?? (_connectorSelectionChanged = new DelegateCommand<RoutedEventArgs>(OnConnectorSelectionChanged, (e) => true)); }
		}

		/// <summary>
		/// Only a non-null SensorSelectionItem taken from the source selector updates
		/// SelectedConnector, so clearing the selection keeps the previous connector.
		/// </summary>
		private void OnConnectorSelectionChanged(RoutedEventArgs e)
		{
			if (e != null)
			{
				Selector select = e.Source as Selector;
				if (select != null)
				{
					SensorSelectionItem ssi = select.SelectedItem as SensorSelectionItem;
					if (ssi != null)
					{
						SelectedConnector = ssi;
					}
				}
			}
		}

		#endregion

		#region mouse button event

		protected virtual void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			if (e != null)
			{
				// Find the datagrid row , the dependency object that was clicked on
				var frameworkElement = e.OriginalSource as FrameworkElement;
				// Walks up the visual tree from the clicked element until a DataGridRow is found
				// or a parent is not a FrameworkElement, which ends the loop with null.
				while (!(frameworkElement is DataGridRow))
				{
					if (frameworkElement == null) break;
					frameworkElement = VisualTreeHelper.GetParent(frameworkElement) as FrameworkElement;
				}

				// Proceed only if a valid datagrid select element was clicked 
				// - essentially ignores the event if its a DataGrid or another element where 
				// a row was not clicked
				var dataRow = frameworkElement as DataGridRow;
				if (dataRow != null)
				{
					var dataCells = GenericUtils.GetVisualChild<DataGridCellsPresenter>(dataRow);
					if (dataCells != null && dataCells.Items.Count > 0)
					{
						// Only the last cell of the row is put into edit mode; for example, a row
						// with three cells edits the cell at index 2.
						var index = dataCells.Items.Count - 1;

						var cell = (DataGridCell)dataCells.ItemContainerGenerator.ContainerFromIndex(index);

						// Skips the edit if the cell is already editing, is read only, or its
						// container has not been generated.
						if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
						{
							var dataGrid = GenericUtils.FindVisualParent<DataGrid>(cell);
							if (dataGrid != null)
							{
								if (!cell.IsFocused)
								{
									cell.Focus();
								}
								// The cell is focused first so that BeginEdit on the grid applies
								// to it as the current cell.
								dataGrid.BeginEdit();
							}
						}
					}

					if (!dataRow.IsFocused)
					{
						dataRow.Focus();
					}

					if (!dataRow.IsSelected)
					{
						dataRow.IsSelected = true;
					}
				}
				// Handled stays false so the click still reaches the grid's own handling.
				e.Handled = false;
			}
		}

		#endregion

		#region private methods

        /// <summary>
        /// Updates the EC flag when the motor type parameter changes; connectors pick up the new
        /// flag on the next Show.
        /// </summary>
        private void OnMotorTypeChanged(Object sender, GenericEventArgs<IParameterModel> args)
        {
            if (args.Parameter != null)
            {
                CheckMotorType(args.Parameter);
            }
        }

		#endregion

		#region public overrides

		public override Boolean Initialize()
		{
			InitializeConnectors();
			InitializeParameters();

			return true;
		}

		private void InitializeParameters()
		{
			// Needs both drive definitions; without either, no parameters are looked up and the
			// motor type stays unread.
			if (PageViewModel != null &&
				PageViewModel.DcsCanOpenDrive != null &&
				PageViewModel.DcsElvetraDrive != null)
			{
				DcsCanOpenDrive oDcsCanOpen = PageViewModel.DcsCanOpenDrive;
				DcsElvetraDrive oDcsElvetra = PageViewModel.DcsElvetraDrive;

				if (SearchParameter(oDcsCanOpen.MotorType.Index, oDcsCanOpen.MotorType.SubIndex, out _motorTypeParameterEntry))
				{
					// Subscribing keeps the EC flag current after the initial read.
					_motorTypeParameterEntry.Changed += OnMotorTypeChanged;
				}

				if (SearchParameter(oDcsElvetra.CommutationSensors.Index, oDcsElvetra.CommutationSensors.SubIndex, out _commutationSensorsParameter))
				{
				    // The motor type is read here only when the commutation sensors parameter
				    // exists.
				    CheckMotorType(_motorTypeParameterEntry);
				}
			}
		}

		/// <summary>
		/// Builds a new list, initializing each item before adding it, then assigns the whole list
		/// at once so Connectors raises one notification, and finally picks the default connector.
		/// </summary>
		private void InitializeConnectors()
		{
			if ((PageViewModel != null) && (PageViewModel.Connectors != null))
			{
				List<SensorSelectionItem> tmpTypes = new List<SensorSelectionItem>();

				foreach (ConnectorProxy connector in PageViewModel.Connectors.ConnectorItems)
				{
					var sensors = new SensorSelectionItem(this, ParameterDictionary, connector)
						{
							DcsCanOpenDrive = PageViewModel.DcsCanOpenDrive,
							DcsElvetraDrive = PageViewModel.DcsElvetraDrive
						};
					sensors.Initialize();
					tmpTypes.Add(sensors);
				}

				Connectors = tmpTypes;

				SelectDefaultConnector();
			}
		}

		public override Boolean Release()
		{
			// Connectors are released before the parameter references are dropped, and the base
			// class releases last.
			ReleaseConnectors();
			ReleaseParameters();

			return base.Release();
		}

		private void ReleaseParameters()
		{
			_motorTypeParameterEntry = null;
			_commutationSensorsParameter = null;
		}

		private void ReleaseConnectors()
		{
			if (Connectors != null)
			{
				foreach (var sensorSelectionItem in Connectors)
				{
					sensorSelectionItem.Release();
				}
				// With Connectors null, Show and SelectDefaultConnector skip the released items.
				Connectors = null;
			}
		}

		public override Boolean Show()
		{
			// Re-reads the motor type so that a value changed since the last visit is applied
			// before the connectors are updated.
			if (_motorTypeParameterEntry != null)
			{
				CheckMotorType(_motorTypeParameterEntry);
			}

			if (_connectors != null)
			{
				foreach (SensorSelectionItem ssi in _connectors)
				{
					// Only the connector with index 3 receives the EC flag; the others keep their
					// own IsEcMotorType.
					if (ssi.Connector.Index == 3)
					{
						ssi.IsEcMotorType = _isEcMotorType;
					}
				}
			}

			// A selection is kept only if it is flagged as EC. Otherwise the first EC connector is
			// chosen, and if none is flagged the current selection stays.
			if (SelectedConnector == null || (SelectedConnector != null && !SelectedConnector.IsEcMotorType))
			{
				SelectDefaultConnector();
			}

		    if (SelectedConnector != null)
		    {
		        // Show is called explicitly because the setter above shows a connector only when
		        // the page is already active.
		        SelectedConnector.Show();
		    }

		    return base.Show();
		}

		public override Boolean Hide()
		{
			if (SelectedConnector != null)
			{
				SelectedConnector.Hide();
			}

			return base.Hide();
		}

		/// <summary>   Selects default connector. </summary>
		private void SelectDefaultConnector()
		{
			// Picks the first connector in list order with IsEcMotorType set; if none has it set,
			// SelectedConnector is left unchanged.
			if (_connectors != null)
			{
				foreach (SensorSelectionItem ssi in _connectors)
				{
					if (ssi.IsEcMotorType)
					{
						SelectedConnector = ssi;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Reads the raw value as Int64: 1 sets the EC flag false and 10 sets it true, and both
		/// return true. A raw value such as 5, an unreadable value or a null parameter returns
		/// false and leaves the flag as it was.
		/// </summary>
		private Boolean CheckMotorType(IParameterModel parameter)
		{
			Int64 refVal = 0;
			Boolean succes = false;

			if (parameter != null && parameter.GetRawValue<Int64>(ref refVal))
			{
				if (refVal == DcMotorTypeValue)
				{
					_isEcMotorType = false;
					succes = true;
				}
				else if (refVal == EcMotorTypeValue)
				{
					_isEcMotorType = true;
					succes = true;
				}
			}

			return succes;
		}

		#endregion
	}
}
