/*
 * Backs an editable panel of digital input and output rows built from the axis proxy's I/O items.
 * Initialize in Maximized mode rebuilds both row lists and creates a safe-torque-off monitor. Show
 * attaches to that monitor and starts it, then shows the rows; Hide reverses both steps, and
 * Release tears down the rows and the monitor. While the panel is shown, each configuration change
 * the monitor reports refreshes every row. SelectedRow moves the IsSelected flag from the previous
 * row to the new one and is fed both by list selection changes and by focus landing on a row's
 * container.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ObdeVik.Common.SafeTorqueOff;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.InputsOutputsPanel.Views;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmAxis;
using CommonNetLib.Controls.WaitCursor;
using CommonNetLib.MvvmFramework.Commands;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel
{
    public class EditableIoPanelViewModel : PanelViewModelBase
    {
        #region Fields

        /// <summary>
        /// Supplies the digital input and output items and is handed to every row and to the
        /// monitor; when it is null no rows are created.
        /// </summary>
        private readonly DtmAxisProxy _dtmAxisProxy;

        /// <summary>
        /// Both lists stay null until the first Maximized Initialize, which is why every loop over
        /// them checks for null first.
        /// </summary>
        private System.Collections.Generic.List<EditableDigitalInputOutputRowViewModel> _inputsRowViewModelList;
        private System.Collections.Generic.List<EditableDigitalInputOutputRowViewModel> _outputsRowViewModelList;

        private ICommand _buttonResetClickedCommand;
        private ICommand _digitalInputOutputSelectionChangedCommand;
        private ICommand _digitalInputOutputGotFocusCommand;

        private EditableDigitalInputOutputRowViewModel _selectedRow;

        /// <summary>
        /// Created once by Initialize and discarded by Release; Show and Hide only start and stop
        /// it, so it survives repeated hide/show cycles.
        /// </summary>
        private SafeTorqueOffMonitor _safeTorqueOffMonitor;

        /// <summary>
        /// Dispatcher of the thread that constructed the view model.
        /// </summary>
        private Dispatcher _uiDispatcher;

        #endregion

        #region constructors

        /// <summary>
        /// Requires a non-null parent, whose Priority plus one becomes this panel's priority; a
        /// parent at 3 gives 4.
        /// </summary>
        public EditableIoPanelViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy)
            : base(null, parent, "EditableIoPanelViewModel", parent.Priority + 1)
        {
            _dtmAxisProxy = dtmAxisProxy;

            _uiDispatcher = Dispatcher.CurrentDispatcher;
        }

        #endregion

        #region Properties

        public System.Collections.Generic.List<EditableDigitalInputOutputRowViewModel> InputsRowViewModelsList
        {
            get { return _inputsRowViewModelList; }
            set
            {
                _inputsRowViewModelList = value;
                OnPropertyChanged("InputsRowViewModelsList");
            }
        }

        public System.Collections.Generic.List<EditableDigitalInputOutputRowViewModel> OutputsRowViewModelsList
        {
            get { return _outputsRowViewModelList; }
            set
            {
                _outputsRowViewModelList = value;
                OnPropertyChanged("OutputsRowViewModelsList");
            }
        }

        public EditableDigitalInputOutputRowViewModel SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // Assigning the current row again does nothing, so no redundant notification is
                // raised. Switching from row A to row B clears A.IsSelected, sets B.IsSelected,
                // then notifies; assigning null only clears the previous row's flag.
                if (_selectedRow != value)
                {
                    if (_selectedRow != null)
                    {
                        _selectedRow.IsSelected = false;
                    }
                    if (value != null)
                    {
                        value.IsSelected = true;
                    }
                    _selectedRow = value;
                    OnPropertyChanged("SelectedRow");
                }
            }
        }

        #endregion

        #region Command Properties

        public ICommand ButtonResetClickedCommand
        {
            // Created lazily on first access and cached, so bindings always get the same command
            // instance; it is always executable.
            get { return _buttonResetClickedCommand ?? (_buttonResetClickedCommand = new DelegateCommand(() => OnButtonResetClicked(), () => true)); }
        }

        public ICommand DigitalInputOutputSelectionChangedCommand
        {
            get { return _digitalInputOutputSelectionChangedCommand ?? (_digitalInputOutputSelectionChangedCommand = new DelegateCommand<SelectionChangedEventArgs>(OnDigitalIoChangedSelectionChangedCommand, (e) => true)); }
        }

        public ICommand DigitalInputOutputGotFocusCommand
        {
            get { return _digitalInputOutputGotFocusCommand ?? (_digitalInputOutputGotFocusCommand = new DelegateCommand<RoutedEventArgs>(OnDigitalIoGotFocusCommand, (e) => true)); }
        }

        #endregion

        #region Command Handling

        private void OnButtonResetClicked()
        {
            // The wait cursor is disposed at the end of the using block even if a reset throws.
            using (new WaitCursor())
            {
                // Every row in both lists is reset; a list that has not been built yet is skipped.
                if (_inputsRowViewModelList != null)
                {
                    foreach (var rowViewModel in _inputsRowViewModelList)
                    {
                        rowViewModel.ResetFunctionality();
                    }
                }

                if (_outputsRowViewModelList != null)
                {
                    foreach (var rowViewModel in _outputsRowViewModelList)
                    {
                        rowViewModel.ResetFunctionality();
                    }
                }
            }
        }

        private void OnDigitalIoChangedSelectionChangedCommand(SelectionChangedEventArgs e)
        {
            // Only the first newly added item is used. An event that only removes items leaves
            // SelectedRow unchanged, so deselecting in the list does not clear the selection.
            if (e != null && e.AddedItems.Count > 0)
            {
                var editableDigitalInputOutputRowViewModel = e.AddedItems[0] as EditableDigitalInputOutputRowViewModel;
                if (editableDigitalInputOutputRowViewModel != null)
                {
                    SelectedRow = editableDigitalInputOutputRowViewModel;
                }
            }
        }

        private void OnDigitalIoGotFocusCommand(RoutedEventArgs e)
        {
            if (e != null)
            {
                // OriginalSource is the element that actually received focus; if that is a nested
                // control rather than a ContentControl whose Content is a row, the selection is
                // left as it is.
                var contentControl = e.OriginalSource as ContentControl;
                if (contentControl != null)
                {
                    var editableDigitalInputOutputRowViewModel = contentControl.Content as EditableDigitalInputOutputRowViewModel;
                    if (editableDigitalInputOutputRowViewModel != null)
                    {
                        SelectedRow = editableDigitalInputOutputRowViewModel;
                    }
                }
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Attached to the monitor's event only between Show and Hide; it refreshes all rows so
        /// they reflect the new configuration.
        /// </summary>
        public void OnSafeTorqueOffConfigurationChanged(object sender, System.EventArgs e)
        {
            RefreshInputOutputRows();
        }

        #endregion

        #region UiElementViewModelBase members

        public override bool Initialize(UiElementInitializeMode mode)
        {
            InitInputOutputRows(mode);

            InitSafeTorqueOffMonitoring();

            return base.Initialize(mode);
        }

        public override bool Release(UiElementInitializeMode mode)
        {
            // Rows are released first, then the monitor is released and dropped so the next
            // Initialize creates a fresh one.
            ReleaseInputOutputRows(mode);

            ReleaseSafeTorqueOffMonitoring();

            return base.Release(mode);
        }

        #endregion

        #region PanelViewModelBase members

        public override bool Show()
        {
            StartSafeTorqueOffMonitoring();

            ShowInputOutputRows();

            return base.Show();
        }

        public override bool Hide()
        {
            // Mirrors Show: monitoring stops and the handler is detached before the rows are
            // hidden.
            StopSafeTorqueOffMonitoring();

            HideInputOutputRows();

            return base.Hide();
        }

        #endregion

        #region InitRelease Methods

        private void InitInputOutputRows(UiElementInitializeMode mode)
        {
            // Other modes leave any existing rows and their lists untouched.
            if (mode == UiElementInitializeMode.Maximized)
            {
                // First release all Rows
                ReleaseInputOutputRows(UiElementInitializeMode.Maximized);

                // Create and init new rows

                _inputsRowViewModelList = new System.Collections.Generic.List<EditableDigitalInputOutputRowViewModel>();
                // The fields are assigned directly rather than through the properties, so no
                // change notification for the lists is raised here.
                _outputsRowViewModelList = new System.Collections.Generic.List<EditableDigitalInputOutputRowViewModel>();

                // Without a proxy or an I/O proxy, both lists remain empty rather than null.
                if (_dtmAxisProxy != null)
                {
                    InputsOutputsProxy inputsOutputsProxy = _dtmAxisProxy.InputsOutputs;
                    if (inputsOutputsProxy != null)
                    {
                        // Each item becomes one row, initialized with the same mode before it is
                        // added, so list order follows the proxy's item order.
                        foreach (var digitalInputItem in inputsOutputsProxy.DigitalInputItems)
                        {
                            var rowViewModel = new EditableDigitalInputOutputRowViewModel(this, _dtmAxisProxy, digitalInputItem);
                            rowViewModel.Initialize(mode);
                            _inputsRowViewModelList.Add(rowViewModel);
                        }
                        foreach (var digitalOutputItem in inputsOutputsProxy.DigitalOutputItems)
                        {
                            var rowViewModel = new EditableDigitalInputOutputRowViewModel(this, _dtmAxisProxy, digitalOutputItem);
                            rowViewModel.Initialize(mode);
                            _outputsRowViewModelList.Add(rowViewModel);
                        }
                    }
                }
            }
        }

        private void ReleaseInputOutputRows(UiElementInitializeMode mode)
        {
            // The lists themselves are kept, so released rows stay in them until the next
            // Maximized Initialize replaces the lists.
            if (_inputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _inputsRowViewModelList)
                {
                    rowViewModel.Release(mode);
                }
            }
            if (_outputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _outputsRowViewModelList)
                {
                    rowViewModel.Release(mode);
                }
            }
        }

        private void ShowInputOutputRows()
        {
            if (_inputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _inputsRowViewModelList)
                {
                    rowViewModel.Show();
                }
            }
            if (_outputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _outputsRowViewModelList)
                {
                    rowViewModel.Show();
                }
            }
        }

        private void HideInputOutputRows()
        {
            if (_inputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _inputsRowViewModelList)
                {
                    rowViewModel.Hide();
                }
            }
            if (_outputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _outputsRowViewModelList)
                {
                    rowViewModel.Hide();
                }
            }
        }

        /// <summary>
        /// Only RefreshView is called, so rows keep their identity, and SelectedRow stays as it
        /// was, across a configuration change.
        /// </summary>
        private void RefreshInputOutputRows()
        {
            if (_inputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _inputsRowViewModelList)
                {
                    rowViewModel.RefreshView();
                }
            }
            if (_outputsRowViewModelList != null)
            {
                foreach (var rowViewModel in _outputsRowViewModelList)
                {
                    rowViewModel.RefreshView();
                }
            }
        }

        private void InitSafeTorqueOffMonitoring()
        {
            // Repeated Initialize calls reuse the existing monitor; its DtmAxis is the proxy given
            // to the constructor, which may be null.
            if (_safeTorqueOffMonitor == null)
            {
                _safeTorqueOffMonitor = new SafeTorqueOffMonitor { DtmAxis = _dtmAxisProxy };
            }
        }

        private void ReleaseSafeTorqueOffMonitoring()
        {
            if (_safeTorqueOffMonitor != null)
            {
                // Clearing the field afterwards lets Init, Start and Stop tell that no monitor
                // exists.
                _safeTorqueOffMonitor.ReleaseSafeTorqueOffMonitoring();
                _safeTorqueOffMonitor = null;
            }
        }

        private void StartSafeTorqueOffMonitoring()
        {
            if (_safeTorqueOffMonitor != null)
            {
                // The handler is attached before monitoring starts, so it is in place once the
                // monitor begins reporting.
                _safeTorqueOffMonitor.SafeTorqueOffConfigurationChanged += OnSafeTorqueOffConfigurationChanged;
                _safeTorqueOffMonitor.StartSafeTorqueOffMonitoring();
            }
        }

        private void StopSafeTorqueOffMonitoring()
        {
            if (_safeTorqueOffMonitor != null)
            {
                // Stopping before detaching keeps the handler attached for as long as the monitor
                // runs.
                _safeTorqueOffMonitor.StopSafeTorqueOffMonitoring();
                _safeTorqueOffMonitor.SafeTorqueOffConfigurationChanged -= OnSafeTorqueOffConfigurationChanged;
            }
        }

        #endregion
    }
}
