/*
 * Reads and writes options addressed by a group and name pair. Values can be bool, long or string,
 * and each option can also have long minimum and maximum limits, enum entries and parent option
 * information. RegisterEvents takes a group and name, while UnregisterEvents takes none.
 */
using System.Collections.Generic;

namespace ObdeVik.ManagedProxy.OptionsManager.Interfaces
{
    public interface IOptionsProviderProxyCallback
    {
        bool RegisterEvents(string group, string name);
        bool UnregisterEvents();

        bool GetOptionValue(string group, string name, ref bool value);
        bool GetOptionValue(string group, string name, ref long value);
        bool GetOptionValue(string group, string name, ref string value);
        bool GetOptionValueMin(string group, string name, ref long valueMin);
        bool GetOptionValueMax(string group, string name, ref long valueMax);
        /// <summary>
        /// enumEntries is passed by ref here but by value to SetOptionEnumEntries, so this getter
        /// may replace the caller's list instance.
        /// </summary>
        bool GetOptionEnumEntries(string group, string name, ref List<string> enumEntries);
        bool GetParentOptionInfo(string group, string name, ref string parentGroup, ref string parentName, ref string parentType);
        bool SetOptionValue(string group, string name, bool value);
        bool SetOptionValue(string group, string name, long value);
        bool SetOptionValue(string group, string name, string value);
        bool SetOptionValueMin(string group, string name, long valueMin);
        bool SetOptionValueMax(string group, string name, long valueMax);
        bool SetOptionEnumEntries(string group, string name, List<string> enumEntries);
    }
}
