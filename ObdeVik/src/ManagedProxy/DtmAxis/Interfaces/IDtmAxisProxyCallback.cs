/*
 * Declares the operations on one drive axis. They cover its label, path and id, saving and
 * restoring parameters, and helper proxies for data recorder, inputs and outputs, connectors and
 * units. Further calls handle CiA 402 device state and operation mode, live current, position and
 * velocity readings, homing, and position and velocity profile moves. Apart from GetAxisId and the
 * four Create methods, every call returns a bool, and readings come back through ref arguments.
 */
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;

namespace ObdeVik.ManagedProxy.DtmAxis.Interfaces
{
    public interface IDtmAxisProxyCallback
    {
        bool                           GetLabel(ref string label);
        bool                           GetAxisPath(ref string path);
        ushort                         GetAxisId();
        bool                           SaveAllParameters(bool showMsg, bool checkState);
        bool                           RestoreDefaultParameters(bool showMsg);
        /// <summary>
        /// Each Create method returns its proxy directly and has a matching Delete method that
        /// takes a proxy of that type back.
        /// </summary>
        DataRecorderProxy              CreateDataRecorder();
        bool                           DeleteDataRecorder(DataRecorderProxy dataRecorderProxy);
        InputsOutputsProxy             CreateInputsOutputs();
        bool                           DeleteInputsOutputs(InputsOutputsProxy inputsOutputsProxy);
        ConnectorsProxy                CreateConnectors();
        bool                           DeleteConnectors(ConnectorsProxy connectorsProxy);
        ParameterUnitsProxy            CreateUnits();
        bool                           DeleteUnits(ParameterUnitsProxy unitsProxy);
        bool                           ClearDevice();
        bool                           GotoSafeState();
        /// <summary>
        /// State and mode use the Cia402DeviceState and Cia402OperationMode enums, so raw integers
        /// must be cast to those types.
        /// </summary>
        bool                           SetDeviceState(Cia402DeviceState eState);
        bool                           GetDeviceState(ref Cia402DeviceState eState);
        bool                           SetOperationMode(Cia402OperationMode eOperationMode);
        bool                           GetOperationMode(ref Cia402OperationMode eOperationMode);
        /// <summary>
        /// Movement state is reported only as the targetReached flag.
        /// </summary>
        bool                           GetMovementState(ref bool targetReached);
        /// <summary>
        /// Current comes back as a short, while position and velocity come back as ints.
        /// </summary>
        bool                           GetCurrentIs(ref short current);
        bool                           GetPositionIs(ref int positon);
        bool                           GetVelocityIs(ref int velocity);
        /// <summary>
        /// SetHomingParameter and GetHomingParameter use one argument order: acceleration, switch
        /// speed, index speed, offset, current threshold, home position. Values read by one can be
        /// passed back to the other unchanged.
        /// </summary>
        bool                           SetHomingParameter(uint homingAcceleration, uint speedSwitch, uint speedIndex, int homeOffset, ushort currentThreshold, int homePosition);
        bool                           GetHomingParameter(ref uint homingAcceleration, ref uint speedSwitch, ref uint speedIndex, ref int homeOffset, ref ushort currentThreshold, ref int homePosition);
        /// <summary>
        /// Cia402HomingMethod values are sparse and include negatives, so not every integer in its
        /// range names a method.
        /// </summary>
        bool                           FindHome(Cia402HomingMethod p_bMethod);
        bool                           StopHoming();
        bool                           DefinePosition(int p_lHomePosition);
        /// <summary>
        /// The position and velocity profile setters and getters each keep the same argument order,
        /// velocity then acceleration then deceleration for positions, and acceleration then
        /// deceleration for velocity.
        /// </summary>
        bool                           SetPositionProfile(uint profileVelocity, uint profileAcceleration, uint profileDeceleration);
        bool                           GetPositionProfile(ref uint profileVelocity, ref uint profileAcceleration, ref uint profileDeceleration);
        /// <summary>
        /// Besides the target, the flags absolute and immediately shape the move; GetTargetPosition
        /// reads a target back.
        /// </summary>
        bool                           MoveToPosition(int targetPosition, bool absolute, bool immediately);
        bool                           GetTargetPosition(ref int targetPosition);
        bool                           HaltPositionMovement();
        bool                           SetVelocityProfile(uint profileAcceleration, uint profileDeceleration);
        bool                           GetVelocityProfile(ref uint profileAcceleration, ref uint profileDeceleration);
        bool                           MoveWithVelocity(int targetVelocity);
        bool                           GetTargetVelocity(ref int targetVelocity);
        bool                           HaltVelocityMovement();
        /// <summary>
        /// Store, Restore, Upload and Download take no arguments and report only their bool result.
        /// </summary>
        bool                           Store();
        bool                           Restore();
        bool                           Upload();
        bool                           Download();
    }
}
