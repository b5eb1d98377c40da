/*
 * Provides a WPF TextBox that, besides plain text, edits a signed 64-bit integer shown in decimal
 * or as 0x-prefixed padded hex, or a double with a fixed number of decimal places, each optionally
 * followed by a space and a unit suffix. Typed characters are filtered in OnPreviewTextInput. In
 * the numeric formats each edit then reaches OnTextChanged, which strips the unit, parses the text
 * into IntValue or DoubleValue, checks it against the min/max bounds and writes back canonical
 * text with a repaired caret. The _update flag is cleared around every write the control makes
 * itself, so those writes do not start another parse. An out-of-range value clears ValidValue and
 * opens a tooltip that a timer closes through the UI dispatcher.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace CommonNetLib.Controls.TextBoxCtrl
{
    /// <summary>
    /// Sign keys never enter the text: '+' and '-' are rejected as characters and instead set
    /// one-shot flags that the next parse applies, and in hex mode '!' complements the value.
    /// </summary>
    public class DaltelixTextBox : TextBox
    {
        #region Types

        /// <summary>
        /// Chooses how Text is filtered, parsed and formatted: DF_INT and DF_HEX store into
        /// IntValue, DF_DOUBLE into DoubleValue, and DF_TEXT, the default, accepts any character
        /// and is never parsed.
        /// </summary>
        public enum EDataFormat
        {
            /// <summary>
            /// Decimal long with no leading zeros, e.g. -42.
            /// </summary>
            DF_INT,
            /// <summary>
            /// Shown as 0x plus 2, 4, 8 or 16 upper-case digits chosen by GetHexDigits, e.g. 300
            /// becomes 0x012C.
            /// </summary>
            DF_HEX,
            /// <summary>
            /// Shown with DecimalPlaces digits after the point; only OnDecimalPlacesChanged raises
            /// a count of 0 to 1, switching to this format does not.
            /// </summary>
            DF_DOUBLE,
            DF_TEXT
        }

        /// <summary>
        /// Affects only the handlers for DataFormat, UnitText and the min/max bounds; typed edits,
        /// sign keys and DecimalPlaces changes validate in either mode.
        /// </summary>
        public enum EValidateMode
        {
            OnAnyChange,
            /// <summary>
            /// Those handlers reformat the text but leave ValidValue and the tooltip as they were.
            /// </summary>
            OnValueChangeOnly,
        }

        #endregion

        #region Constants

        /// <summary>
        /// Default auto-close delay of the range tooltip, in milliseconds.
        /// </summary>
        private const int DefaultToolTipTimeout = 2000;
        /// <summary>
        /// Extra milliseconds added when MinMessage or MaxMessage is appended to the tooltip text.
        /// </summary>
        private const int RemarkToolTipTimeoutOffset = 2000;
        private const string MinusString = "-";
        private const string PlusString = "+";
        private const string ZeroString = "0";
        /// <summary>
        /// Separator between the number and UnitText; OnSelectionChanged counts its length when
        /// locating the unit.
        /// </summary>
        private const string WhiteSpaceString = " ";
        private const string PeriodString = ".";

        #endregion
        #region Variables

        static readonly DependencyProperty ValidateModeProperty;
        /// <summary>
        /// Backing store of the read-only ValidValue; ValidateInt and ValidateDouble write it
        /// through SetValue.
        /// </summary>
        static readonly DependencyProperty ValidValueProperty;
        static readonly DependencyProperty DataFormatProperty;
        static readonly DependencyProperty DecimalPlacesProperty;
        static readonly DependencyProperty UnitTextProperty;
        static readonly DependencyProperty IntValueMinProperty;
        static readonly DependencyProperty IntValueMaxProperty;
        static readonly DependencyProperty IntValueProperty;
        static readonly DependencyProperty DoubleValueMinProperty;
        static readonly DependencyProperty DoubleValueMaxProperty;
        static readonly DependencyProperty DoubleValueProperty;
        static readonly DependencyProperty MinMessageProperty;
        static readonly DependencyProperty MaxMessageProperty;


        /// <summary>
        /// One-shot sign flags set by CheckSignChar and cleared at the end of each Update*Value
        /// method; they also force a '-' before a zero so '-0' can be shown while a negative number
        /// is typed.
        /// </summary>
        private bool _minusPressed;
        private bool _plusPressed;
        /// <summary>
        /// Set by '!' in hex mode; UpdateHexValue complements the value once and clears it.
        /// </summary>
        private bool _hexNot;
        /// <summary>
        /// Caret and selection captured in OnPreviewKeyDown, before the key edits the text; the hex
        /// caret logic works from these rather than from the caret after the edit.
        /// </summary>
        private int _caretIndex;
        private int _selectionLength;
        /// <summary>
        /// Hex digit width before the edit, compared with the width after it to shift the caret
        /// when padding grows or shrinks.
        /// </summary>
        private int _oldHexDigits;
        private bool _gotFocus;
        /// <summary>
        /// Last character passed to CheckChar and last key pressed; SetDoubleValueCaret uses them
        /// to tell a typed '.' or a deletion from other edits.
        /// </summary>
        private string _lastChar;
        private Key _lastKey;
        /// <summary>
        /// Created lazily by ShowRange; its Elapsed event is raised off the UI thread, hence the
        /// dispatcher call in ToolTipTimeElapsed.
        /// </summary>
        private Timer _timer;
        private ToolTip _toolTip;

        /// <summary>
        /// Base tooltip delay in milliseconds; ShowRange reads it on every call, so a change
        /// applies from the next out-of-range display.
        /// </summary>
        private uint toolTipTimeout = DefaultToolTipTimeout;
        /// <summary>
        /// False while the control writes Text, caret, selection or a value property itself;
        /// OnTextChanged and OnSelectionChanged then skip their work, which keeps those writes from
        /// being parsed or clamped again.
        /// </summary>
        private bool _update = true;
        #endregion

        #region Constructor

        static DaltelixTextBox()
        {
            // Makes WPF look up a default style keyed to this type instead of reusing the TextBox
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DaltelixTextBox),
                                                     new FrameworkPropertyMetadata(typeof(DaltelixTextBox)));

            ValidateModeProperty = DependencyProperty.Register(
                "ValidateMode",
                typeof(EValidateMode),
                typeof(DaltelixTextBox),
                new PropertyMetadata(EValidateMode.OnAnyChange));

            ValidValueProperty = DependencyProperty.Register(
                "ValidValue",
                typeof(bool),
                typeof(DaltelixTextBox),
                new PropertyMetadata(true));

            DataFormatProperty = DependencyProperty.Register(
                "DataFormat",
                typeof(EDataFormat),
                typeof(DaltelixTextBox),
                new PropertyMetadata(EDataFormat.DF_TEXT, DataFormatChanged));

            DecimalPlacesProperty = DependencyProperty.Register(
                "DecimalPlaces",
                typeof(int),
                typeof(DaltelixTextBox),
                new PropertyMetadata(0, DecimalPlacesChanged));

            UnitTextProperty = DependencyProperty.Register(
                "UnitText",
                typeof(string),
                typeof(DaltelixTextBox),
                new PropertyMetadata(string.Empty, UnitTextChanged));

            IntValueProperty = DependencyProperty.Register(
                "IntValue",
                typeof(long),
                typeof(DaltelixTextBox),
                new PropertyMetadata(0L, IntValueChanged));

            // IntValueMin and IntValueMax both default to 0, and equal bounds switch off the range
            // check in ValidateInt, so a range applies only once they differ.
            IntValueMinProperty = DependencyProperty.Register(
                "IntValueMin",
                typeof(long),
                typeof(DaltelixTextBox),
                new PropertyMetadata(0L, IntValueMinChanged));

            IntValueMaxProperty = DependencyProperty.Register(
                "IntValueMax",
                typeof(long),
                typeof(DaltelixTextBox),
                new PropertyMetadata(0L, IntValueMaxChanged));

            // Defaults to negative infinity, which ValidateDouble never range-checks.
            DoubleValueProperty = DependencyProperty.Register(
                "DoubleValue",
                typeof(double),
                typeof(DaltelixTextBox),
                new PropertyMetadata(double.NegativeInfinity, DoubleValueChanged));

            DoubleValueMinProperty = DependencyProperty.Register(
                "DoubleValueMin",
                typeof(double),
                typeof(DaltelixTextBox),
                new PropertyMetadata(0D, DoubleValueMinChanged));

            DoubleValueMaxProperty = DependencyProperty.Register(
                "DoubleValueMax",
                typeof(double),
                typeof(DaltelixTextBox),
                new PropertyMetadata(0D, DoubleValueMaxChanged));

            MinMessageProperty = DependencyProperty.Register(
                "MinMessage",
                typeof(string),
                typeof(DaltelixTextBox),
                new PropertyMetadata(string.Empty, MinMessageChanged));

            MaxMessageProperty = DependencyProperty.Register(
                "MaxMessage",
                typeof(string),
                typeof(DaltelixTextBox),
                new PropertyMetadata(string.Empty, MaxMessageChanged));
        }

        #endregion

        #region Properties

        public EDataFormat DataFormat
        {
            get { return (EDataFormat)GetValue(DataFormatProperty); }
            set { SetValue(DataFormatProperty, value); }
        }

        public int DecimalPlaces
        {
            get { return (int)GetValue(DecimalPlacesProperty); }
            set
            {
                // Negative counts are stored as 0, e.g. -3 becomes 0.
                var dp = (0 <= value) ? value : 0;
                SetValue(DecimalPlacesProperty, dp);
            }
        }

        public string UnitText
        {
            get { return (string)GetValue(UnitTextProperty); }
            set { SetValue(UnitTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies how to validate text box input.
        /// </summary>
        public EValidateMode ValidateMode
        {
            get { return (EValidateMode)(GetValue(ValidateModeProperty)); }
            set { SetValue(ValidateModeProperty, value); }
        }

        public bool ValidValue
        {
            get { return (bool)(GetValue(ValidValueProperty)); }
            // Any assignment through this setter throws; the value changes only through the
            // validation methods.
            set { throw new Exception("An attempt to modify Read-Only property"); }
        }

        /// <summary>
        /// Gets or sets the ToolTip automatic closing timeout in milliseconds
        /// </summary>
        public uint ToolTipTimeout
        {
            get { return toolTipTimeout; }
            set { toolTipTimeout = value; }
        }

        public long IntValue
        {
            get { return (long)GetValue(IntValueProperty); }
            set { SetValue(IntValueProperty, value); }
        }

        public long IntValueMin
        {
            get { return (long)GetValue(IntValueMinProperty); }
            set { SetValue(IntValueMinProperty, value); }
        }

        public long IntValueMax
        {
            get { return (long)GetValue(IntValueMaxProperty); }
            set { SetValue(IntValueMaxProperty, value); }
        }

        public double DoubleValue
        {
            get { return (double)GetValue(DoubleValueProperty); }
            set { SetValue(DoubleValueProperty, value); }
        }

        public double DoubleValueMin
        {
            get { return (double)GetValue(DoubleValueMinProperty); }
            set { SetValue(DoubleValueMinProperty, value); }
        }

        public double DoubleValueMax
        {
            get { return (double)GetValue(DoubleValueMaxProperty); }
            set { SetValue(DoubleValueMaxProperty, value); }
        }

        public string MinMessage
        {
            get { return (string)GetValue(MinMessageProperty); }
            set { SetValue(MinMessageProperty, value); }
        }

        public string MaxMessage
        {
            get { return (string)GetValue(MaxMessageProperty); }
            set { SetValue(MaxMessageProperty, value); }
        }

        #endregion

        #region Overrides

        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);

            if (EDataFormat.DF_TEXT != DataFormat)
            {
                // Skipped while _update is false, so the control's own caret and selection writes
                // are not altered here.
                if(_update && !string.IsNullOrEmpty(UnitText))
                {
                    // Index just before the space that precedes the unit. Example: Text '12 mm'
                    // gives 5 - 2 - 1 = 2, so a caret at 3 or 4 is pulled back to 2, and a
                    // selection running into ' mm' is trimmed to end at 2.
                    int unitStart = Text.Length - UnitText.Length - WhiteSpaceString.Length;

                    if (CaretIndex > unitStart)
                    {
                        SetCaretIndex(unitStart);
                        SetSelectionLength(0);
                    }
                    else if (CaretIndex + SelectionLength > unitStart)
                    {
                        SetSelectionLength(unitStart - CaretIndex);
                    }
                }
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            // A rejected character may still be a sign: CheckSignChar turns '+' or '-' into a
            // reformat, and Handled keeps the character itself out of the text.
            if (!CheckChar(e.Text))
            {
                CheckSignChar(e.Text);
                e.Handled = true;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Taken before base handling, so these describe the text as it was before the key's
            // edit.
            _caretIndex = CaretIndex;
            _selectionLength = SelectionLength;
            _lastKey = e.Key;
            
            // Width before the edit, compared in SetHexValueCaret with the width after it.
            _oldHexDigits = GetHexDigits();

            if (Key.Delete == e.Key)
            {
                var format = DataFormat;
                if (EDataFormat.DF_HEX == format)
                {
                    // After a deletion the hex text is padded back to full width, so digits left
                    // of the caret shift right by one. Example: '0x1234' with the caret at 3 and
                    // Delete gives '0x134', padded to '0x0134'; the saved caret 4 still sits right
                    // of the '1'.
                    _caretIndex++;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Parses only edits that did not come from the control itself; IntValue or DoubleValue
            // set from outside also land here through the Text their change handlers write.
            if (_update)
            {
                UpdateValue(true);
            }

            base.OnTextChanged(e);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (EDataFormat.DF_TEXT != DataFormat)
            {
                _gotFocus = true;
                // Numeric formats select all on focus so the next keystroke replaces the value.
                SelectAll();
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);

            // The first mouse-up after focus selects all again, so a click that focused the box
            // ends with the whole text selected instead of a caret at the click point; after
            // keyboard focus the flag stays set until the next mouse-up in the box.
            if (_gotFocus)
            {
                SelectAll();
                _gotFocus = false;
            }
        }

        #endregion

        #region Property Change Handler

        protected void OnDataFormatChanged()
        {
            // Plain text aligns left and numbers right; the current Text is then parsed again
            // under the new format.
            TextAlignment = (EDataFormat.DF_TEXT == DataFormat) ? TextAlignment.Left : TextAlignment.Right;
            UpdateValue(ValidateMode == EValidateMode.OnAnyChange);
        }

        protected void OnDecimalPlacesChanged()
        {
            if (EDataFormat.DF_DOUBLE == DataFormat)
            {
                // Ensure there is at least one decimal place when format is double and get value updated
                if (DecimalPlaces == 0)
                {
                    // Assigning 1 re-enters this handler through the property callback, which runs
                    // UpdateValue, before the call below runs it again.
                    DecimalPlaces = 1;
                }
                UpdateValue(true);
            }
        }

        protected void OnUnitTextChanged()
        {
            if (EDataFormat.DF_TEXT != DataFormat)
            {
                // The unit is rewritten from the stored value first, so the text already ends with
                // the new UnitText when UpdateValue strips UnitText from it; parsing first would
                // look for the new unit in text still ending with the old one.
                UpdateUnit();
                var validateValue = (ValidateMode == EValidateMode.OnAnyChange);
                UpdateValue(validateValue);
            }
        }

        protected void OnIntValueChanged()
        {
            if (EDataFormat.DF_INT == DataFormat)
            {
                // Writes plain decimal without the unit; when _update is true the resulting
                // OnTextChanged parses it and appends the unit, and inside the Update methods
                // ShowText replaces this raw text.
                var text = String.Format("{0:D1}", IntValue);
                Text = text;
            }
            else if (EDataFormat.DF_HEX == DataFormat)
            {
                // Writes bare hex digits without 0x; UpdateHexValue parses text with or without
                // the prefix and pads it back.
                var text = String.Format("{0:X}", IntValue);
                Text = text;
            }
        }

        protected void OnIntValueMinChanged()
        {
            if (EDataFormat.DF_INT == DataFormat || EDataFormat.DF_HEX == DataFormat)
            {
                var validateValue = (ValidateMode == EValidateMode.OnAnyChange);
                UpdateValue(validateValue);
            }
        }

        protected void OnIntValueMaxChanged()
        {
            if (EDataFormat.DF_INT == DataFormat || EDataFormat.DF_HEX == DataFormat)
            {
                var validateValue = (ValidateMode == EValidateMode.OnAnyChange);
                UpdateValue(validateValue);
            }
        }

        protected void OnDoubleValueChanged()
        {
            if (EDataFormat.DF_DOUBLE == DataFormat)
            {
                // Maximum of 20 decimal places allowed to F format
                var text = String.Format("{0:F20}", DoubleValue);
                // When this text uses '.', UpdateDoubleValue, reached through OnTextChanged, cuts
                // it to DecimalPlaces digits instead of rounding.
                Text = text;
            }
        }

        protected void OnDoubleValueMinChanged()
        {
            if (EDataFormat.DF_DOUBLE == DataFormat)
            {
                var validateValue = (ValidateMode == EValidateMode.OnAnyChange);
                UpdateValue(validateValue);
            }
        }

        protected void OnDoubleValueMaxChanged()
        {
            if (EDataFormat.DF_DOUBLE == DataFormat)
            {
                var validateValue = (ValidateMode == EValidateMode.OnAnyChange);
                UpdateValue(validateValue);
            }
        }

        /// <summary>
        /// Empty: MinMessage and MaxMessage are read only when ValidateInt or ValidateDouble next
        /// builds the tooltip text.
        /// </summary>
        protected void OnMinMessageChanged()
        {
        }

        protected void OnMaxMessageChanged()
        {
        }

        /// <summary>
        /// Each static callback casts the owner back to this type and forwards to the matching
        /// instance handler.
        /// </summary>
        private static void DataFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnDataFormatChanged();
        }

        private static void DecimalPlacesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnDecimalPlacesChanged();
        }

        private static void IntValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnIntValueChanged();
        }

        private static void IntValueMinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnIntValueMinChanged();
        }

        private static void IntValueMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnIntValueMaxChanged();
        }

        private static void DoubleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnDoubleValueChanged();
        }

        private static void DoubleValueMinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnDoubleValueMinChanged();
        }

        private static void DoubleValueMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnDoubleValueMaxChanged();
        }

        private static void MinMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnMinMessageChanged();
        }

        private static void MaxMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnMaxMessageChanged();
        }

        private static void UnitTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textbox = (DaltelixTextBox)d;
            textbox.OnUnitTextChanged();
        }

        #endregion

        #region Update

        /// <summary>
        /// Dispatches to the parser for the current format; DF_TEXT text is never parsed or
        /// validated.
        /// </summary>
        private void UpdateValue(bool validateValue)
        {
            switch (DataFormat)
            {
                case EDataFormat.DF_INT:
                    UpdateIntValue(validateValue);
                    break;
                case EDataFormat.DF_DOUBLE:
                    UpdateDoubleValue(validateValue);
                    break;
                case EDataFormat.DF_HEX:
                    UpdateHexValue(validateValue);
                    break;
                case EDataFormat.DF_TEXT:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the text from the stored value with the current UnitText, without parsing Text.
        /// </summary>
        private void UpdateUnit()
        {
            switch (DataFormat)
            {
                case EDataFormat.DF_INT:
                    UpdateIntUnit();
                    break;
                case EDataFormat.DF_DOUBLE:
                    UpdateDoubleUnit();
                    break;
                case EDataFormat.DF_HEX:
                    UpdateHexUnit();
                    break;
                case EDataFormat.DF_TEXT:
                    break;
            }
        }
        #endregion

        #region ValueUpdate

        private bool CheckChar(string testChar)
        {
            var retVal = false;
            // Stored even for rejected characters, so SetDoubleValueCaret can tell whether the
            // last character typed was '.'.
            _lastChar = testChar;
            switch (DataFormat)
            {
                case EDataFormat.DF_INT:
                    retVal = CheckIntChar(testChar);
                    break;
                case EDataFormat.DF_HEX:
                    retVal = CheckHexChar(testChar);
                    break;
                case EDataFormat.DF_DOUBLE:
                    retVal = CheckDoubleChar(testChar);
                    break;
                // Every character is accepted, so sign handling never runs in this format.
                case EDataFormat.DF_TEXT:
                    retVal = true;
                    break;
            }
            return retVal;
        }

        private bool CheckIntChar(string testChar)
        {
            bool retVal = false;
            // Only ASCII digits pass; '-' and '+' fail here and are handled by CheckSignChar.
            if (0 <= "0123456789".IndexOf(testChar, StringComparison.Ordinal))
            {
                _caretIndex++;
                retVal = true;
            }
            return retVal;
        }

        private bool CheckHexChar(string testChar)
        {
            // The backspace character is accepted; '!' complements the value at once and is then
            // rejected as text.
            bool retVal = ("\x8" == testChar);
            if ("!" == testChar)
            {
                _hexNot = true;
                UpdateHexValue(true);
            }
            else if (0 <= "0123456789ABCDEFabcdef".IndexOf(testChar, StringComparison.Ordinal))
            {
                // Accept hex values only from the digit position after '0x'
                const int firstAllowedDigit = 2;
                // Uses the caret and selection saved on key down: caret 0 with a 3-character
                // selection ends at 3 and passes, while caret 1 with no selection is rejected.
                if(firstAllowedDigit > (_caretIndex + _selectionLength))
                {
                    return false;
                }
                retVal = true;
            }

            return retVal;
        }

        private bool CheckDoubleChar(string testChar)
        {
            bool retVal = false;
            if (0 <= "0123456789.".IndexOf(testChar, StringComparison.Ordinal))
            {
                // A digit or '.' is allowed only while the saved caret is no further right than
                // the end of the value formatted to DecimalPlaces, e.g. index 4 for '1.50'.
                string format = String.Format("{{0:F{0}}}", DecimalPlaces);
                string valueText = String.Format(format, DoubleValue);

                if (_caretIndex <= valueText.Length)
                {
                    _caretIndex++;
                    retVal = true;
                }
            }
            return retVal;
        }

        private void CheckSignChar(string testChar)
        {
            // Only '+' or '-' start a reformat; the flags stay set through UpdateValue and the
            // Update*Value method clears them.
            if (MinusString == testChar)
            {
                _minusPressed = true;
            }
            else if (PlusString == testChar)
            {
                _plusPressed = true;
            }

            if (_minusPressed || _plusPressed)
            {
                UpdateValue(true);
            }
        }

        private void UpdateIntValue(bool validateValue)
        {
            // Caret and selection here are read after the edit; the sign is taken from the edited
            // text so HandleMinus can drop stray '-' characters and keep one leading sign.
            string valueText = RemoveUnitText(Text);
            int caretIndex = CaretIndex;
            int selectionLength = SelectionLength;
            bool minus = valueText.StartsWith(MinusString);
            // Example: pressing '-' in an empty box gives '-', which parses as 0 and is shown as
            // '-0' with the caret after the 0; typing 5 then yields '-05', parsed as -5 and shown
            // as '-5'.
            valueText = HandleMinus(valueText, minus);

            long value;
            // Text that does not parse, such as an empty string, a lone '-' or a number beyond the
            // long range, gives 0, because TryParse sets its out value to 0 on failure.
            long.TryParse(valueText, out value);

            // Cleared so the Text write in OnIntValueChanged does not re-enter this method.
            _update = false;
            IntValue = value;
            _update = true;

            if (validateValue)
            {
                ValidateInt();
            }

            // Canonical text is built from the stored value, so '007' becomes '7', and a pending
            // '-' on zero is kept as '-0'.
            valueText = ComposeIntValueText(IntValue, minus);
            ShowText(valueText);
            SetIntValueCaret(caretIndex, selectionLength, minus);

            _minusPressed = _plusPressed = false;
        }

        private void UpdateIntUnit()
        {
            // Keeps a leading '-' already shown, so '-0' survives a unit change.
            bool minus = Text.StartsWith(MinusString);
            string text = ComposeIntValueText(IntValue, minus);
            ShowText(text);
        }

        private void ValidateInt()
        {
            // Equal bounds, including the default 0 and 0, mean no range: the value is valid and
            // any tooltip is removed.
            if (IntValueMin != IntValueMax)
            {
                if ((IntValueMin > IntValue) || (IntValueMax < IntValue))
                {
                    SetValue(ValidValueProperty, false);
                    bool remarkAdded;
                    string rangeText;
                    // Only the violated bound is reported, in the box's own format. Example:
                    // bounds 0 to 100 and value 150 show '<= 100', then a blank line and
                    // MaxMessage when that is set.
                    if (IntValueMin > IntValue)
                    {
                        rangeText = ">= ";
                        if (EDataFormat.DF_INT == DataFormat)
                        {
                            rangeText += ComposeIntValueText(IntValueMin, false);
                        }
                        else
                        {
                            rangeText += ComposeHexValueText(IntValueMin);
                        }
                        rangeText = AddRemark(rangeText, MinMessage, out remarkAdded);
                    }
                    else
                    {
                        rangeText = "<= ";
                        if (EDataFormat.DF_INT == DataFormat)
                        {
                            rangeText += ComposeIntValueText(IntValueMax, false);
                        }
                        else
                        {
                            rangeText += ComposeHexValueText(IntValueMax);
                        }
                        rangeText = AddRemark(rangeText, MaxMessage, out remarkAdded);
                    }
                    ShowRange(rangeText, remarkAdded);
                }
                else
                {
                    SetValue(ValidValueProperty, true);
                    RemoveRange();
                }
            }
            else
            {
                SetValue(ValidValueProperty, true);
                RemoveRange();
            }
        }

        private string AddRemark(string rangeString, string message, out bool remarkAdded)
        {
            string rangeText = rangeString;

            // Null or empty messages leave the text unchanged; remarkAdded tells ShowRange whether
            // to lengthen the delay.
            if (!string.IsNullOrEmpty(message))
            {
                rangeText += "\n\n";
                rangeText += message;
                remarkAdded = true;
            }
            else
            {
                remarkAdded = false;
            }

            return rangeText;
        }

        private void SetIntValueCaret(int caretIndex, int selectionLength, bool minus)
        {
            // A selection starting at index 0 of text that begins with '-' is shortened by one,
            // matching the caret that the next step moves past the sign.
            if (0 < selectionLength)
            {
                if ((0 == caretIndex) && minus)
                {
                    selectionLength--;
                }
            }

            // The caret moves right by one when a '-' was just added, or when it sits at index 0
            // of negative text, so it never lands before the sign; a '+' that removes the sign
            // moves it left by one instead.
            if ((_minusPressed && !minus) ||
                ((0 == caretIndex) && (_minusPressed || minus) && !_plusPressed))
            {
                caretIndex++;
            }
            else if (_plusPressed)
            {
                if (minus && (0 < caretIndex))
                {
                    caretIndex--;
                }
            }

            // For a zero value the caret goes straight after the 0, e.g. index 2 in '-0', and the
            // selection is dropped.
            if (0L == IntValue)
            {
                caretIndex = Text.IndexOf(ZeroString, StringComparison.Ordinal) + ZeroString.Length;
                selectionLength = 0;
            }

            SetCaretIndex(caretIndex);
            SetSelectionLength(selectionLength);
        }

        private string ComposeIntValueText(long value, bool minus)
        {
            string text = string.Format("{0:D}", value);
            // Zero formats without a sign, so '-' is added by hand while a negative entry is in
            // progress.
            if ((0 == value) && (minus || _minusPressed))
            {
                text = text.Insert(0, MinusString);
            }

            if (!string.IsNullOrEmpty(UnitText))
            {
                text = text + WhiteSpaceString + UnitText;
            }

            return text;
        }

        private string RemoveUnitText(string text)
        {
            // Every occurrence of UnitText is removed and surrounding spaces trimmed; with no unit
            // the text is returned as it is.
            if (!string.IsNullOrEmpty(UnitText))
            {
                text = text.Replace(UnitText, string.Empty);
                text = text.Trim();
            }

            return text;
        }

        private string HandleMinus(string text, bool minus)
        {
            // All '-' characters are removed wherever they stand, then one is put back at the
            // start if the text began with '-' or '-' was just pressed, unless '+' was pressed;
            // '12-3' becomes '123'.
            text = text.Replace(MinusString, string.Empty);
            if (_minusPressed || minus)
            {
                if (!_plusPressed)
                {
                    text = text.Insert(0, MinusString);
                }
            }
            return text;
        }

        private void ShowText(string text)
        {
            // Clears _update around the write so it is not parsed again; SetSelectionLength and
            // SetCaretIndex below do the same for the caret so OnSelectionChanged leaves it alone.
            _update = false;
            Text = text;
            _update = true;
        }

        private void SetSelectionLength(int selectionLengt)
        {
            _update = false;
            SelectionLength = selectionLengt;
            _update = true;
        }

        private void SetCaretIndex(int caretIndex)
        {
            _update = false;
            CaretIndex = caretIndex;
            _update = true;
        }

        private void UpdateDoubleValue(bool validateValue)
        {
            string valueText = RemoveUnitText(Text);
            int caretIndex = CaretIndex;
            int selectionLength = SelectionLength;
            bool minus = valueText.StartsWith(MinusString);
            valueText = HandleMinus(valueText, minus);
            // A second '.' moves the decimal point to where it was typed, then the fraction is cut
            // to DecimalPlaces digits.
            valueText = HandleDecimalPoint(valueText, caretIndex);
            valueText = HandleDecimalPlaces(valueText);

            double value;
            // Unlike the integer path, text that fails to parse leaves DoubleValue as it was;
            // parsing is culture-invariant, so '.' is the decimal separator.
            if (double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                _update = false;
                DoubleValue = value;
                _update = true;
            }

            if (validateValue)
            {
                ValidateDouble();
            }

            valueText = ComposeDoubleValueText(DoubleValue, _minusPressed || minus ? true : false);
            ShowText(valueText);
            SetDoubleValueCaret(caretIndex, selectionLength, minus);

            _minusPressed = _plusPressed = false;
        }

        private void UpdateDoubleUnit()
        {
            string text = Text;

            // Keeps a leading '-' already shown, so '-0.0' survives a unit change.
            var minus = text.StartsWith(MinusString);
            text = ComposeDoubleValueText(DoubleValue, _minusPressed || minus ? true : false);
            ShowText(text);
        }

        private void SetDoubleValueCaret(int caretIndex, int selectionLength, bool minus)
        {
            // Index of the decimal point in the reformatted text; -1 when DecimalPlaces is 0.
            int caretMaximum = Text.IndexOf(PeriodString, StringComparison.Ordinal);

            if (0 < selectionLength)
            {
                if ((0 == caretIndex) && minus)
                {
                    selectionLength--;
                }
            }

            if ((_minusPressed && !minus) ||
                ((0 == caretIndex) && (_minusPressed || minus) && !_plusPressed))
            {
                caretIndex++;
            }
            else if (_plusPressed)
            {
                if (minus && (0 < caretIndex))
                {
                    caretIndex--;
                }
            }

            // A zero value with the caret in the integer part puts the caret after the first 0,
            // e.g. index 1 in '0.00'.
            if ((0 == DoubleValue.CompareTo(0)) && (caretIndex < caretMaximum))
            {
                caretIndex = Text.IndexOf(ZeroString, StringComparison.Ordinal) + ZeroString.Length;
                selectionLength = 0;
            }

            if (PeriodString == _lastChar)
            {
                // After typing '.', the caret goes just past the decimal point.
                caretIndex = caretMaximum + 1;
            }
            else if ((caretIndex == caretMaximum + 1) &&
                (Key.Delete != _lastKey) &&
                (Key.Back != _lastKey) &&
                !_minusPressed &&
                !_plusPressed)
            {
                // A caret that ends just past the point after a plain digit edit is moved back in
                // front of it. Example: '0.00' with the caret after the 0 and 5 typed gives
                // '05.00', shown as '5.00'; the caret at 2 would sit past the point and moves to
                // 1, after the 5.
                caretIndex--;
            }

            // Index 0 is not written back, leaving the caret where the Text assignment left it.
            if (0 < caretIndex)
            {
                SetCaretIndex(caretIndex);
            }

            SetSelectionLength(selectionLength);
        }

        private void ValidateDouble()
        {
            // For infinite or NaN values ValidValue and any open tooltip keep the state of the
            // last check.
            if (!double.IsInfinity(DoubleValue) && !double.IsNaN(DoubleValue))
            {
                // The tolerance is half of one step at DecimalPlaces. Example: with 2 places it is 0.005. If Min and
                // Max lie within that distance, no range check is made. Infinite or NaN values are
                // never validated, and this includes the default value of NegativeInfinity.
                var tollarance = Math.Pow(10, -DecimalPlaces) / 2;
                if (Math.Abs(DoubleValueMin - DoubleValueMax) > tollarance)
                {
                    if ((DoubleValueMin > DoubleValue) || (DoubleValueMax < DoubleValue))
                    {
                        SetValue(ValidValueProperty, false);
                        bool remarkAdded;
                        string rangeText;
                        // Bounds are shown with the current DecimalPlaces and unit, e.g. '>= 1.50
                        // V' for a minimum of 1.5 with two places and unit V.
                        if (DoubleValueMin > DoubleValue)
                        {
                            rangeText = ">= ";
                            rangeText += ComposeDoubleValueText(DoubleValueMin, false);
                            rangeText = AddRemark(rangeText, MinMessage, out remarkAdded);
                        }
                        else
                        {
                            rangeText = "<= ";
                            rangeText += ComposeDoubleValueText(DoubleValueMax, false);
                            rangeText = AddRemark(rangeText, MaxMessage, out remarkAdded);
                        }
                        ShowRange(rangeText, remarkAdded);
                    }
                    else
                    {
                        SetValue(ValidValueProperty, true);
                        RemoveRange();
                    }
                }
                else
                {
                    SetValue(ValidValueProperty, true);
                    RemoveRange();
                }
            }
        }

        private string ComposeDoubleValueText(double value, bool minus)
        {
            string format = string.Format("{{0:F{0}}}", DecimalPlaces);
            // Invariant culture keeps '.' as the separator that the decimal-point helpers and
            // SetDoubleValueCaret search for; 3.14159 with two places gives '3.14'.
            var text = string.Format(CultureInfo.InvariantCulture, format, value);
            if (0 == value.CompareTo(0))
            {
                if (minus || _minusPressed)
                {
                    text = text.Insert(0, MinusString);
                }
            }

            if (!string.IsNullOrEmpty(UnitText))
            {
                text = text + WhiteSpaceString + UnitText;
            }

            return text;
        }

        private string HandleDecimalPoint(string text, int caretIndex)
        {
            int point1 = text.IndexOf(PeriodString, StringComparison.Ordinal);
            int point2 = text.IndexOf(PeriodString, point1 + 1, StringComparison.Ordinal);

            // Runs only when two points exist: all are removed and one is reinserted one left of
            // the caret, which sits just past the typed point. Example: '12.34' with '.' typed at
            // 1 gives '1.2.34', caret 2, and becomes '1.234'; typed at 4 it gives '12.3.4', caret
            // 5, past the second point, so the index drops once more and the result is '123.4'.
            if ((-1 != point1) && (-1 != point2))
            {
                int newCaretIndex = caretIndex;
                text = text.Replace(PeriodString, string.Empty);
                if (newCaretIndex > point2)
                {
                    newCaretIndex--;
                }
                newCaretIndex--;
                text = text.Insert(newCaretIndex, PeriodString);
            }

            return text;
        }

        private string HandleDecimalPlaces(string text)
        {
            if (-1 < text.IndexOf(PeriodString, StringComparison.Ordinal))
            {
                // Keeps up to DecimalPlaces digits after the point, truncating rather than
                // rounding: '3.14159' with 2 places gives length 1 + 1 + 2 = 4 and '3.14', and
                // '3.999' gives '3.99'.
                int numlength = text.IndexOf(PeriodString, StringComparison.Ordinal) + PeriodString.Length + DecimalPlaces;
                if (numlength < text.Length)
                {
                    text = text.Substring(0, numlength);
                }
            }
            return text;
        }

        private void UpdateHexValue(bool validateValue)
        {
            string valueText = RemoveUnitText(Text);

            long value;

            try
            {
                var tmpValueText = valueText;
                // A leading '0x' or '0X' is skipped case-insensitively; bare digits, as
                // OnIntValueChanged writes them, parse as well.
                if (valueText.StartsWith(ZeroString + 'x', true, null))
                {
                    tmpValueText = valueText.Substring(ZeroString.Length + 1);
                }

                // HexNumber parsing reads 16 digits with the top bit set as a negative long, so
                // the padded text of a negative value reads back unchanged; empty or unparsable
                // text yields 0.
                long.TryParse(tmpValueText,
                    NumberStyles.HexNumber,
                    null,
                    out value);
            }
            catch (Exception)
            {
                value = 0;
            }

            // '-' negates a non-negative value and '+' a negative one, e.g. 0x05 with '-' becomes
            // -5, shown as 0xFFFFFFFFFFFFFFFB.
            if ((_minusPressed && (0 <= value)) ||
                (_plusPressed && (0 > value)))
            {
                value *= -1;
            }

            // '!' inverts every bit: 0x0F becomes -16, shown as 0xFFFFFFFFFFFFFFF0.
            if (_hexNot)
            {
                value = ~value;
                _hexNot = false;
            }

            _update = false;
            IntValue = value;
            _update = true;

            // An empty box is not range-checked, so clearing it does not open the tooltip.
            if (0 != valueText.Length)
            {
                if (validateValue)
                {
                    ValidateInt();
                }
            }

            valueText = ComposeHexValueText(IntValue);
            ShowText(valueText);
            // Uses the caret and selection saved on key down, not the current ones.
            SetHexValueCaret(_caretIndex, _selectionLength);

            _minusPressed = _plusPressed = false;
        }

        private void UpdateHexUnit()
        {
            string text = ComposeHexValueText(IntValue);
            ShowText(text);
        }

        private void SetHexValueCaret(int caretIndex, int selectionLength)
        {
            int hexDigits = GetHexDigits();

            // The caret goes to the end of the pre-edit selection, then follows width changes.
            // Example: '0x12' with the caret at 4 and '3' typed gives 0x123, shown as '0x0123';
            // the width grows from 2 to 4, so the caret goes to 4 + 2 = 6, the end.
            caretIndex = caretIndex + selectionLength;

            if (_oldHexDigits < hexDigits)
            {
                caretIndex += GetHexDigits() - _oldHexDigits;
            }
            else if (_oldHexDigits > hexDigits)
            {
                caretIndex = Math.Max(0, caretIndex - (_oldHexDigits - GetHexDigits()));
            }

            // Keeps the caret out of the '0x' prefix.
            if (2 > caretIndex)
            {
                caretIndex += 2;
            }

            SetCaretIndex(caretIndex);
        }

        private int GetHexDigits()
        {
            // The width follows the current IntValue: up to 0xFF gives 2, up to 0xFFFF 4, up to
            // 0xFFFFFFFF 8, and anything larger or negative 16.
            int digits = 0;
            if (0 <= IntValue)
            {
                if (0xFF >= IntValue)
                {
                    digits = 2;
                }
                else if (0xFFFF >= IntValue)
                {
                    digits = 4;
                }
                else if (0xFFFFFFFF >= IntValue)
                {
                    digits = 8;
                }
                else if (0xFFFFFFFFFFFFFFFF >= (ulong)IntValue)
                {
                    digits = 16;
                }
            }
            else
            {
                digits = 16;
            }

            return digits;
        }

        private string ComposeHexValueText(long value)
        {
            // The format becomes '0x{0:X<width>}', so 26 at width 2 gives '0x1A'; because the
            // width comes from IntValue, the min and max in the tooltip are padded to the width of
            // the current value.
            var format = string.Format("{0}{{0:X{1}}}", ZeroString + "x", GetHexDigits());
            var text = string.Format(format, value);
            if (!string.IsNullOrEmpty(UnitText))
            {
                text = text + WhiteSpaceString + UnitText;
            }

            return text;
        }

        private void ShowRange(string rangeString, bool remarkAdded)
        {
            // Tooltip and timer are created once and reused; the tooltip stays the control's
            // ToolTip until RemoveRange clears it.
            if (null == _toolTip)
            {
                _toolTip = new ToolTip
                {
                    PlacementTarget = this,
                    Placement = PlacementMode.Custom,
                    CustomPopupPlacementCallback = CustomPopupPlacementCallback
                };
            }

            if (null == _timer)
            {
                _timer = new Timer(toolTipTimeout);
                _timer.Elapsed += ToolTipTimeElapsed;
            }

            _toolTip.Content = rangeString;
            ToolTip = _toolTip;
            _toolTip.IsOpen = true;

            // Stopping before setting Interval restarts the countdown, so each new out-of-range
            // value gets the full delay.
            _timer.Stop();
            _timer.Interval = GetTooltipTimeout(remarkAdded);
            _timer.Start();
        }

        // Add 2000 milliseconds to user specified type if a message is attached to min/max type
        private double GetTooltipTimeout(bool remarkAdded)
        {
            // Example: with the default 2000 ms, an attached message makes the delay 4000 ms.
            double timeout = toolTipTimeout;
            if (remarkAdded)
            {
                timeout += RemarkToolTipTimeoutOffset;
            }

            return timeout;
        }

        private void RemoveRange()
        {
            if (null != _timer)
            {
                _timer.Stop();
            }

            HideToolTip();
            // Clearing the property keeps the old range text from showing again on hover.
            ToolTip = null;
        }

        private void HideToolTip()
        {
            if (null != _toolTip)
            {
                _toolTip.IsOpen = false;
            }
        }

        private CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            // Try to show ToolTip at right side of TextBox
            var placement1 = new CustomPopupPlacement(new Point(targetSize.Width + 1, 0), PopupPrimaryAxis.Vertical);
            
            // Show checktooltip at bottom (Placement to top seems to be buggy because tooltip start to hide when moving the mouse)
            var placement2 = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width, targetSize.Height + 1), PopupPrimaryAxis.Horizontal);

            // Show tooltip at top
            // Top mode has a bug which causes the tooltip to be hidden when mouse hovers on the text
            var placement3 = new CustomPopupPlacement(new Point(targetSize.Width - popupSize.Width, -targetSize.Height - 1), PopupPrimaryAxis.Horizontal);

            // WPF prefers these placements in this order, so right side first, then below, then
            // above.
            return new[] {placement1, placement2, placement3};
        }

        private void ToolTipTimeElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so closing the tooltip is sent to the
            // control's dispatcher; stopping first makes the timer fire once per ShowRange.
            _timer.Stop();
            Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(HideToolTip));
        }



        #endregion
    }
}
