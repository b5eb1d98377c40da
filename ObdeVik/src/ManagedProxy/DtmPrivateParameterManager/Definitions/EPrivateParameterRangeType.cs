/*
 * Range kinds a private parameter can have, as reported by GetPrivateParameterInfo; NoRange is 0.
 */
namespace ObdeVik.ManagedProxy.DtmPrivateParameterManager.Definitions
{
    public enum EPrivateParameterRangeType
    {
        NoRange = 0,
        MinMaxRange = 1,
        EnumRange = 2
    }
}
