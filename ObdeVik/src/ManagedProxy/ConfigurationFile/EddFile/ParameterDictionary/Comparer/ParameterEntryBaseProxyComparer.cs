/*
 * Orders parameter entries by the position of their UniqueId in SortSequence, for use with sorting
 * methods that take an IComparer.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Comparer
{
    internal class ParameterEntryBaseProxyComparer : IComparer<ParameterEntryBaseProxy>
    {
        public IEnumerable<string> SortSequence { set; get; }

        public int Compare(ParameterEntryBaseProxy x, ParameterEntryBaseProxy y)
        {
            int result = 0;
            int xIndex = GetSortIndex(x);
            int yIndex = GetSortIndex(y);

            result = xIndex - yIndex; // Achtung bei diesem Vorgehen wird darauf vertraut, dass es keine zweifach vorhandenen UniqueIds gibt.
            return result;
        }

        private int GetSortIndex(ParameterEntryBaseProxy x)
        {
            var sortIndex = 0;
            if (x != null)
            {
                // Counts entries before the first match, e.g. sequence A, B, C gives B index 1; an
                // id not in the sequence gets 3, so unknown entries sort last, while null gets 0.
                sortIndex = SortSequence.TakeWhile(uniqueId => x.UniqueId != uniqueId).Count();
            }
            return sortIndex;
        }
    }
}
