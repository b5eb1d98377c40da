/*
 * Has the same two signatures as the axis user level interface, returning the access level and a
 * parameter filter for a function id and data through ref arguments.
 */
using CommonNetLib.ManagedProxy.UserLevelManager.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.UserLevelManager.Interfaces
{
    public interface IControllerUserLevelManagerProxyCallback
    {
        bool GetUserAccessLevel(int functionId, string functionData, ref UserAccessLevel userAccessLevel);
        bool CreateParameterFilter(int functionId, string functionData, ref ParameterFilterProxy parameterFilterProxy);
    }
}
