/*
 * Diagnostics page for the system configuration. Its help id is set at construction, and
 * InitialInit takes the page label from the shared resource dictionary before initializing
 * controls.
 */
using CommonNetLib.Common;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
{
    public class SystemConfigurationPageViewModel : PageViewModelBase
    {
        public SystemConfigurationPageViewModel(string pageLabel) : 
            base(pageLabel)
        {
            SetHelpId(48, 3, 0, 0);
        }

        #region IPageViewModel implementation

        public override void InitialInit()
        {
            string pageLabel = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelSystemConfiguration];
            Init(pageLabel);

            InitControls();
        }
        #endregion

        private void InitControls()
        {

        }
    }
}
