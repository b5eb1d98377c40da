/*
 * Binds a panel container to a DTM controller proxy and keeps the container in step with that
 * controller's events. Setting DtmController moves the event subscriptions from the old proxy to
 * the new one. A user-level change builds a parameter filter from the controller, applies it back
 * to the controller, and then releases every parameter panel. Navigation and header-label updates
 * go through the panel manager given to the constructor, and both do nothing when it is null.
 */
using System;
using System.Linq;
using CommonNetLib.Common;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.ControllerDashboard.PanelManager;
using ObdeVik.Controls.Panels;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.ParameterPanel;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.UserLevelManager.Definitions;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard.PanelContainers
{
   public class ControllerPanelContainerViewModel : PanelContainerViewModel
   {
      /// <summary>
      /// Backing field for DtmController; only that setter assigns it, so the event subscriptions
      /// always belong to the proxy stored here.
      /// </summary>
      private DtmControllerProxy _dtmControllerProxy;

      #region ControllerPanelContainerViewModel()

      public ControllerPanelContainerViewModel(ControllerDashboardPanelManager panelManager, UiElementViewModel parent, string uniqueId)
         : base(parent, uniqueId)
      {
         PanelManager = panelManager;
      }

      #endregion ControllerPanelContainerViewModel()

      #region Properties
      #region DtmController

      public DtmControllerProxy DtmController
      {
         get { return _dtmControllerProxy; }
         set
         {
            // Assigning the same proxy again is ignored, so its handlers are never subscribed
            // twice.
            if (!ReferenceEquals(value, _dtmControllerProxy))
            {
               // Unregister DTM events
               if (_dtmControllerProxy != null)
               {
                  // Detaching from the old proxy first stops it from calling into this container
                  // after it has been replaced.
                  _dtmControllerProxy.CommunicationStateChanged -= OnCommunicationStateChanged;
                  _dtmControllerProxy.MessageHistoryChanged -= OnMessageHistoryChanged;
                  _dtmControllerProxy.UserLevelChanged -= OnUserLevelChanged;
               }

               // Assigning null leaves the container subscribed to no controller.
               _dtmControllerProxy = value;

               // Register DTM events
               if (_dtmControllerProxy != null)
               {
                  _dtmControllerProxy.CommunicationStateChanged += OnCommunicationStateChanged;
                  _dtmControllerProxy.MessageHistoryChanged += OnMessageHistoryChanged;
                  _dtmControllerProxy.UserLevelChanged += OnUserLevelChanged;
               }
            }
         }
      }

      #endregion DtmController


      public ControllerDashboardPanelManager PanelManager { get; private set; }

      #endregion Properties

      #region Methods

      #region OnCommunicationStateChanged()

      /// <summary>
      /// Empty hooks that subclasses override; the base class ignores communication and
      /// message-history changes.
      /// </summary>
      protected virtual void OnCommunicationStateChanged(object sender, CommunicationStatusChangedEventArgs communicationStatusChangedEventArgs)
      {
      }

      #endregion OnCommunicationStateChanged()

      #region OnMessageHistoryChanged()

      protected virtual void OnMessageHistoryChanged(object sender, EventArgs eventArgs)
      {
      }

      #endregion OnMessageHistoryChanged()


      #region OnUserLevelChanged()

      /// <summary>
      /// The filter is applied before the panels are reinitialized; the event's string parameter is
      /// not used.
      /// </summary>
      private void OnUserLevelChanged(object sender, GenericEventArgs<string> e)
      {
         SetCurrentUserLevelFilter();
         ReinitializeChildPanels();
      }

      #endregion OnUserLevelChanged()

      #region NavigateToPanel()

      /// <summary>
      /// Reports true whenever a panel manager exists, whatever NavigateTo itself does, and false
      /// without one.
      /// </summary>
      protected override bool NavigateToPanel(UiElementViewModel panelViewModel)
      {
         var result = false;
         if (PanelManager != null)
         {
            PanelManager.NavigateTo(this, panelViewModel);
            result = true;
         }
         return result;
      }

      #endregion NavigateToPanel()

      #region UpdateHeaderLabel()

      public override void UpdateHeaderLabel(string label, string prefix)
      {
         if (PanelManager != null)
         {
            // InternalUpdate is set here but never cleared in this method; without a panel manager
            // the label stays unchanged.
            PanelManager.InternalUpdate = true;
            base.UpdateHeaderLabel(label, prefix);
         }
      }

      #endregion UpdateHeaderLabel()

      #region GetUserLevelFilter()

      /// <summary>
      /// Returns null when there is no controller, or when the controller returns no filter or a
      /// filter with no parameter ids, so an empty filter is never applied.
      /// </summary>
      protected virtual ParameterFilterProxy GetUserLevelFilter()
      {
         ParameterFilterProxy result = null;
         if (_dtmControllerProxy != null)
         {
            var parameterFilter = _dtmControllerProxy.CreateParameterFilter(
               16777216,
               UserLevelManagerDefinitions.FunctionDataControllerDashboardParameterPanel);
            if (parameterFilter != null && parameterFilter.ParameterUniqueIds.Any())
            {
               result = parameterFilter;
            }
         }
         return result;
      }

      #endregion GetUserLevelFilter()

      #region ReinitializeChildPanels()

      /// <summary>
      /// Visible parameter panels record their current mode as the after-init visibility, except an
      /// All-Parameters panel that is not maximized. Every parameter panel, visible or not, is then
      /// released in both modes. For example, a visible minimized filter panel gets
      /// SetAfterInitVisibility(Minimized, true), while a visible minimized All-Parameters panel is
      /// skipped but still released.
      /// </summary>
      protected virtual void ReinitializeChildPanels()
      {
         foreach(var childElement in ChildElements)
         {
            if (childElement is ParameterPanelViewModel)
            {
               if (childElement.IsVisible)
               {
                  if ((childElement.Label == LabelAllParameters && childElement.IsMaximized)
                     || childElement.Label != LabelAllParameters)
                  {
                     childElement.SetAfterInitVisibility(childElement.IsMaximized ? UiElementInitializeMode.Maximized : UiElementInitializeMode.Minimized, true);
                  }
               }
               childElement.Release(UiElementInitializeMode.Maximized);
               childElement.Release(UiElementInitializeMode.Minimized);
            }
         }
      }

      #endregion ReinitializeChildPanels()

      #region SetUserLevelFilter()

      /// <summary>
      /// Returns false when either the filter or the controller is null, and otherwise returns the
      /// controller's result.
      /// </summary>
      private bool SetUserLevelFilter(ParameterFilterProxy userLevelFilter)
      {
         bool result = false;
         if (userLevelFilter != null && _dtmControllerProxy != null)
         {

            result = _dtmControllerProxy.SetUserLevelFilter(userLevelFilter);
         }
         return result;
      }

      #endregion SetUserLevelFilter()

      #region SetCurrentUserLevelFilter()

      /// <summary>
      /// When no usable filter exists, the controller's current filter is left in place; the result
      /// of SetUserLevelFilter is discarded.
      /// </summary>
      protected void SetCurrentUserLevelFilter()
      {
         var parameterFilter = GetUserLevelFilter();
         if (parameterFilter != null)
         {
            SetUserLevelFilter(parameterFilter);
         }
      }

      #endregion SetCurrentUserLevelFilter()

      #endregion Methods
   }
}
