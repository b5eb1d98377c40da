using System;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;

namespace ObdeVik.Controls.Dashboards.StartupWizard
{
  /// <summary>
  /// The wizard of one startup session: its pages, in the order of their help ids, all reach the
  /// session's dictionary and drive objects through the StartupWizardViewModel given to
  /// InitStartupViewModel.
  /// </summary>
  public class StartupWizardWizardViewModel : WizardViewModelBase
  {
    #region Member

    private StartupWizardViewModel _startupViewModel;

    #endregion

    #region Public methods

    /// <summary>
    /// Must be called before the pages are first read, because GetPages hands this view model to
    /// every page.
    /// </summary>
    public void InitStartupViewModel(StartupWizardViewModel startupViewModel)
    {
      _startupViewModel = startupViewModel;
    }

    /// <summary>
    /// True when no visible page or sub-page is in the error state.
    /// </summary>
    public bool ValidateAllPages()
    {
      bool success = true;

      foreach (WizardPageViewModel page in Pages)
      {
        success &= IsPageValid(page);
        foreach (WizardPageViewModel subPage in page.SubPages)
        {
          success &= IsPageValid(subPage);
        }
      }

      return success;
    }

    #endregion
    #region WizardViewModelBase overrides

    /// <summary>
    /// The motor page shows or hides the commutation page and enables Finish, so both are handed
    /// to it.
    /// </summary>
    protected override void GetPages()
    {
      var commutationPage = new StartupCommutationViewModel((WizardPageViewModel)null);

      AddStartupPage(new StartupMotorViewModel(this, null, commutationPage));
      AddStartupPage(new StartupSensorViewModel((WizardPageViewModel)null));
      AddStartupPage(commutationPage);
      AddStartupPage(new StartupRegulationViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupUnitsViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupLimitsViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupDeviceControlViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupDigitalInputsViewModel(null));
      AddStartupPage(new StartupDigitalOutputsViewModel(null));
      AddStartupPage(new StartupCurrentTorqueViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupVelocityViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupPositionViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupHomingViewModel((WizardPageViewModel)null));
      AddStartupPage(new StartupTouchProbeViewModel((WizardPageViewModel)null));
    }

    /// <summary>
    /// Returns null for a type without a view, so such a page shows nothing.
    /// </summary>
    protected override Type GetViewType(Type viewModelType)
    {
      Type viewType = null;

      if (viewModelType == typeof(StartupMotorViewModel)) viewType = typeof(StartupMotorView);
      else if (viewModelType == typeof(StartupSensorViewModel)) viewType = typeof(StartupSensorView);
      else if (viewModelType == typeof(StartupCommutationViewModel)) viewType = typeof(StartupCommutationView);
      else if (viewModelType == typeof(StartupRegulationViewModel)) viewType = typeof(StartupRegulationView);
      else if (viewModelType == typeof(StartupUnitsViewModel)) viewType = typeof(StartupUnitsView);
      else if (viewModelType == typeof(StartupLimitsViewModel)) viewType = typeof(StartupLimitsView);
      else if (viewModelType == typeof(StartupDeviceControlViewModel)) viewType = typeof(StartupDeviceControlView);
      else if (viewModelType == typeof(StartupDigitalInputsViewModel)) viewType = typeof(StartupDigitalInputsView);
      else if (viewModelType == typeof(StartupDigitalOutputsViewModel)) viewType = typeof(StartupDigitalOutputsView);
      else if (viewModelType == typeof(StartupCurrentTorqueViewModel)) viewType = typeof(StartupCurrentTorqueView);
      else if (viewModelType == typeof(StartupVelocityViewModel)) viewType = typeof(StartupVelocityView);
      else if (viewModelType == typeof(StartupPositionViewModel)) viewType = typeof(StartupPositionView);
      else if (viewModelType == typeof(StartupHomingViewModel)) viewType = typeof(StartupHomingView);
      else if (viewModelType == typeof(StartupTouchProbeViewModel)) viewType = typeof(StartupTouchProbeView);

      return viewType;
    }

    #endregion
    #region Private methods

    private void AddStartupPage(StartupWizardPageViewModelBase page)
    {
      page.PageViewModel = _startupViewModel;
      AddPage(page);
    }

    private static bool IsPageValid(WizardPageViewModel page)
    {
      return !page.IsVisible || page.PageState != WizardPageState.Error;
    }

    #endregion
  }
}
