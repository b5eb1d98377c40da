/*
 * Tracks an absolute encoder connected as sensor 2 of a drive axis by looking up its configuration
 * entries in the parameter dictionary, subscribing to their change notifications and answering
 * whether the drive is set up to use it as main sensor or for commutation. DtmAxis and
 * ParameterDictionary must be assigned before InitParameters, otherwise every lookup reports
 * false. A derived class supplies the encoder type, assigns the refresh-rate entry and overrides
 * the raw refresh-rate formula. When a watched entry changes, the handlers either recompute and
 * write the refresh rate or only forward the change through Changed.
 */
using System;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;

namespace ObdeVik.Common.BaseClasses
{
    public class AbsoluteEncoder
    {
        /// <summary>
        /// Raised with empty arguments when a watched configuration entry or the refresh rate
        /// changes, after the refresh rate has been recomputed where that applies.
        /// </summary>
        public event EventHandler Changed;
        public DtmAxisProxy DtmAxis
        {
            get;
            set;
        }

        public ParameterDictionaryProxy ParameterDictionary
        {
            get;
            set;
        }

        /// <summary>
        /// Numeric codes compared against the main-sensor field and both commutation fields; only
        /// Sensor2 is queried here, matching the sensor-2 type check.
        /// </summary>
        private enum EMainSensor
        {
            Sensor1 = 1,
            Sensor2 = 2,
            Sensor3 = 3
        }

        /// <summary>
        /// Stored refresh rates below this value make IsRefreshRateTooLowForMainSensor report true.
        /// </summary>
        private const ulong MinRefreshRateForMainSensor = 10000;
        private const ulong LimitForCommutation = 10000;

        /// <summary>
        /// Assigned only by derived classes; while it is null, every refresh-rate calculation and
        /// check here returns false.
        /// </summary>
        protected ParameterEntryProxy _refreshRateParameter;
        protected ParameterEntryProxy _sensorConfiguration;
        /// <summary>
        /// Field of the sensors-configuration entry whose value is compared to _absoluteEncoderType
        /// and used to find the label.
        /// </summary>
        protected ParameterStructVariableProxy _sensor2Type;
        protected ParameterEntryProxy _controlStructure;
        private ParameterStructVariableProxy _mainSensor;
        protected ParameterEntryProxy _commutationSensors;
        
        /// <summary>
        /// Relative and absolute commutation fields; IsCommutationConfiguredForSensor needs both
        /// present and accepts a match in either.
        /// </summary>
        private ParameterStructVariableProxy _commutationSensor_Relative;
        private ParameterStructVariableProxy _commutationSensor_Absolute;
       
        protected ParameterEntryProxy _polePairNumber;
        protected ParameterEntryProxy _maxMotorSpeed;

        private string _label;
        public string Label
        {
            get { return _label; }
        }

        protected enum ESensor2Type
        {
            SsiEncoder = 3,
            BissEncoder = 5,
            EnDatEncoder = 6,
        }
        /// <summary>
        /// Set by the derived class constructor; IsConfigured and InitLabel both compare sensor-2
        /// values against it.
        /// </summary>
        protected ESensor2Type _absoluteEncoderType;

        public bool IsConfigured
        {
            get
            {
                // True only when the sensor-2 type field exists, can be read and holds this
                // encoder's type code; a failed read gives false.
                bool result = false;

                if (_sensor2Type != null)
                {
                    long value = 0;
                    string unit = "";

                    if (_sensor2Type.GetValue(ref value, ref unit))
                    {
                        result = (value == (int) _absoluteEncoderType);
                    }
                }

                return result;
            }
        }

        public bool IsConfiguredForCommutation
        {
            get
            {
                // Requires the encoder to be configured and sensor 2 to appear in the relative or
                // the absolute commutation field.
                bool result = false;

                if (IsConfigured)
                {
                    result = (IsCommutationConfiguredForSensor(EMainSensor.Sensor2));
                }

                return result;
            }
        }

        public bool IsConfiguredForMainSensor
        {
            get
            {
                // Requires the encoder to be configured and the control structure's main-sensor
                // field to select sensor 2.
                bool result = false;

                if (IsConfigured)
                {
                    result = (IsMainSensorConfiguredForSensor(EMainSensor.Sensor2));
                }

                return result;
            }
        }

        protected void OnConfigurationParameterChanged(object sender, GenericEventArgs<IParameterModel> genericEventArgs)
        {
            // Handler for entries that feed the refresh-rate formula: the new rate is computed and
            // written before listeners are notified, so they read the updated value.
            CalculateRefreshRate();
            OnRaiseChangedEvent();
        }

        protected void OnRefreshRateChanged(object sender, GenericEventArgs<IParameterModel> genericEventArgs)
        {
            // The refresh-rate entry's own change is only forwarded, without recomputing.
            OnRaiseChangedEvent();
        }
        
        private void OnSensorConfigurationChanged(object sender, GenericEventArgs<IParameterModel> genericEventArgs)
        {
            OnRaiseChangedEvent();
        }

        protected virtual void OnRaiseChangedEvent()
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a null reference.
            var handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public virtual bool InitParameters()
        {
            // Every step runs even after one fails, so as many entries as possible get bound, and
            // the result is true only if all succeed. InitLabel comes last because it reads
            // _sensor2Type, which InitSensorConfiguration sets.
            bool result = InitSensorConfiguration();

            if (!InitControlStructure())
                result = false;

            if (!InitCommutationSensors())
                result = false;

            if (!InitPolePairNumber())
                result = false;

            if (!InitMaxMotorSpeed())
                result = false;

            if (!InitLabel())
                result = false;

            return result;
        }

        private bool InitLabel()
        {
            bool result = false;

            if (_sensor2Type != null)
            {
                var enumTags = new System.Collections.Generic.List<string>();
                var enumValues = new System.Collections.Generic.List<long>();

                if (_sensor2Type.GetEnumRange(ref enumTags) &&
                    _sensor2Type.GetEnumRange(ref enumValues))
                {

                    // Counts the enum values before the first one equal to this encoder type,
                    // giving its position; tags and values are assumed to share positions.
                    // Example: values [1, 3, 5] with type 3 give index 1, so the label is the
                    // second tag. A type not in the list yields the full value count, which fails
                    // the bounds check unless there are more tags than values.
                    var iterator = System.Linq.Enumerable.Count(
                        System.Linq.Enumerable.TakeWhile(enumValues, enumValue => enumValue != (int) _absoluteEncoderType));

                    if (iterator < enumTags.Count)
                    {
                        _label = enumTags[iterator];
                        result = true;
                    }
                }
            }

            return result;
        }

        private bool InitSensorConfiguration()
        {
            bool result = false;

            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                // Looks up the entry by the drive's index and subindex; success depends on finding
                // the sensor-2 type field inside it.
                _sensorConfiguration = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.SensorsConfiguration.Index,
                    DtmAxis.DcsElvetraDrive.SensorsConfiguration.SubIndex);

                if (_sensorConfiguration != null)
                {
                    _sensor2Type = _sensorConfiguration.GetStructVariable("SSensorConfigBits_Sensor2Type");
                    if (_sensor2Type != null)
                    {
                        _sensor2Type.Changed += OnSensorConfigurationChanged;
                        result = true;
                    }
                }
            }

            return result;
        }
        
        private bool InitControlStructure()
        {
            bool result = false;

            if (ParameterDictionary != null &&
                DtmAxis != null && 
                DtmAxis.DcsElvetraDrive != null)
            {
                _controlStructure = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.ControlStructure.Index,
                    DtmAxis.DcsElvetraDrive.ControlStructure.SubIndex);

                if (_controlStructure != null)
                {
                    // Only the main-sensor field is subscribed, not the whole control-structure
                    // entry.
                    _mainSensor = _controlStructure.GetStructVariable("SControlStructureBits_MainSensor");
                    if (_mainSensor != null)
                    {
                        _mainSensor.Changed += OnSensorConfigurationChanged;
                        result = true;
                    }
                }
            }

            return result;
        }

        private bool InitCommutationSensors()
        {
            bool result = false;

            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                _commutationSensors = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.CommutationSensors.Index,
                    DtmAxis.DcsElvetraDrive.CommutationSensors.SubIndex);

                if (_commutationSensors != null)
                {
                    // Here the entry itself and both fields are subscribed; a missing field makes
                    // the result false while the other field is still bound.
                    _commutationSensors.Changed += OnSensorConfigurationChanged;
                    result = true;

                    _commutationSensor_Relative = _commutationSensors.GetStructVariable("SCommutationSensorsBits_SensorRel");
                    if (_commutationSensor_Relative != null)
                    {
                        _commutationSensor_Relative.Changed += OnSensorConfigurationChanged;
                    }
                    else
                    {
                        result = false;
                    }

                    _commutationSensor_Absolute = _commutationSensors.GetStructVariable("SCommutationSensorsBits_SensorAbs");
                    if (_commutationSensor_Absolute != null)
                    {
                        _commutationSensor_Absolute.Changed += OnSensorConfigurationChanged;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        private bool InitPolePairNumber()
        {
            bool result = false;

            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                _polePairNumber = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.PolePairNumber.Index,
                    DtmAxis.DcsElvetraDrive.PolePairNumber.SubIndex);

                if (_polePairNumber != null)
                {
                    // Pole-pair and maximum-speed changes are only forwarded; they feed the
                    // commutation check, not the refresh-rate formula.
                    _polePairNumber.Changed += OnSensorConfigurationChanged;
                    result = true;
                }
            }

            return result;
        }

        private bool InitMaxMotorSpeed()
        {
            bool result = false;

            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                // The address is read from DcsCanOpenDrive while the null check covers
                // DcsElvetraDrive, so a null DcsCanOpenDrive would throw here.
                _maxMotorSpeed = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsCanOpenDrive.MaxMotorSpeed.Index,
                    DtmAxis.DcsCanOpenDrive.MaxMotorSpeed.SubIndex);

                if (_maxMotorSpeed != null)
                {
                    _maxMotorSpeed.Changed += OnSensorConfigurationChanged;
                    result = true;
                }
            }

            return result;
        }

        public bool CalculateRefreshRate()
        {
            // Computes the rate in the derived class, rounded on newer controllers, and writes it
            // to the refresh-rate entry; false if the entry is missing, the calculation fails or
            // the write fails.
            bool result = false;
            ulong refreshRate = 0;

            if (_refreshRateParameter != null)
            {
                if (CalculateRefreshRateControllerSoftwareVersionDependent(ref refreshRate))
                {
                    result = _refreshRateParameter.SetValue(refreshRate);
                }
            }

            return result;
        }

        private bool CalculateRefreshRateControllerSoftwareVersionDependent(ref ulong refreshRate)
        {
            bool result = false;

            if (_refreshRateParameter != null)
            {
                ushort viukSoftwareVersion = 0;
                
                // Without a controller the version stays 0, which is below the limit and selects
                // the unrounded calculation.
                GetControllerSoftwareVersion(ref viukSoftwareVersion);

                const int KViuk2VersionLimit = 0x0121;
                // Versions at or above 0x0121 get the rounded rate; older ones get the raw value.
                if (KViuk2VersionLimit <= viukSoftwareVersion)
                {
                    result = CalculateRefreshRateRounded(ref refreshRate);
                }
                else
                {
                    result = CalculateRefreshRate(ref refreshRate);  
                }
            }

            return result;
        }

        private bool CalculateRefreshRateRounded(ref ulong refreshRate)
        {
            bool result = CalculateRefreshRate(ref refreshRate);

            if (result)
            {
                result = RoundRefreshRate(ref refreshRate);
            }

            return result;
        }

        const ulong KRefreshRate100kHz = 100000ul;

        const ulong KRefreshRate50kHz = 50000ul;

        const ulong KRefreshRate20kHz = 20000ul;

        const ulong KRefreshRate10kHz = 10000ul;

        const ulong KPeriodFactorBase = 100ul;

        private bool RoundRefreshRate(ref ulong refreshRate)
        {
            // Rates of at least 10,000 are snapped down to the nearest of 100,000, 50,000, 20,000
            // or 10,000; for example 37,000 becomes 20,000. The method always returns true.
            if (KRefreshRate100kHz <= refreshRate)
                refreshRate = KRefreshRate100kHz;
            else if (KRefreshRate50kHz <= refreshRate)
                refreshRate = KRefreshRate50kHz; 
            else if (KRefreshRate20kHz <= refreshRate)
                refreshRate = KRefreshRate20kHz;
            else if (KRefreshRate10kHz <= refreshRate)
                refreshRate = KRefreshRate10kHz;
            else
            {
                const ulong KUs2MsMultiplier = 1000;

                // Below 10,000 the period 1,000,000 / rate is rounded up to a multiple of 100 and
                // the rate recomputed from it, so the result never exceeds the input. Example:
                // 7,000 gives a period of about 142.9, rounded to 200, so the rate becomes 5,000.
                double period = (double)(KUs2MsMultiplier * KUs2MsMultiplier) / refreshRate;
                period = Math.Ceiling(period / KPeriodFactorBase) * KPeriodFactorBase;

                refreshRate = (ulong)((KUs2MsMultiplier * KUs2MsMultiplier) / period);
            }

            return true;
        }

        protected virtual bool CalculateRefreshRate(ref ulong refreshRate)
        {
            // The base version has no formula and returns false, so CalculateRefreshRate writes
            // nothing unless a derived class overrides this.
            return false;
        }

        public bool IsRefreshRateTooLowForCommutation()
        {
            bool result = false;

            if (_refreshRateParameter != null &&
                _polePairNumber != null &&
                _maxMotorSpeed != null)
            {
                double dRefreshRate = 0;
                double dPolePairNumber = 0;
                double dMaxMotorSpeed = 0;
                
                string unit = "";
                if (
                    _refreshRateParameter.GetValue(ref dRefreshRate, ref unit) &&
                    _polePairNumber.GetValue(ref dPolePairNumber, ref unit) &&
                    _maxMotorSpeed.GetValue(ref dMaxMotorSpeed, ref unit))
                {
                    const double KMinConfigurationFactor = 0.75;

                    // Too low when the stored rate is below maxMotorSpeed × polePairs × 0.75.
                    // Example: 6,000 and 4 pole pairs give a floor of 18,000, so a rate of 10,000
                    // reports true. Any missing entry or failed read gives false.
                    double minRefreshRate = dMaxMotorSpeed * dPolePairNumber * KMinConfigurationFactor;
                    if (dRefreshRate < minRefreshRate)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        public bool IsRefreshRateTooLowForMainSensor()
        {
            bool result = false;

            if (_refreshRateParameter != null)
            {
                ulong refreshRate = 0;
                string unit = "";
                // Read as an integer and compared with the fixed floor; a failed read gives false.
                if (_refreshRateParameter.GetValue(ref refreshRate, ref unit))
                {
                    if (refreshRate < MinRefreshRateForMainSensor)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        private bool IsMainSensorConfiguredForSensor(EMainSensor eMainSensor)
        {
            bool result = false;
            if (_mainSensor != null)
            {
                long value = 0;
                string unit = "";
                if (_mainSensor.GetValue(ref value, ref unit))
                {
                    if (value == (int)eMainSensor)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        private bool IsCommutationConfiguredForSensor(EMainSensor eMainSensor)
        {
            bool result = false;
            if (_commutationSensor_Relative != null &&
                _commutationSensor_Absolute != null)
            {
                long value = 0;
                string unit = "";
                // Either field holding the sensor code is enough; the second read does not clear a
                // match found by the first.
                if (_commutationSensor_Relative.GetValue(ref value, ref unit))
                {
                    if (value == (int)eMainSensor)
                    {
                        result = true;
                    }
                }

                if (_commutationSensor_Absolute.GetValue(ref value, ref unit))
                {
                    if (value == (int)eMainSensor)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        private void GetControllerSoftwareVersion(ref ushort softwareVersion)
        {
            if (DtmAxis != null && DtmAxis.DtmController != null)
            {
                ushort device = 0;
                ushort revision = 0;
                ushort protocol = 0;

                // Only the software version is kept; device, revision and protocol are discarded.
                DtmAxis.DtmController.GetVersion(ref device, ref softwareVersion, ref revision, ref protocol);
            }
        }
    }
}
