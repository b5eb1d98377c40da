/*
 * Event data that carries a filter name, set once by the constructor and passed through unchecked.
 */
using System;

namespace ObdeVik.ManagedProxy.ParameterFilterManager.Events
{
    public class ParameterFilterManagerChangedEventArgs : EventArgs
    {
        public ParameterFilterManagerChangedEventArgs(string filterName)
        {
            FilterName = filterName;
        }

        public string FilterName { get; private set; }
    }
}
