namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Comparer
{
    /// <summary>
    /// The ParameterEntryBaseProxyComparer order (by UniqueId position in SortSequence), for lists
    /// of ParameterEntryProxy.
    /// </summary>
    internal class ParameterEntryProxyComparer : ParameterEntryBaseProxyComparer
    {
    }
}
