/*
 * View model for one axis's inputs/outputs panel that switches between a read-only child view
 * model when minimized and an editable one when maximized. Initialize creates only the child for
 * the requested mode, and Maximize, Minimize and Show then put the matching child into
 * IoPanelViewModel, which raises a property change so bound views follow. Show, Hide and Release
 * forward to the current child or the child for the given mode before calling the base class.
 * Logging calls mark the start and end of each of these steps.
 */
using System;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.Controls.Panels.Classes;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel
{
    class InputsOutputsPanelViewModel : PanelViewModelBase
    {
        private DtmAxisProxy _dtmAxisProxy;

        private ReadOnlyIoPanelViewModel _readOnlyIoPanelViewModel;
        private EditableIoPanelViewModel _editableIoPanelViewModel;
        /// <summary>
        /// The child currently displayed; it stays null until Show, Maximize or Minimize picks one.
        /// It can be set to null when the child for that mode was never created.
        /// </summary>
        private UiElementViewModel _ioPanelViewModel;

        public event EventHandler LoadCompleted;
        protected virtual void OnLoadCompleted()
        {
            EventHandler handler = LoadCompleted;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public InputsOutputsPanelViewModel(IDashboardPanelManager dashboardPanelManager, UiElementViewModel parent, int priority, string label, DtmAxisProxy dtmAxisProxy)
            : base(dashboardPanelManager, parent, "InputsOutputsPanel", priority)
        {
            _dtmAxisProxy = dtmAxisProxy;
            Label = label;
            SetHelpId(32, 5, 0, 0);
        }

        public DtmAxisProxy DtmAxis
        {
            get { return _dtmAxisProxy; }
            set { _dtmAxisProxy = value; }
        }

        public UiElementViewModel IoPanelViewModel
        {
            get { return _ioPanelViewModel; }
            set { _ioPanelViewModel = value;
            OnPropertyChanged("IoPanelViewModel");
            }
        }

        public override bool Maximize(System.Windows.FrameworkElement source)
        {
            bool ret = false;
            // The swap happens only when maximized mode is initialized. Otherwise ret stays false,
            // the && at the end short-circuits, and base.Maximize is not called.
            if (IsInitializedMaximized)
            {
                IoPanelViewModel = _editableIoPanelViewModel;
                if (_readOnlyIoPanelViewModel != null)
                    ret = _readOnlyIoPanelViewModel.Hide();
                if (_editableIoPanelViewModel != null)
                    ret = _editableIoPanelViewModel.Show();
            }

            // ret holds the editable child's Show result, which overwrites the read-only Hide
            // result. For example, Hide returning false and Show returning true still lets
            // base.Maximize run.
            return ret && base.Maximize(source);
        }

        public override bool Minimize(System.Windows.FrameworkElement source)
        {
            bool ret = false;
            // Mirror of Maximize: the read-only child becomes current, and its Show result, not
            // the editable child's Hide result, decides whether base.Minimize runs.
            if (IsInitializedMinimized)
            {
                IoPanelViewModel = _readOnlyIoPanelViewModel;
                if (_editableIoPanelViewModel != null)
                    ret = _editableIoPanelViewModel.Hide();
                if (_readOnlyIoPanelViewModel != null)
                    ret = _readOnlyIoPanelViewModel.Show();
            }
            return ret && base.Minimize(source);
        }

        public override bool Show()
        {
            LoggingOpeningView("InputsOutputsPanel-Show Before");
            // On the first Show no child is current yet, so one is picked from the current
            // maximized state.
            if (IoPanelViewModel == null)
            {
                if (IsMaximized)
                {
                    IoPanelViewModel = _editableIoPanelViewModel;
                }
                else
                {
                    IoPanelViewModel = _readOnlyIoPanelViewModel;
                }
            }
            // The child can still be null here if the matching mode was never initialized; the
            // base Show runs regardless.
            if (IoPanelViewModel != null)
                IoPanelViewModel.Show();
            LoggingOpeningView("InputsOutputsPanel-Show End");
            return base.Show();
        }

        public override bool Hide()
        {
            LoggingOpeningView("InputsOutputsPanel-Hide Before");
            if (IoPanelViewModel != null)
                IoPanelViewModel.Hide();
            LoggingOpeningView("InputsOutputsPanel-Hide End");
            return base.Hide();
        }

        public override bool Release(UiElementInitializeMode mode)
        {
            LoggingOpeningView("InputsOutputsPanel-Close Before");
            // Releases only the child that belongs to the given mode, and any mode other than
            // Minimized releases the editable child. IoPanelViewModel is not cleared, so it can
            // still refer to a released child.
            if (mode == UiElementInitializeMode.Minimized)
            {
                if (_readOnlyIoPanelViewModel != null)
                    _readOnlyIoPanelViewModel.Release(mode);
            }
            else
            {
                if (_editableIoPanelViewModel != null)
                    _editableIoPanelViewModel.Release(mode);
            }
            LoggingOpeningView("InputsOutputsPanel-Close End");
            return base.Release(mode);
        }

        public override bool Initialize(UiElementInitializeMode mode)
        {
            LoggingOpeningView("InputsOutputsPanel-Initialize Before");
            bool ret = true;
            // Each call creates a new child for its mode and replaces any earlier one. Modes other
            // than Minimized and Maximized create nothing and leave ret true.
            if (mode == UiElementInitializeMode.Minimized)
            {
                _readOnlyIoPanelViewModel = new ReadOnlyIoPanelViewModel(this, _dtmAxisProxy);
                ret = _readOnlyIoPanelViewModel.Initialize(mode);
            }
            else if (mode == UiElementInitializeMode.Maximized)
            {
                _editableIoPanelViewModel = new EditableIoPanelViewModel(this, _dtmAxisProxy);
                ret = _editableIoPanelViewModel.Initialize(mode);
            }
            LoggingOpeningView("InputsOutputsPanel-Initialize End");

            // base.Initialize runs only if the child initialized successfully.
            if (ret)
                ret = base.Initialize(mode);

            // When IsShowPending is set after a minimized initialization, Show runs now so the
            // read-only child is picked and shown. The Show result does not affect the value
            // returned.
            if (IsShowPending && mode == UiElementInitializeMode.Minimized)
            {
                Show();
            }
            return ret;
        }

        /// <summary>
        /// Get Data Source Item Id of Dashboard panel to use in logging
        /// </summary>
        /// <returns>A string containing Data Source Item Id
        /// eg.Axis 0
        /// </returns>
        protected override string GetSourceItemId()
        {
            // Stays empty when there is no axis proxy.
            string id = "";
            if (_dtmAxisProxy != null)
                id = string.Format("Axis {0}", _dtmAxisProxy.AxisId);

            return id;
        }

    }
}
