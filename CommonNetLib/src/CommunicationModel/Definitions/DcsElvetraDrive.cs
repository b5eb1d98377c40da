/*
 * Describes one drive axis as a fixed set of CANopen objects grouped by function: motor data,
 * several encoder kinds, commutation sensors, control gains, homing, torque pulse, standstill
 * detection, recorder triggers, digital IO and holding brake. Each public field is readonly and is
 * set once in the constructor to a CANopenObject built from a hexadecimal index, a subindex and
 * the axis id given to the constructor. The class holds no other state and does no communication
 * itself. Because every object carries the same axis id, one instance stands for one axis, and
 * several axes need several instances.
 */
namespace CommonNetLib.CommunicationModel.Definitions
{
    public class DcsElvetraDrive
    {
        #region Velocity & Current Demand Value

        /// <summary>
        /// Built near the end of the constructor from index 0x30D0 at subindex 0. The declaration
        /// order of the fields does not follow their indices, so look up each field's pair in the
        /// constructor.
        /// </summary>
        public readonly CANopenObject CurrentDemandValue;

        #endregion

        #region Motor Data

        /// <summary>
        /// The five motor parameters share index 0x3001 and take subindices 1 to 5 in the order
        /// they are declared here.
        /// </summary>
        public readonly CANopenObject NominalCurrent;
        public readonly CANopenObject OutputCurrentLimit;
        public readonly CANopenObject PolePairNumber;
        public readonly CANopenObject ThermalTimeConstantWinding;
        public readonly CANopenObject MotorTorqueConstant;
        #endregion

        #region Gear
        public readonly CANopenObject GearRatioNumerator;
        public readonly CANopenObject GearRatioDenominator;
        public readonly CANopenObject GearMaximalSpeed;
        #endregion

        #region Homing

        /// <summary>
        /// Each homing value has its own index (0x30B0 to 0x30B2) at subindex 0 rather than sharing
        /// one index. The threshold is declared first but sits at the highest of the three indices.
        /// </summary>
        public readonly CANopenObject HomingCurrentThreshold;
        public readonly CANopenObject HomePosition;
        public readonly CANopenObject HomeOffset;
        #endregion
        #region Sensors

        #region General

        /// <summary>
        /// ControlStructure shares index 0x3000 with SensorsConfiguration, CommutationSensors and
        /// MainSensorResolution, although those are declared in other regions.
        /// </summary>
        public readonly CANopenObject ControlStructure;
        /// <summary>
        /// Both incremental encoders follow one layout on separate indices, 0x3010 for the first
        /// and 0x3020 for the second: the encoder at subindex 0, the pulse number at 1 and the type
        /// at 2.
        /// </summary>
        public readonly CANopenObject IncrementalEncoder1;
        public readonly CANopenObject IncrementalEncoder1Type;
        public readonly CANopenObject IncrementalEncoder2;
        public readonly CANopenObject IncrementalEncoder2Type;
        public readonly CANopenObject PulseNumberIncrementalEncoder1;
        public readonly CANopenObject PulseNumberIncrementalEncoder2;
        /// <summary>
        /// Resolution is declared before type, but in the constructor the type is subindex 1 and
        /// the resolution is subindex 2 of index 0x3011.
        /// </summary>
        public readonly CANopenObject AnalogIncrementalEncoderResolution;
        public readonly CANopenObject AnalogIncrementalEncoderType;
        #endregion

        #region Absolute Encoder

        /// <summary>
        /// The eight SSI settings sit at index 0x3012 and take subindices 1 to 8 in the order
        /// declared here.
        /// </summary>
        public readonly CANopenObject SsiEncoderDataRate;
        public readonly CANopenObject SsiEncoderNumberOfDataBits;
        public readonly CANopenObject SsiEncodingType;
        public readonly CANopenObject SsiEncoderTransmitWaitTime;
        public readonly CANopenObject SsiEncoderTimeoutTime;
        public readonly CANopenObject SsiEncoderSpecialBits;
        public readonly CANopenObject SsiEncoderRefreshRate;
        public readonly CANopenObject SsiEncoderInitTime;

        /// <summary>
        /// The BiSS settings take index 0x3014 with subindices 0x1 to 0xe in declaration order. The
        /// constructor builds them before the EnDat group, which has the lower index 0x3013.
        /// </summary>
        public readonly CANopenObject BissEncoderControlword;
        public readonly CANopenObject BissEncoderStatusword;
        public readonly CANopenObject BissEncoderDataRate;
        public readonly CANopenObject BissEncoderTimeout;
        public readonly CANopenObject BissEncoderBusyTime;
        public readonly CANopenObject BissEncoderDataBits;
        public readonly CANopenObject BissEncoderPositionBits;
        public readonly CANopenObject BissEncoderType;
        public readonly CANopenObject BissEncoderProtocol;
        public readonly CANopenObject BissEncoderRefreshRate;
        public readonly CANopenObject BissEncoderProfileId;
        public readonly CANopenObject BissEncoderSerialNumber;
        public readonly CANopenObject BissEncoderDeviceId;
        public readonly CANopenObject BissEncoderManufacturerId;

        /// <summary>
        /// The EnDat objects use index 0x3013. The first five run through subindices 1 to 5, and
        /// the refresh rate is placed at subindex 0xe.
        /// </summary>
        public readonly CANopenObject EnDatEncoderControlword;
        public readonly CANopenObject EnDatEncoderStatusword;
        public readonly CANopenObject EnDatEncoderConfiguration;
        public readonly CANopenObject EnDatEncoderNumberOfDataBits;
        public readonly CANopenObject EnDatEncoderDataRate;
        public readonly CANopenObject EnDatEncoderRefreshRate;
        #endregion

        #region Commutation Sensors

        /// <summary>
        /// The Hall sensor objects are at 0x301A, subindices 0 and 1. CommutationSensors and
        /// MainSensorResolution belong to the 0x3000 group at subindices 3 and 5.
        /// </summary>
        public readonly CANopenObject DigitalHallSensor;
        public readonly CANopenObject DigitalHallSensorType;
        public readonly CANopenObject CommutationSensors;
        public readonly CANopenObject MainSensorResolution;
        #endregion


        #endregion
        
        #region Control Parameters

        
        
        #region Gains and Frequency Cuts

        #region Internal Gains
        /// <summary>
        /// The current-loop gains are subindices 1 to 3 of index 0x30A0.
        /// </summary>
        public readonly CANopenObject CurrentPGain;
        public readonly CANopenObject CurrentIGain;
        public readonly CANopenObject CurrentFFGain;
        #endregion

        #region External Gains
        /// <summary>
        /// All five position-loop settings are subindices 1 to 5 of a single index, 0x30A1.
        /// </summary>
        public readonly CANopenObject PositionBandWidth;
        public readonly CANopenObject PositionDamping;
        public readonly CANopenObject PositionResetTime;
        public readonly CANopenObject Inertia;
        public readonly CANopenObject Friction;
        #endregion

        #endregion

        #endregion
        
        #region Torque Pulse

        /// <summary>
        /// The target torque and the pulse width sit at adjacent indices 0x30a9 and 0x30aa, each at
        /// subindex 1, rather than being two subindices of one index.
        /// </summary>
        public readonly CANopenObject TorquePulseTargetTorque1;
        public readonly CANopenObject TorquePulsePulseWidth1;
        #endregion

        #region Position Limit

        /// <summary>
        /// This is subindex 1 of index 0x3000, the group that also holds ControlStructure and the
        /// commutation sensor settings.
        /// </summary>
        public readonly CANopenObject SensorsConfiguration;


        #endregion

        #region Speed Profile Generator

        /// <summary>
        /// This is a single object at index 0x30c5, subindex 0.
        /// </summary>
        public readonly CANopenObject MaxAcceleration;
        #endregion

        #region Velocity & Current Demand Value

        /// <summary>
        /// The standstill detection settings are subindices 1 to 3 of index 0x30E0.
        /// </summary>
        public readonly CANopenObject StandstillWindow;
        public readonly CANopenObject StandstillWindowTime;
        public readonly CANopenObject StandstillWindowTimeout;

        #endregion

        #region Internal Recorder

        /// <summary>
        /// The two trigger thresholds are subindices 3 and 4 of index 0x31e2.
        /// </summary>
        public readonly CANopenObject InternalRecorderTriggerHighValue;
        public readonly CANopenObject InternalRecorderTriggerLowValue;
        #endregion

        #region General IO

        /// <summary>
        /// Input properties use index 0x3141 and output properties use 0x3150. Each has the logic
        /// state at subindex 1 and the polarity at subindex 2.
        /// </summary>
        public readonly CANopenObject DigitalInputPropertiesLogicState;
        public readonly CANopenObject DigitalInputPropertiesPolarity;
        public readonly CANopenObject DigitalOutputPropertiesLogicState;
        public readonly CANopenObject DigitalOutputPropertiesPolarity;

        #endregion

        #region Holding Brake

        /// <summary>
        /// The brake rise and fall times are subindices 1 and 2 of index 0x3158.
        /// </summary>
        public readonly CANopenObject HoldingBrakeRiseTime;
        public readonly CANopenObject HoldingBrakeFallTime;
        #endregion
        
        /// <summary>
        /// Assigns every readonly field exactly once from a constant index and subindex plus
        /// axisId, which is passed on unchanged. Two drives built with the same axisId therefore
        /// hold objects with identical addresses. The calls are mostly grouped by ascending index
        /// rather than by the declaration regions above. Editing a constant here changes which
        /// object that field refers to for every user of the class.
        /// </summary>
        public DcsElvetraDrive(ushort axisId)
        {
            // These are subindices 1, 2, 3 and 5 of index 0x3000; no field is built from subindex
            // 4.
            SensorsConfiguration = new CANopenObject(0x3000, 0x1, axisId);
            ControlStructure = new CANopenObject(0x3000, 0x2, axisId);
            CommutationSensors = new CANopenObject(0x3000, 0x3, axisId);
            MainSensorResolution = new CANopenObject(0x3000, 0x5, axisId);

            NominalCurrent = new CANopenObject(0x3001, 0x1, axisId);
            OutputCurrentLimit = new CANopenObject(0x3001, 0x2, axisId);
            PolePairNumber = new CANopenObject(0x3001, 0x3, axisId);
            ThermalTimeConstantWinding = new CANopenObject(0x3001, 0x4, axisId);
            MotorTorqueConstant = new CANopenObject(0x3001, 0x5, axisId);

            // The encoder itself is taken from subindex 0 of 0x3010, and its settings follow at
            // subindices 1 and 2.
            IncrementalEncoder1 = new CANopenObject(0x3010, 0x0, axisId);
            PulseNumberIncrementalEncoder1 = new CANopenObject(0x3010, 0x1, axisId);
            IncrementalEncoder1Type = new CANopenObject(0x3010, 0x2, axisId);

            AnalogIncrementalEncoderType = new CANopenObject(0x3011, 0x1, axisId);
            AnalogIncrementalEncoderResolution = new CANopenObject(0x3011, 0x2, axisId);

            SsiEncoderDataRate = new CANopenObject(0x3012, 0x1, axisId);
            SsiEncoderNumberOfDataBits = new CANopenObject(0x3012, 0x2, axisId);
            SsiEncodingType = new CANopenObject(0x3012, 0x3, axisId);
            SsiEncoderTransmitWaitTime = new CANopenObject(0x3012, 0x4, axisId);
            SsiEncoderTimeoutTime = new CANopenObject(0x3012, 0x5, axisId);
            SsiEncoderSpecialBits = new CANopenObject(0x3012, 0x6, axisId);
            SsiEncoderRefreshRate = new CANopenObject(0x3012, 0x7, axisId);
            SsiEncoderInitTime = new CANopenObject(0x3012, 0x8, axisId);

            // The BiSS group is built before the EnDat group even though its index is higher.
            BissEncoderControlword = new CANopenObject(0x3014, 0x1, axisId);
            BissEncoderStatusword = new CANopenObject(0x3014, 0x2, axisId);
            BissEncoderDataRate = new CANopenObject(0x3014, 0x3, axisId);
            BissEncoderTimeout = new CANopenObject(0x3014, 0x4, axisId);
            BissEncoderBusyTime = new CANopenObject(0x3014, 0x5, axisId);
            BissEncoderDataBits = new CANopenObject(0x3014, 0x6, axisId);
            BissEncoderPositionBits = new CANopenObject(0x3014, 0x7, axisId);
            BissEncoderType = new CANopenObject(0x3014, 0x8, axisId);
            BissEncoderProtocol = new CANopenObject(0x3014, 0x9, axisId);
            BissEncoderRefreshRate = new CANopenObject(0x3014, 0xa, axisId);
            BissEncoderProfileId = new CANopenObject(0x3014, 0xb, axisId);
            BissEncoderSerialNumber = new CANopenObject(0x3014, 0xc, axisId);
            BissEncoderDeviceId = new CANopenObject(0x3014, 0xd, axisId);
            BissEncoderManufacturerId = new CANopenObject(0x3014, 0xe, axisId);

            EnDatEncoderControlword = new CANopenObject(0x3013, 0x1, axisId);
            EnDatEncoderStatusword = new CANopenObject(0x3013, 0x2, axisId);
            EnDatEncoderConfiguration = new CANopenObject(0x3013, 0x3, axisId);
            EnDatEncoderNumberOfDataBits = new CANopenObject(0x3013, 0x4, axisId);
            EnDatEncoderDataRate = new CANopenObject(0x3013, 0x5, axisId);
            EnDatEncoderRefreshRate = new CANopenObject(0x3013, 0xe, axisId);

            DigitalHallSensor = new CANopenObject(0x301A, 0x0, axisId);
            DigitalHallSensorType = new CANopenObject(0x301A, 0x1, axisId);

            IncrementalEncoder2 = new CANopenObject(0x3020, 0x0, axisId);
            PulseNumberIncrementalEncoder2 = new CANopenObject(0x3020, 0x1, axisId);
            IncrementalEncoder2Type = new CANopenObject(0x3020, 0x2, axisId);

            CurrentPGain = new CANopenObject(0x30A0, 0x1, axisId);
            CurrentIGain = new CANopenObject(0x30A0, 0x2, axisId);
            // The subindex is written in decimal, and decimal 3 equals 0x3, so the feedforward
            // gain follows the other two gains at subindex 3.
            CurrentFFGain = new CANopenObject(0x30A0, 3, axisId);

            PositionBandWidth = new CANopenObject(0x30A1, 0x1, axisId);
            PositionDamping = new CANopenObject(0x30A1, 0x2, axisId);
            // 0x30a1 and 0x30A1 are the same number because C# hex literals ignore letter case, so
            // these three objects share the index of PositionBandWidth and PositionDamping.
            PositionResetTime = new CANopenObject(0x30a1, 0x3, axisId);
            Inertia = new CANopenObject(0x30a1, 0x4, axisId);
            Friction = new CANopenObject(0x30a1, 0x5, axisId);

            TorquePulseTargetTorque1 = new CANopenObject(0x30a9, 0x1, axisId);
            TorquePulsePulseWidth1 = new CANopenObject(0x30aa, 0x1, axisId);

            // The three homing objects each use subindex 0 of their own consecutive index.
            HomePosition = new CANopenObject(0x30B0, 0x0, axisId);
            HomeOffset = new CANopenObject(0x30B1, 0x0, axisId);
            HomingCurrentThreshold = new CANopenObject(0x30B2, 0x0, axisId);

            MaxAcceleration = new CANopenObject(0x30c5, 0x0, axisId);

            CurrentDemandValue = new CANopenObject(0x30D0, 0x0, axisId);

            StandstillWindow = new CANopenObject(0x30E0, 0x1, axisId);
            StandstillWindowTime = new CANopenObject(0x30E0, 0x2, axisId);
            StandstillWindowTimeout = new CANopenObject(0x30E0, 0x3, axisId);

            // Only subindices 3 and 4 of 0x31e2 are turned into fields by this class.
            InternalRecorderTriggerHighValue = new CANopenObject(0x31e2, 0x3, axisId);
            InternalRecorderTriggerLowValue = new CANopenObject(0x31e2, 0x4, axisId);

            // This block is built after the 0x31e2 pair although its indices are lower, so the
            // constructor order is not strictly ascending.
            DigitalInputPropertiesLogicState = new CANopenObject(0x3141, 0x1, axisId);
            DigitalInputPropertiesPolarity = new CANopenObject(0x3141, 0x2, axisId);
            DigitalOutputPropertiesLogicState = new CANopenObject(0x3150, 0x1, axisId);
            DigitalOutputPropertiesPolarity = new CANopenObject(0x3150, 0x2, axisId);

            // The holding brake pair is the last group built from a distinct index before the gear
            // objects.
            HoldingBrakeRiseTime = new CANopenObject(0x3158, 0x1, axisId);
            HoldingBrakeFallTime = new CANopenObject(0x3158, 0x2, axisId);

            GearRatioNumerator = new CANopenObject(0x0, 0x0, axisId);
            GearRatioDenominator = new CANopenObject(0x0, 0x0, axisId);
            GearMaximalSpeed = new CANopenObject(0x0, 0x0, axisId);
        }
    }
}
