/*
 * Wraps another IParameterModel and hands every read, write, range and description call on to it
 * unchanged. The constructor subscribes to the prototype's Changed and RangeChanged events, and
 * the handlers re-raise them with this wrapper as both sender and argument. Only Changed is
 * filtered by DoUpdateFromPrototype. Range changes pass through whatever the flag is. Because
 * writes and reads both go to the prototype, the wrapper keeps no value or state of its own beyond
 * the flag.
 */
using System;
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;

namespace ObdeVik.Controls.Classes
{
    /// <summary>
    /// Parameter model over a prototype model (a connected parameter): values, ranges and
    /// descriptions are the prototype's, but the prototype's changes are passed on to the views
    /// only while DoUpdateFromPrototype is set, so an edit in progress is not overwritten by the
    /// drive. InitModelData tells the views to read the value again.
    /// </summary>
    public class CustomParameterModel : IParameterModel
    {
        #region Fields

        /// <summary>
        /// The single source of all data. The wrapper caches nothing, so each call reflects the
        /// prototype's current state.
        /// </summary>
        private readonly IParameterModel _prototype;

        #endregion

        #region Constructor

        public CustomParameterModel(IParameterModel prototype)
        {
            // Must not be null: the subscriptions below dereference it at once and would throw
            // NullReferenceException.
            _prototype = prototype;
            // Starts set, so views follow the prototype until an editor clears the flag.
            DoUpdateFromPrototype = true;
            // Both handlers re-raise with this model as sender. Views subscribed to the wrapper
            // therefore never see the prototype as the source.
            _prototype.Changed += OnPrototypeChanged;
            _prototype.RangeChanged += OnPrototypeRangeChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether a change of the prototype is passed on as Changed; set by default.
        /// </summary>
        public bool DoUpdateFromPrototype { get; set; }

        /// <summary>
        /// Gives callers the wrapped model itself, bypassing the Changed filtering done here.
        /// </summary>
        public IParameterModel Prototype
        {
            get { return _prototype; }
        }

        #endregion

        #region Model data

        /// <summary>
        /// Raises Changed, so the views read the prototype's current value.
        /// </summary>
        public bool InitModelData()
        {
            // Raised whatever DoUpdateFromPrototype is. This is the way to catch views up after
            // notifications were held back, and it never reports failure.
            OnChanged(new GenericEventArgs<IParameterModel>(this));
            return true;
        }

        private void OnPrototypeChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            // While the flag is cleared, prototype changes are dropped, not queued. Nothing
            // replays them until InitModelData or a later change with the flag set.
            if (DoUpdateFromPrototype)
            {
                // The prototype's event args are discarded and new ones carry this wrapper, so
                // handlers reading the value call back through it.
                OnChanged(new GenericEventArgs<IParameterModel>(this));
            }
        }

        private void OnPrototypeRangeChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            // Copying the delegate to a local before the null check keeps a handler removed on
            // another thread from causing a NullReferenceException. No DoUpdateFromPrototype check
            // here.
            EventHandler<GenericEventArgs<IParameterModel>> handler = RangeChanged;
            if (handler != null)
            {
                handler(this, new GenericEventArgs<IParameterModel>(this));
            }
        }

        /// <summary>
        /// Virtual so a subclass can add to or suppress the Changed notification.
        /// </summary>
        protected virtual void OnChanged(GenericEventArgs<IParameterModel> e)
        {
            EventHandler<GenericEventArgs<IParameterModel>> handler = Changed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region IParameterModel

        public string UniqueId { get { return _prototype.UniqueId; } }
        public string Label { get { return _prototype.Label; } }
        public ushort Index { get { return _prototype.Index; } }
        public byte SubIndex { get { return _prototype.SubIndex; } }
        public AccessType AccessType { get { return _prototype.AccessType; } }
        public string AccessTypeLabel { get { return _prototype.AccessTypeLabel; } }
        public bool IsWritable { get { return _prototype.IsWritable; } }
        public bool IsReadable { get { return _prototype.IsReadable; } }
        public bool IsSupported { get { return _prototype.IsSupported; } }
        public bool IsPersistent { get { return _prototype.IsPersistent; } }
        public bool IsVisible { get { return _prototype.IsVisible; } }
        public DataType DataType { get { return _prototype.DataType; } }
        public string DataTypeLabel { get { return _prototype.DataTypeLabel; } }
        public uint SizeInBytes { get { return _prototype.SizeInBytes; } }
        public uint SizeInBits { get { return _prototype.SizeInBits; } }
        public string BitInfo { get { return _prototype.BitInfo; } }
        public ValueFormat DefaultValueFormat { get { return _prototype.DefaultValueFormat; } }
        public uint DecimalPlaces { get { return _prototype.DecimalPlaces; } }
        public ParameterSpinnerMode SpinnerMode { get { return _prototype.SpinnerMode; } }

        public bool IsUserLevelAvailable(string userLevel)
        {
            return _prototype.IsUserLevelAvailable(userLevel);
        }

        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            return _prototype.GetRange(ref minValue, ref maxValue);
        }

        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            return _prototype.GetRange(ref minValue, ref maxValue, ref minMessage, ref maxMessage);
        }

        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            return _prototype.GetEnumRange(ref enumRange);
        }

        public bool GetValue(ref byte[] value)
        {
            return _prototype.GetValue(ref value);
        }

        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            return _prototype.GetValue(ref value, ref unit, format);
        }

        public bool GetValue<T>(ref T value, ref string unit)
        {
            return _prototype.GetValue(ref value, ref unit);
        }

        /// <summary>
        /// Writes reach the prototype whatever the flag is. The prototype's resulting Changed then
        /// comes back through OnPrototypeChanged and is filtered there.
        /// </summary>
        public bool SetValue(string value)
        {
            return _prototype.SetValue(value);
        }

        public bool SetValue<T>(T value)
        {
            return _prototype.SetValue(value);
        }

        public bool GetValueDescription(string value, ref string description)
        {
            return _prototype.GetValueDescription(value, ref description);
        }

        public bool GetValueDescription<T>(T value, ref string description)
        {
            return _prototype.GetValueDescription(value, ref description);
        }

        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            return _prototype.GetDefaultValue(ref value, ref unit, format);
        }

        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            return _prototype.GetDefaultValue(ref value, ref unit);
        }

        public bool SetDefaultValue()
        {
            return _prototype.SetDefaultValue();
        }

        public bool GetRawValue<T>(ref T value)
        {
            return _prototype.GetRawValue(ref value);
        }

        /// <summary>
        /// Raised with this wrapper as sender, from prototype changes while the flag is set or from
        /// InitModelData.
        /// </summary>
        public event EventHandler<GenericEventArgs<IParameterModel>> Changed;

        public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;

        #endregion
    }
}
