using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary
{
    /// <summary>
    /// A dictionary entry that groups the sub-parameters of one index (a record or array object).
    /// The sub-parameters are found through the native callback; without one it has none.
    /// </summary>
    public class StructuredParameterEntryProxy : ParameterEntryBaseProxy, IInteropCallbackInit
    {
        #region proxy callback

        private IStructuredParameterEntryProxyCallback _proxyCallback;

        #endregion

        #region constructors

        public StructuredParameterEntryProxy()
        {
        }

        /// <summary>
        /// Used by Clone. The new entry shares the source's callback object.
        /// </summary>
        private StructuredParameterEntryProxy(StructuredParameterEntryProxy structuredParameterEntryProxy)
        {
            if (structuredParameterEntryProxy != null)
            {
                base.InitCallbackInterface(structuredParameterEntryProxy._proxyCallback as IInteropCallback);
                _proxyCallback = structuredParameterEntryProxy._proxyCallback;
            }
        }

        #endregion

        #region methods

        public override object Clone()
        {
            return new StructuredParameterEntryProxy(this);
        }

        /// <summary>
        /// Success depends only on the callback being non-null, as for ParameterEntryProxy.
        /// </summary>
        public override bool InitCallbackInterface(IInteropCallback callback)
        {
            bool initSuccess = false;

            // init proxy callback
            IStructuredParameterEntryProxyCallback proxyCallback = callback as IStructuredParameterEntryProxyCallback;

            if (callback != null)
            {
                base.InitCallbackInterface(callback);

                _proxyCallback = proxyCallback;

                initSuccess = true;
            }

            return initSuccess;
        }

        /// <summary>
        /// Only this class's field is cleared; the base is not reset here.
        /// </summary>
        public new void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        public new IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// 0 while unbound.
        /// </summary>
        public int GetNumberOfSubParameters()
        {
            int count = 0;

            if (_proxyCallback != null)
            {
                count = _proxyCallback.GetNumberOfSubParameters();
            }

            return count;
        }

        /// <summary>
        /// Null while unbound as well as when nothing matches.
        /// </summary>
        public ParameterEntryBaseProxy SearchParameter(string uniqueId)
        {
            ParameterEntryBaseProxy parameterEntry = null;

            if (_proxyCallback != null)
            {
                parameterEntry = _proxyCallback.SearchParameter(uniqueId);
            }

            return parameterEntry;
        }

        public ParameterEntryProxy SearchParameter(ushort index, ushort subIndex)
        {
            ParameterEntryProxy parameterEntry = null;

            if (_proxyCallback != null)
            {
                parameterEntry = _proxyCallback.SearchParameter(index, subIndex);
            }

            return parameterEntry;
        }

        #endregion

        #region properties

        /// <summary>
        /// The sub-parameters of this entry's index, in subindex order. Subindices are searched
        /// upwards from 0 until GetNumberOfSubParameters entries are found (subindices without an
        /// entry are skipped). A new list on each read; empty while unbound.
        /// </summary>
        public IEnumerable<ParameterEntryProxy> ParameterEntryItems
        {
            get
            {
                var list = new List<ParameterEntryProxy>();
                int count = GetNumberOfSubParameters();
                ushort index = Index;

                for (int subIndex = 0; subIndex <= byte.MaxValue && list.Count < count; subIndex++)
                {
                    ParameterEntryProxy parameterEntry = SearchParameter(index, (ushort)subIndex);
                    if (parameterEntry != null)
                    {
                        list.Add(parameterEntry);
                    }
                }

                return list;
            }
        }

        #endregion
    }
}
