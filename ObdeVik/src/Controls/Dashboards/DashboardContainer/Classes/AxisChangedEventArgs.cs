/*
 * Event data that carries one axis proxy, set once by the constructor and read-only to handlers
 * afterwards.
 */
using ObdeVik.ManagedProxy.DtmAxis;
using System;

namespace ObdeVik.Controls.Dashboards.DashboardContainer.Classes
{
    public class AxisChangedEventArgs : EventArgs
    {
        public DtmAxisProxy AxisProxy { get; private set; }

        public AxisChangedEventArgs(DtmAxisProxy axisProxy)
        {
            AxisProxy = axisProxy;
        }
    }
}
