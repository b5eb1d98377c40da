/*
 * User access levels: Unknown comes first as the default 0, then Hide, Enabled and Disabled.
 */
namespace CommonNetLib.ManagedProxy.UserLevelManager.Definitions
{
    public enum UserAccessLevel
    {
        Unknown,
        Hide,
        Enabled,
        Disabled
    }
}
