/*
 * Builds a three-page diagnostics wizard for one axis and hands each page the shared objects it
 * needs. Init(axis, controller) stores both proxies, subscribes to the axis's state, communication
 * and label events, and copies their current values. Init(parameterDictionary) stores the
 * dictionary separately. GetPages then creates the introduction, system configuration and test
 * execution pages, gives each the axis and this view model, runs their InitialInit and adds them.
 * GetViewType maps each page view model type to its view. GetPages passes the axis on to the
 * pages, so Init(axis, controller) needs to run first or the pages get a null axis.
 */
using System;
using System.Windows;
using CommonNetLib.Common;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.Controls.Dashboards.Diagnostics.Pages;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.Themes;

namespace ObdeVik.Controls.Dashboards.Diagnostics
{
    /// <summary>
    /// Pages reach the controller and parameter dictionary through this object, which they hold in
    /// their ViewModel property, rather than holding copies themselves.
    /// </summary>
    public class DiagnosticsViewModel : WizardViewModelBase
    {
        #region Fields

        /// <summary>
        /// Set only by Init when both arguments are non-null; pages use it to suspend and resume
        /// communication.
        /// </summary>
        private DtmControllerProxy _dtmController;

        /// <summary>
        /// The axis whose events this view model listens to and which every page receives in
        /// GetPages.
        /// </summary>
        private DtmAxisProxy _dtmAxis;

        /// <summary>
        /// Can be replaced at any time through the property setter; pages read it each time they
        /// need it, so they see the latest value.
        /// </summary>
        private ParameterDictionaryProxy _parameterDictionary;

        #endregion //Fields

        #region Properties

        public DtmControllerProxy DtmController
        {
            get
            {
                return _dtmController;
            }
        }

        public DtmAxisProxy DtmAxis
        {
            get
            {
                return _dtmAxis;
            }
        }

        public ParameterDictionaryProxy ParameterDictionary
        {
            get
            {
                return _parameterDictionary;
            }

            set
            {
                _parameterDictionary = value;
            }
        }

        #endregion //Properties

        //------------------------------------------------------------------------
        /// <summary>
        /// Initializes object.
        /// </summary>
        /// <returns>True on success.</returns>
        //------------------------------------------------------------------------
        public bool Init(DtmAxisProxy dtmAxis, DtmControllerProxy dtmController)
        {
            // Both proxies are required. If either is null, nothing is stored or subscribed and
            // earlier values are kept.
            if ((dtmAxis != null) && (dtmController != null))
            {
                _dtmController = dtmController;
                _dtmAxis = dtmAxis;

                // Subscriptions are added on every successful call, so calling Init twice with the
                // same axis attaches each handler twice.
                _dtmAxis.Cia402StateChanged += OnCia402StateChanged;
                _dtmAxis.CommunicationStateChanged += OnCommunicationStatusChanged;
                _dtmAxis.LabelChanged += OnAxisLabelChanged;

                // The current values are copied right away, so the view shows the axis state
                // before any change event arrives.
                Cia402Status = _dtmAxis.Cia402Status;
                CommunicationStatus = _dtmAxis.CommunicationStatus;
                AxisLabel = _dtmAxis.Label;
            }

            // Reads the stored fields rather than the arguments. A call with null arguments
            // therefore still returns true if an earlier call succeeded.
            return ((DtmAxis != null) && (DtmController != null));
        }


        //--------------------------------------------------------------------
        /// <summary>
        /// Initializes the ParameterDictionary.
        /// </summary>
        //--------------------------------------------------------------------
        public bool Init(ParameterDictionaryProxy parameterDictionary)
        {
            // Null is accepted and stored, and then the method returns false.
            ParameterDictionary = parameterDictionary;
            return _parameterDictionary != null;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Creates new page objects.
        /// </summary>
        //--------------------------------------------------------------------
        protected override void GetPages()
        {
            // Create the page models
            IntroductionPageViewModel pageModel1 =
                new IntroductionPageViewModel((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelIntroductionKey])
                {
                    DtmAxis = DtmAxis,
                    ViewModel = this,
                    PageState = WizardPageState.Normal
                };

            // Each page is initialised right after construction, once DtmAxis and ViewModel are
            // set, because InitialInit may read them.
            pageModel1.InitialInit();

            SystemConfigurationPageViewModel pageModel2 =
                new SystemConfigurationPageViewModel((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelSystemConfiguration])
                {
                    DtmAxis = DtmAxis,
                    ViewModel = this,
                    PageState = WizardPageState.Normal
                };

            pageModel2.InitialInit();

            TestExecutionPageViewModel pageModel3 =
                new TestExecutionPageViewModel((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelTestExecution])
                {
                    DtmAxis = DtmAxis,
                    ViewModel = this,
                    PageState = WizardPageState.Normal
                };

            pageModel3.InitialInit();

            // Pages are added only after all three are initialised, in the order introduction,
            // system configuration, test execution.
            AddPage(pageModel1);
            AddPage(pageModel2);
            AddPage(pageModel3);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the view type corresponding with the page view model type.
        /// </summary>
        /// <param name="viewModelType">View model type.</param>
        /// <returns>View type.</returns>
        //----------------------------------------------------------------------
        protected override Type GetViewType(Type viewModelType)
        {
            // Stays null for a null or unrecognised type. Only exact type matches count, so a
            // subclass of a page view model gets no view.
            Type viewType = null;
            if (viewModelType != null)
            {
                if (viewModelType == typeof(IntroductionPageViewModel))
                {
                    viewType = typeof(IntroductionPageView);
                }

                else if (viewModelType == typeof(SystemConfigurationPageViewModel))
                {
                    viewType = typeof(SystemConfigurationPageView);
                }

                else if (viewModelType == typeof(TestExecutionPageViewModel))
                {
                    viewType = typeof(TestExecutionPageView);
                }
            }

            return viewType;
        }

    }
}
