/*
 * Lists parameter filter names into a caller-supplied list and fetches a filter by name. Gets and
 * sets the selected filter by name, and defines a filter whose chosen name comes back through a
 * ref argument.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

namespace ObdeVik.ManagedProxy.ParameterFilterManager.Interfaces
{
    public interface IParameterFilterManagerProxyCallback
    {
        bool GetParameterFilterNames(List<string>  filterNames);
        bool GetParameterFilter(string filterName, ref ParameterFilterProxy parameterFilterProxy);
        bool SetSelectedParameterFilter(string filterName);
        bool GetSelectedParameterFilter(ref string filterName);
        bool DefineParameterFilter(ref string selectedFilterName);
    }
}
