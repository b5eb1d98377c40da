/*
 * Presents a physical-quantity parameter's list of unit resolutions through the parameter model
 * interface, so a selection control can show and change the active unit. The proxy constructor
 * copies the label and id from the proxy and takes the resolution label of the configured unit
 * item as the current value. GetEnumRange offers every unit item's resolution label as a choice.
 * SetValue activates the unit item whose label matches, stores the label and raises Changed. The
 * string GetValue overload hands back the stored label and unit, and most other members return
 * fixed results.
 */
using System.Collections.Generic;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    public class UnitParameterModel : IParameterModel
    {
        private string _uniqueId;
        private string _stringValue;
        private string _unit;
        private string _label;
        /// <summary>
        /// Set only by the proxy constructor and read by GetEnumRange and SetValue; it stays null
        /// after the parameterless constructor.
        /// </summary>
        private readonly ParameterPhysicalQuantityProxy _parameter;
        /// <summary>
        /// These flags default to true, so a model built with either constructor reports itself as
        /// writable, readable and supported.
        /// </summary>
        private bool _isWritable = true;
        private bool _isReadable = true;
        private bool _isSupported = true;

        #region Public constructors

        /// <summary>
        /// Leaves every field at its declared default, so with no proxy SetValue only stores the
        /// label and activates no unit item.
        /// </summary>
        public UnitParameterModel()
        {

        }

        public UnitParameterModel(ParameterPhysicalQuantityProxy parameter)
        {
            // With a null proxy nothing is set, and the object behaves like one built with the
            // parameterless constructor.
            if (parameter != null)
            {
                _parameter = parameter;

                AccessType = AccessType.Unknown;
                AccessTypeLabel = "";
                BitInfo = "";
                DataType = DataType.Unknown;
                DataTypeLabel = "";
                DecimalPlaces = 0;
                DefaultValueFormat = ValueFormat.Unknown;

                var configuredItemLabel = string.Empty;

                // Starting from an empty label means GetValue returns an empty string when no unit
                // item reports itself configured.
                _stringValue = configuredItemLabel;

                // The loop does not stop at the first match, so the last configured item wins:
                // items A (configured), B, C (configured) leave C's resolution label.
                foreach (var unitItem in parameter.UnitItems)
                {
                    if (unitItem.IsConfigured)
                    {
                        _stringValue = unitItem.ResolutionLabel;
                    }
                }

                Index = 0;
                SubIndex = 0;
                IsPersistent = true;
                IsReadable = true;
                IsSupported = true;
                IsVisible = true;
                IsWritable = true;
                // Unit is not taken from the proxy, so it stays null until SetDefaultValue<T>
                // supplies one.
                Label = parameter.Label;
                UniqueId = parameter.UniqueId;
            }
        }

        #endregion

        #region Public properties

        #region IParameterModelProperties

        public string UniqueId
        {
            get
            {
                return (_uniqueId);
            }
            set
            {
                _uniqueId = value;
            }
        }

        public string Label
        {
            get
            {
                return (_label);
            }
            set
            {
                _label = value;
            }
        }

        public ushort Index
        {
            get;
            set;
        }

        public byte SubIndex
        {
            get;
            set;
        }

        public AccessType AccessType
        {
            get;
            set;
        }

        public string AccessTypeLabel
        {
            get;
            set;
        }

        public bool IsWritable
        {
            get
            {
                return (_isWritable);
            }
            set
            {
                _isWritable = value;
            }
        }

        public bool IsReadable
        {
            get
            {
                return (_isReadable);
            }
            set
            {
                _isReadable = value;
            }
        }

        public bool IsSupported
        {
            get
            {
                return (_isSupported);
            }
            set
            {
                _isSupported = value;
            }
        }

        public bool IsPersistent
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get;
            set;
        }

        public DataType DataType
        {
            get;
            set;
        }

        public string DataTypeLabel
        {
            get;
            set;
        }

        public uint SizeInBytes
        {
            get;
            set;
        }

        public uint SizeInBits
        {
            get;
            set;
        }

        public string BitInfo
        {
            get;
            set;
        }

        public uint DecimalPlaces
        {
            get;
            set;
        }


        /// <summary>
        /// The backing field is also written by SetDefaultValue&lt;T&gt; and is what the string
        /// GetValue overload returns as the unit.
        /// </summary>
        public string Unit
        {
            get
            {
                return (_unit);
            }

            set
            {
                _unit = value;
            }
        }

        public ParameterSpinnerMode SpinnerMode
        {
            get { return null; }
        }

        public bool IsUserLevelAvailable(string userLevel)
        {
            return (true);
        }

        public bool GetRange<T>(ref T minValue, ref T maxValue)
        {
            bool retVal = false;

            return (retVal);
        }

        /// <summary>
        /// The messages are cleared and true is returned only when the two-argument overload
        /// succeeds; otherwise the caller's messages are left untouched.
        /// </summary>
        public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage)
        {
            var retVal = false;

            if (GetRange(ref minValue, ref maxValue))
            {
                minMessage = "";
                maxMessage = "";

                retVal = true;
            }

            return (retVal);
        }


        /// <summary>
        /// The caller's list must be non-null and is cleared first, so a call with a non-string T
        /// returns false and leaves an empty list; labels are added in the proxy's item order, and
        /// an empty item list also gives false.
        /// </summary>
        public bool GetEnumRange<T>(ref List<T> enumRange)
        {
            bool retVal = false;

            enumRange.Clear();

            foreach (var unitItem in _parameter.UnitItems)
            {
                if (typeof (T) == typeof (string))
                {
                    // The cast through object is needed because string cannot be converted
                    // directly to an open type parameter, and it is reached only when T is string.
                    enumRange.Add((T) ((object) unitItem.ResolutionLabel));

                    retVal = true;
                }
            }
            return (retVal);
        }

        public ValueFormat DefaultValueFormat
        {
            get;
            set;
        }

        public bool GetValue(ref byte[] value)
        {
            var readOk = false;


            return (readOk);
        }

        /// <summary>
        /// The format argument is ignored, and true is returned with the stored label and unit,
        /// either of which can be null.
        /// </summary>
        public bool GetValue(ref string value, ref string unit, ValueFormat format)
        {
            var readOk = false;

            value = _stringValue;

            unit = _unit;

            readOk = true;

            return (readOk);
        }

        public bool GetValue<T>(ref T value, ref string unit)
        {
            var readOk = false;

            return (readOk);
        }

        /// <summary>
        /// An unchanged label does nothing and raises no event; the first unit item with a matching
        /// label is activated, a label with no match is still stored, and the result is true in
        /// every case.
        /// </summary>
        public bool SetValue(string value)
        {
            if (_stringValue != value)
            {
                if (_parameter != null)
                {
                    foreach (var unitItem in _parameter.UnitItems)
                    {
                        if (unitItem.ResolutionLabel == value)
                        {
                            unitItem.ActivateConfiguration();
                            break;
                        }
                    }
                }

                _stringValue = value;
                // Raised after the label is stored, so handlers that call GetValue already see the
                // new value.
                OnParameterChanged();
            }

            return (true);
        }

        public bool SetValue<T>(T value)
        {
            var setOk = false;

            return (setOk);
        }

        public bool GetValueDescription(string value, ref string description)
        {
            var readOk = true;

            return (readOk);
        }

        public bool GetValueDescription<T>(T value, ref string description)
        {
            var readOk = true;

            return (readOk);
        }

        public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format)
        {
            bool retVal = false;


            return (retVal);
        }

        public bool GetDefaultValue<T>(ref T value, ref string unit)
        {
            return (false);
        }


        public bool SetDefaultValue()
        {
            return (false);
        }

        /// <summary>
        /// Only the unit argument is used: it replaces the unit reported by GetValue, and the
        /// result is still false.
        /// </summary>
        public bool SetDefaultValue<T>(T value, string unit)
        {
            bool retVal = false;

            _unit = unit;

            return (retVal);
        }


        public bool GetRawValue<T>(ref T value)
        {
            var readOk = false;

            return (readOk);
        }


        public event System.EventHandler<GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel>> Changed;


        public event System.EventHandler<GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel>> RangeChanged;

        #endregion

        #endregion

        #region Public methods

        #region IParameterModel methods


        /// <summary>
        /// Copying the delegate to a local first means a handler list emptied between the null
        /// check and the call cannot cause a null invocation; the model itself is the event
        /// payload.
        /// </summary>
        public virtual void OnParameterChanged()
        {
            var handler = Changed;

            if (handler != null)
            {
                handler(this, new GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel>(this));
            }
        }

        /// <summary>
        /// Lets derived classes raise Changed with arguments they build themselves.
        /// </summary>
        protected virtual void OnChanged(GenericEventArgs<CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces.IParameterModel> e)
        {
            var handler = Changed;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Lets derived classes raise RangeChanged with their own arguments.
        /// </summary>
        protected virtual void OnRangeChanged(GenericEventArgs<IParameterModel> e)
        {
            var handler = RangeChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }



        #endregion

        #endregion
    }
}
