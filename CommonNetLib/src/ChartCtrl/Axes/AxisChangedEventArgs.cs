using System;

namespace CommonNetLib.ChartCtrl.Axes
{
    /// <summary>
    /// Provides information about which axes in a <see cref="CommonNetLib.ChartCtrl.PlotModel"/> the changes occurred.
    /// </summary>
    public class AxisChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The change type stays publicly settable after construction.
        /// </summary>
        public AxisChangedEventArgs(AxisChangeTypes changeType)
        {
            this.ChangeType = changeType;
        }

        public AxisChangeTypes ChangeType { get; set; }
    }
}
