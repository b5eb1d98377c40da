using System;

namespace CommonNetLib.Common
{
    /// <summary>
    /// Event arguments which carry one value of any type.
    /// </summary>
    /// <typeparam name="T">Type of the carried value.</typeparam>
    public class GenericEventArgs<T> : EventArgs
    {
        public GenericEventArgs(T parameter)
        {
            this.Parameter = parameter;
        }

        public T Parameter { get; private set; }
    }

    /// <summary>
    /// Event arguments which carry the old and the new value of a change.
    /// </summary>
    /// <typeparam name="T1">Type of the old value.</typeparam>
    /// <typeparam name="T2">Type of the new value.</typeparam>
    public class GenericEventValuePairArgs<T1, T2> : EventArgs
    {
        public GenericEventValuePairArgs(T1 oldValue, T2 newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public T1 OldValue { get; private set; }

        public T2 NewValue { get; private set; }
    }

    /// <summary>
    /// Carries the new label of an axis or a controller.
    /// </summary>
    public class LabelChangedEventArgs : EventArgs
    {
        public LabelChangedEventArgs(string label)
        {
            this.Label = label;
        }

        public string Label { get; private set; }
    }

    /// <summary>
    /// Carries the hardware, software and application versions which the controller reports.
    /// </summary>
    public class VersionChangedEventArgs : EventArgs
    {
        public VersionChangedEventArgs(ushort hwVersion, ushort swVersion, ushort appNumber, ushort appVersion)
        {
            this.HwVersion = hwVersion;
            this.SwVersion = swVersion;
            this.AppNumber = appNumber;
            this.AppVersion = appVersion;
        }

        public ushort HwVersion { get; private set; }

        public ushort SwVersion { get; private set; }

        public ushort AppNumber { get; private set; }

        public ushort AppVersion { get; private set; }
    }
}
