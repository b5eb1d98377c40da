/*
 * Keeps a local map of parameter entries keyed by their ushort Index, where several entries may
 * share one index, and exposes filtered, optionally sorted views of them. Filter management is
 * forwarded to an attached callback. SetParameterFilter with sorting enabled also stores the
 * filter's unique-id sequence, and the two item properties use it to order their results until a
 * later call or ResetParameterFilter clears it. Entries whose Visible is false stay in the map but
 * are left out of the views and searches. ParameterEntryItems expands structured entries into
 * their child entries.
 */
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Comparer;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile
{
    public class ParameterDictionaryProxy : IInteropCallbackInit
    {
        private IParameterDictionaryProxyCallback _proxyCallback;
        //Wich parameters to display (only those are displayed which exist in the _parameterEntryBaseMap dictionary)
        private readonly Dictionary<ushort, List<ParameterEntryBaseProxy>> _parameterEntryBaseMap =
            new Dictionary<ushort, List<ParameterEntryBaseProxy>>();
        //How parameters are sorted (filter sets visibility and order):
        private List<string> _sortSequence;

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            var result = false;

            var proxyCallback = callback as IParameterDictionaryProxyCallback;

            if (callback != null)
            {
                _proxyCallback = proxyCallback;

                result = true;
            }

            return result;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Returns plain and structured entries as stored, without expanding structured entries
        /// into their children as ParameterEntryItems does.
        /// </summary>
        public IEnumerable<ParameterEntryBaseProxy> ParameterEntryBaseItems
        {
            get
            {
                //Fill a list with ParameterEntryBaseProxies (containing only visible ones) in order to return them
                //(list is needed to sort entries, do not return dictionary)
                var parameterList = new List<ParameterEntryBaseProxy>();

                // A new list is built on every read, so callers get a snapshot; entries come in
                // the map's enumeration order, grouped by index, unless a sort sequence is set.
                foreach (var pair in _parameterEntryBaseMap)
                {
                    var value = pair.Value;
                    foreach (var item in value)
                    {
                        if (item.Visible)
                        {
                            parameterList.Add(item);
                        }
                    }
                }

                // _sortSequence is set only by SetParameterFilter with sortParameterItems true,
                // and cleared by a successful ResetParameterFilter or a later SetParameterFilter
                // without sorting.
                if (_sortSequence != null)
                {
                    SortParameterEntryBaseItems(ref parameterList);
                }

                return parameterList;
            }
        }

        /// <summary>
        /// Flattens the map to plain parameter entries: a structured entry contributes its visible
        /// children, but only if the structured entry itself is visible.
        /// </summary>
        public IEnumerable<ParameterEntryProxy> ParameterEntryItems
        {
            get
            {
                //Fill a list with ParameterEntryProxies (containing only visible ones) in order to return them
                //(list is needed to sort entries, do not return dictionary)
                var parameterList = new List<ParameterEntryProxy>();

                foreach (var pair in _parameterEntryBaseMap)
                {
                    var value = pair.Value;
                    foreach (var entry in value)
                    {
                        // The comparison is on the exact type, so an instance of a class derived
                        // from either proxy type matches neither branch and is left out.
                        if (entry.GetType() == typeof (ParameterEntryProxy))
                        {
                            if (entry.Visible)
                            {
                                parameterList.Add((ParameterEntryProxy) entry);
                            }
                        }
                        else if (entry.GetType() == typeof (StructuredParameterEntryProxy))
                        {
                            var structuredParameterEntry = (StructuredParameterEntryProxy) entry;

                            // A hidden structured entry hides all of its children, whatever their
                            // own Visible flags say.
                            if (!structuredParameterEntry.Visible) continue;

                            foreach (var item in structuredParameterEntry.ParameterEntryItems)
                            {
                                if (item.Visible)
                                {
                                    parameterList.Add(item);
                                }
                            }
                        }
                    }
                }

                if (_sortSequence != null)
                {
                    SortParameterEntryItems(ref parameterList);
                }

                return parameterList;
            }
        }

        /// <summary>
        /// Entries with the same Index are appended to one list in call order, and adding the same
        /// object twice stores it twice because nothing checks for duplicates. Returns false only
        /// for a null argument.
        /// </summary>
        public bool AddParameter(ParameterEntryBaseProxy parameterEntryBase)
        {
            var result = false;

            if (_parameterEntryBaseMap != null && parameterEntryBase != null)
            {
                if (!_parameterEntryBaseMap.ContainsKey(parameterEntryBase.Index))
                {
                    _parameterEntryBaseMap.Add(parameterEntryBase.Index, new List<ParameterEntryBaseProxy> { parameterEntryBase });
                }
                else
                {
                    // This is the list stored in the map, not a copy, so adding to it updates the
                    // map directly.
                    var mapEntryListCopy = _parameterEntryBaseMap[parameterEntryBase.Index];
                    if (mapEntryListCopy != null)
                    {
                        mapEntryListCopy.Add(parameterEntryBase);
                    }
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Removes only the first entry under that index whose UniqueId matches, which need not be
        /// the same object. Returns true whenever the index exists, even if no entry matched.
        /// Example: with index 0x2000 holding entries "a" and "b", deleting "a" leaves ["b"], and
        /// deleting "b" then empties the list and removes the key.
        /// </summary>
        public bool DeleteParameter(ParameterEntryBaseProxy parameterEntryBase)
        {
            var result = false;

            if (_parameterEntryBaseMap != null && parameterEntryBase != null && _parameterEntryBaseMap.ContainsKey(parameterEntryBase.Index))
            {
                var mapEntryListCopy = _parameterEntryBaseMap[parameterEntryBase.Index];

                if (mapEntryListCopy != null)
                {
                    foreach (var item in mapEntryListCopy)
                    {
                        if (item.UniqueId == parameterEntryBase.UniqueId)
                        {
                            mapEntryListCopy.Remove(item);
                            // Leaving the loop right after Remove is required, because enumerating
                            // a List further after changing it throws InvalidOperationException.
                            break;
                        }
                    }

                    // Empty lists are dropped so that ContainsKey reports only indices that still
                    // hold entries.
                    if (mapEntryListCopy.Count == 0)
                    {
                        _parameterEntryBaseMap.Remove(parameterEntryBase.Index);
                    }
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Clears only the local map; filters held by the callback are not touched.
        /// </summary>
        public bool DeleteAllParameters()
        {
            var result = false;

            if (_parameterEntryBaseMap != null)
            {
                _parameterEntryBaseMap.Clear();

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Searches the visible, flattened and possibly sorted ParameterEntryItems, so a hidden
        /// parameter is never found and, among several matches, the first in the current order
        /// wins; returns null when nothing matches.
        /// </summary>
        public ParameterEntryBaseProxy SearchParameter(string paramIDRef)
        {
            return ParameterEntryItems.FirstOrDefault(parameterEntryProxy => parameterEntryProxy.IsEqual(paramIDRef));
        }

        /// <summary>
        /// Looks only in the list stored under index, so a structured entry's children are searched
        /// only when the structured entry itself is stored under that index. Returns null when the
        /// index has no list.
        /// </summary>
        public ParameterEntryProxy SearchParameter(ushort index, byte subIndex)
        {
            ParameterEntryProxy result = null;

            if (_parameterEntryBaseMap.ContainsKey(index))
            {
                var value = _parameterEntryBaseMap[index];
                if (value == null) return null;

                foreach (var item in value)
                {
                    if (item.GetType() == typeof (ParameterEntryProxy))
                    {
                        // A plain entry must be visible and match both index and subIndex; the
                        // first such match ends the whole search.
                        if (!item.Visible || !((ParameterEntryProxy) item).IsEqual(index, subIndex)) continue;

                        result = (ParameterEntryProxy) item;
                        break;
                    }

                    if (item.GetType() == typeof (StructuredParameterEntryProxy))
                    {
                        var structuredParameterEntry = (StructuredParameterEntryProxy) item;

                        foreach (var child in structuredParameterEntry.ParameterEntryItems)
                        {
                            if (!child.Visible || !child.IsEqual(index, subIndex)) continue;

                            result = child;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The callback applies the filter first, and the local sort sequence changes only if it
        /// accepts. With sortParameterItems false, any earlier sequence is cleared and the views go
        /// back to map order. If sorting is requested and ParameterUniqueIds is null, the List
        /// constructor throws ArgumentNullException.
        /// </summary>
        public bool SetParameterFilter(ParameterFilterProxy parameterFilter, bool sortParameterItems = false)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetParameterFilter(parameterFilter))
            {
                // The ids are copied into a new list, so later changes to the filter's id
                // collection do not reorder the views.
                _sortSequence = sortParameterItems ? new List<string>(parameterFilter.ParameterUniqueIds) : null;

                result = true;
            }

            return result;
        }

        /// <summary>
        /// The comparer gets the current sequence and List.Sort orders the list in place. List.Sort
        /// is not stable, so entries that the comparer rates as equal may come out in any order.
        /// </summary>
        private void SortParameterEntryBaseItems(ref List<ParameterEntryBaseProxy> list)
        {
            var comparer = new ParameterEntryBaseProxyComparer();

            if (list != null && _sortSequence != null)
            {
                comparer.SortSequence = _sortSequence;
                list.Sort(comparer);
            }
        }

        private void SortParameterEntryItems(ref List<ParameterEntryProxy> list)
        {
            var comparer = new ParameterEntryProxyComparer();

            if (list != null && _sortSequence != null)
            {
                comparer.SortSequence = _sortSequence;
                list.Sort(comparer);
            }
        }

        /// <summary>
        /// Clears the sort sequence only when the callback confirms the reset, so a failed reset
        /// keeps the current order.
        /// </summary>
        public bool ResetParameterFilter()
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.ResetParameterFilter())
            {
                _sortSequence = null;

                result = true;
            }

            return result;
        }

        /// <summary>
        /// The handle-based filter methods only forward to the callback and never touch
        /// _sortSequence, so they don't change how the views are ordered. parameterFilterHandle is
        /// written by the callback through ref.
        /// </summary>
        public bool AddParameterFilter(ParameterFilterProxy parameterFilter, ref int parameterFilterHandle)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.AddParameterFilter(parameterFilter, ref parameterFilterHandle))
            {
                result = true;
            }

            return result;
        }

        public bool GetParameterFilter(int parameterFilterHandle, ref ParameterFilterProxy parameterFilter)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.GetParameterFilter(parameterFilterHandle, ref parameterFilter))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Unlike the overload that takes only a filter, this overload leaves the local sort
        /// sequence unchanged.
        /// </summary>
        public bool SetParameterFilter(int parameterFilterHandle, ParameterFilterProxy parameterFilter)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.SetParameterFilter(parameterFilterHandle, parameterFilter))
            {
                result = true;
            }

            return result;
        }

        public bool ResetParameterFilter(int parameterFilterHandle)
        {
            var result = false;

            if (_proxyCallback != null && _proxyCallback.ResetParameterFilter(parameterFilterHandle))
            {
                result = true;
            }

            return result;
        }
    }
}
