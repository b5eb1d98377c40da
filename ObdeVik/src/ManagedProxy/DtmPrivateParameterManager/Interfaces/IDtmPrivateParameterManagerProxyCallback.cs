/*
 * Reads and writes private parameters. GetPrivateParameterCount gives how many exist.
 * GetPrivateParameterInfo and the range calls address a parameter by index, while the get and set
 * calls address it by the unique id that GetPrivateParameterInfo returns. Values travel as string
 * or long.
 */
using System.Collections.Generic;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager.Definitions;

namespace ObdeVik.ManagedProxy.DtmPrivateParameterManager.Interfaces
{
    public interface IDtmPrivateParameterManagerProxyCallback
    {
        int GetPrivateParameterCount();

        bool GetPrivateParameterInfo(int index, ref string uniqueId, ref string label, ref EPrivateParameterType type,
                                     ref EPrivateParameterRangeType rangeType, ref bool readOnly, ref bool visible,
                                     ref bool persistent);

        /// <summary>
        /// The min/max form uses longs; the two list overloads give enumerated ranges as strings or
        /// as longs.
        /// </summary>
        bool GetPrivateParameterRange(int index, ref long minData, ref long maxData);

        bool GetPrivateParameterRange(int index, List<string> enumData);

        bool GetPrivateParameterRange(int index, List<long> enumData);

        bool SetPrivateParameter(string uniqueId, string data);

        bool SetPrivateParameter(string uniqueId, long data);

        bool GetPrivateParameter(string uniqueId, ref string data);

        bool GetPrivateParameter(string uniqueId, ref long data);
    }
}
