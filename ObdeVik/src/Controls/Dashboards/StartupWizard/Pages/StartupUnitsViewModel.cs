/*
 * Backs the startup wizard page for choosing the units of current, torque, velocity, acceleration
 * and position. Initialize walks the physical quantities of the page view model's unit proxy. It
 * wraps each of the five handled types in a UnitParameterModel and binds it to the matching combo
 * view model. Show then has each combo load its model data in a fixed order and stops at the first
 * one that fails. Show works through the models that Initialize bound, and any other quantity
 * types are ignored.
 */
using System;
using System.Linq;
using CommonNetLib.Common;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units;
using ObdeVik.Themes;
using CommonNetLib.Controls.WizardCtrl;
using CommonNetLib.CommunicationModel.Definitions;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    public class StartupUnitsViewModel : StartupWizardPageViewModelBase
    {
        /// <summary>
        /// Both constructors set the page title from the units label resource and register the same
        /// help id. They differ only in what they pass to the base class.
        /// </summary>
        public StartupUnitsViewModel(string treePageLabel)
            : base(treePageLabel)
        {
            Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelUnitsKey]);
            SetHelpId(48, 1, 5, 0);
        }

        public StartupUnitsViewModel(WizardPageViewModel parent)
            : base(parent)
        {
            Init((string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelUnitsKey]);
            SetHelpId(48, 1, 5, 0);
        }

        #region DataContext
        /// <summary>
        /// Each combo view model is created on first access, so its getter never returns null. As a
        /// result, the null checks in Show always pass, and only the result of InitModelData
        /// decides the outcome.
        /// </summary>
        private ParameterComboViewModel _currentUnitViewModel;
        public ParameterComboViewModel CurrentUnitViewModel
        {
            get
            {
                if (_currentUnitViewModel == null)
                {
                    _currentUnitViewModel = new ParameterComboViewModel();
                }
                return _currentUnitViewModel;
            }
        }

        private ParameterComboViewModel _torqueUnitViewModel;
        public ParameterComboViewModel TorqueUnitViewModel
        {
            get
            {
                if (_torqueUnitViewModel == null)
                {
                    _torqueUnitViewModel = new ParameterComboViewModel();
                }
                return _torqueUnitViewModel;
            }
        }

        private ParameterComboViewModel _velocityUnitViewModel;
        public ParameterComboViewModel VelocityUnitViewModel
        {
            get
            {
                if (_velocityUnitViewModel == null)
                {
                    _velocityUnitViewModel = new ParameterComboViewModel();
                }
                return _velocityUnitViewModel;
            }
        }

        private ParameterComboViewModel _accelerationUnitViewModel;
        public ParameterComboViewModel AccelerationUnitViewModel
        {
            get
            {
                if (_accelerationUnitViewModel == null)
                {
                    _accelerationUnitViewModel = new ParameterComboViewModel();
                }
                return _accelerationUnitViewModel;
            }
        }

        private ParameterComboViewModel _positionUnitViewModel;
        public ParameterComboViewModel PositionUnitViewModel
        {
            get
            {
                if (_positionUnitViewModel == null)
                {
                    _positionUnitViewModel = new ParameterComboViewModel();
                }
                return _positionUnitViewModel;
            }
        }
        #endregion

        /// <summary>
        /// Each unit model wraps the proxy for one physical quantity. A model is assigned only when
        /// the unit list holds that type and stays null otherwise.
        /// </summary>
        private UnitParameterModel _currentUnitModel;
        private UnitParameterModel _torqueUnitModel;
        private UnitParameterModel _velocityUnitModel;
        private UnitParameterModel _accelerationUnitModel;
        private UnitParameterModel _positionUnitModel;

        #region WizardPageViewModel

        /// <summary>
        /// Returns the result of connecting models to parameters. That result is false only when no
        /// page view model is present.
        /// </summary>
        public override bool Initialize()
        {
            return ConnectModelsWithParameters();
        }

        /// <summary>
        /// The steps run in sequence, and each depends on the previous one succeeding. For example,
        /// if the velocity combo's InitModelData returns false, the acceleration and position
        /// combos are never loaded and Show returns false.
        /// </summary>
        public override bool Show()
        {
            bool returnValue = false;

            if (null != CurrentUnitViewModel)
            {
                returnValue = CurrentUnitViewModel.InitModelData();
            }
            if (returnValue && (null != TorqueUnitViewModel))
            {
                returnValue = TorqueUnitViewModel.InitModelData();
            }
            if (returnValue && (null != VelocityUnitViewModel))
            {
                returnValue = VelocityUnitViewModel.InitModelData();
            }
            if (returnValue && (null != AccelerationUnitViewModel))
            {
                returnValue = AccelerationUnitViewModel.InitModelData();
            }
            if (returnValue && (null != PositionUnitViewModel))
            {
                returnValue = PositionUnitViewModel.InitModelData();
            }
            return returnValue;
        }
        #endregion

        /// <summary>
        /// The result reflects only whether PageViewModel exists. It is true even when Units is
        /// null or none of the five types appear. If a type occurs twice in the list, the later
        /// entry replaces the model and the combo is bound again with that entry.
        /// </summary>
        private bool ConnectModelsWithParameters()
        {
            bool returnValue = false;

            if (null != PageViewModel)
            {
                ParameterUnitsProxy units = PageViewModel.Units;
                // The drive object is read only in the velocity, acceleration and position cases,
                // which supply object help ids. Current and torque get no object help id.
                DcsCanOpenDrive canOpen = PageViewModel.DcsCanOpenDrive;

                if (null != units)
                {
                    foreach (ParameterPhysicalQuantityProxy physicalQuantity in units.PhysicalQuantityItems)
                    {
                        switch (physicalQuantity.Type)
                        {
                            case ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions.PhysicalQuantityType.Current:
                                _currentUnitModel = new UnitParameterModel(physicalQuantity);
                                // The combo's own label is turned off before the combo is bound to
                                // its new model.
                                CurrentUnitViewModel.ShowLabel = false;
                                CurrentUnitViewModel.InitModel(_currentUnitModel);
                                break;
                            case ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions.PhysicalQuantityType.Torque:
                                _torqueUnitModel = new UnitParameterModel(physicalQuantity);
                                TorqueUnitViewModel.ShowLabel = false;
                                TorqueUnitViewModel.InitModel(_torqueUnitModel);
                                break;
                            case ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions.PhysicalQuantityType.Velocity:
                                _velocityUnitModel = new UnitParameterModel(physicalQuantity);
                                VelocityUnitViewModel.ShowLabel = false;
                                VelocityUnitViewModel.InitModel(_velocityUnitModel);
                                // Points the velocity combo's object help at the drive's SI unit
                                // velocity entry, using its CANopen index and subindex. The
                                // acceleration and position cases below do the same with their own
                                // entries.
                                VelocityUnitViewModel.SetObjectHelpId(canOpen.SIUnitVelocity.Index, canOpen.SIUnitVelocity.SubIndex);
                                break;
                            case ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions.PhysicalQuantityType.Acceleration:
                                _accelerationUnitModel = new UnitParameterModel(physicalQuantity);
                                AccelerationUnitViewModel.ShowLabel = false;
                                AccelerationUnitViewModel.InitModel(_accelerationUnitModel);
                                AccelerationUnitViewModel.SetObjectHelpId(canOpen.SIUnitAcceleration.Index, canOpen.SIUnitAcceleration.SubIndex);
                                break;
                            case ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions.PhysicalQuantityType.Position:
                                _positionUnitModel = new UnitParameterModel(physicalQuantity);
                                PositionUnitViewModel.ShowLabel = false;
                                PositionUnitViewModel.InitModel(_positionUnitModel);
                                PositionUnitViewModel.SetObjectHelpId(canOpen.SIUnitPosition.Index, canOpen.SIUnitPosition.SubIndex);
                                break;
                            // Physical quantity types other than the five handled above have no
                            // combo on this page and are skipped.
                            default:
                                break;
                        }

                    }
                }
                // Set once a page view model is present, whether or not any unit proxy or matching
                // quantity was found.
                returnValue = true;
            }

            return returnValue;
        }
    }
}
