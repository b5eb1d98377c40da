/*
 * A filter gives its name and fills the caller's list with the unique ids it holds. The list is
 * not passed by ref, so it is filled in place.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces
{
    public interface IParameterFilterProxyCallback
    {
        string GetName();

        bool GetUniqueIds(List<string> parameterUniqueIds);
    }
}
