using CommonNetLib.Common;

namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
{
    //--------------------------------------------------------------------
    /// <summary>
    /// View model clase for Diagnostics->Page3.
    /// </summary>
    //--------------------------------------------------------------------
    public class TestExecutionPageViewModel : PageViewModelBase
    {

        //---------------------------------------------------------------------------
        /// <summary>
        ///C'tor.
        /// </summary>
        //---------------------------------------------------------------------------
        public TestExecutionPageViewModel(string pageLabel)
            : base(pageLabel)
        {
            // Set help id for this page. 
            SetHelpId(48, 3, 0, 0);

        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// The control factory calls this method after the dynamic
        /// control generation.
        /// </summary>
        //---------------------------------------------------------------------------
        public override void InitialInit()
        {
            // Runs from DiagnosticsViewModel.GetPages right after construction, so ViewModel and
            // DtmAxis are already assigned here.
            base.Init((string)ResourceDictionaries.ResourceDictionary[Themes.ResourceKeys.LabelTestExecution]);
          
            InitControls();
        }

        private void InitControls()
        {

        }

    }

}
