/*
 * Overview container for the controller dashboard. When initialized minimized, it creates one
 * parameter panel for each controller filter that has parameter ids, plus an All-Parameters panel.
 * While a parameter panel is selected, its header switches between a simple header and a filter
 * combo header as the container is maximized or minimized. It also navigates to the status panel
 * when communication goes Online and navigates back when another non-Offline status arrives.
 * _statusPanelAutoNavigation records that the status panel was shown automatically, so only that
 * navigation is undone, and the flag is cleared on every change of the selected panel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonNetLib.Common;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.ControllerDashboard.PanelManager;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Classes;
using ObdeVik.Controls.Panels.PanelContainer.Events;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.Controls.Panels.StatusPanel;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmController;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard.PanelContainers
{
   public class OverviewPanelContainerViewModel : ControllerPanelContainerViewModel
   {
      #region Fields

      /// <summary>
      /// True only after AutoShowStatusPanel navigated successfully; AutoHideStatusPanel acts only
      /// while it is set.
      /// </summary>
      private bool _statusPanelAutoNavigation;

      #endregion Fields

      #region Constructors

      #region OverviewPanelContainerViewModel()

      public OverviewPanelContainerViewModel(ControllerDashboardPanelManager panelManager, UiElementViewModel parent)
         : base(panelManager, parent, "ControllerOverviewPanelContainerViewModel")
      {
         // The base constructor has already assigned PanelManager, so the simple header is created
         // here rather than returned as null.
         HeaderViewModel = CreatePanelContainerSimpleHeaderView();
      }

      #endregion OverviewPanelContainerViewModel()
      #endregion Constructors

      #region Methods

      #region OnCommunicationStateChanged()

      protected override void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs communicationStatusChangedEventArgs)
      {
         // Online shows the status panel. Offline leaves it alone. Any other status, such as a
         // disconnect, hides it again.
         if (communicationStatusChangedEventArgs.NewStatus == CommunicationStatus.Online)
         {
            AutoShowStatusPanel();
         }
         else if (communicationStatusChangedEventArgs.NewStatus != CommunicationStatus.Offline)
         {
            AutoHideStatusPanel();
         }
      }

      #endregion OnCommunicationStateChanged()

      #region OnPanelInitialized()

      /// <summary>
      /// This covers a status panel that is initialized while the controller is already Online,
      /// when no communication event would arrive to show it.
      /// </summary>
      protected override void OnPanelInitialized(object sender, GenericEventArgs<UiElementInitializeMode> e)
      {
         base.OnPanelInitialized(sender, e);
         if (sender is StatusPanelViewModel)
         {
            InitAutoShowStatusPanel(sender as StatusPanelViewModel, e.Parameter);
         }
      }

      #endregion OnPanelInitialized()

      #region OnRaiseSelectedPanelChanged()

      protected override void OnRaiseSelectedPanelChanged(SelectedPanelChangedEventArgs e)
      {
         base.OnRaiseSelectedPanelChanged(e);
         UpdateHeaderViewModel(IsMaximized);
         // Clearing the flag after any selection change means a later disconnect does not navigate
         // back from a panel selected after the automatic one.
         ResetAutoShowStatusPanel();
      }

      #endregion OnRaiseSelectedPanelChanged()

      #region UpdateNavigationAllowedFlag()

      /// <summary>
      /// When the base class reports a change and navigation is now allowed, navigation is
      /// forbidden again if any parameter panel is not initialized minimized. The return value
      /// still reports the base class's change even when this override has reversed the flag.
      /// </summary>
      protected override bool UpdateNavigationAllowedFlag(bool maximized)
      {
         var flagChanged = false;
         if (base.UpdateNavigationAllowedFlag(maximized))
         {
            flagChanged = true;
            if (IsNavigationAllowed)
            {
               foreach (var childViewModel in ChildElements)
               {
                  if (childViewModel is ParameterPanelViewModel && childViewModel.IsInitializedMinimized == false)
                  {
                     IsNavigationAllowed = false;
                     break;
                  }
               }
            }
         }
         return flagChanged;
      }

      #endregion UpdateNavigationAllowedFlag()
      #region OnHeaderComboSelectionChanged()

      private void OnHeaderComboSelectionChanged(object sender, GenericEventArgs<string> e)
      {
         if (PanelManager != null)
         {
            // The combo header raising the event is passed on as the sender, together with the
            // selected filter name.
            PanelManager.ShowParametersForFilter(sender, e.Parameter);
         }
      }


      #endregion OnHeaderComboSelectionChanged()

      #region Initialize()

      public override bool Initialize(UiElementInitializeMode mode)
      {
         // Only minimized initialization builds panels, and the user-level filter is applied
         // before they are created. At this point the header is normally the simple header from
         // the constructor, so the cast yields null and no combo items are added.
         if (mode == UiElementInitializeMode.Minimized)
         {
            SetCurrentUserLevelFilter();
            CreateParameterPanelsBasedOnFilters(HeaderViewModel as PanelContainerComboHeaderViewModel, PanelContainer);
         }
         return base.Initialize(mode);
      }

      #endregion Initialize()

      #region Maximize()

      public override bool Maximize(UiElementViewModel source)
      {
         // The target state is passed explicitly because IsMaximized has not changed yet before
         // base.Maximize runs; the same holds for Minimize.
         UpdateHeaderViewModel(true);
         return base.Maximize(source);
      }

      #endregion Maximize()

      #region Minimize()

      public override bool Minimize(UiElementViewModel source)
      {
         UpdateHeaderViewModel(false);
         return base.Minimize(source);
      }

      #endregion Minimize()
      #region CreateParameterPanelsBasedOnFilters()

      /// <summary>
      /// The controller is taken from the parent dashboard rather than from this container's
      /// DtmController, so the parent must be a ControllerDashboardViewModel. Nothing is created
      /// without a container, a dispatcher and a panel manager, or when the filters cannot be read,
      /// the filter list is empty, or the selected filter name cannot be read. Panels are created
      /// directly on the view's dispatcher thread; from any other thread they are created through a
      /// synchronous Invoke.
      /// </summary>
      private void CreateParameterPanelsBasedOnFilters(PanelContainerComboHeaderViewModel newPanelHeaderViewModel, UiElementPanelContainer panelContainerFactoryItem)
      {
         var dtmController = ((ControllerDashboardViewModel)Parent).DtmController;
         if (panelContainerFactoryItem != null && panelContainerFactoryItem.PanelContainerView.Dispatcher is Dispatcher dispatcher && PanelManager != null)
         {
            if (dtmController.GetParameterFilters(out var parameterFilters) && parameterFilters.Count > 0)
            {
               var selectedFilterName = string.Empty;
               if (dtmController.GetSelectedParameterFilter(ref selectedFilterName))
               {
                  foreach (var parameterFilter in parameterFilters)
                  {
                     var panelLabel = parameterFilter.Name;
                     if (parameterFilter.ParameterUniqueIds.Any())
                     {
                        if (dispatcher.CheckAccess())
                        {
                           CreateParametersPanelView(newPanelHeaderViewModel, panelContainerFactoryItem, panelLabel, selectedFilterName, dtmController, parameterFilter);
                        }
                        else
                        {
                           // Locals that the lambda captures; Invoke blocks until the panel has
                           // been created, so panels are added in filter order.
                           ParameterFilterProxy filterProxy = parameterFilter;
                           string name = selectedFilterName;
                           dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => CreateParametersPanelView(
                                   newPanelHeaderViewModel,
                                   panelContainerFactoryItem,
                                   panelLabel,
                                   name,
                                   dtmController,
                                   filterProxy)));
                        }
                     }
                  }
               // The All-Parameters panel is added last using the controller's own
               // ParameterFilter, even when no filter had parameter ids, as long as the filter
               // list was not empty.
               if (dispatcher.CheckAccess())
                  {
                     CreateParametersPanelView(newPanelHeaderViewModel, panelContainerFactoryItem, LabelAllParameters, selectedFilterName, dtmController, dtmController.ParameterFilter);
                  }
                  else
                  {
                     dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => CreateParametersPanelView(newPanelHeaderViewModel, panelContainerFactoryItem, LabelAllParameters, selectedFilterName, dtmController, dtmController.ParameterFilter)));
                  }
               }
            }
         }
      }

      #endregion CreateParameterPanelsBasedOnFilters()
      #region CreateParametersPanelView()

      /// <summary>
      /// The panel manager creates the panel minimized. The label is added to the combo only when a
      /// panel was actually created and a combo header was supplied, and then the panel is appended
      /// to the container's element list.
      /// </summary>
      private void CreateParametersPanelView(
         PanelContainerComboHeaderViewModel newPanelHeaderViewModel,
         UiElementPanelContainer panelContainerFactoryItem,
         string panelLabel,
         string selectedFilterName,
         DtmControllerProxy dtmControllerProxy,
         ParameterFilterProxy parameterFilterProxy)
      {
         if (PanelManager != null)
         {
            var viewDashboardParameterFilterView = PanelManager.CreateParameterPanelView(panelLabel, selectedFilterName, dtmControllerProxy, parameterFilterProxy, this, UiElementInitializeMode.Minimized, false);
            if (viewDashboardParameterFilterView != null)
            {
               if (newPanelHeaderViewModel != null)
               {
                  newPanelHeaderViewModel.ComboItems.Add(panelLabel);
               }
               panelContainerFactoryItem.PanelContainerUiElements.Add(viewDashboardParameterFilterView);
            }
         }
      }

      #endregion CreateParametersPanelView()
      #region CreatePanelContainerSimpleHeaderView()

      /// <summary>
      /// Returns null without a panel manager; the header is labelled with the manager's
      /// axis-control label.
      /// </summary>
      private PanelContainerSimpleHeaderViewModel CreatePanelContainerSimpleHeaderView()
      {
         PanelContainerSimpleHeaderViewModel newHeaderViewModel = null;
         if (PanelManager != null)
         {
            RemoveHeaderDuplicates();

            // create new view model
            newHeaderViewModel = new PanelContainerSimpleHeaderViewModel(this);

            // initialize new created view model
            newHeaderViewModel.InitPanelManager(PanelManager);
            newHeaderViewModel.Label = PanelManager.LabelAxisControl;
         }
         return newHeaderViewModel;
      }

      #endregion CreatePanelContainerSimpleHeaderView()

      #region CreatePanelContainerComboHeaderView()

      /// <summary>
      /// The combo header cannot be maximized and always starts with All-Parameters. It then lists
      /// every filter name from DtmController, including filters with no parameter ids, which get
      /// no panel. For example, filters A (with ids) and B (empty) give the items [All, A, B] but
      /// panels only for A and All.
      /// </summary>
      private PanelContainerComboHeaderViewModel CreatePanelContainerComboHeaderView()
      {
         PanelContainerComboHeaderViewModel newHeaderViewModel = null;
         if (PanelManager != null)
         {
            RemoveHeaderDuplicates();

            // create new view model
            newHeaderViewModel = new PanelContainerComboHeaderViewModel(this);

            // initialize new created view model
            newHeaderViewModel.InitPanelManager(PanelManager);
            newHeaderViewModel.Label = PanelManager.LabelAxisControl;
            newHeaderViewModel.IsMaximizeAllowed = false;
            newHeaderViewModel.ComboLabel = PanelManager.LabelActiveFilter;
            newHeaderViewModel.ComboItems = new ObservableCollection<string>
            {
               LabelAllParameters
            };

            newHeaderViewModel.ComboSelectionChanged += OnHeaderComboSelectionChanged;

            if (DtmController.GetParameterFilters(out List<ParameterFilterProxy> filters))
            {
               foreach (var filter in filters)
               {
                  var filterLabel = filter.Name;
                  newHeaderViewModel.ComboItems.Add(filterLabel);
               }
            }
         }
         return newHeaderViewModel;
      }

      #endregion CreatePanelContainerComboHeaderView()


      #region InitAutoShowStatusPanel()

      private void InitAutoShowStatusPanel(StatusPanelViewModel statusPanelViewModel, UiElementInitializeMode uiElementInitializeMode)
      {
         // Acts only for a minimized initialization while the controller is Online.
         if (DtmController != null && statusPanelViewModel != null && uiElementInitializeMode == UiElementInitializeMode.Minimized && DtmController.CommunicationStatus == CommunicationStatus.Online)
         {
            AutoShowStatusPanel();
         }
      }

      #endregion InitAutoShowStatusPanel()

      #region ResetAutoShowStatusPanel()

      private void ResetAutoShowStatusPanel()
      {
         _statusPanelAutoNavigation = false;
      }

      #endregion ResetAutoShowStatusPanel()

      #region AutoShowStatusPanel()

      /// <summary>
      /// Skipped when an automatic navigation is already recorded, when the status panel is already
      /// on top, or when the container is maximized. The flag is set only if navigation reports
      /// success.
      /// </summary>
      private void AutoShowStatusPanel()
      {
         if (_statusPanelAutoNavigation == false && IsStatusPanelVisible() == false)
         {
            if (IsMaximized == false)
            {
               if (NavigateToPanel(typeof(StatusPanelViewModel)))
               {
                  _statusPanelAutoNavigation = true;
               }
            }
         }
      }

      #endregion AutoShowStatusPanel()

      #region AutoHideStatusPanel()

      /// <summary>
      /// If the status panel is no longer on top of the history, nothing is navigated and the flag
      /// stays set until the next selection change.
      /// </summary>
      private void AutoHideStatusPanel()
      {
         if (_statusPanelAutoNavigation)
         {
            if (IsStatusPanelVisible())
            {
               NavigateToPreviousPanel();
               _statusPanelAutoNavigation = false;
            }
         }
      }

      #endregion AutoHideStatusPanel()

      #region IsStatusPanelVisible()

      /// <summary>
      /// The status panel counts as visible only when it is the top entry of the history stack; an
      /// empty history gives false.
      /// </summary>
      private bool IsStatusPanelVisible()
      {
         var result = false;
         if (PanelViewModelHistory.Count > 0)
         {
            var statusPanelViewModel = PanelViewModelHistory.Peek() as StatusPanelViewModel;
            if (statusPanelViewModel != null)
            {
               result = true;
            }
         }
         return result;
      }

      #endregion IsStatusPanelVisible()
      #region UpdateHeaderViewModel()

      /// <summary>
      /// With a parameter panel selected, maximizing replaces a simple header with a combo header,
      /// and minimizing replaces a combo header with a simple one. The old label and prefix are
      /// copied onto whichever header results. With any other panel selected, a combo header is
      /// always replaced by a simple one.
      /// </summary>
      private void UpdateHeaderViewModel(bool maximized)
      {
         if (PanelManager != null)
         {
            if (SelectedPanelViewModel is ParameterPanelViewModel)
            {
               var label = HeaderViewModel.Label;
               var prefix = HeaderViewModel.Prefix;
               if (maximized && HeaderViewModel is PanelContainerSimpleHeaderViewModel)
               {
                  HeaderViewModel = CreatePanelContainerComboHeaderView();
                  if (HeaderViewModel is PanelContainerComboHeaderViewModel panelContainerComboHeaderViewModel)
                  {
                     PanelManager.InternalUpdate = true;
                     // The combo item equal to the old label is selected; for the label B and the
                     // items [All, A, B] the index becomes 2. If no item matches,
                     // SelectedComboIndex is not set.
                     var selectedComboIndex = 0;
                     foreach (var item in panelContainerComboHeaderViewModel.ComboItems)
                     {
                        if (label == item)
                        {
                           panelContainerComboHeaderViewModel.SelectedComboIndex = selectedComboIndex;
                           break;
                        }
                        selectedComboIndex++;
                     }
                     PanelManager.InternalUpdate = false;
                  }
               }
               else if (maximized == false && HeaderViewModel is PanelContainerComboHeaderViewModel)
               {
                  HeaderViewModel = CreatePanelContainerSimpleHeaderView();
               }
               if (HeaderViewModel != null)
               {
                  HeaderViewModel.Label = label;
                  HeaderViewModel.Prefix = prefix;
               }
            }
            else if (HeaderViewModel is PanelContainerComboHeaderViewModel)
            {
               HeaderViewModel = CreatePanelContainerSimpleHeaderView();
            }
         }
      }

      #endregion UpdateHeaderViewModel()

      #endregion Methods
   }
}
