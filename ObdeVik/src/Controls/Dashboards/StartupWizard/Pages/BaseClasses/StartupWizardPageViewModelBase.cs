/*
 * Base for startup wizard pages. Each page reaches the shared parameter dictionary and drive
 * objects through the StartupWizardViewModel assigned to PageViewModel, so every accessor here
 * returns null until that property is set. SearchParameter lets a page look up one dictionary
 * entry by index and sub-index and report whether it was found.
 */
using CommonNetLib.CommunicationModel.Definitions;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses
{
  public class StartupWizardPageViewModelBase : WizardPageViewModel
  {
    #region Public properties

    public StartupWizardViewModel PageViewModel { get; set; }

    public ParameterDictionaryProxy ParameterDictionary
    {
      get
      {
        ParameterDictionaryProxy dictionary = null;

        if(PageViewModel != null)
        {
          dictionary = PageViewModel.ParameterDictionary;
        }

        return dictionary;
      }
    }

    public DcsCanOpenDrive DcsCanOpenDrive
    {
      get 
      {
        if(PageViewModel != null)
        {
          return PageViewModel.DcsCanOpenDrive;
        }

        return null;
      }
    }

    public DcsElvetraDrive DcsElvetraDrive
    {
      get
      {
        if (PageViewModel != null)
        {
          return PageViewModel.DcsElvetraDrive;
        }

        return null;
      }
    }

    #endregion
    #region Protected methods

    /// <summary>
    /// Returns true only when a dictionary is available and its search yields a non-null entry.
    /// With no dictionary the out value is null and the result is false; otherwise the out value is
    /// whatever the dictionary returned.
    /// </summary>
    protected bool SearchParameter(ushort index, byte subIndex, out ParameterEntryProxy parameterEntry)
    {
      bool success = false;

      if(ParameterDictionary != null)
      {
        parameterEntry = ParameterDictionary.SearchParameter(index, subIndex);
        if (parameterEntry != null)
        {
          success = true;
        }
      }
      else
      {
        parameterEntry = null;
      }

      return success;
    }

    #endregion

    public StartupWizardPageViewModelBase(string treePageLabel) : base(string.Empty, treePageLabel)
    {
    }

    public StartupWizardPageViewModelBase(WizardPageViewModel parent) : base(parent)
    { 
    }
  }
}
