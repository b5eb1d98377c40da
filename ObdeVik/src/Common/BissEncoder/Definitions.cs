/*
 * Error codes for the two BiSS encoder steps, activation and identification. Both enums start with
 * NoError at 0.
 */
namespace ObdeVik.Common.BissEncoder
{
    public enum EActivationError
    {
        NoError,
        UnknownError,
        ActivationFailed,
        CommunicationError,
        TimeoutError
    }

    public enum EIdentificationError
    {
        NoError,
        UnknownError,
        NoEdsFound,
        CommunicationError,
        TimeoutError
    }

}
