/*
 * Manages parameter filters on the dictionary. A filter is either the single one set and reset
 * with no handle, or one of several added ones addressed by an int handle.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces
{
    using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

    public interface IParameterDictionaryProxyCallback
    {
        bool SetParameterFilter(ParameterFilterProxy parameterFilter);

        /// <summary>
        /// The new filter's handle comes back through parameterFilterHandle. Pass that handle to
        /// GetParameterFilter, SetParameterFilter or ResetParameterFilter to read, replace or reset
        /// that filter.
        /// </summary>
        bool AddParameterFilter(ParameterFilterProxy parameterFilter, ref int parameterFilterHandle);

        bool GetParameterFilter(int parameterFilterHandle, ref ParameterFilterProxy parameterFilter);

        bool SetParameterFilter(int parameterFilterHandle, ParameterFilterProxy parameterFilter);

        bool ResetParameterFilter(int parameterFilterHandle);

        bool ResetParameterFilter();
    }
}
