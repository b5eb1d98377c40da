/*
 * Wizard view model that tunes one axis over two pages: current control first, then position
 * control. Init(axis, controller) stores both proxies, subscribes to the axis's state,
 * communication and label changes and copies their current values. Init(dictionary) stores the
 * parameter dictionary. GetPages builds both page models from whatever axis is stored at that
 * moment, and GetViewType maps each page model type to its view.
 */
using System;
using CommonNetLib.Controls.WizardCtrl;
using ObdeVik.Controls.Dashboards.RegulationTuning.Pages;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;

namespace ObdeVik.Controls.Dashboards.RegulationTuning
{
    /// <summary>
    /// Two-page control-loop tuning wizard (current loop, then position loop) bound to one axis
    /// and its controller.
    /// </summary>
    public class RegulationWizardViewModel : WizardViewModelBase
    {
        #region Fields

        private DtmControllerProxy _dtmController;

        private DtmAxisProxy _dtmAxis;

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
        /// Initializes object with the axis to tune and its controller.
        /// </summary>
        /// <returns>True on success.</returns>
        //------------------------------------------------------------------------
        public bool Init(DtmAxisProxy dtmAxis, DtmControllerProxy dtmController)
        {
            // Both proxies must be non-null; otherwise nothing is stored or subscribed and any
            // earlier proxies stay in place.
            if ((dtmAxis != null) && (dtmController != null))
            {
                _dtmController = dtmController;
                _dtmAxis = dtmAxis;

                // Subscribing before the copy below means later changes reach the wizard, while
                // the copy supplies the values the axis already has.
                _dtmAxis.Cia402StateChanged += OnCia402StateChanged;
                _dtmAxis.CommunicationStateChanged += OnCommunicationStatusChanged;
                _dtmAxis.LabelChanged += OnAxisLabelChanged;

                Cia402Status = _dtmAxis.Cia402Status;
                CommunicationStatus = _dtmAxis.CommunicationStatus;
                AxisLabel = _dtmAxis.Label;
            }

            // The result reflects the stored proxies, not the arguments: after one successful
            // call, a later call with a null axis still returns true.
            return ((DtmAxis != null) && (DtmController != null));
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Initializes the ParameterDictionary the pages look their parameters up in.
        /// </summary>
        //--------------------------------------------------------------------
        public bool Init(ParameterDictionaryProxy parameterDictionary)
        {
            ParameterDictionary = parameterDictionary;
            // True only for a non-null dictionary; passing null clears any earlier one and returns
            // false.
            return _parameterDictionary != null;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// Creates new page objects.
        /// </summary>
        //--------------------------------------------------------------------
        protected override void GetPages()
        {
            // The axis and this wizard are set by the object initializer, so both are in place
            // when InitialInit runs below.
            DesignCurrentControlPageViewModel pageModel1 = new DesignCurrentControlPageViewModel(null)
            {
                DtmAxis = DtmAxis,
                ViewModel = this
            };

            pageModel1.InitialInit();

            DesignPositionControlPageViewModel pageModel2 = new DesignPositionControlPageViewModel(null)
            {
                DtmAxis = DtmAxis,
                ViewModel = this
            };

            pageModel2.InitialInit();

            // Adding order sets page order: the current-control page comes first, the
            // position-control page second.
            AddPage(pageModel1);
            AddPage(pageModel2);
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
            // A page model type other than the two built in GetPages yields null.
            Type viewType = null;
            if (viewModelType == typeof(DesignCurrentControlPageViewModel))
            {
                viewType = typeof(DesignCurrentControlPageView);
            }
            else if (viewModelType == typeof(DesignPositionControlPageViewModel))
            {
                viewType = typeof(DesignPositionControlPageView);
            }

            return viewType;
        }
    }
}
