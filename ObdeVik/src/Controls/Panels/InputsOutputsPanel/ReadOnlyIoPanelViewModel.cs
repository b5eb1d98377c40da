/*
 * Builds one read-only row view model per digital input and per digital output of the axis, and
 * ties the rows' life cycle to the panel's. A minimized Initialize first hides and closes any rows
 * from an earlier pass. It then builds new lists from the axis's inputs-outputs proxy and
 * publishes them through the two list properties. Show and Hide forward to every row before
 * calling the base, and a minimized Release closes the rows. ForEachRow is the shared walker and
 * skips a list while it is null.
 */
using System.Collections.Generic;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.InputsOutputsPanel.Views;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel
{
    /// <summary>
    /// The read-only counterpart of EditableIoPanelViewModel: the digital inputs and outputs as
    /// read-only rows, built by the minimized Initialize and updated while shown.
    /// </summary>
    public class ReadOnlyIoPanelViewModel : PanelViewModelBase
    {
        #region Fields

        /// <summary>
        /// May be null; Initialize then publishes two empty lists.
        /// </summary>
        private readonly DtmAxisProxy _dtmAxisProxy;

        /// <summary>
        /// Null until the first minimized Initialize, which replaces both lists rather than
        /// clearing them.
        /// </summary>
        private List<ReadonlyDigitalInputOutputRowViewModel> _inputsRowViewModelList;
        private List<ReadonlyDigitalInputOutputRowViewModel> _outputsRowViewModelList;

        #endregion

        #region constructors

        public ReadOnlyIoPanelViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy)
            : base(null, parent, "ReadOnlyIoPanelViewModel", parent.Priority + 1)
        {
            _dtmAxisProxy = dtmAxisProxy;
        }

        #endregion

        #region Properties

        public List<ReadonlyDigitalInputOutputRowViewModel> InputsRowViewModelsList
        {
            get { return _inputsRowViewModelList; }
            // These are plain Lists, so only replacing the whole list raises a change; adding rows
            // in place would not notify bound views.
            set
            {
                _inputsRowViewModelList = value;
                OnPropertyChanged("InputsRowViewModelsList");
            }
        }

        public List<ReadonlyDigitalInputOutputRowViewModel> OutputsRowViewModelsList
        {
            get { return _outputsRowViewModelList; }
            set
            {
                _outputsRowViewModelList = value;
                OnPropertyChanged("OutputsRowViewModelsList");
            }
        }

        #endregion

        #region UiElementViewModelBase members

        /// <summary>
        /// Rows are built only in minimized mode.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            // Other modes build nothing and only run the base.
            if (mode == UiElementInitializeMode.Minimized)
            {
                // Earlier rows are hidden and closed before the lists are replaced, so a repeated
                // minimized Initialize does not drop rows that are still open.
                ReleaseInputOutputRows();

                var inputs = new List<ReadonlyDigitalInputOutputRowViewModel>();
                var outputs = new List<ReadonlyDigitalInputOutputRowViewModel>();
                // A missing proxy or InputsOutputs leaves both lists empty rather than null, e.g.
                // zero input and zero output rows.
                if (_dtmAxisProxy != null)
                {
                    InputsOutputsProxy inputsOutputsProxy = _dtmAxisProxy.InputsOutputs;
                    if (inputsOutputsProxy != null)
                    {
                        foreach (var digitalInputItem in inputsOutputsProxy.DigitalInputItems)
                        {
                            inputs.Add(new ReadonlyDigitalInputOutputRowViewModel(this, _dtmAxisProxy, digitalInputItem));
                        }
                        foreach (var digitalOutputItem in inputsOutputsProxy.DigitalOutputItems)
                        {
                            outputs.Add(new ReadonlyDigitalInputOutputRowViewModel(this, _dtmAxisProxy, digitalOutputItem));
                        }
                    }
                }
                // Published only after both lists are filled, so each change notification carries
                // a complete list.
                InputsRowViewModelsList = inputs;
                OutputsRowViewModelsList = outputs;
            }

            // The base runs in every mode, and in minimized mode after the rows exist.
            return base.Initialize(mode);
        }

        /// <summary>
        /// The rows stop updating and their connections are closed.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            // Rows are released only in minimized mode; the base Release runs in all modes.
            if (mode == UiElementInitializeMode.Minimized)
            {
                // The lists stay assigned after this call; only a new minimized Initialize
                // replaces them.
                ReleaseInputOutputRows();
            }

            return base.Release(mode);
        }

        #endregion

        #region PanelViewModelBase members

        public override bool Show()
        {
            // Rows are shown before the base Show; before the first minimized Initialize both
            // lists are null and no row is touched.
            ForEachRow(row => row.Show());

            return base.Show();
        }

        public override bool Hide()
        {
            ForEachRow(row => row.Hide());

            return base.Hide();
        }

        #endregion

        #region Rows

        private void ReleaseInputOutputRows()
        {
            ForEachRow(row =>
                       {
                           // Each row is hidden before it is closed.
                           row.Hide();
                           row.Close();
                       });
        }

        /// <summary>
        /// Inputs are visited before outputs, and a null list is skipped instead of throwing.
        /// </summary>
        private void ForEachRow(System.Action<ReadonlyDigitalInputOutputRowViewModel> action)
        {
            if (_inputsRowViewModelList != null)
            {
                _inputsRowViewModelList.ForEach(action);
            }
            if (_outputsRowViewModelList != null)
            {
                _outputsRowViewModelList.ForEach(action);
            }
        }

        #endregion
    }
}
