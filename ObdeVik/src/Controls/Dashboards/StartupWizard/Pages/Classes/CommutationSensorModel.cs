/*
 * Adapts a commutation-sensor parameter entry to the IParameterModel interface by translating
 * between the numeric sensor ids the entry stores and the text labels that the connectors object
 * produces for them. Reads take the entry's raw value and turn it into a label through
 * GetSensorIdFunctionalities. Writes go the other way: they scan the entry's allowed ids for the
 * one whose label equals the given text. Both the enum-range listing and the write depend on the
 * private GetCommutationSensorsRange helper. The two proxies passed to the constructor are the
 * only state the members share.
 */
namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    using System;
    using System.Collections.Generic;
    using CommonNetLib.Common;
    using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
    using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
    using ManagedProxy.ConfigurationFile.EddFile;
    using ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

    /// <summary>
    /// Presents one enumerated UInt16 parameter whose values are shown and chosen as sensor labels
    /// rather than as numbers.
    /// </summary>
    internal class CommutationSensorModel : IParameterModel
    {
        /// <summary>
        /// Holds the numeric sensor id and its list of allowed ids. When it is null, reads, ranges
        /// and user-level checks report false or null instead of throwing.
        /// </summary>
        private readonly ParameterEntryProxy _commutationSensorsParameterEntry;
        /// <summary>
        /// Turns a sensor id into its label text. GetEnumRange and SetValue call it without a null
        /// check, so it must be set whenever the entry supplies a range.
        /// </summary>
        private readonly ConnectorsProxy _connectors;

        /// <summary>
        /// Only the metadata assigned here is fixed. UniqueId, Label, Index and the other
        /// descriptive properties are never assigned in this class, so they keep their default
        /// values.
        /// </summary>
        public CommutationSensorModel(ConnectorsProxy connectors, ParameterEntryProxy commutationSensorsParameterEntry)
        {
            this.DataType = DataType.UInt16;
            this.IsReadable = true;
            this.IsWritable = true;
            this.IsSupported = true;
            this.IsVisible = true;
            this.AccessType = AccessType.Const;

            this._connectors = connectors;
            this._commutationSensorsParameterEntry = commutationSensorsParameterEntry;
        }

        public string UniqueId { get; private set; }

        public string Label { get; private set; }

        public ushort Index { get; private set; }

        public byte SubIndex { get; private set; }

        public AccessType AccessType { get; private set; }

        public string AccessTypeLabel { get; private set; }

        public bool IsWritable { get; private set; }

        public bool IsReadable { get; private set; }

        public bool IsSupported { get; private set; }

        public bool IsPersistent { get; private set; }

        public bool IsVisible { get; private set; }

        public bool IsUserLevelAvailable(string userLevel)
        {
            var isUserLevelAvailable = false;
            if (this._commutationSensorsParameterEntry != null)
            {
                isUserLevelAvailable = this._commutationSensorsParameterEntry.IsUserLevelAvailable(userLevel);
            }

            return isUserLevelAvailable;
        }

        public DataType DataType { get; private set; }

        public string DataTypeLabel { get; private set; }

        public uint SizeInBytes { get; private set; }

        public uint SizeInBits { get; private set; }

        public string BitInfo { get; private set; }

        /// <summary>
        /// Passes the entry's spinner mode through, or null when there is no entry.
        /// </summary>
        public ParameterSpinnerMode SpinnerMode
        {
            get
            {
                ParameterSpinnerMode spinnerMode = null;
                if (this._commutationSensorsParameterEntry != null)
                {
                    spinnerMode = this._commutationSensorsParameterEntry.SpinnerMode;
                }

                return spinnerMode;
            }
        }

        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            return false;
        }

        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            var isReady = false;

            if (GetRange(ref minValue, ref maxValue))
            {
                minMessage = "";
                maxMessage = "";

                isReady = true;
            }

            return isReady;
        }

        /// <summary>
        /// The labels are cast through object, so T must be string or the cast throws
        /// InvalidCastException. enumRange must be non-null, and items already in it are kept. Ids
        /// with a null or empty label are skipped, and ids that share a label add it once. For
        /// example, ids 1, 2 and 3 labelled "A", "A" and "" add just "A" and return true. The
        /// method returns true only if at least one label was non-empty.
        /// </summary>
        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            var isReady = false;

            List<long> commutationSensorsRange;
            if (this.GetCommutationSensorsRange(out commutationSensorsRange))
            {
                foreach (var commutationSensor in commutationSensorsRange)
                {
                    var commutationSensorText = this._connectors.GetSensorIdFunctionalities((ushort)commutationSensor, false);
                    if (!string.IsNullOrEmpty(commutationSensorText))
                    {
                        if (!enumRange.Contains((T)(object)commutationSensorText))
                        {
                            enumRange.Add((T)(object)commutationSensorText);
                        }

                        isReady = true;
                    }
                }
            }

            return isReady;
        }

        /// <summary>
        /// The out list is always a new list, so callers can iterate it even when this returns
        /// false. It is filled only when the entry reports its range as ready.
        /// </summary>
        private bool GetCommutationSensorsRange(out List<long> commutationSensorsRange)
        {
            var isRangeReady = false;
            commutationSensorsRange = new List<long>();

            if (this._commutationSensorsParameterEntry != null)
            {
                var longCommutationSensorsRange = new List<long>();
                isRangeReady = this._commutationSensorsParameterEntry.GetEnumRange(ref longCommutationSensorsRange);
                if (isRangeReady)
                {
                    commutationSensorsRange.AddRange(longCommutationSensorsRange);
                }
            }

            return isRangeReady;
        }

        public ValueFormat DefaultValueFormat { get; private set; }

        public uint DecimalPlaces { get; private set; }

        public bool GetValue(ref byte[] value)
        {
            return true;
        }

        /// <summary>
        /// The format argument is ignored, and the unit is always empty. The raw long is narrowed
        /// to ushort, which in the default unchecked context wraps, so 65537 becomes 1. The result
        /// is false when the entry, its raw value or the connectors object is missing.
        /// </summary>
        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            var isReady = false;

            if (this._commutationSensorsParameterEntry != null)
            {
                long rawValue = 0;
                if (this._commutationSensorsParameterEntry.GetRawValue(ref rawValue))
                {
                    if (this._connectors != null)
                    {
                        value = this._connectors.GetSensorIdFunctionalities((ushort)rawValue, false);
                        unit = string.Empty;

                        isReady = true;
                    }
                }
            }

            return isReady;
        }

        public bool GetValue<T>(ref T value, ref string unit)
        {
            return true;
        }

        /// <summary>
        /// Performs the reverse lookup by exact, case-sensitive string equality, in the order of
        /// the entry's range. For example, with ids 4 and 7 labelled "Hall" and "Encoder", the
        /// value "Encoder" writes 7. If several ids share a label, the first one wins. The result
        /// is false when no label matches or when the range is unavailable.
        /// </summary>
        public bool SetValue(string value)
        {
            var isReady = false;

            List<long> commutationSensorsRange;
            if (this.GetCommutationSensorsRange(out commutationSensorsRange))
            {
                foreach (var commutationSensor in commutationSensorsRange)
                {
                    var commutationSensorText = this._connectors.GetSensorIdFunctionalities((ushort)commutationSensor, false);
                    if (commutationSensorText == value)
                    {
                        // The outcome of the entry's write becomes the return value. The loop
                        // stops at the first match, so later ids with the same label are never
                        // tried.
                        isReady = this._commutationSensorsParameterEntry.SetValue(commutationSensor);
                        break;
                    }
                }
            }

            return isReady;
        }

        public bool SetValue<T>(T value)
        {
            return true;
        }

        public bool GetValueDescription(string value, ref string description)
        {
            return true;
        }

        public bool GetValueDescription<T>(T value, ref string description)
        {
            return true;
        }

        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            return true;
        }

        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            return true;
        }

        public bool SetDefaultValue()
        {
            return true;
        }

        public bool GetRawValue<T>(ref T value)
        {
            return true;
        }

        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;
        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        /// <summary>
        /// Copying the delegate to a local first keeps the null check and the call consistent, even
        /// if the last subscriber detaches between them on another thread.
        /// </summary>
        protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
        {
            var handler = this.Changed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRangeChanged(GenericEventArgs<IParameterModel> e)
        {
            var handler = this.RangeChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
