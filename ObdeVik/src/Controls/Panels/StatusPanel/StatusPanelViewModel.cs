/*
 * Wires a status panel in a fixed order: DtmAxisProxy or DtmController is set first, then
 * Initialize in Minimized mode subscribes OnMessageHistoryChanged to one of them and builds the
 * rows. Each history change runs UpdateStatusList, which turns every HistoryMessage into a
 * HistoryMessageViewModel with one solution row per offered solution and swaps in the new list.
 * Each solution row's SelectedSolution event leads to OnSelectedSolution, which asks the panel
 * manager to open a dashboard function. Release in Minimized mode removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;
using ObdeVik.Controls.Panels.StatusPanel.Classes;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.StatusPanel
{
    /// <summary>
    /// Lists the history messages of the axis, or of the controller when no axis is set, and
    /// follows their changes while initialized. A solution picked for a message opens the dashboard
    /// function that offers it.
    /// </summary>
    internal class StatusPanelViewModel : PanelViewModelBase
    {
        #region Fields

        /// <summary>
        /// Takes precedence over _dtmController in Initialize, UpdateStatusList and
        /// GetSourceItemId; assigning it after Initialize does not move the event subscription made
        /// then.
        /// </summary>
        private DtmAxisProxy _dtmAxisProxy;
        private DtmControllerProxy _dtmController;
        /// <summary>
        /// Starts as an empty list so the view has something to bind to before the first
        /// UpdateStatusList.
        /// </summary>
        private List<HistoryMessageViewModel> _historyMessages = new List<HistoryMessageViewModel>();

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the fixed panel name "StatusPanel" to the base; the second constructor calls this
        /// one with a null manager.
        /// </summary>
        public StatusPanelViewModel(IDashboardPanelManager dashboardPanelManager, UiElementViewModel parent, int priority, string label)
            : base(dashboardPanelManager, parent, "StatusPanel", priority)
        {
            Label = label;
        }

        public StatusPanelViewModel(UiElementViewModel parent, int priority, string label)
            : this(null, parent, priority, label)
        {
        }

        #endregion

        #region Properties

        public DtmAxisProxy DtmAxisProxy
        {
            get { return _dtmAxisProxy; }
            set { _dtmAxisProxy = value; }
        }

        public DtmControllerProxy DtmController
        {
            get { return _dtmController; }
            set { _dtmController = value; }
        }

        /// <summary>
        /// The messages as last read; replaced as a whole by UpdateStatusList.
        /// </summary>
        public List<HistoryMessageViewModel> HistoryMessages
        {
            get { return _historyMessages; }
            // Private so only a whole new list is assigned, which raises PropertyChanged; adding
            // to the List itself would not notify the view.
            private set
            {
                _historyMessages = value;
                OnPropertyChanged("HistoryMessages");
            }
        }

        #endregion

        #region UiElementViewModel

        /// <summary>
        /// Only Minimized mode subscribes and fills the list; other modes go straight to the base.
        /// When both proxies are set, only the axis is subscribed.
        /// </summary>
        public override bool Initialize(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Minimized)
            {
                if (_dtmAxisProxy != null)
                {
                    _dtmAxisProxy.MessageHistoryChanged += OnMessageHistoryChanged;
                }
                else if (_dtmController != null)
                {
                    _dtmController.MessageHistoryChanged += OnMessageHistoryChanged;
                }
                // Reads the current messages now instead of waiting for the first change event.
                UpdateStatusList();
            }
            return base.Initialize(mode);
        }

        /// <summary>
        /// Unsubscribes from both proxies whichever one Initialize used; removing a handler that
        /// was never added leaves a default event unchanged.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Minimized)
            {
                if (_dtmAxisProxy != null)
                {
                    _dtmAxisProxy.MessageHistoryChanged -= OnMessageHistoryChanged;
                }
                if (_dtmController != null)
                {
                    _dtmController.MessageHistoryChanged -= OnMessageHistoryChanged;
                }
            }
            return base.Release(mode);
        }

        /// <summary>
        /// Example: an axis with AxisId 3 gives "Axis 3"; with no axis the id is "Controller", even
        /// when no controller is set either.
        /// </summary>
        protected override string GetSourceItemId()
        {
            string id = "Controller";
            if (_dtmAxisProxy != null)
            {
                id = string.Format("Axis {0}", _dtmAxisProxy.AxisId);
            }
            return id;
        }

        #endregion

        #region Status list

        /// <summary>
        /// Reads the history messages again, the axis's if an axis is set, else the controller's.
        /// </summary>
        public void UpdateStatusList()
        {
            // Stays null when neither proxy is set or the proxy returns null, which ends in an
            // empty list below.
            List<HistoryMessage> messages = null;
            if (_dtmAxisProxy != null)
            {
                messages = _dtmAxisProxy.HistoryMessageItems;
            }
            else if (_dtmController != null)
            {
                messages = _dtmController.HistoryMessageItems;
            }

            // A new list rather than clearing the old one, so the setter fires and bindings see
            // the change.
            var historyMessages = new List<HistoryMessageViewModel>();
            if (messages != null)
            {
                foreach (HistoryMessage message in messages)
                {
                    var historyMessage = new HistoryMessageViewModel(message);
                    // A message without solutions still gets a row, with an empty SolutionItems
                    // list.
                    if (message.SolutionItems != null)
                    {
                        foreach (HistoryMessageSolution solution in message.SolutionItems)
                        {
                            var solutionViewModel = new HistoryMessageSolutionViewModel { Solution = solution };
                            // Routes the row's selection back to OnSelectedSolution.
                            solutionViewModel.SelectedSolution += OnSelectedSolution;
                            historyMessage.SolutionItems.Add(solutionViewModel);
                        }
                    }
                    historyMessages.Add(historyMessage);
                }
            }
            // Assigned once after every row is built, so the view never sees a half-filled list.
            HistoryMessages = historyMessages;
        }

        /// <summary>
        /// Rebuilds the whole list on every change; sender and arguments are not used.
        /// </summary>
        private void OnMessageHistoryChanged(object sender, EventArgs e)
        {
            UpdateStatusList();
        }

        /// <summary>
        /// Diagnostic opens the diagnostics, Tuning the regulation tuning; other solutions open
        /// nothing.
        /// </summary>
        private void OnSelectedSolution(object sender, HistoryMessageSolutionEventArg e)
        {
            // When Manager is null or not a DashboardPanelManagerBase, picking a solution does
            // nothing.
            var manager = Manager as DashboardPanelManagerBase;
            if (manager != null)
            {
                switch (e.Solution)
                {
                    case HistoryMessageSolution.Diagnostic:
                        manager.OnDashboardFunctionSelected(new GenericEventArgs<DashboardFunctions>(DashboardFunctions.Diagnostics));
                        break;
                    case HistoryMessageSolution.Tuning:
                        manager.OnDashboardFunctionSelected(new GenericEventArgs<DashboardFunctions>(DashboardFunctions.RegulationTuning));
                        break;
                }
            }
        }

        #endregion
    }
}
