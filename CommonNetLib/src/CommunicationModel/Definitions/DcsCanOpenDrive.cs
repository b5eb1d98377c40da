/*
 * Builds, for one axis, the addresses of its drive objects in the parameter dictionary, grouped by
 * device control, position, profile, homing, units, motor data, torque, touch probe and digital
 * inputs and outputs. The constructor creates every address from a fixed index and subindex and
 * the caller's axis id, so all addresses of one instance point into the same axis's dictionary.
 * The fields are public and readonly, so nothing changes after construction and callers read them
 * directly.
 */
namespace CommonNetLib.CommunicationModel.Definitions
{
    /// <summary>
    /// Addresses of the CiA-402 objects of one axis in the drive's parameter dictionary. Every entry
    /// is readonly and is built once in the constructor, so another axis needs a new instance.
    /// </summary>
    public class DcsCanOpenDrive
    {
        #region Device Control

        /// <summary>
        /// Each entry of this group sits at subindex 0 of its own index, from 0x6007 up to 0x6060.
        /// </summary>
        public readonly CANopenObject AbortConnectionOptionCode;
        public readonly CANopenObject StatusWord;
        public readonly CANopenObject QuickStopOptionCode;
        public readonly CANopenObject ShutdownOptionCode;
        public readonly CANopenObject DisableOperationOptionCode;
        public readonly CANopenObject HaltOptionCode;
        public readonly CANopenObject FaultReactionOptionCode;
        public readonly CANopenObject ModesOfOperation;

        #endregion

        #region Position

        /// <summary>
        /// Only MinPositionLimit and MaxPositionLimit share an index, 0x607D, and they differ by
        /// subindex, 1 and 2; the other position entries use subindex 0.
        /// </summary>
        public readonly CANopenObject PositionDemandValue;
        public readonly CANopenObject PositionActualValue;
        public readonly CANopenObject MaxFollowingError;
        public readonly CANopenObject TargetPosition;
        public readonly CANopenObject MinPositionLimit;
        public readonly CANopenObject MaxPositionLimit;

        #endregion

        #region Profile

        /// <summary>
        /// Field order does not follow index order: for example, VelocityActualValue is 0x606C and
        /// TargetVelocity is 0x60FF. Look each address up in the constructor rather than inferring
        /// it from its neighbours.
        /// </summary>
        public readonly CANopenObject MaxProfileVelocity;
        public readonly CANopenObject MaxMotorSpeed;
        public readonly CANopenObject ProfileVelocity;
        public readonly CANopenObject TargetVelocity;
        public readonly CANopenObject VelocityActualValue;
        public readonly CANopenObject CurrentActualValue;
        public readonly CANopenObject ProfileAcceleration;
        public readonly CANopenObject ProfileDeceleration;
        public readonly CANopenObject QuickStopDeceleration;
        public readonly CANopenObject ProfileType;
        public readonly CANopenObject MaxAcceleration;

        #endregion

        #region Homing

        /// <summary>
        /// HomingSpeedSwitch and HomingSpeedZero are subindices 1 and 2 of the single index 0x6099.
        /// </summary>
        public readonly CANopenObject HomingMethod;
        public readonly CANopenObject HomingSpeedSwitch;
        public readonly CANopenObject HomingSpeedZero;
        public readonly CANopenObject HomingAcceleration;

        #endregion

        #region Units

        /// <summary>
        /// The three unit entries sit at the consecutive indices 0x60A8, 0x60A9 and 0x60AA, each at
        /// subindex 0.
        /// </summary>
        public readonly CANopenObject SIUnitPosition;
        public readonly CANopenObject SIUnitVelocity;
        public readonly CANopenObject SIUnitAcceleration;

        #endregion

        #region Motor Data

        public readonly CANopenObject RatedTorque;
        public readonly CANopenObject MotorType;

        #endregion

        #region Torque

        public readonly CANopenObject TorqueOffset;

        #endregion

        #region Touch Probe

        public readonly CANopenObject TouchProbeFunction;

        #endregion

        #region Digital Inputs and Outputs

        public readonly CANopenObject DigitalInputs;
        public readonly CANopenObject PhysicalOutputs;

        #endregion

        /// <summary>
        /// axisId is stored unchanged in every address. Two drives built with the same id hold
        /// separate CANopenObject instances that do not override equality, so compare addresses by
        /// Index, SubIndex and AxisId rather than by reference.
        /// </summary>
        public DcsCanOpenDrive(ushort axisId)
        {
            // CANopenObject casts each index to ushort and each subindex to byte, and every
            // literal here fits those ranges. A new entry must fit them too: in the default
            // unchecked context, an index such as 0x16007 would wrap to 0x6007.
            AbortConnectionOptionCode = new CANopenObject(0x6007, 0x0, axisId);
            StatusWord = new CANopenObject(0x6041, 0x0, axisId);
            QuickStopOptionCode = new CANopenObject(0x605A, 0x0, axisId);
            ShutdownOptionCode = new CANopenObject(0x605B, 0x0, axisId);
            DisableOperationOptionCode = new CANopenObject(0x605C, 0x0, axisId);
            HaltOptionCode = new CANopenObject(0x605D, 0x0, axisId);
            FaultReactionOptionCode = new CANopenObject(0x605E, 0x0, axisId);
            ModesOfOperation = new CANopenObject(0x6060, 0x0, axisId);
            PositionDemandValue = new CANopenObject(0x6062, 0x0, axisId);
            PositionActualValue = new CANopenObject(0x6064, 0x0, axisId);
            MaxFollowingError = new CANopenObject(0x6065, 0x0, axisId);
            TargetPosition = new CANopenObject(0x607A, 0x0, axisId);
            MinPositionLimit = new CANopenObject(0x607D, 0x1, axisId);
            MaxPositionLimit = new CANopenObject(0x607D, 0x2, axisId);
            MaxProfileVelocity = new CANopenObject(0x607F, 0x0, axisId);
            MaxMotorSpeed = new CANopenObject(0x6080, 0x0, axisId);
            ProfileVelocity = new CANopenObject(0x6081, 0x0, axisId);
            TargetVelocity = new CANopenObject(0x60FF, 0x0, axisId);
            VelocityActualValue = new CANopenObject(0x606C, 0x0, axisId);
            CurrentActualValue = new CANopenObject(0x6078, 0x0, axisId);
            ProfileAcceleration = new CANopenObject(0x6083, 0x0, axisId);
            ProfileDeceleration = new CANopenObject(0x6084, 0x0, axisId);
            QuickStopDeceleration = new CANopenObject(0x6085, 0x0, axisId);
            ProfileType = new CANopenObject(0x6086, 0x0, axisId);
            MaxAcceleration = new CANopenObject(0x60C5, 0x0, axisId);
            HomingMethod = new CANopenObject(0x6098, 0x0, axisId);
            HomingSpeedSwitch = new CANopenObject(0x6099, 0x1, axisId);
            HomingSpeedZero = new CANopenObject(0x6099, 0x2, axisId);
            HomingAcceleration = new CANopenObject(0x609A, 0x0, axisId);
            SIUnitPosition = new CANopenObject(0x60A8, 0x0, axisId);
            SIUnitVelocity = new CANopenObject(0x60A9, 0x0, axisId);
            SIUnitAcceleration = new CANopenObject(0x60AA, 0x0, axisId);
            RatedTorque = new CANopenObject(0x6076, 0x0, axisId);
            TorqueOffset = new CANopenObject(0x60B2, 0x0, axisId);
            MotorType = new CANopenObject(0x6402, 0x0, axisId);
            TouchProbeFunction = new CANopenObject(0x60B8, 0x0, axisId);
            DigitalInputs = new CANopenObject(0x60FD, 0x0, axisId);
            // PhysicalOutputs reads subindex 1 of 0x60FE, whereas DigitalInputs reads subindex 0
            // of 0x60FD.
            PhysicalOutputs = new CANopenObject(0x60FE, 0x1, axisId);
        }
    }
}
