/*
 * Manages the child panels of one container and keeps the container header in step with them.
 * Selecting a panel pushes it onto a history stack, updates the header label and raises
 * SelectedPanelChanged. Child panels added through AddChildElement get an Initialized handler that
 * recomputes whether the header's left/right navigation and maximize button are enabled. Maximize
 * and Minimize pass the state on to the header and re-evaluate navigation. The history stack
 * drives NavigateToPreviousPanel and NavigateToLastOpenedPanel, which treat the "all parameters"
 * panel specially by comparing labels. HeaderViewModel and PanelViewModelHistory are created on
 * first read, so their getters never return null.
 */
using System;
using CommonNetLib.MvvmFramework.Models;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Classes;
using System.Collections.Generic;
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using System.Windows;
using System.Reflection;
using System.Windows.Threading;
using CommonNetLib.Common;
using ObdeVik.Controls.Panels.ParameterPanel.Classes;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.Controls.Panels.PanelContainer.Events;

namespace ObdeVik.Controls.Panels.PanelContainer
{
    /// <summary>
    /// General PanelContainer-ViewModel implementation
    /// </summary>
    public class PanelContainerViewModel : UiElementViewModel
    {
        # region --- def. of variables ---

        /// <summary>
        /// Loaded once in the constructor from the executing assembly's Themes/Generic.xaml. Here
        /// it is read only by LabelAllParameters.
        /// </summary>
        private readonly ResourceDictionary _resourceDictionary;

        /// <summary>
        /// Backing field for IsViewMaximized. That setter also pushes the state to the header.
        /// </summary>
        private bool _isViewMaximized;

        /// <summary>
        /// Null until first read or set. The getter then creates a default header, so code should
        /// go through HeaderViewModel rather than this field.
        /// </summary>
        private PanelContainerHeaderViewModelBase _headerViewModel;

        /// <summary>
        /// Compared by reference in the setter to decide whether SelectedPanelChanged is raised.
        /// </summary>
        private PanelViewModelBase _selectedPanelViewModel;

        /// <summary>
        /// The top of the stack is the most recently selected panel. Created lazily by the property
        /// getter.
        /// </summary>
        private Stack<UiElementViewModel> _panelViewModelHistory;

        # endregion

        # region --- constructors ---

        /// <summary>
        /// Constructor of PanelContainerViewModel
        /// </summary>
        /// <param name="parent">Reference to parent model</param>
        /// <param name="uniqueId">The view model's unique id.</param>
        public PanelContainerViewModel(UiElementViewModel parent, string uniqueId)
            : base(parent, uniqueId, false)
        {
            // The relative URI names the assembly's own resource. For an assembly named "Foo", the
            // source is "/Foo;component/Themes/Generic.xaml".
            _resourceDictionary = new ResourceDictionary
            {
                Source = new Uri(String.Format("/{0};component/Themes/Generic.xaml",
                    Assembly.GetExecutingAssembly().GetName().Name), UriKind.RelativeOrAbsolute)
            };
        }

        # endregion

        # region --- properties ---

        public UiElementPanelContainer PanelContainer
        {
            get;
            set;
        }

        public PanelViewModelBase SelectedPanelViewModel
        {
            get
            {
                return _selectedPanelViewModel;
            }
            set
            {
                // History and header are updated even when the same panel is selected again. Only
                // the change event depends on a real change. Setting null clears the selection,
                // skips the history and header update, and raises the event with null if a panel
                // was selected before.
                bool changed = false;
                if (value != _selectedPanelViewModel)
                {
                    changed = true;
                    _selectedPanelViewModel = value;
                }

                if (_selectedPanelViewModel != null)
                {
                    MakeHistory(_selectedPanelViewModel);

                    // History and header are only updated when a panel is selected.
                    UpdateHeaderLabel(_selectedPanelViewModel.Label, _selectedPanelViewModel.Prefix);
                }
                if (changed)
                {
                    // Raised last, so handlers see the history and header already updated for the
                    // new selection.
                    OnRaiseSelectedPanelChanged(new SelectedPanelChangedEventArgs(_selectedPanelViewModel));
                }
            }
        }

        public Stack<UiElementViewModel> PanelViewModelHistory
        {
            get
            {
                // Initial capacity 8 is not a limit; the stack grows as needed. Assigning null
                // through the setter only makes the next read create a fresh, empty stack.
                return _panelViewModelHistory ?? (_panelViewModelHistory = new Stack<UiElementViewModel>(8));
            }
            set
            {
                _panelViewModelHistory = value;
            }
        }

        public ParameterListViewModel ParameterListViewModel
        {
            get;
            set;
        }

        public ParameterTreeViewModel ParameterTreeGridViewModel
        {
            get;
            set;
        }

        public bool IsViewMaximized
        {
            get { return _isViewMaximized; }
            // Sends the state to the header and raises PropertyChanged even when the value is
            // unchanged. It does not update navigation state; that happens only in Maximize,
            // Minimize and on panel initialisation.
            set
            {
                _isViewMaximized = value;
                if (_isViewMaximized)
                {
                    HeaderViewModel.Maximize(this);
                }
                else
                {
                    HeaderViewModel.Minimize(this);
                }

                OnPropertyChanged("IsViewMaximized");
            }
        }

        public bool NavigationLeft
        {
            get;
            set;
        }

        public bool NavigationRight
        {
            get;
            set;
        }

        public bool MaximizeView
        {
            get;
            set;
        }

        public bool MinimizeView
        {
            get;
            set;
        }

        public bool IsMaximizeAllowed
        {
            get;
            set;
        }

        /// <summary>
        /// Written only by UpdateNavigationAllowedFlag and read by UpdateNavigationState to switch
        /// the header arrows.
        /// </summary>
        protected bool IsNavigationAllowed
        {
            get;
            set;
        }

        public PanelContainerHeaderViewModelBase HeaderViewModel
        {
            get
            {
                // Creates a PanelContainerHeaderViewModelBase with id "Header" on first read. The
                // default header is not added to ChildElements.
                return _headerViewModel ?? (_headerViewModel = new PanelContainerHeaderViewModelBase(this, "Header"));
            }
            set
            {
                _headerViewModel = value; 
                OnPropertyChanged("HeaderViewModel"); 
            }
        }

        /// <summary>
        /// Returns null when the key is missing from the theme dictionary. Panel labels are
        /// compared against this value to recognise the all-parameters panel in the history.
        /// </summary>
        public string LabelAllParameters {
            get
            {
                if (_resourceDictionary.Contains(Themes.ResourceKeys.LabelAllParametersKey))
                {
                    return (string) _resourceDictionary[Themes.ResourceKeys.LabelAllParametersKey];
                }

                return null;
            }
        }

        # endregion

        # region --- commands ---

        public ICommand NavigateLeftCommand
        {
            get;
            set;
        }

        public ICommand NavigateRightCommand
        {
            get;
            set;
        }

        public ICommand MaximizeViewCommand
        {
            get;
            set;
        }

        public ICommand MinimizeViewCommand
        {
            get;
            set;
        }

        # endregion

        # region --- events ---

        /// <summary>
        /// Notify when panel view model has changed.
        /// </summary>
        public event EventHandler<SelectedPanelChangedEventArgs> SelectedPanelChanged;

        # endregion

        # region --- event handling, raisers, updater method etc.
        
        /// <summary>
        /// Initialized event handler.
        /// </summary>
        /// <param name="sender">Related sender.</param>
        /// <param name="e">Information related to the initialized event.</param>
        protected virtual void OnPanelInitialized(object sender, GenericEventArgs<UiElementInitializeMode> e)
        {
            // Runs each time a non-header child reports initialisation, so the flags reflect
            // whichever children have initialised so far. IsMaximized comes from the base class.
            UpdateNavigationState(IsMaximized);
            UpdateCurrentMaximizeAllowedState();
        }

        /// <summary>
        /// Raises a SelectedPanelChanged event.
        /// </summary>
        protected virtual void OnRaiseSelectedPanelChanged(SelectedPanelChangedEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = SelectedPanelChanged;
            if (handler != null) handler(this, e);
        }

        public override bool AddChildElement(UiElementViewModel panel)
        {
            bool retVal;
            // Header children are added without the Initialized handler, so a header's own
            // initialisation never triggers navigation or maximize updates.
            if (panel is PanelContainerHeaderViewModelBase)
            {
                retVal = base.AddChildElement(panel);
            }
            else
            {
                //set initialized event handler.
                panel.Initialized += OnPanelInitialized;
                retVal = base.AddChildElement(panel);
            }

            return retVal;
        }

        /// <summary>
        /// Matches the exact runtime type, so a derived panel type is not found for its base type.
        /// Returns the first match, or null when there is none.
        /// </summary>
        private UiElementViewModel FindChildElement(Type type)
        {
            UiElementViewModel retVal = null;
            foreach (var tempViewModel in ChildElements)
            {
                if (tempViewModel.GetType() == type)
                {
                    retVal = tempViewModel;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Unlike FindChildElement, this uses "is", so header subclasses such as combo headers also
        /// match. Returns null when ChildElements is null.
        /// </summary>
        private PanelContainerHeaderViewModelBase FindContainerHeader()
        {
            PanelContainerHeaderViewModelBase retVal = null;

            if (ChildElements != null)
            {
                foreach (var tempViewModel in ChildElements)
                {
                    if (tempViewModel is PanelContainerHeaderViewModelBase)
                    {
                        retVal = tempViewModel as PanelContainerHeaderViewModelBase;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Removes duplicate header models.
        /// </summary>
        protected void RemoveHeaderDuplicates()
        {
            if (HeaderViewModel != null)
            {
                PanelContainerHeaderViewModelBase container;
                // Removes every header-type child, not just extra copies, until none is left.
                // HeaderViewModel keeps its own reference and is unaffected.
                while ((container = FindContainerHeader()) != null)
                {
                    //In some cases a duplicate of the header will be added to the ChildElements so here it will be removed!
                    ChildElements.Remove(container);
                }
            }
        }

        /// <summary>
        /// WM_SHOW has occurred.
        /// </summary>
        public override bool Show()
        {
            // The base result is what gets returned; whether the child panels' Show calls succeed
            // does not affect it.
            bool show = base.Show();

            // With a history, only the most recent panel is shown, and only if it is initialised
            // as maximized. Without a history, every child initialised as maximized is shown.
            if ((PanelViewModelHistory != null) && (PanelViewModelHistory.Count > 0))
            {
                // Show the panel on top of the stack.
                UiElementViewModel topElement = PanelViewModelHistory.Peek();
                if ((topElement != null) && topElement.IsInitializedMaximized)
                {
                    topElement.Show();
                }
            }
            else
            {
                if (ChildElements != null)
                {
                    foreach (var tempViewModel in ChildElements)
                    {
                        if (tempViewModel.IsInitializedMaximized)
                        {
                            tempViewModel.Show();
                        }
                    }
                }
            }

            return show;
        }

        /// <summary>
        /// Maximize event handling.
        /// </summary>
        /// <returns>Returns true on success otherwise false.</returns>
        public override bool Maximize(UiElementViewModel source)
        {
            // Passing true always turns navigation off, because UpdateNavigationAllowedFlag
            // disallows navigation when maximized.
            UpdateNavigationState(true);

            if (HeaderViewModel != null)
            {
                HeaderViewModel.Maximize(this);
            }

            return base.Maximize(source);
        }

        /// <summary>
        /// Minimize event handling.
        /// </summary>
        /// <returns>Returns true on success otherwise false.</returns>
        public override bool Minimize(UiElementViewModel source)
        {
            // Navigation is re-evaluated as not maximized, so the arrows come back if more than
            // two children exist and the selected panel is not navigation-locked.
            UpdateNavigationState(false);

            if (HeaderViewModel != null)
            {
                HeaderViewModel.Minimize(this);
            }
            return base.Minimize(source);
        }

        /// <summary>
        /// Updates the Navigation Max Allowed
        /// </summary>
        private void UpdateCurrentMaximizeAllowedState()
        {
            if (HeaderViewModel != null)
            {
                // Starts from the container's own IsMaximizeAllowed. Any parameter, single-target,
                // homing or inputs/outputs panel not initialised as maximized turns it off.
                // Example: IsMaximizeAllowed true, a parameter panel initialised maximized and a
                // homing panel not, gives false. Other child types are ignored.
                bool maxAllowed = IsMaximizeAllowed;
                foreach (var viewModel in ChildElements)
                {
                    if (viewModel is ParameterPanel.ParameterPanelViewModel ||
                        viewModel is CommanderPanel.SingleTargetPanelViewModel ||
                        viewModel is CommanderPanel.HomingPanelViewModel ||
                        viewModel is InputsOutputsPanel.InputsOutputsPanelViewModel)
                    {
                        if (viewModel.IsInitializedMaximized == false)
                        {
                            maxAllowed = false;
                            break;
                        }
                    }
                }

                HeaderViewModel.IsMaximizeAllowed = maxAllowed;
            }
        }

        /// <summary>
        /// Updates the header label.
        /// </summary>
        /// <param name="label">String which contains the label.</param>
        public virtual void UpdateHeaderLabel(string label, string prefix)
        {
            var container = HeaderViewModel;

            if (container != null)
            {
                // A maximized combo header shows the panel through its combo selection instead of
                // its label, so the label is cleared there. Every other header gets prefix and
                // label directly.
                if (container is PanelContainerComboHeaderViewModel)
                {
                    var comboHeaderViewModel = container as PanelContainerComboHeaderViewModel;
                    if (comboHeaderViewModel.IsMaximized == false)
                    {
                        container.Prefix = prefix;
                        container.Label = label;
                    }
                    else
                    {
                        UpdateHeaderComboSelection(label, comboHeaderViewModel);
                        comboHeaderViewModel.Label = "";
                        comboHeaderViewModel.Prefix = prefix;
                    }
                }
                else
                {
                    container.Prefix = prefix;
                    container.Label = label;
                }
            }
        }

        /// <summary>
        /// Updates the header label.
        /// </summary>
        /// <param name="label">String which contains the label.</param>
        private void UpdateHeaderLabel(string label)
        {
            // Only combo headers are touched; a plain header keeps its label.
            if (HeaderViewModel is PanelContainerComboHeaderViewModel)
            {
                var comboHeaderViewModel = HeaderViewModel as PanelContainerComboHeaderViewModel;
                comboHeaderViewModel.Label = label;
            }
        }

        /// <summary>
        /// Updates the Header Combo Selection.
        /// </summary>
        /// <param name="label">String which contains the label.</param>
        /// <param name="comboHeaderViewModel">View model for combo header.</param>
        private void UpdateHeaderComboSelection(string label, PanelContainerComboHeaderViewModel comboHeaderViewModel)
        {
            if (comboHeaderViewModel != null)
            {
                // The index counts combo items in order, and the first item equal to the label
                // wins. If nothing matches, SelectedComboIndex keeps its previous value.
                int index = 0;
                foreach (var comboItem in comboHeaderViewModel.ComboItems)
                {
                    if (label == comboItem)
                    {
                        comboHeaderViewModel.SelectedComboIndex = index;
                        break;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Restores the selected previously the all parameters panel if it is not selected.
        /// </summary>
        /// <param name="dashboard">The dashboard.</param>
        private void RestoreSelectedPreviouslyAllParametersPanel(DashboardPanelManagerBase dashboard)
        {
            // TrimExcess only shrinks storage and does not change the contents. Stack.ToArray
            // returns items in pop order, so array[0] is the current panel and array[1] the one
            // selected before it.
            PanelViewModelHistory.TrimExcess();
            if (PanelViewModelHistory.Count > 1)
            {
                UiElementViewModel[] array = PanelViewModelHistory.ToArray(); UiElementViewModel selected = array[1];
                // Switches back only when the earlier panel's label equals LabelAllParameters.
                if (selected.Label == LabelAllParameters)
                {
                    dashboard.NavigateTo(this, selected);
                }
            }
        }

        /// <summary>
        /// Updates the navigation state.
        /// </summary>
        /// <param name="maximized">True if the control is in the maximized state otherwise, false.</param>
        protected void UpdateNavigationState(bool maximized)
        {
            // The flag update returns false only when there is no header, in which case the arrows
            // are left unchanged.
            if (UpdateNavigationAllowedFlag(maximized))
            {
                EnableNavigation(IsNavigationAllowed);
            }
        }

        /// <summary>
        /// Updates the flag which indicates if the navigation is allowed.
        /// </summary>
        /// <param name="maximized">True if the control is in the maximized state otherwise, false.</param>
        /// <returns></returns>
        protected virtual bool UpdateNavigationAllowedFlag(bool maximized)
        {
            // Navigation is allowed only when not maximized and there are more than two children,
            // and then only if the selected panel is not navigation-locked. Example: minimized,
            // three children, no selection gives allowed. Maximized always gives not allowed.
            bool retVal = false;
            if (HeaderViewModel != null)
            {
                retVal = true;
                if ((maximized == false) && (ChildElements != null) && (ChildElements.Count > 2))
                {
                    if (SelectedPanelViewModel != null)
                    {
                        IsNavigationAllowed = !SelectedPanelViewModel.NavigationLocked;
                    }
                    else
                    {
                        IsNavigationAllowed = true;
                    }
                }
                else
                {
                    IsNavigationAllowed = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Enables navigation.
        /// </summary>
        /// <param name="enable">True if the navigation should be enabled.</param>
        public void EnableNavigation(bool enable)
        {
            // Left and right are always switched together; the code has no case where only one
            // direction is enabled.
            if (HeaderViewModel != null)
            {
                HeaderViewModel.NavigationLeft = enable;
                HeaderViewModel.NavigationRight = enable;
            }
        }

        /// <summary>
        /// Navigates to parameter panel.
        /// </summary>
        /// <returns>True on success.</returns>
        protected bool NavigateToPanel(Type type)
        {
            // A type that is not found passes null on to the virtual overload.
            UiElementViewModel panelViewModel = FindChildElement(type);
            return NavigateToPanel(panelViewModel);
        }

        protected bool NavigateToPreviousPanel()
        {
            // GetPreviousPanel pops the current entry before navigation is attempted. The history
            // shrinks even if the virtual NavigateToPanel returns false.
            UiElementViewModel panelViewModel = GetPreviousPanel();
            return NavigateToPanel(panelViewModel);
        }

        protected virtual bool NavigateToPanel(UiElementViewModel panelViewModel)
        {
            // The base implementation navigates nowhere and reports failure; containers that
            // support navigation override it.
            return false;
        }

        private void MakeHistory(UiElementViewModel panelViewModel)
        {
            // Only back-to-back repeats are collapsed. Selecting A, B, then A leaves three
            // entries.
            if (PanelViewModelHistory.Count > 0)
            {
                if (PanelViewModelHistory.Peek() != panelViewModel)
                {
                    PanelViewModelHistory.Push(panelViewModel);
                }
            }
            else
            {
                PanelViewModelHistory.Push(panelViewModel);
            }
        }

        public void ClearHistory()
        {
            // Clears the history, so the next Show falls back to showing all initialised-maximized
            // children.
            PanelViewModelHistory.Clear();
        }

        private UiElementViewModel GetPreviousPanel()
        {
            UiElementViewModel retVal = null;
            // At least two entries are needed. The current panel is popped and the new top is only
            // peeked, so it stays on the stack as the current panel.
            if (PanelViewModelHistory.Count >= 2)
            {
                //one panel is the current one and can be removed!
                PanelViewModelHistory.Pop();
                retVal = PanelViewModelHistory.Peek();
            }

            return retVal;
        }

        public void NavigateToLastOpenedPanel(DashboardPanelManagerBase dashboard)
        {
            if (PanelViewModelHistory != null)
            {
                UiElementViewModel oldPanel = null;
                // Enumerating a Stack goes from top to bottom, so this navigates to the most
                // recent panel that is not the all-parameters panel and then stops.
                foreach (var panel in PanelViewModelHistory)
                {
                    if (panel.Label != LabelAllParameters)
                    {
                        dashboard.NavigateTo(this, panel);
                        oldPanel = panel;
                        break;
                    }
                }

                if (IsViewMaximized == false)
                {
                    if (PanelViewModelHistory.Count > 0)
                    {
                        var panel = PanelViewModelHistory.Peek();
                        // When minimized, a top panel that is hidden in the minimized layout is
                        // swapped for a same-type, non-header child that is visible there.
                        if (panel != null && !panel.IsVisibleMinimized)
                        {
                            foreach (var tempPanel in ChildElements)
                            {
                                if (!(tempPanel is PanelContainerHeaderViewModelBase) 
                                    && (tempPanel.IsVisibleMinimized) 
                                    && object.ReferenceEquals(tempPanel.GetType(), panel.GetType()))
                                {
                                    dashboard.NavigateTo(this, tempPanel);
                                    oldPanel = tempPanel;
                                    break;
                                }
                            }
                        }
                    }
                
                    // The header label follows the last panel navigated to, but only combo headers
                    // take it through the private overload.
                    if (oldPanel != null)
                    {
                        UpdateHeaderLabel(oldPanel.Label); 
                    }
                }
                else
                {
                    // When maximized, returns to the all-parameters panel if it was the previous
                    // selection, and clears the combo header's label.
                    RestoreSelectedPreviouslyAllParametersPanel(dashboard);
                    UpdateHeaderLabel(string.Empty);
                }
            }
        }
        #endregion
    }
}
