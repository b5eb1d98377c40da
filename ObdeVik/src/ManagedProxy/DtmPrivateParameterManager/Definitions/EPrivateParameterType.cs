/*
 * Value types of a private parameter, implicitly numbered 0 to 3, so reordering members changes
 * their values.
 */
namespace ObdeVik.ManagedProxy.DtmPrivateParameterManager.Definitions
{
    public enum EPrivateParameterType
    {
        String,
        DecInteger,
        HexInteger,
        Bool
    }
}
