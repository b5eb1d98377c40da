/*
 * Error codes for the two EnDat encoder steps, activation and identification. Both enums start
 * with NoError at 0 and UnknownError at 1.
 */
namespace ObdeVik.Common.EnDatEncoder
{
    public enum EActivationError
    {
        NoError,
        UnknownError,
        ActivationFailed,
        CommunicationError,
        HardwareError,
        TimeoutError
    }

    public enum EIdentificationError
    {
        NoError,
        UnknownError,
        /// <summary>
        /// The explicit 3 puts CommunicationError, HardwareError and TimeoutError at 3, 4 and 5,
        /// which are the same numbers they have in EActivationError above. The value 2 has no name
        /// in this enum.
        /// </summary>
        CommunicationError = 3,
        HardwareError,
        TimeoutError
    }

}
