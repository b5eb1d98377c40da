using System.Collections.Generic;
using System.Linq;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Comparer
{
    /// <summary>
    /// Orders entries by the position of their UniqueId in SortSequence, like
    /// ParameterEntryBaseProxyComparer. SortSequence must be set before the first Compare.
    /// </summary>
    internal class ParameterEntryProxyComparer : IComparer<ParameterEntryProxy>
    {
        public IEnumerable<string> SortSequence { set; get; }

        public int Compare(ParameterEntryProxy x, ParameterEntryProxy y)
        {
            return GetSortIndex(x) - GetSortIndex(y);
        }

        private int GetSortIndex(ParameterEntryProxy x)
        {
            // A null entry gets index 0; an id missing from the sequence sorts last.
            var sortIndex = 0;
            if (x != null)
            {
                sortIndex = SortSequence.TakeWhile(uniqueId => x.UniqueId != uniqueId).Count();
            }
            return sortIndex;
        }
    }
}
