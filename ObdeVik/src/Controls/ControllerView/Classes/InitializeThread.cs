/*
 * Initializes a tree of UI element view models on a background thread in two passes: first every
 * element in minimized mode, then every element in maximized mode. Callers use Init to create the
 * thread and Run to start it, Resume to let it work, Suspend to pause it, and Release to stop and
 * join it. Each pass asks the owner for its sorted element list, initializes the first element not
 * yet initialized in that mode, and then fetches the list again. RedefinePriority sets Priority to
 * 0 on a chosen panel and on its ancestors. When an element reports it is initialized, the
 * dashboard that contains it is asked to show it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CommonNetLib.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.ControllerDashboard;
using ObdeVik.Controls.Dashboards.DashboardContainer;
using ObdeVik.Controls.Dashboards.Diagnostics;
using ObdeVik.Controls.Dashboards.RegulationTuning;
using ObdeVik.Controls.Dashboards.StartupWizard;
using ObdeVik.Controls.Panels.CommanderPanel;
using ObdeVik.Controls.Panels.InputsOutputsPanel;
using ObdeVik.Controls.Panels.OverviewPanel;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.Controls.Panels.RecorderPanel;
using ObdeVik.Controls.Panels.StatusPanel;

namespace ObdeVik.Controls.ControllerView.Classes
{
    public class InitializeThread
    {
        private Thread _thread;
        private readonly UiElementViewModel _owner;
        /// <summary>
        /// Volatile so the worker sees a stop request set by Release on another thread. It is
        /// checked between elements and before each 250 ms pause, not during an Initialize call.
        /// </summary>
        private volatile bool _threadShouldStop;
        /// <summary>
        /// Created unsignaled, so after Run the worker blocks at its first WaitOne until Resume is
        /// called. Suspend pauses the worker only at the next WaitOne, never in the middle of an
        /// element's Initialize.
        /// </summary>
        private readonly ManualResetEvent _processingEvent;
        private readonly ControllerDashboardViewModel _controllerDashboardViewModel;
        private readonly AxisDashboardContainerViewModel _axisDashboardContainerViewModel;

        public InitializeThread(UiElementViewModel owner, ControllerDashboardViewModel controllerDashboardViewModel, AxisDashboardContainerViewModel axisDashboardContainerViewModel)
        {
            _owner = owner;
            _controllerDashboardViewModel = controllerDashboardViewModel;
            _axisDashboardContainerViewModel = axisDashboardContainerViewModel;
            _processingEvent = new ManualResetEvent(false);
        }

        public bool IsAlive
        {
            get { return (_thread != null) && (_thread.IsAlive); }
        }

        /// <summary>
        /// Raised from Initialize, so it normally runs on the worker thread. It acts only when an
        /// element that is hidden becomes visible in the reported mode. The controller dashboard is
        /// checked first, so an element found in both trees is shown only there.
        /// </summary>
        void OnUiElementInitialized(object sender, GenericEventArgs<UiElementInitializeMode> e)
        {
            UiElementViewModel viewModel = sender as UiElementViewModel;
            if (viewModel != null)
            {
                if (!viewModel.IsVisible && viewModel.IsVisibleAfterInit(e.Parameter))
                {
                    if (viewModel.ElementExistsInTree(_controllerDashboardViewModel))
                    {
                        if (_controllerDashboardViewModel != null) // should always be true
                        {
                            _controllerDashboardViewModel.ShowPanelElement(viewModel);
                        }
                    }
                    else if (viewModel.ElementExistsInTree(_axisDashboardContainerViewModel))
                    {
                        if (_axisDashboardContainerViewModel != null) // should always be true
                        {
                            _axisDashboardContainerViewModel.ShowPanelElement(viewModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only creates the thread. It returns false when a thread already exists, so a second Init
        /// without a Release in between reports failure and keeps the old thread.
        /// </summary>
        public bool Init()
        {
            bool success = false;
            LoggingOpeningView("ControllerViewModel - Init Initialize Thread Start");
            if (_thread == null)
            {
                _thread = new Thread(InitializeThreadFunction);
                if (_thread != null)
                {
                    // Thread was successfully created
                    success = true;
                }
            }
            LoggingOpeningView("ControllerViewModel - Init Initialize Thread End");
            return success;
        }

        /// <summary>
        /// Spins until the new thread reports alive, then yields 1 ms. _thread is cleared only by
        /// Release, so starting again needs Release and then Init. Thread.Start on an already
        /// started thread throws ThreadStateException.
        /// </summary>
        public void Run()
        {
            if(_thread != null)
            {
                _threadShouldStop = false;
                _thread.Start();
                // Wait until thread is running
                while (!_thread.IsAlive);
                Thread.Sleep(1);
            }
        }

        public void Suspend()
        {
            if (_processingEvent != null)
            {
                _processingEvent.Reset();
            }
        }

        public void Resume()
        {
            if (_processingEvent != null)
            {
                _processingEvent.Set();
            }
        }

        #region Thread Function

        /// <summary>
        /// The body is empty, so every logging call in this class currently does nothing.
        /// </summary>
        protected void LoggingOpeningView(string msg)
        {
        }

        /// <summary>
        /// The maximized pass is tried only after the minimized pass returns true. A failure in
        /// either pass waits 250 ms before the next attempt. Once every element is initialized,
        /// both passes return true at once, so the loop keeps polling with only the 1 ms sleep
        /// until Release sets the stop flag.
        /// </summary>
        private void InitializeThreadFunction()
        {
            LoggingOpeningView("ControllerViewModel - Initialize Thread Start");
            do
            {
                if (InitializeMinimized())
                {
                    if (!InitializeMaximized())
                    {
                        if (!_threadShouldStop)
                        {
                            Thread.Sleep(250);
                        }
                    }
                }
                else
                {
                    if (!_threadShouldStop)
                    {
                        Thread.Sleep(250);
                    }
                }
                Thread.Sleep(1);
            } while (!_threadShouldStop);
            LoggingOpeningView("ControllerViewModel - Initialize Thread End");
        }

        /// <summary>
        /// Returns true when no uninitialized element is left or a stop is requested. On the first
        /// failure it tries the parent (if the parent is not yet initialized) and returns the
        /// parent's result, then ends the pass. Example: a child fails and its parent then
        /// succeeds, so the pass returns true and the outer loop goes on to the maximized pass in
        /// the same iteration. The next outer iteration rescans the list and finds the child again.
        /// </summary>
        private bool InitializeMinimized()
        {
            bool success = true;
            if (_processingEvent != null)
            {
                _processingEvent.WaitOne();
            }
            UiElementViewModel viewModel = GetFirstUninitialized(UiElementInitializeMode.Minimized);
            while ((viewModel != null) && (!_threadShouldStop))
            {
                // Subscribed before Initialize so that the Initialized event raised during the
                // call reaches OnUiElementInitialized.
                viewModel.Initialized += OnUiElementInitialized;
                success = viewModel.Initialize(UiElementInitializeMode.Minimized);
                if (success == false)
                {
                    UiElementViewModel parent = viewModel.Parent;
                    if (parent != null)
                    {
                        if (!parent.IsInitialized(UiElementInitializeMode.Minimized))
                        {
                            success = parent.Initialize(UiElementInitializeMode.Minimized);
                        }
                    }
                    break;
                }
                if (_processingEvent != null)
                {
                    _processingEvent.WaitOne();
                }
                viewModel = GetFirstUninitialized(UiElementInitializeMode.Minimized);
                Thread.Sleep(1);
            }
            return success;
        }

        /// <summary>
        /// Unlike the minimized pass, this waits on the gate after Initialize and before checking
        /// success. A failure does not fall back to the parent; it only ends the pass with false.
        /// </summary>
        private bool InitializeMaximized()
        {
            bool success = true;
            if (_processingEvent != null)
            {
                _processingEvent.WaitOne();
            }
            UiElementViewModel viewModel = GetFirstUninitialized(UiElementInitializeMode.Maximized);
            while ((viewModel != null) && (!_threadShouldStop))
            {
                viewModel.Initialized += OnUiElementInitialized;
                success = viewModel.Initialize(UiElementInitializeMode.Maximized);
                if (_processingEvent != null)
                {
                    _processingEvent.WaitOne();
                }
                if (!success)
                {
                    break;
                }
                viewModel = GetFirstUninitialized(UiElementInitializeMode.Maximized);
                Thread.Sleep(1);
            }
            return success;
        }

        /// <summary>
        /// The list is fetched again on every call, so priority changes made between picks affect
        /// which element is taken next. Null entries are skipped. Returns null when the owner is
        /// null or every element is already initialized in the given mode.
        /// </summary>
        private UiElementViewModel GetFirstUninitialized(UiElementInitializeMode mode)
        {
            UiElementViewModel viewModel = null;
            if (_owner != null)
            {
                List<UiElementViewModel> viewModels = _owner.GetSortedElementList();
                foreach (UiElementViewModel vm in viewModels)
                {
                    if (vm != null)
                    {
                        if (!vm.IsInitialized(mode))
                        {
                            viewModel = vm;
                            break;
                        }
                    }
                }
            }
            return viewModel;
        }

        /// <summary>
        /// Resume is needed so that a suspended worker blocked in WaitOne can reach the stop check
        /// before Join. The gate stays signaled afterwards. Clearing _thread lets a later Init
        /// create a new thread.
        /// </summary>
        public void Release()
        {
            LoggingOpeningView("ControllerViewModel - Release Initialize Thread Start");
            if (_thread != null)
            {
                if (_thread.IsAlive)
                {
                    _threadShouldStop = true;
                    Resume();
                    _thread.Join();
                }
                _thread = null;
            }
            LoggingOpeningView("ControllerViewModel - Release Initialize Thread End");
        }
        #endregion

        #region UiElement Priority

        /// <summary>
        /// Walks upward starting from the element itself and compares exact runtime types, so a
        /// subclass of parentType does not match. The loop ends at the first node without a parent,
        /// so that topmost node's own type is never compared.
        /// </summary>
        private bool IsParentValid(UiElementViewModel uiElementViewModel, Type parentType)
        {
            UiElementViewModel parent = uiElementViewModel;
            bool success = false;
            while (parent.Parent != null)
            {
                if (parent.GetType() == parentType)
                {
                    success = true;
                    break;
                }
                parent = parent.Parent;
            }
            return success;
        }

        /// <summary>
        /// Picks the first element in list order whose exact type is targetType and that lies under
        /// parentType. If none matches, targetObject stays null and no priority changes.
        /// </summary>
        private void SetHighPriority(Type parentType, Type targetType)
        {
            if(_owner != null)
            {
                List<UiElementViewModel> modelList = _owner.GetSortedElementList();
                UiElementViewModel targetObject = null;
                foreach (UiElementViewModel viewModel in modelList)
                {
                    if (viewModel.GetType() == targetType)
                    {
                        if (IsParentValid(viewModel, parentType))
                        {
                            targetObject = viewModel;
                            break;
                        }
                    }
                }
                SetHighPriority(targetObject);
            }
        }

        /// <summary>
        /// Example for target → panel → root: target and panel get 0, and the loop stops when the
        /// current node is root, so root's priority is left as it was.
        /// </summary>
        private void SetHighPriority(UiElementViewModel targetObject)
        {
            if(targetObject != null)
            {
                // 0 is the highest priority => Initialized first except for already initialized
                UiElementViewModel viewModel = targetObject;
                viewModel.Priority = 0;
                while(viewModel.Parent != null)
                {
                    viewModel.Priority = 0;
                    viewModel = viewModel.Parent;
                }
            }
        }

        /// <summary>
        /// Each switch raises at most one panel per dashboard, and values not listed leave
        /// priorities unchanged. Priorities are never reset here, so panels raised by earlier calls
        /// keep 0. The parameter and status panel types appear in both switches; the parent type
        /// decides which dashboard's instance is raised.
        /// </summary>
        public void RedefinePriority(ControllerViewFunctions functionIds)
        {
            // Controller
            switch (functionIds.ControllerDashboard)
            {
                case ControllerViewFunctions.ControllerDashboardFunction.Overview:
                    SetHighPriority(typeof(ControllerDashboardViewModel), typeof(OverviewPanelViewModel));
                    break;
                case ControllerViewFunctions.ControllerDashboardFunction.Status:
                    SetHighPriority(typeof(ControllerDashboardViewModel), typeof(StatusPanelViewModel));
                    break;
                case ControllerViewFunctions.ControllerDashboardFunction.Parameters:
                    SetHighPriority(typeof(ControllerDashboardViewModel), typeof(ParameterPanelViewModel));
                    break;
            }
            // Axis
            switch (functionIds.AxisDashboard)
            {
                case ControllerViewFunctions.AxisDashboardFunction.SingleTarget:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(SingleTargetPanelViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Homing:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(HomingPanelViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.InputsOutputs:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(InputsOutputsPanelViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Parameters:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(ParameterPanelViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Status:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(StatusPanelViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Startup:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(StartupWizardViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Regulation:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(RegulationTuningViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Recorder:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(RecorderPanelViewModel));
                    break;
                case ControllerViewFunctions.AxisDashboardFunction.Diagnostics:
                    SetHighPriority(typeof(AxisDashboardContainerViewModel), typeof(DiagnosticsDashboardViewModel));
                    break;
            }
        }
        #endregion
    }
}
