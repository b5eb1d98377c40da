/*
 * Startup wizard page for touch probe settings, wrapping a TouchProbeViewModel that is built on
 * first access from the wizard's parameter dictionary, inputs/outputs and drive objects.
 * Initialize builds and initializes it and hides the page when IsTouchProbeSupported is false.
 * Show and Hide forward to it, and Release drops it so the next access builds a fresh one.
 */
using CommonNetLib.Common;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Controls.Classes.TouchProbe;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
  public class StartupTouchProbeViewModel : StartupWizardPageViewModelBase
  {
    private TouchProbeViewModel _touchProbeViewModel;

    public TouchProbeViewModel TouchProbeViewModel
    {
      get
      {
        // Lazy creation needs PageViewModel to be set, since its InputsOutputs is read directly
        // here.
        if (_touchProbeViewModel == null)
        {
          TouchProbeViewModel = new TouchProbeViewModel(ParameterDictionary, PageViewModel.InputsOutputs, DcsCanOpenDrive, DcsElvetraDrive);
        }

        return _touchProbeViewModel;
      }
      private set
      {
        if (value != _touchProbeViewModel)
        {
          _touchProbeViewModel = value;
          OnPropertyChanged("TouchProbeViewModel");
        }
      }
    }

    public override bool Initialize()
    {
      // Reading the property here is what creates the touch probe view model if none exists yet.
      if(TouchProbeViewModel != null)
      {
        TouchProbeViewModel.Initialize();
        IsVisible = TouchProbeViewModel.IsTouchProbeSupported;
      }

      return base.Initialize();
    }

    public override bool Release()
    {
      // The field is cleared directly, bypassing the setter, so no property change is raised; a
      // later access through the property rebuilds the object.
      if(_touchProbeViewModel != null)
      {
        _touchProbeViewModel.Release();
        _touchProbeViewModel = null;
      }

      return base.Release();
    }

    public override bool Show()
    {
      // The field is used rather than the property so that showing or hiding never builds the
      // touch probe view model.
      if(_touchProbeViewModel != null)
      {
        _touchProbeViewModel.Show();
      }

      return base.Show();
    }

    public override bool Hide()
    {
      if(_touchProbeViewModel != null)
      {
        _touchProbeViewModel.Hide();
      }

      return base.Hide();
    }

    public StartupTouchProbeViewModel(string pageLabel) : base(pageLabel)
    {
      SetHelpId(48, 1, 14, 0);
    }

    public StartupTouchProbeViewModel(WizardPageViewModel parent) : base(parent)
    {
      // The parent-based constructor takes its page label from the touch probe resource string.
      Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelTouchProbeKey]);
      SetHelpId(48, 1, 14, 0);
    }
  }
}
