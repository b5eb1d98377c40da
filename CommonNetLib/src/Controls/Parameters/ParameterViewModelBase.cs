/*
 * Base view model that ties one parameter model to editor controls and exposes its value as
 * bindable text, integer or floating properties, with ranges, unit, label and read-only state. A
 * subclass attaches a model with InitModel, which subscribes to the model's Changed and
 * RangeChanged events. The Init*Values methods then pull range and value for the current Format,
 * and the handlers refresh them when the model reports a change. ReadModelData pulls the value
 * from the model, or saves Domain data to a file the user picks. WriteModelData pushes the edited
 * value back, rereads through InitModelData if the model rejects it, and raises ModelDataUpdated.
 * StringValue and StringValueRange are kept in step: changing one reloads the other and recomputes
 * the index and description, and helpers write fields directly so the setters do not call each
 * other endlessly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonNetLib.Common;
using CommonNetLib.Controls.MessageBoxCtrl;
using CommonNetLib.Controls.TextBoxCtrl;
using CommonNetLib.Controls.WaitCursor;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.ViewModels;
using CommonNetLib.Themes;
using Microsoft.Win32;
using EDataFormat = CommonNetLib.Controls.TextBoxCtrl.DaltelixTextBox.EDataFormat;
using EValidateMode = CommonNetLib.Controls.TextBoxCtrl.DaltelixTextBox.EValidateMode;

namespace CommonNetLib.Controls.Parameters
{
    /// <summary>
    /// Holds no model until InitModel is called. Until then most members test ParameterModel for
    /// null and either do nothing or return false.
    /// </summary>
    public class ParameterViewModelBase : ViewModelBase
    {
        #region temporary fields

        private string _label = "";

        /// <summary>
        /// Only stored and raised for bindings; nothing in this class branches on it.
        /// </summary>
        private EValidateMode _validateMode = EValidateMode.OnValueChangeOnly;

        private bool _showLabel = true;

        private string _unit = "";

        private EDataFormat _format = EDataFormat.DF_TEXT;

        private string _stringValue = "";

        private ObservableCollection<string> _stringValueRange = new ObservableCollection<string>();

        /// <summary>
        /// Together with the maximum below, spans the whole long range, so there is no limit until
        /// a range is read. InitIntValues falls back to the same bounds when GetRange fails.
        /// </summary>
        private long _intValueMin = long.MinValue;

        private long _intValueMax = long.MaxValue;

        /// <summary>
        /// Starts at negative infinity, so the first assignment of any finite value, 0 included,
        /// counts as a change and raises DoubleValue.
        /// </summary>
        private double _doubleValue = double.NegativeInfinity;

        /// <summary>
        /// These defaults match the fallback InitDoubleValues uses when the model gives no range.
        /// </summary>
        private double _doubleValueMin = double.MinValue;

        private double _doubleValueMax = double.MaxValue;

        private string _minMessage = "";

        private string _maxMessage = "";

        /// <summary>
        /// Set by InitModel and cleared by ReleaseModel. It is protected so subclasses can query
        /// the model directly.
        /// </summary>
        protected IParameterModel ParameterModel;

        #endregion // temporary fields

        #region constructor

        public ParameterViewModelBase()
        {
        }

        #endregion // constructor

        #region properties

        public EValidateMode ValidateMode
        {
            get
            {
                return _validateMode;
            }
            set
            {
                if (value != _validateMode)
                {
                    _validateMode = value;
                    OnPropertyChanged("ValidateMode");
                }
            }
        }

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (value != _label)
                {
                    _label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        private int _labelMinWidth;

        /// <summary>
        /// The setter raises a notification on every assignment, even when the value is unchanged.
        /// </summary>
        public int LabelMinWidth
        {
            get
            {
                return _labelMinWidth;
            }
            set
            {
                _labelMinWidth = value;
                OnPropertyChanged("LabelMinWidth");
            }
        }

        public bool ShowLabel
        {
            get
            {
                return _showLabel;
            }
            set
            {
                if (value != _showLabel)
                {
                    _showLabel = value;
                    OnPropertyChanged("ShowLabel");
                }
            }
        }

        private bool _isReadOnly;

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            // The field is stored before InitReadOnlyMode runs, so an override already sees the
            // new state. IsWritable is raised as well because it is derived from this field.
            set
            {
                if (value != _isReadOnly)
                {
                    _isReadOnly = value;
                    InitReadOnlyMode();
                    OnPropertyChanged("IsReadOnly");
                    OnPropertyChanged("IsWritable");
                }
            }
        }

        public bool IsWritable
        {
            get
            {
                return !IsReadOnly;
            }
            // A value equal to IsReadOnly is the opposite of the current IsWritable. Example:
            // IsReadOnly true and IsWritable set to true gives 163 true, so IsReadOnly becomes
            // false. Setting IsWritable to false in the same state changes nothing.
            set
            {
                if (value == IsReadOnly)
                {
                    IsReadOnly = !value;
                }
            }
        }

        /// <summary>
        /// False without a model and for Unknown, Write and NoAccess; true for every other access
        /// type. ReadModelData refuses to read when this is false.
        /// </summary>
        public bool IsReadable
        {
            get
            {
                var readable = false;

                if (ParameterModel != null)
                {
                    switch (ParameterModel.AccessType)
                    {
                        case AccessType.Unknown:
                        case AccessType.Write:
                        case AccessType.NoAccess:
                            break;

                        default:
                            readable = true;
                            break;
                    }
                }

                return readable;
            }
        }

        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                if (value != _unit)
                {
                    _unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }

        public EDataFormat Format
        {
            get
            {
                return _format;
            }
            // Switching to DF_TEXT forces read-only, but leaving DF_TEXT does not undo it; that is
            // left to InitReadOnly or IsReadOnly. The field already starts at DF_TEXT, so
            // assigning DF_TEXT as the first value is no change and does not force read-only.
            set
            {
                if (value != _format)
                {
                    _format = value;

                    if (_format == EDataFormat.DF_TEXT)
                    {
                        IsReadOnly = true;
                    }

                    OnPropertyChanged("Format");
                }
            }
        }

        private uint _decimalPlaces;
        /// <summary>
        /// Only stored and raised here; the formats in this class are chosen through
        /// ConvertFormat's own decimalPlaces argument.
        /// </summary>
        public uint DecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }
            set
            {
                if (value != _decimalPlaces)
                {
                    _decimalPlaces = value;
                    OnPropertyChanged("DecimalPlaces");
                }
            }
        }

        /// <summary>
        /// Read-only view of the attached model; it is null before InitModel and after
        /// ReleaseModel.
        /// </summary>
        public IParameterModel Model
        {
            get
            {
                return ParameterModel;
            }
        }

        public string StringValue
        {
            get
            {
                return _stringValue;
            }
            // The comparison is called on value, so callers pass a non-null string. After the
            // notification the range is rebuilt from the model. The description and index then
            // follow, with the index last because it searches the range just rebuilt.
            set
            {
                if (!value.Equals(_stringValue))
                {
                    _stringValue = value;
                    OnPropertyChanged("StringValue");

                    // someone has changed the string value -> the criterions must be rebuilt
                    InitStringValueRange();

                    UpdateValueDescription();
                    UpdateStringValueIndex();
                }
            }
        }

        /// <summary>
        /// Plain accessor that raises nothing and reads the field.
        /// </summary>
        public string GetStringValue()
        {
            return _stringValue;
        }

        private ICommand _editRequestCommand;

        /// <summary>
        /// Created on first access and cached. Its can-execute predicate always returns true.
        /// </summary>
        public ICommand EditRequestCommand
        {
            get
            {
                return _editRequestCommand ?? (_editRequestCommand = new DelegateCommand<RoutedEventArgs>(OnEditRequestCommand, (e) => true));
            }
        }

        /// <summary>
        /// Brings the DataGrid cell that holds the event source into a selected, focused state so
        /// that it can enter edit mode. Nothing happens if no cell is found, or if the cell is
        /// already editing or read-only.
        /// </summary>
        private void OnEditRequestCommand(RoutedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // find the data grid cell within the visual tree
            var cell = e.Source as FrameworkElement;

            // Stops at the first DataGridCell. It also stops when a parent is not a
            // FrameworkElement, because the as-cast then yields null, and at the root of the tree.
            while (!(cell is DataGridCell) && (cell != null))
            {
                cell = VisualTreeHelper.GetParent(cell) as FrameworkElement;
            }

            var dataGridCell = cell as DataGridCell;

            if (dataGridCell == null)
            {
                return;
            }
            if (dataGridCell.IsEditing || dataGridCell.IsReadOnly)
            {
                return;
            }
            if (!dataGridCell.IsFocused)
            {
                dataGridCell.Focus();
            }

            // Selection goes through the grid's SelectionUnit: in cell modes only the cell is
            // selected, in FullRow mode the containing row is selected.
            var dataGrid = GenericUtils.FindVisualParent<DataGrid>(dataGridCell);
            if (dataGrid != null)
            {
                if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    // Cell Selection
                    if (!dataGridCell.IsSelected)
                    {
                        dataGridCell.IsSelected = true;
                    }
                }
                else
                {
                    // Full Row Selection
                    var dataGridRow = GenericUtils.FindVisualParent<DataGridRow>(dataGridCell);
                    if ((dataGridRow != null) && (!dataGridRow.IsSelected))
                    {
                        dataGridRow.IsSelected = true;
                    }
                }
            }
        }

        private int _stringValueIndex;
        /// <summary>
        /// Holds the position of StringValue in StringValueRange, or -1 when it is absent.
        /// UpdateStringValueIndex recomputes it, writing the field and then raising this property
        /// itself.
        /// </summary>
        public int StringValueIndex
        {
            get
            {
                return _stringValueIndex;
            }
            set
            {
                if (_stringValueIndex != value)
                {
                    _stringValueIndex = value;
                    OnPropertyChanged("StringValueIndex");
                }
            }
        }

        public int GetStringValueIndex()
        {
            return _stringValueIndex;
        }

        public ObservableCollection<string> StringValueRange
        {
            get
            {
                return _stringValueRange;
            }
            // The old and new collections are compared by content, not by reference. An equal new
            // collection is therefore ignored, the old instance is kept and nothing is raised.
            // value must be non-null for SequenceEqual. After a real change the current value is
            // reread without going back through the range setter, and then the description and
            // index are recomputed.
            set
            {
                if (!_stringValueRange.SequenceEqual(value))
                {
                    _stringValueRange = value;
                    OnPropertyChanged("StringValueRange");

                    InitStringValue();

                    UpdateValueDescription();
                    UpdateStringValueIndex();
                }
            }
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the bound collection.
        /// </summary>
        public List<string> GetStringValueRange()
        {
            return _stringValueRange.ToList();
        }

        private string _stringValueDescription;
        public string StringValueDescription
        {
            get
            {
                return _stringValueDescription;
            }
            // Raises on every assignment. Null is used throughout to mean that there is no
            // description.
            set
            {
                _stringValueDescription = value;
                OnPropertyChanged("StringValueDescription");
            }
        }

        private long _intValue;
        public long IntValue
        {
            get
            {
                return _intValue;
            }
            // The setters for the numeric values and their bounds store the value as given. No
            // clamping to the min or max happens in this class.
            set
            {
                if (value != _intValue)
                {
                    _intValue = value;
                    OnPropertyChanged("IntValue");
                }
            }
        }

        public long IntValueMin
        {
            get
            {
                return _intValueMin;
            }
            set
            {
                if (value != _intValueMin)
                {
                    _intValueMin = value;
                    OnPropertyChanged("IntValueMin");
                }
            }
        }

        public long IntValueMax
        {
            get
            {
                return _intValueMax;
            }
            set
            {
                if (value != _intValueMax)
                {
                    _intValueMax = value;
                    OnPropertyChanged("IntValueMax");
                }
            }
        }

        public double DoubleValue
        {
            get
            {
                return _doubleValue;
            }
            set
            {
                // double.Equals treats NaN as equal to NaN, so assigning NaN twice raises the
                // notification only once.
                if (!value.Equals(_doubleValue))
                {
                    _doubleValue = value;
                    OnPropertyChanged("DoubleValue");
                }
            }
        }

        public double DoubleValueMin
        {
            get
            {
                return _doubleValueMin;
            }
            set
            {
                if (!value.Equals(_doubleValueMin))
                {
                    _doubleValueMin = value;
                    OnPropertyChanged("DoubleValueMin");
                }
            }
        }

        public double DoubleValueMax
        {
            get
            {
                return _doubleValueMax;
            }
            set
            {
                if (! value.Equals(_doubleValueMax))
                {
                    _doubleValueMax = value;
                    OnPropertyChanged("DoubleValueMax");
                }
            }
        }

        public string MinMessage
        {
            get
            {
                return _minMessage;
            }
            // The comparison is called on value, so a null message is not accepted here. Callers
            // in this class pass empty strings instead.
            set
            {
                if (!value.Equals(_minMessage))
                {
                    _minMessage = value;
                    OnPropertyChanged("MinMessage");
                }
            }
        }

        public string MaxMessage
        {
            get
            {
                return _maxMessage;
            }
            set
            {
                if (!value.Equals(_maxMessage))
                {
                    _maxMessage = value;
                    OnPropertyChanged("MaxMessage");
                }
            }
        }

        #endregion // properties

        #region public events

        /// <summary>
        /// Raised by OnUpdateModelData, which WriteModelData calls after each write attempt, with
        /// this view model as the parameter.
        /// </summary>
        public event EventHandler<GenericEventArgs<ViewModelBase>> ModelDataUpdated;

        #endregion // events

        #region methods

        /// <summary>
        /// Hook called from the IsReadOnly setter only when the value actually changes, after the
        /// field is stored and before the notifications are raised.
        /// </summary>
        public virtual void InitReadOnlyMode()
        {
        }

        /// <summary>
        /// Sets the help id from the model's index and subindex, stores the model and subscribes
        /// both handlers. A model attached earlier keeps its handlers unless ReleaseModel was
        /// called for it first. Returns false and changes nothing for null.
        /// </summary>
        public virtual bool InitModel(IParameterModel parameterModel)
        {
            var result = false;

            if (parameterModel != null)
            {
                SetObjectHelpId(parameterModel.Index, parameterModel.SubIndex);
                ParameterModel = parameterModel;
                ParameterModel.Changed += OnChanged;
                ParameterModel.RangeChanged += OnRangeChanged;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Compares by reference: a model other than the attached one is ignored and false is
        /// returned. On a match both handlers are detached before the field is cleared.
        /// </summary>
        public bool ReleaseModel(IParameterModel parameterModel)
        {
            var result = false;

            if (ParameterModel == parameterModel)
            {
                ParameterModel.Changed -= OnChanged;
                ParameterModel.RangeChanged -= OnRangeChanged;
                ParameterModel = null;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// WriteModelData calls this to reload the displayed value when the model rejects a write.
        /// The base returns false, so subclasses override it to actually reread.
        /// </summary>
        public virtual bool InitModelData()
        {
            return false;
        }

        /// <summary>
        /// Const, Read and NoAccess make the editor read-only; every other access type, including
        /// Write and Unknown, makes it writable. The change goes through the IsReadOnly setter, so
        /// InitReadOnlyMode and the notifications fire. Returns false only when no model is
        /// attached.
        /// </summary>
        protected virtual bool InitReadOnly()
        {
            var result = false;

            if (ParameterModel != null)
            {
                switch (ParameterModel.AccessType)
                {
                    case AccessType.Const:
                    case AccessType.Read:
                    case AccessType.NoAccess:
                        IsReadOnly = true;
                        break;

                    default:
                        IsReadOnly = false;
                        break;
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Setting StringValue first also runs its range and index chain. The description is
        /// cleared afterwards, and Clear then empties whichever collection is current at that
        /// point.
        /// </summary>
        protected void ResetStringValues()
        {
            StringValue = string.Empty;
            StringValueDescription = null;
            StringValueRange.Clear();
        }

        /// <summary>
        /// Runs only when a model is attached and Format is DF_TEXT. The range is assigned through
        /// its setter first, so the value read next can be located in it. Once the value is read,
        /// the integer and double fields are reset so that only the text fields hold data.
        /// </summary>
        protected void InitStringValues()
        {
            if ((ParameterModel != null) && (Format == EDataFormat.DF_TEXT))
            {
                if (ParameterModel.DataType != DataType.Domain)
                {
                    var enumRangeList = new List<string>();
                    var stringValue = "";
                    var unit = "";

                    // A failed GetEnumRange yields an empty range rather than keeping the previous
                    // one.
                    StringValueRange = ParameterModel.GetEnumRange(ref enumRangeList) ? new ObservableCollection<string>(enumRangeList) : new ObservableCollection<string>();

                    if (ParameterModel.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                    {
                        StringValue = stringValue;
                        Unit = unit;

                        var description = string.Empty;

                        if (ParameterModel.GetValueDescription(stringValue, ref description) && !string.IsNullOrEmpty(description))
                        {
                            StringValueDescription = description;
                        }
                        else
                        {
                            StringValueDescription = null;
                        }

                        ResetIntValues();
                        ResetDoubleValues();
                    }
                }
                else
                {
                    // Domain data is not shown as text: a resource label is displayed instead, and
                    // the range holds only that label, so the index resolves to 0.
                    StringValue = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelCanNotBeDisplayed];
                    Unit = "";

                    StringValueRange.Clear();
                    StringValueRange.Add(StringValue);
                }
            }
        }

        // same as above but without raising StringValueRange property -> no index update -> no infinitive loop
        private void InitStringValue()
        {
            if ((ParameterModel != null) && (Format == EDataFormat.DF_TEXT))
            {
                if (ParameterModel.DataType != DataType.Domain)
                {
                    var stringValue = "";
                    var unit = "";

                    if (ParameterModel.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                    {
                        // Fields are written directly so that the StringValue setter does not
                        // rebuild the range the caller has just assigned. Only StringValueRange is
                        // raised here, not StringValue or Unit.
                        _stringValue = stringValue;
                        _unit = unit;

                        OnPropertyChanged("StringValueRange");
                    }
                }
                else
                {
                    _stringValue = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelCanNotBeDisplayed];
                    _unit = "";

                    OnPropertyChanged("StringValueRange");
                }
            }
        }

        // init the string range -> new list must be created to avoid recursions
        protected void InitStringValueRange()
        {
            if ((ParameterModel != null) && (Format == EDataFormat.DF_TEXT))
            {
                // For non-Domain data the enum list is reread from the model, and a failed read
                // gives an empty list.
                if (ParameterModel.DataType != DataType.Domain)
                {
                    var enumRangeList = new List<string>();

                    _stringValueRange = ParameterModel.GetEnumRange(ref enumRangeList) ? new ObservableCollection<string>(enumRangeList) : new ObservableCollection<string>();
                }
                else
                {
                    // For Domain data the range is reduced to the current text alone, so a
                    // selector can still show it.
                    _stringValueRange.Clear();
                    _stringValueRange.Add(_stringValue);
                }

                OnPropertyChanged("StringValueRange");
            }
        }

        /// <summary>
        /// Writes fields only and raises no notifications. The bounds become 0 to 0, unlike the
        /// full-range defaults of the field initialisers. The range is a new collection, so
        /// bindings holding the old one keep their items until StringValueRange is raised.
        /// </summary>
        protected void ResetModelValues()
        {
            // double
            _doubleValueMin = 0;
            _doubleValueMax = 0;
            _doubleValue = 0;

            // int
            _intValueMin = 0;
            _intValueMax = 0;
            _intValue = 0;

            // string
            _stringValue = "";
            _stringValueIndex = 0;
            _stringValueRange = new ObservableCollection<string>();
        }

        /// <summary>
        /// Unlike ResetModelValues, these assignments go through the setters, so each changed value
        /// notifies its bindings.
        /// </summary>
        protected void ResetDoubleValues()
        {
            DoubleValueMin = 0;
            DoubleValueMax = 0;
            DoubleValue = 0;
        }

        /// <summary>
        /// Runs only for DF_DOUBLE with a model attached. The range is read before the value. If
        /// GetRange fails, the full double range with empty messages is used. If GetValue fails,
        /// the previous value is kept and the other formats are not reset.
        /// </summary>
        protected void InitDoubleValues()
        {
            if ((ParameterModel != null) && (Format == EDataFormat.DF_DOUBLE))
            {
                double minValue = 0.0;
                double maxValue = 0.0;
                string minMessage = "";
                string maxMessage = "";
                var doubleValue = 0.0;
                var unit = "";

                if (ParameterModel.GetRange(ref minValue, ref maxValue, ref minMessage, ref maxMessage))
                {
                    MinMessage = minMessage;
                    MaxMessage = maxMessage;
                    DoubleValueMin = minValue;
                    DoubleValueMax = maxValue;
                }
                else
                {
                    MinMessage = "";
                    MaxMessage = "";
                    DoubleValueMin = double.MinValue;
                    DoubleValueMax = double.MaxValue;
                }

                if (ParameterModel.GetValue(ref doubleValue, ref unit))
                {
                    DoubleValue = doubleValue;
                    Unit = unit;

                    ResetStringValues();
                    ResetIntValues();
                }
            }
        }

        /// <summary>
        /// Sets all three integer properties to 0 through their setters, which notify only those
        /// that change.
        /// </summary>
        protected void ResetIntValues()
        {
            IntValueMin = 0;
            IntValueMax = 0;
            IntValue = 0;
        }

        /// <summary>
        /// Same sequence as InitDoubleValues, for DF_INT and DF_HEX. If the model gives no range,
        /// the bounds fall back to the full long range.
        /// </summary>
        protected void InitIntValues()
        {
            if (ParameterModel != null)
            {
                if ((Format == EDataFormat.DF_INT) || (Format == EDataFormat.DF_HEX))
                {
                    long minValue = 0;
                    long maxValue = 0;
                    string minMessage = "";
                    string maxMessage = "";
                    long intValue = 0;
                    var unit = "";

                    if (ParameterModel.GetRange(ref minValue, ref maxValue, ref minMessage, ref maxMessage))
                    {
                        MinMessage = minMessage;
                        MaxMessage = maxMessage;
                        IntValueMin = minValue;
                        IntValueMax = maxValue;
                    }
                    else
                    {
                        MinMessage = "";
                        MaxMessage = "";
                        IntValueMin = long.MinValue;
                        IntValueMax = long.MaxValue;
                    }

                    if (ParameterModel.GetValue(ref intValue, ref unit))
                    {
                        IntValue = intValue;
                        Unit = unit;

                        ResetStringValues();
                        ResetDoubleValues();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first exact, case-sensitive match. Example: a range of Off, On with value On
        /// gives 1, and a value of on gives -1 and clears the description. With duplicate entries
        /// the first position wins. The index is raised even when it did not change.
        /// </summary>
        private void UpdateStringValueIndex()
        {
            var valueFound = false;
            var index = 0;

            foreach (string value in _stringValueRange)
            {
                if (string.Compare(value, _stringValue, StringComparison.Ordinal) == 0)
                {
                    _stringValueIndex = index;
                    valueFound = true;
                    break;
                }

                index++;
            }

            if (! valueFound)
            {
                _stringValueIndex = -1;
                StringValueDescription = null;
            }

            OnPropertyChanged("StringValueIndex");
        }

        /// <summary>
        /// A description is kept only when a model is attached, returns true, and the text is not
        /// empty; in every other case it becomes null.
        /// </summary>
        private void UpdateValueDescription()
        {
            var description = string.Empty;

            if ((ParameterModel != null) && ParameterModel.GetValueDescription(_stringValue, ref description) && !string.IsNullOrEmpty(description))
            {
                StringValueDescription = description;
            }
            else
            {
                StringValueDescription = null;
            }
        }

        /// <summary>
        /// Values go through the setters, so StringValue also rebuilds the range, description and
        /// index. A failed read shows an error only when showMsg is set. Without a model the method
        /// returns false silently.
        /// </summary>
        private bool ReadStringModelData(bool showMsg)
        {
            var success = false;
            var stringValue = "";
            var unit = "";

            if (ParameterModel != null)
            {
                if (ParameterModel.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                {
                    StringValue = stringValue;
                    Unit = unit;

                    success = true;
                }
                else if (showMsg)
                {
                    ShowErrorMessageReadingParameter();
                }
            }

            return success;
        }

        /// <summary>
        /// Reads value and unit only; the bounds are not reread here. Failure handling is the same
        /// as for text reads.
        /// </summary>
        private bool ReadDoubleModelData(bool showMsg)
        {
            var success = false;
            var doubleValue = 0.0;
            var unit = "";

            if (ParameterModel != null)
            {
                if (ParameterModel.GetValue(ref doubleValue, ref unit))
                {
                    DoubleValue = doubleValue;
                    Unit = unit;

                    success = true;
                }
                else if (showMsg)
                {
                    ShowErrorMessageReadingParameter();
                }
            }

            return success;
        }

        /// <summary>
        /// Used for both DF_INT and DF_HEX; only value and unit are refreshed.
        /// </summary>
        private bool ReadIntModelData(bool showMsg)
        {
            var success = false;
            long intValue = 0;
            var unit = "";

            if (ParameterModel != null)
            {
                if (ParameterModel.GetValue(ref intValue, ref unit))
                {
                    IntValue = intValue;
                    Unit = unit;

                    success = true;
                }
                else if (showMsg)
                {
                    ShowErrorMessageReadingParameter();
                }
            }

            return success;
        }

        /// <summary>
        /// Domain parameters are saved to a file whatever the Format is. Other parameters are read
        /// by Format. A Format outside the four handled ones, a missing model or an unreadable
        /// access type all give false.
        /// </summary>
        public bool ReadModelData(bool showMsg)
        {
            var success = false;

            if ((ParameterModel != null) && IsReadable)
            {
                if (ParameterModel.DataType == DataType.Domain)
                {
                    success = StoreModelDataToFile(showMsg);
                }
                else if ((Format == EDataFormat.DF_INT) || (Format == EDataFormat.DF_HEX))
                {
                    success = ReadIntModelData(showMsg);
                }
                else if (Format == EDataFormat.DF_DOUBLE)
                {
                    success = ReadDoubleModelData(showMsg);
                }
                else if (Format == EDataFormat.DF_TEXT)
                {
                    success = ReadStringModelData(showMsg);
                }
            }

            return success;
        }

        /// <summary>
        /// The wait cursor covers the model read and is disposed before the save dialog opens.
        /// success becomes true only after the bytes are written. Cancelling the dialog returns
        /// false with no message, and file errors are caught and reported only when showMsg is set.
        /// </summary>
        private bool StoreModelDataToFile(bool showMsg)
        {
            var success = false;
            var fileName = "";

            if (ParameterModel != null)
            {
                var waitCursor = new WaitCursor.WaitCursor();
                byte[] buffer = null;

                if (ParameterModel.GetValue(ref buffer))
                {
                    try
                    {
                        waitCursor.Dispose();

                        if (BrowseModelDataFileName(ref fileName))
                        {
                            // FileMode.Create overwrites an existing file of the same name.
                            using (var writer = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                            {
                                writer.Write(buffer);
                                if (showMsg)
                                {
                                    DaltelixMessageBox.Show(MessageType.Info, (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelMsgDataSaved]);
                                }

                                success = true;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        waitCursor.Dispose();

                        if (showMsg)
                        {
                            DaltelixMessageBox.Show(MessageType.Error, (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelMsgUnableOpenFile]);
                        }
                    }
                }
                else
                {
                    waitCursor.Dispose();

                    if (showMsg)
                    {
                        ShowErrorMessageReadingParameter();
                    }
                }

                waitCursor.Dispose();
            }

            return success;
        }

        /// <summary>
        /// Offers .mem files and returns a name only when the user confirms. The fileName argument
        /// is left unchanged otherwise.
        /// </summary>
        private bool BrowseModelDataFileName(ref string fileName)
        {
            var success = false;
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".mem",
                Filter = "Parameter Data (*.mem)|*.mem"
            };

            // Show save file dialog box
            var result = saveFileDialog.ShowDialog();

            // Process save file dialog box results
            if (result.Value)
            {
                fileName = saveFileDialog.FileName;
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Does nothing without a model or when read-only. The value written is chosen by Format. A
        /// rejected write calls InitModelData so the editor can show the model's value again.
        /// ModelDataUpdated is raised whether or not the write succeeded.
        /// </summary>
        protected void WriteModelData()
        {
            if ((ParameterModel != null) && !IsReadOnly)
            {
                if ((Format == EDataFormat.DF_INT) || (Format == EDataFormat.DF_HEX))
                {
                    if (!ParameterModel.SetValue(IntValue))
                    {
                        InitModelData();
                    }
                }
                else if (Format == EDataFormat.DF_DOUBLE)
                {
                    if (!ParameterModel.SetValue(DoubleValue))
                    {
                        InitModelData();
                    }
                }
                else if (Format == EDataFormat.DF_TEXT)
                {
                    if (!ParameterModel.SetValue(StringValue))
                    {
                        InitModelData();
                    }
                }

                OnUpdateModelData();
            }
        }

        /// <summary>
        /// Maps the dictionary description to an editor format. For example: a read-only UInt64
        /// gives DF_TEXT, Dec with 4 bytes gives DF_INT, Hex with 16 bytes gives DF_TEXT (larger
        /// than the 8 bytes of a long), Float with 2 decimal places gives DF_DOUBLE, and Float with
        /// 0 gives DF_INT.
        /// </summary>
        protected EDataFormat ConvertFormat(ValueFormat valueFormat, uint decimalPlaces, uint valueByteSize, DataType dataType, AccessType accessType)
        {
            EDataFormat format;

            // Checked before the value format: a read-only UInt64 is always shown as text. A
            // writable one still follows the switch, so UInt64 with Write access, Dec and 8 bytes
            // gives DF_INT.
            if ((dataType == DataType.UInt64) && ((accessType == AccessType.Const) || (accessType == AccessType.Read)))
            {
                format = EDataFormat.DF_TEXT;
            }
            else
            {
                switch (valueFormat)
                {
                    case ValueFormat.Dec:
                        // Up to 8 bytes fits the long used by IntValue; anything larger stays
                        // text.
                        format = (valueByteSize <= 8) ? EDataFormat.DF_INT : EDataFormat.DF_TEXT;
                        break;

                    case ValueFormat.Hex:
                        format = (valueByteSize <= 8) ? EDataFormat.DF_HEX : EDataFormat.DF_TEXT;
                        break;

                    case ValueFormat.Float:
                        format = (decimalPlaces > 0) ? EDataFormat.DF_DOUBLE : EDataFormat.DF_INT;
                        break;

                    default:
                        // Any value format not listed above, such as Enum, is edited as text.
                        format = EDataFormat.DF_TEXT;
                        break;
                }
            }

            return format;
        }

        #endregion // methods

        #region event handlers

        /// <summary>
        /// Reads from the model that raised the event, not from ParameterModel. Only value and unit
        /// are refreshed; ranges wait for RangeChanged. A failed read leaves the previous value in
        /// place.
        /// </summary>
        public virtual void OnChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            var parameterModel = e.Parameter;

            if (parameterModel != null)
            {
                // value has changed
                if ((Format == EDataFormat.DF_INT) || (Format == EDataFormat.DF_HEX))
                {
                    long intValue = 0;
                    var unit = "";

                    if (parameterModel.GetValue(ref intValue, ref unit))
                    {
                        IntValue = intValue;
                        Unit = unit;
                    }
                }
                else if (Format == EDataFormat.DF_DOUBLE)
                {
                    var doubleValue = 0.0;
                    var unit = "";

                    if (parameterModel.GetValue(ref doubleValue, ref unit))
                    {
                        DoubleValue = doubleValue;
                        Unit = unit;
                    }
                }
                else if (Format == EDataFormat.DF_TEXT)
                {
                    var stringValue = "";
                    var unit = "";

                    if (parameterModel.DataType != DataType.Domain)
                    {
                        if (parameterModel.GetValue(ref stringValue, ref unit, ValueFormat.Enum))
                        {
                            StringValue = stringValue;
                            Unit = unit;
                        }
                    }
                    else
                    {
                        StringValue = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelCanNotBeDisplayed];
                        Unit = "";
                    }
                }
            }
        }

        /// <summary>
        /// e.Parameter is only tested for null. The Init*Values methods reread both range and value
        /// from the attached ParameterModel.
        /// </summary>
        public virtual void OnRangeChanged(object sender, GenericEventArgs<IParameterModel> e)
        {
            var parameterModel = e.Parameter;

            if (parameterModel != null)
            {
                if ((Format == EDataFormat.DF_INT) || (Format == EDataFormat.DF_HEX))
                {
                    InitIntValues();
                }
                else if (Format == EDataFormat.DF_DOUBLE)
                {
                    InitDoubleValues();
                }
                else if (Format == EDataFormat.DF_TEXT)
                {
                    InitStringValues();
                }
            }
        }

        public virtual void OnUpdateModelData()
        {
            // The delegate is copied to a local first, so removing a handler between the null
            // check and the call cannot lead to invoking null.
            var eventListeners = ModelDataUpdated;
            if (eventListeners != null)
            {
                eventListeners(this, new GenericEventArgs<ViewModelBase>(this));
            }
        }

        /// <summary>
        /// The message text comes from the shared resource dictionary and is read as a string.
        /// </summary>
        private void ShowErrorMessageReadingParameter()
        {
            DaltelixMessageBox.Show(MessageType.Error, (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelMsgErrorReadingParameter]);
        }

        #endregion // event handlers
    }
}
