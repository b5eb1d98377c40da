/*
 * Holds the header state for a controller view: the controller label, the label of the selected
 * axis, and the flags for axis navigation and for maximizing or restoring the view.
 * InitDtmController must run before Initialize, because Initialize reads the stored controller to
 * pick a starting axis and to decide whether navigation is offered. The left, right and size
 * commands go through the Command call methods. Those methods update the current axis or the size
 * flags, then raise SelectedAxisChanged, ViewMaximized or ViewRestoredToNormalSize so the owning
 * view can react. Axis selection always works on the controller's DtmAxes list, and only when that
 * list is a List<DtmAxisProxy>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.DashboardContainer.Classes;

namespace ObdeVik.Controls.ControllerView
{
    public class ControllerHeaderViewModel : UiElementViewModel
    {
        #region Member fields

        private string _controllerLabel;

        private string _currentAxisLabel;

        private bool _axisLabelVisible;

        private bool _navigationLeft;

        private bool _navigationRight;

        private bool _maximizeView;

        private bool _minimizeView;

        private DtmControllerProxy _dtmControllerProxy;
        /// <summary>
        /// The selected axis; null until Initialize or a navigation call sets it.
        /// </summary>
        private DtmAxisProxy _currentAxis;

        private ICommand _navigateLeftCommand;

        private ICommand _navigateRightCommand;

        private ICommand _minimizeViewCommand;

        private ICommand _maximizeViewCommand;

        #endregion


        #region Constructors

        public ControllerHeaderViewModel(UiElementViewModel parent)
            : base(parent, "ControllerHeaderViewModel", false)
        { }

        #endregion


        #region Commands

        public ICommand NavigateLeftCommand
        {
            // The command is created on first access and reused afterwards; its CanExecute always
            // returns true, so the button stays enabled and visibility depends on NavigationLeft.
            get
            {
                return _navigateLeftCommand ??
                       (_navigateLeftCommand = new DelegateCommand(OnNavigateLeft, () => true));
            }
        }

        public ICommand NavigateRightCommand
        {
            get
            {
                return _navigateRightCommand ??
                       (_navigateRightCommand = new DelegateCommand(OnNavigateRight, () => true));
            }
        }

        public ICommand MinimizeViewCommand
        {
            get { return _minimizeViewCommand ?? (_minimizeViewCommand = new DelegateCommand(OnMinimizeView, () => true)); }
        }

        public ICommand MaximizeViewCommand
        {
            get { return _maximizeViewCommand ?? (_maximizeViewCommand = new DelegateCommand(OnMaximizeView, () => true)); }
        }

        #endregion


        #region Events

        public event EventHandler<AxisChangedEventArgs> SelectedAxisChanged;

        public event EventHandler ViewMaximized;

        public event EventHandler ViewRestoredToNormalSize;

        #endregion


        #region Methods

        public virtual void OnSelectedAxisChanged()
        {
            // Copies the delegate first, so a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            EventHandler<AxisChangedEventArgs> handler = SelectedAxisChanged;

            if (handler != null)
            {
                // Passes the axis already stored in _currentAxis, so callers must set the field
                // before raising the event.
                handler(this, new AxisChangedEventArgs(_currentAxis));
            }
        }

        protected virtual void OnViewMaximized()
        {
            EventHandler handler = ViewMaximized;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnViewRestoredToNormalSize()
        {
            EventHandler handler = ViewRestoredToNormalSize;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion


        #region Properties

        public string ControllerLabel
        {
            get { return _controllerLabel; }

            set
            {
                _controllerLabel = value;
                OnPropertyChanged("ControllerLabel");
            }
        }

        public string CurrentAxisLabel
        {
            get { return _currentAxisLabel; }

            set
            {
                _currentAxisLabel = value;
                OnPropertyChanged("CurrentAxisLabel");
                // AxisLabelVisible depends on the label text, so bindings to it are refreshed
                // whenever the label changes.
                OnPropertyChanged("AxisLabelVisible");
            }
        }

        public bool AxisLabelVisible
        {
            get
            {
                // Shown only when both a non-empty axis label exists and the flag is set, e.g.
                // label "X" with the flag false gives false.
                return !string.IsNullOrEmpty(_currentAxisLabel) && _axisLabelVisible;
            }

            set
            {
                if (_axisLabelVisible != value)
                {
                    _axisLabelVisible = value;
                    OnPropertyChanged("AxisLabelVisible");
                }
            }
        }

        public bool NavigationLeft
        {
            get { return _navigationLeft; }

            set
            {
                _navigationLeft = value;
                OnPropertyChanged("NavigationLeft");
            }
        }

        public bool NavigationRight
        {
            get { return _navigationRight; }

            set
            {
                _navigationRight = value;
                OnPropertyChanged("NavigationRight");
            }
        }

        public bool MaximizeView
        {
            get { return _maximizeView; }

            set
            {
                _maximizeView = value;
                OnPropertyChanged("MaximizeView");
            }
        }

        public bool MinimizeView
        {
            get { return _minimizeView; }

            set
            {
                _minimizeView = value;
                OnPropertyChanged("MinimizeView");
            }
        }

        #endregion


        #region Command call methods

        public void OnNavigateLeft()
        {
            NavigateToNextAxis(false);
        }

        public void OnNavigateRight()
        {
            NavigateToNextAxis(true);
        }

        public void OnMinimizeView()
        {
            // After restoring, MaximizeView becomes true and MinimizeView false, the reverse of
            // OnMaximizeView; the event is raised only after both flags are set.
            MaximizeView = true;
            MinimizeView = false;
            OnViewRestoredToNormalSize();
        }

        public void OnMaximizeView()
        {
            MinimizeView = true;
            MaximizeView = false;
            OnViewMaximized();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// A null controller is ignored and keeps any controller stored earlier; the result is true
        /// in every case.
        /// </summary>
        public bool InitDtmController(DtmControllerProxy dtmControllerProxy)
        {
            if (dtmControllerProxy != null)
            {
                _dtmControllerProxy = dtmControllerProxy;
                ControllerLabel = _dtmControllerProxy.Label;
            }

            return true;
        }

        public override bool Initialize(UiElementInitializeMode mode)
        {
            // The axis is chosen before the navigation flags are set; both steps need the
            // controller from InitDtmController.
            InitCurrentAxis();
            InitNavigationControls();

            return base.Initialize(mode);
        }

        private void InitNavigationControls()
        {
            if (_dtmControllerProxy != null)
            {
                var dtmAxes = _dtmControllerProxy.DtmAxes as List<DtmAxisProxy>;

                if (dtmAxes != null)
                {
                    // Navigating makes sense only with at least two axes; with one or none, both
                    // flags stay false.
                    NavigationLeft = dtmAxes.Count > 1;
                    NavigationRight = dtmAxes.Count > 1;
                }
            }
        }

        private void InitCurrentAxis()
        {
            // Stores the first axis of the controller when none is selected yet, so later
            // navigation has a starting point.
            _currentAxis = GetCurrentAxis();

            if (_currentAxis != null)
            {
                CurrentAxisLabel = _currentAxis.Label;
            }
        }

        /// <summary>
        /// Returns the stored axis when there is one. Otherwise it returns the first axis of the
        /// list without storing it, and null when the list is empty or missing.
        /// </summary>
        public DtmAxisProxy GetCurrentAxis()
        {
            DtmAxisProxy dtmAxisProxy = _currentAxis;

            if (_dtmControllerProxy != null)
            {
                var dtmAxes = _dtmControllerProxy.DtmAxes as List<DtmAxisProxy>;

                if (dtmAxisProxy == null &&
                    dtmAxes != null &&
                    dtmAxes.Count > 0)
                {
                    dtmAxisProxy = dtmAxes[0];
                }
            }

            return dtmAxisProxy;
        }

        private void NavigateToNextAxis(bool navigateRight)
        {
            DtmAxisProxy currentAxis = GetCurrentAxis();

            var dtmAxes = _dtmControllerProxy.DtmAxes as List<DtmAxisProxy>;

            // index follows the position of dtmAxis in the list, because it is incremented at the
            // end of each loop pass that finds no match.
            int index = 0;

            if (dtmAxes != null)
            {
                foreach (var dtmAxis in dtmAxes)
                {
                    if (dtmAxis == currentAxis)
                    {
                        if (navigateRight)
                        {
                            index++;
                        }
                        else
                        {
                            index--;
                        }

                        // Wraps around at both ends. With three axes, moving right from position 2
                        // gives 3, which becomes 0; moving left from position 0 gives -1, which
                        // becomes 2.
                        if (index < 0)
                        {
                            index = dtmAxes.Count - 1;
                        }
                        else if (index >= dtmAxes.Count)
                        {
                            index = 0;
                        }

                        _currentAxis = dtmAxes[index];

                        CurrentAxisLabel = _currentAxis.Label;
                        OnSelectedAxisChanged();
                        // Stops after the first match; if the current axis is not in the list,
                        // nothing changes and no event is raised.
                        break;
                    }

                    index++;
                }
            }
        }

        /// <summary>
        /// Selects the first axis whose AxisId equals axisNumber; without a match the selection,
        /// label and event are left untouched.
        /// </summary>
        public void NavigateToAxis(byte axisNumber)
        {
            var dtmAxes = _dtmControllerProxy.DtmAxes as List<DtmAxisProxy>;

            if (dtmAxes != null)
            {
                foreach (var dtmAxis in dtmAxes)
                {
                    if (dtmAxis.AxisId == axisNumber)
                    {
                        _currentAxis = dtmAxis;

                        CurrentAxisLabel = _currentAxis.Label;
                        OnSelectedAxisChanged();
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
