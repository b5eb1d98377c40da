using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CommonNetLib.Common;
using ObdeVik.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView;

namespace ObdeVik.Controls.Dashboards.Classes
{
    /// <summary>
    /// Basis class for DashboardForm.
    /// </summary>
    public class DashboardViewModelBase : UiElementViewModel
    {
        /// <summary>
        /// Name under which derived dashboards look up their transition control.
        /// </summary>
        protected const string TransitionControlName = "TransitionControl";

        private ResourceDictionary _resourceDictionary;
        private readonly ControllerViewModel _controllerViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardViewModelBase"/> class.
        /// </summary>
        /// <param name="parent">Parent UI element.</param>
        /// <param name="uniqueId">Unique identifier.</param>
        public DashboardViewModelBase(UiElementViewModel parent, string uniqueId)
            : base(parent, uniqueId, false)
        {
            // The resources are loaded before the controller lookup, in all three constructors.
            InitResources();
            _controllerViewModel = GetControllerViewModel(parent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardViewModelBase"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique identifier.</param>
        /// <param name="priority">Display priority.</param>
        public DashboardViewModelBase(string uniqueId, int priority)
            : base(uniqueId, priority)
        {
            InitResources();
            // This constructor gets no parent argument, so the lookup uses whatever Parent the
            // base constructor set. It may find no controller.
            _controllerViewModel = GetControllerViewModel(Parent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardViewModelBase"/> class.
        /// </summary>
        /// <param name="parent">Parent UI element.</param>
        /// <param name="uniqueId">Unique identifier.</param>
        /// <param name="priority">Display priority.</param>
        public DashboardViewModelBase(UiElementViewModel parent, string uniqueId, int priority)
            : base(parent, uniqueId, priority)
        {
            InitResources();
            _controllerViewModel = GetControllerViewModel(parent);
        }

        /// <summary>
        /// Event when a dashboard function is selected.
        /// </summary>
        public event EventHandler<GenericEventArgs<DashboardFunctions>> DashboardFunctionSelected;

        /// <summary>
        /// Gets ResourceDictionary.
        /// </summary>
        public ResourceDictionary ResourceDictionary
        {
            get { return _resourceDictionary; }
        }

        /// <summary>
        /// Gets or sets DashboardPanelManager.
        /// </summary>
        protected DashboardPanelManagerBase DashboardPanelManager { get; set; }

        private ControllerViewModel ControllerViewModel
        {
            get { return _controllerViewModel; }
        }

        /// <summary>
        /// Gets or sets DashboardType.
        /// </summary>
        public DashboardType DashboardType { get; set; }

        /// <summary>
        /// Gets or sets ParentControl.
        /// </summary>
        public FrameworkElement ParentControl { get; set; }

        /// <summary>
        /// Event when the Ui is completly initialized. (send elements to create children views)
        /// </summary>
        public event EventHandler DashboardUiInitialized;

        /// <summary>
        /// Raises event when the Ui is completly initialized. (send elements to create children views)
        /// </summary>
        /// <param name="e">The <see cref="GenericEventArgs&lt;List&lt;UiElementViewModel&gt;&gt;"/> instance .</param>
        protected virtual void OnDashboardUiInitialized(GenericEventArgs<List<UiElementViewModel>> e)
        {
            EventHandler handler = DashboardUiInitialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises event when a dashboard function is selected.
        /// </summary>
        /// <param name="e">The <see cref="GenericEventArgs&lt;DashboardFunctions&gt;"/> instance .</param>
        protected virtual void OnDashboardFunctionSelected(GenericEventArgs<DashboardFunctions> e)
        {
            EventHandler<GenericEventArgs<DashboardFunctions>> handler = DashboardFunctionSelected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Initializes view model.
        /// </summary>
        /// <param name="parentControl">The parent control.</param>
        /// <returns>true if succeeds, false if fails.</returns>
        public virtual bool InitView(FrameworkElement parentControl)
        {
            bool ret = false;

            if (parentControl != null)
            {
                ParentControl = parentControl;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Called when this dashboard is restored to normal size, so that the sibling dashboard gets a
        /// function to show; dashboards with a sibling override it.
        /// </summary>
        public virtual void CheckSiblingDeashboardFunctionId()
        {
        }

        /// <summary>
        /// Gets the controller view model.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns>ControllerViewModel.</returns>
        private ControllerViewModel GetControllerViewModel(UiElementViewModel parent)
        {
            ControllerViewModel controllerViewModel = null;

            var uiElementViewModel = parent;
            // Walks up the parent chain to the nearest ControllerViewModel. The result is null
            // when no ancestor is one.
            while (uiElementViewModel != null && !(uiElementViewModel is ControllerViewModel))
            {
                uiElementViewModel = uiElementViewModel.Parent;
            }

            if (uiElementViewModel is ControllerViewModel)
            {
                controllerViewModel = uiElementViewModel as ControllerViewModel;
            }

            return controllerViewModel;
        }

        /// <summary>
        /// Called when [maximize parent view].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnMaximizeParentView(object sender, EventArgs eventArgs)
        {
            // Runs only when not yet maximized, so a repeated event does not resize twice.
            if (IsMaximized == false)
            {
                Maximize(Parent);
                // The main dashboard is resized only when a ControllerViewModel is among the
                // ancestors.
                MaximizeMainDashboard();
                // Sibling dashboards are resized against this dashboard's ParentControl, so
                // InitView must have run first.
                MaximizeSiblings(this);
            }
        }

        /// <summary>
        /// Called when [minimize parent view].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnMinimizeParentView(object sender, EventArgs eventArgs)     
        {
            // This is the mirror of OnMaximizeParentView.
            if (IsMaximized == true)
            {
                Minimize(Parent);
                MinimizeMainDashboard();
                MinimizeSiblings(this);
            }
        }

        public void MinimizeSiblings(DashboardViewModelBase viewModel)
        {
            if (Parent != null && Parent.ChildElements != null)
            {
                foreach (var childElement in Parent.ChildElements)
                {
                    // Skips the passed view model and any children that are not dashboards.
                    if (childElement is DashboardViewModelBase && childElement.Equals(viewModel) == false)
                    {
                        (childElement as DashboardViewModelBase).Minimize(viewModel.ParentControl);
                    }
                }
            }
        }

        public void MaximizeSiblings(DashboardViewModelBase viewModel)
        {
            if (Parent != null && Parent.ChildElements != null)
            {
                foreach (var childElement in Parent.ChildElements)
                {
                    if (childElement is DashboardViewModelBase && childElement.Equals(viewModel) == false)
                    {
                        (childElement as DashboardViewModelBase).Maximize(viewModel.ParentControl);
                    }
                }
            }
        }

        /// <summary>
        /// Safe to call without a controller ancestor, because it then does nothing.
        /// </summary>
        public void MaximizeMainDashboard()
        {
            if (ControllerViewModel != null)
            {
                ControllerViewModel.MaximizeDashboard(DashboardType);
            }
        }

        public void MinimizeMainDashboard()
        {
            if (ControllerViewModel != null)
            {
                ControllerViewModel.MinimizeDashboard(DashboardType);
            }
        }

        /// <summary>
        /// Shows the element in panel.
        /// </summary>
        /// <param name="element">The element to show.</param>
        public void ShowPanelElement(UiElementViewModel element)
        {
            // Does nothing until a derived class assigns DashboardPanelManager.
            if (DashboardPanelManager != null)
            {
                DashboardPanelManager.ShowElement(element);
            }
        }

        private void InitResources()
        {
            // Loads the theme at most once per instance.
            if (_resourceDictionary == null)
            {
                // The pack-style relative URI points to Themes/Generic.xaml in the assembly that
                // contains this class. Renaming that assembly or moving the file breaks the
                // lookup.
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                _resourceDictionary = new ResourceDictionary
                                           {
                                               Source =
                                                   new Uri(String.Format(
                                                       "/{0};component/Themes/Generic.xaml",
                                                       assemblyName),
                                                           UriKind.RelativeOrAbsolute)
                                           };
            }
        }
    }
}
