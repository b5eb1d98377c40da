/*
 * Provides the shared base for the diagnostics wizard pages. Each page keeps a link back to the
 * owning DiagnosticsViewModel and to the axis proxy, and reaches the controller and parameter
 * dictionary through that link. The base offers helpers to show a movement warning and to suspend
 * or resume controller communication. It also supplies do-nothing defaults for InitialInit,
 * StoreParameterValues, Show and Hide. Show and Hide always report success, and the null-guarded
 * helpers quietly do nothing until ViewModel is assigned.
 */
using System.Windows;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmController;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.Common;
using CommonNetLib.Controls.MessageBoxCtrl;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
{
    //-------------------------------------------------------------------------------------------
    /// <summary>
    /// Base clase for Diagnostics Page View Models.
    /// </summary>
    //-------------------------------------------------------------------------------------------
    public class PageViewModelBase : WizardPageViewModel
    {
        #region Fields

        /// <summary>
        /// Assigned by DiagnosticsViewModel.GetPages through an object initializer. It stays null
        /// for a page built any other way.
        /// </summary>
        private DiagnosticsViewModel _viewModel;

        /// <summary>
        /// Same axis instance as DiagnosticsViewModel.DtmAxis, copied in when the page is created.
        /// Replacing the owner's axis later does not update it.
        /// </summary>
        private DtmAxisProxy _dtmAxis;

        #endregion //Fields

        #region Constructor

        //--------------------------------------------------------------------
        /// <summary>
        /// C'tor.
        /// </summary>
        //--------------------------------------------------------------------
        public PageViewModelBase(string pageLabel) : base(pageLabel, true)
        {
        }

        #endregion

        #region Properties

        public DiagnosticsViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }

            set
            {
                _viewModel = value;
            }
        }

        public DtmAxisProxy DtmAxis
        {
            get
            {
                return _dtmAxis;
            }

            set
            {
                _dtmAxis = value;
            }
        }

        #endregion //Properties

        //--------------------------------------------------------------------
        /// <summary>
        /// Gets the parameter dictionary.
        /// </summary>
        //--------------------------------------------------------------------
        protected ParameterDictionaryProxy ParameterDictionary
        {
            get
            {
                // Looked up on every access rather than cached, so a dictionary set on the owner
                // after page creation is still seen. Returns null when no owner is linked.
                ParameterDictionaryProxy parameterDictionaryProxy = null;
                if (ViewModel != null)
                {
                    parameterDictionaryProxy = ViewModel.ParameterDictionary;
                }

                return parameterDictionaryProxy;
            }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Shows movement warning message.
        /// </summary>
        /// <returns>MessageBoxResult.</returns>
        //---------------------------------------------------------------------------
        protected MessageBoxResult ShowMovementWarning()
        {
            // Builds the dialog from three resource strings (reason, advice and question) and
            // returns whatever button the user chose. Callers decide whether to go ahead based on
            // the result.
            MessageBoxResult result = DaltelixMessageBox.Show(MessageType.Warning, string.Empty,
                (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.ReasonSystemMove],
                (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.AdviceEnsureFreeRunning],
                (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.QuestionContinue],
                "");
            return result;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Initializes page. Called when the dashboard is loaded.
        /// </summary>
        //---------------------------------------------------------------------------
        public virtual void InitialInit()
        {
        }
       
        protected bool SuspendCommunication()
        {
            // False means either that no owner or controller is linked or that the controller call
            // itself returned false. Callers cannot tell these two cases apart.
            bool result = false;
            if (ViewModel != null && ViewModel.DtmController != null)
            {
                // The flag values are passed straight through to the controller.
                // ResumeCommunication passes its own values, so the two calls are not symmetric in
                // their arguments.
                result = ViewModel.DtmController.SuspendCommunication(false, true);
            }

            return result;
        }

        protected void ResumeCommunication()
        {
            // Skips the call with no feedback when the owner or controller is missing, so a page
            // can call it unconditionally after SuspendCommunication.
            if (ViewModel != null && ViewModel.DtmController != null)
            {
                ViewModel.DtmController.ResumeCommunication(true, true);
            }
        }

        //------------------------------------------------------------
        public void CleanUp()
        {

        }

        #region Base methods

        //---------------------------------------------------------------------------
        /// <summary>
        /// Shows the page.
        /// </summary>
        /// <returns>True if the operation was successful.</returns>
        //---------------------------------------------------------------------------
        public override bool Show()
        {
            // Always reports success and does no work; derived pages override it when showing
            // needs an action.
            return true;
        }

        /// <summary>
        /// Same as Show: reports success without doing anything.
        /// </summary>
        public override bool Hide()
        {
            return true;
        }

        #endregion //Base methods

        //---------------------------------------------------------------------------
        /// <summary>
        /// Stores the parameter values.
        /// </summary>
        //---------------------------------------------------------------------------
        protected virtual void StoreParameterValues()
        {
        }

    }
}
