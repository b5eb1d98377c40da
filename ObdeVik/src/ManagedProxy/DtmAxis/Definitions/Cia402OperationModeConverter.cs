/*
 * Converts a raw integer mode value into a Cia402OperationMode. Any value that is not one of eight
 * recognised modes becomes Unknown.
 */
namespace ObdeVik.ManagedProxy.DtmAxis.Definitions
{
	public class Cia402OperationModeConverter
    {
        public static Cia402OperationMode ConvertToCia402OperationMode(int value)
        {
            var result = Cia402OperationMode.Unknown;

            // An int-to-enum cast never fails in C#, so every value is cast first and then checked
            // against the list. Undefined numbers and unlisted members fall through to Unknown.
            var cia402Mode = (Cia402OperationMode)value;
            if (cia402Mode == Cia402OperationMode.CyclicSyncPositionMode
                || cia402Mode == Cia402OperationMode.CyclicSyncVelocitiyMode
                || cia402Mode == Cia402OperationMode.HomingMode
                || cia402Mode == Cia402OperationMode.ProfilePositionMode
                || cia402Mode == Cia402OperationMode.ProfileVelocityMode
                || cia402Mode == Cia402OperationMode.CurrentPulseMode
                || cia402Mode == Cia402OperationMode.CurrentTuningMode
                || cia402Mode == Cia402OperationMode.PositionTuningMode)
            {
                result = (Cia402OperationMode)value;
            }

            return result;
        }
    }
}
