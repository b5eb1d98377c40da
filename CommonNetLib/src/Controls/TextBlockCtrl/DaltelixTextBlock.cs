/*
 * Shows a number or plain text according to DataFormat: integer and double values appear in
 * decimal and integer values in hex as 0x-prefixed uppercase digits, each followed by an optional
 * unit. Setting a value property writes a raw string into Text. UpdateValue then parses Text back,
 * stripping the unit and resolving the sign and decimal point, stores the parsed number and
 * re-renders Text. OnPreviewTextInput filters typed input: rejected characters are swallowed,
 * while "-", "+" and, in hex mode, "!" change the sign or invert the bits of the current value.
 * Sign requests live in instance flags that each numeric update clears at its end.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonNetLib.Controls.TextBoxCtrl;

namespace CommonNetLib.Controls.TextBlockCtrl
{
    public class DaltelixTextBlock : TextBlock
    {
        private const string MinusString = "-";
        private const string PlusString = "+";
        private const string WhiteSpaceString = " ";
        private const string PeriodString = ".";

        private static readonly DependencyProperty ValidateModeProperty;
        private static readonly DependencyProperty ValidValueProperty;
        private static readonly DependencyProperty DataFormatProperty;
        private static readonly DependencyProperty DecimalPlacesProperty;
        private static readonly DependencyProperty UnitTextProperty;

        private static readonly DependencyProperty IntValueMinProperty;
        private static readonly DependencyProperty IntValueMaxProperty;
        private static readonly DependencyProperty IntValueProperty;

        private static readonly DependencyProperty DoubleValueMinProperty;
        private static readonly DependencyProperty DoubleValueMaxProperty;
        private static readonly DependencyProperty DoubleValueProperty;

        /// <summary>
        /// Set by CheckSignChar when "-" or "+" is typed, read by HandleMinus and UpdateHexValue,
        /// and cleared at the end of every numeric update.
        /// </summary>
        private bool _minusPressed;
        private bool _plusPressed;
        /// <summary>
        /// One-shot request to invert the bits in hex mode; UpdateHexValue applies it and then
        /// clears it.
        /// </summary>
        private bool _hexNot;
        /// <summary>
        /// Counts accepted digit and period inputs; in double mode it is compared with the length
        /// of the current value's rendering.
        /// </summary>
        private int _caretIndex;

        #region ----- DependencyProperty -----
        static DaltelixTextBlock()
        {
            // Makes WPF look up a theme style keyed to this type instead of reusing the TextBlock
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DaltelixTextBlock), new FrameworkPropertyMetadata(typeof(DaltelixTextBlock)));

            // No callback is attached, and none of the methods in this class read ValidateMode.
            ValidateModeProperty = DependencyProperty.Register("ValidateMode",
                typeof(DaltelixTextBox.EValidateMode),
                typeof(DaltelixTextBlock),
                new PropertyMetadata(DaltelixTextBox.EValidateMode.OnAnyChange));

            ValidValueProperty = DependencyProperty.Register("ValidValue",
                typeof(bool),
                typeof(DaltelixTextBlock),
                new PropertyMetadata(true));

            DataFormatProperty = DependencyProperty.Register("DataFormat",
                typeof(DaltelixTextBox.EDataFormat),
                typeof(DaltelixTextBlock),
                new PropertyMetadata(DaltelixTextBox.EDataFormat.DF_TEXT, DataFormatChanged));

            DecimalPlacesProperty = DependencyProperty.Register("DecimalPlaces",
                typeof(int),
                typeof(DaltelixTextBlock),
                new PropertyMetadata(0, DecimalPlacesChanged));

            UnitTextProperty = DependencyProperty.Register("UnitText",
                typeof(string),
                typeof(DaltelixTextBlock),
                new PropertyMetadata(string.Empty, UnitTextChanged));

            IntValueProperty = DependencyProperty.Register("IntValue",
                typeof(Int64),
                typeof(DaltelixTextBlock),
                new PropertyMetadata((Int64)0, IntValueChanged));

            IntValueMinProperty = DependencyProperty.Register("IntValueMin",
                typeof(Int64),
                typeof(DaltelixTextBlock),
                new PropertyMetadata((Int64)0, IntValueMinChanged));

            IntValueMaxProperty = DependencyProperty.Register("IntValueMax",
                typeof(Int64),
                typeof(DaltelixTextBlock),
                new PropertyMetadata((Int64)0, IntValueMaxChanged));

            // Defaults to negative infinity, so the first assignment of any finite number, 0
            // included, counts as a change and fires OnDoubleValueChanged.
            DoubleValueProperty = DependencyProperty.Register("DoubleValue",
                typeof(double),
                typeof(DaltelixTextBlock),
                new PropertyMetadata(double.NegativeInfinity, DoubleValueChanged));

            DoubleValueMinProperty = DependencyProperty.Register("DoubleValueMin",
                typeof(double),
                typeof(DaltelixTextBlock),
                new PropertyMetadata((double)0, DoubleValueMinChanged));

            DoubleValueMaxProperty = DependencyProperty.Register("DoubleValueMax",
                typeof(double),
                typeof(DaltelixTextBlock),
                new PropertyMetadata((double)0, DoubleValueMaxChanged));
        }

        public DaltelixTextBox.EDataFormat DataFormat
        {
            get { return (DaltelixTextBox.EDataFormat) GetValue(DataFormatProperty); }
            set { SetValue(DataFormatProperty, value); }
        }

        public int DecimalPlaces
        {
            get { return (int) GetValue(DecimalPlacesProperty); }
            set
            {
                // Only assignments through this wrapper are clamped, so -3 is stored as 0;
                // bindings and direct SetValue calls store the value as given.
                var showDecimals = (0 <= value) ? value : 0;
                SetValue(DecimalPlacesProperty, showDecimals);
            }
        }

        public string UnitText
        {
            get { return (string) GetValue(UnitTextProperty); }
            set { SetValue(UnitTextProperty, value); }
        }

        private static void DataFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnDataFormatChanged();
        }

        private static void DecimalPlacesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnDecimalPlacesChanged();
        }

        private static void IntValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnIntValueChanged();
        }

        private static void IntValueMinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnIntValueMinChanged();
        }

        private static void IntValueMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnIntValueMaxChanged();
        }

        private static void DoubleValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnDoubleValueChanged();
        }

        private static void DoubleValueMinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnDoubleValueMinChanged();
        }

        private static void DoubleValueMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnDoubleValueMaxChanged();
        }

        private static void UnitTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DaltelixTextBlock)d).OnUnitTextChanged();
        }

        protected void OnDataFormatChanged()
        {
            // Only the alignment changes here; Text is not re-rendered for the new format.
            TextAlignment = (DaltelixTextBox.EDataFormat.DF_TEXT == DataFormat) ? (TextAlignment.Left) : (TextAlignment.Right);
        }

        protected void OnDecimalPlacesChanged()
        {
            if (DaltelixTextBox.EDataFormat.DF_DOUBLE == DataFormat)
            {
                // In double mode zero is replaced by 1. That assignment re-enters this method,
                // which runs UpdateValue with 1, and then the outer call runs UpdateValue a second
                // time.
                if (0 == DecimalPlaces)
                {
                    DecimalPlaces = 1;
                }

                UpdateValue();
            }
        }

        protected void OnUnitTextChanged()
        {
            if (DaltelixTextBox.EDataFormat.DF_TEXT != DataFormat)
            {
                UpdateValue();
            }
        }

        protected void OnIntValueChanged()
        {
            var flag = false;

            if ((int)DaltelixTextBox.EDataFormat.DF_INT == (int)DataFormat)
            {
                // D1 writes at least one digit and a leading "-" for negatives, so -5 becomes
                // "-5"; UpdateIntValue adds the unit later.
                var decString = string.Format("{0:D1}", IntValue);

                if (null != Text)
                {
                    // Text is only rewritten and re-parsed when the raw string differs; a null
                    // Text is left untouched.
                    if (Text != decString)
                    {
                        Text = decString;
                        flag = true;
                    }
                }

            }else if (DaltelixTextBox.EDataFormat.DF_HEX == DataFormat)
            {
                // Writes the shortest uppercase hex form without prefix. A negative value gives
                // its 16-digit two's complement, so -1 gives sixteen F's, which UpdateHexValue
                // parses back to -1.
                var hexString = string.Format("{0:X}", IntValue);

                if (null != Text)
                {
                    if (Text != hexString)
                    {
                        Text = hexString;
                        flag = true;
                    }
                }
            }

            if (flag)
            {
                UpdateValue();
            }
        }

        protected void OnIntValueMinChanged()
        {
            if ((int)DaltelixTextBox.EDataFormat.DF_INT == (int)DataFormat ||
                DaltelixTextBox.EDataFormat.DF_HEX == DataFormat)
            {
                // Changing a bound re-parses and re-renders the current Text through UpdateValue.
                UpdateValue();
            }
        }

        protected void OnIntValueMaxChanged()
        {
            if ((int)DaltelixTextBox.EDataFormat.DF_INT == (int)DataFormat ||
                DaltelixTextBox.EDataFormat.DF_HEX == DataFormat)
            {
                UpdateValue();
            }
        }

        protected void OnDoubleValueChanged()
        {
            if (DaltelixTextBox.EDataFormat.DF_DOUBLE == DataFormat)
            {
                // F20 writes twenty decimals, and UpdateDoubleValue then cuts them to
                // DecimalPlaces digits. Example: 1.5 gives "1.50000000000000000000", shown as
                // "1.50" with two places.
                var text = string.Format("{0:F20}", DoubleValue);

                if (null != Text && Text != text)
                {
                    Text = text;
                    UpdateValue();
                }
                else
                {
                    // When Text is null or already equal, the raw string is stored without parsing
                    // or adding the unit.
                    Text = text;
                }
            }
        }

        protected void OnDoubleValueMinChanged()
        {
            if (DaltelixTextBox.EDataFormat.DF_DOUBLE == DataFormat)
            {
                UpdateValue();
            }
        }

        protected void OnDoubleValueMaxChanged()
        {
            if (DaltelixTextBox.EDataFormat.DF_DOUBLE == DataFormat)
            {
                UpdateValue();
            }
        }
        #endregion

        public DaltelixTextBox.EValidateMode ValidateMode
        {
            get { return (DaltelixTextBox.EValidateMode)GetValue(ValidateModeProperty); }
            set { SetValue(ValidateModeProperty, value); }
        }

        public bool ValidValue
        {
            get { return (bool)GetValue(ValidValueProperty); }
            // Assignment through this wrapper always throws; the getter returns the stored
            // dependency value, which defaults to true.
            set { throw new Exception("An attempt to modify Read-Only property"); }
        }

        public Int64 IntValue
        {
            get { return (Int64)GetValue(IntValueProperty); }
            set { SetValue(IntValueProperty, value); }
        }

        public Int64 IntValueMin
        {
            get { return (Int64)GetValue(IntValueMinProperty); }
            set { SetValue(IntValueMinProperty, value); }
        }

        public Int64 IntValueMax
        {
            get { return (Int64)GetValue(IntValueMaxProperty); }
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

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);

            // Characters accepted by CheckChar pass on unhandled. A rejected one gets a chance to
            // act as a sign key and is then marked handled, so the input goes no further.
            if (!CheckChar(e.Text))
            {
                CheckSignChar(e.Text);
                e.Handled = true;
            }
        }

        #region each type
        private void UpdateValue()
        {
            // DF_TEXT has no case, so text mode is never parsed or re-rendered.
            switch (DataFormat)
            {
                case DaltelixTextBox.EDataFormat.DF_INT:
                    UpdateIntValue();
                    break;

                case DaltelixTextBox.EDataFormat.DF_DOUBLE:
                    UpdateDoubleValue();
                    break;

                case DaltelixTextBox.EDataFormat.DF_HEX:
                    UpdateHexValue();
                    break;
            }
        }

        private bool CheckChar(string testChar)
        {
            var flag = false;

            switch (DataFormat)
            {
                case DaltelixTextBox.EDataFormat.DF_INT:
                    flag = CheckIntChar(testChar);
                    break;

                case DaltelixTextBox.EDataFormat.DF_HEX:
                    flag = CheckHexChar(testChar);
                    break;

                case DaltelixTextBox.EDataFormat.DF_DOUBLE:
                    flag = CheckDoubleChar(testChar);
                    break;

                case DaltelixTextBox.EDataFormat.DF_TEXT:
                    flag = true;
                    break;
            }

            return flag;
        }
        #endregion

        #region INT
        private bool CheckIntChar(string testChar)
        {
            var flag = false;

            // IndexOf with a string matches substrings, so a single digit passes, as does a run of
            // consecutive digits such as "34". Each acceptance advances _caretIndex.
            if (0 <= "0123456789".IndexOf(testChar, StringComparison.Ordinal))
            {
                _caretIndex++;
                flag = true;
            }

            return flag;
        }
        #endregion

        #region HEX
        private bool CheckHexChar(string testChar)
        {
            // In hex mode only backspace is accepted; all other input, hex digits included, is
            // rejected and swallowed by OnPreviewTextInput.
            var flag = ("\u0008" == testChar);

            // "!" inverts every bit of the current value at once. It is still rejected, so the
            // later CheckSignChar call sees no sign key and does nothing.
            if ("!" == testChar)
            {
                _hexNot = true;
                UpdateHexValue();
            }

            return flag;
        }
        #endregion

        #region DOUBLE
        private bool CheckDoubleChar(string testChar)
        {
            var flag = false;

            if (0 <= "0123456789.".IndexOf(testChar, StringComparison.Ordinal))
            {
                // Builds a format such as "{0:F2}" and renders the current value with it; input is
                // accepted while _caretIndex does not exceed that length. Example: 12.5 with one
                // place gives "12.5", so caret counts 0 to 4 accept a key.
                var formatStr = string.Format("{{0:F{0}}}", DecimalPlaces);
                var bufStr = string.Format(formatStr, DoubleValue);

                if (_caretIndex <= bufStr.Length)
                {
                    _caretIndex++;
                    flag = true;
                }
            }

            return flag;
        }
        #endregion

        private void CheckSignChar(string testChar)
        {
            // Typing "-" forces the value negative and "+" forces it positive; the chosen update
            // method reads the flag and then clears it.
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
                UpdateValue();
            }
        }

        private void UpdateIntValue()
        {
            // The sign is read from the current text before HandleMinus strips it, so a negative
            // value stays negative unless "+" was typed. Example: "12 V" with "-" typed becomes
            // "-12", is parsed as -12 and shown as "-12 V".
            var text = RemoveUnitText(Text);
            var minus = text.StartsWith(MinusString);
            text = HandleMinus(text, minus);

            Int64 value;
            // The parse result is ignored; text that does not parse leaves value at 0.
            Int64.TryParse(text, out value);

            // If the value changes, this assignment re-enters through OnIntValueChanged, which
            // rewrites Text and runs UpdateIntValue again before the outer call renders from
            // IntValue.
            IntValue = value;

            text = ComposeIntValueText(IntValue, minus);
            ShowText(text);

            _minusPressed = _plusPressed = false;
        }

        private string ComposeIntValueText(Int64 value, bool minus)
        {
            var text = string.Format("{0:D}", value);

            // Zero has no sign in D format, so the minus is re-added by hand to show "-0"; nonzero
            // negatives already carry it.
            if (0 == value)
            {
                if (minus)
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

        /// <summary>
        /// Removes the trailing unit plus the space before it so only the number is
        /// parsed.
        /// </summary>
        private string RemoveUnitText(string text)
        {
            // With no unit the text is returned as is, without trimming. Example with unit "mV":
            // "12 mV" becomes "12".
            if (!string.IsNullOrEmpty(UnitText))
            {
                var suffix = WhiteSpaceString + UnitText;
                if (text.EndsWith(suffix, StringComparison.Ordinal))
                {
                    text = text.Substring(0, text.Length - suffix.Length);
                }
                text = text.Trim();
            }

            return text;
        }

        private string HandleMinus(string text, bool minus)
        {
            // All minus signs are stripped first. One is put back in front when the typed flag or
            // the original text asked for it, unless "+" was typed. Example: "-12" with "+" typed
            // becomes "12".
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
            Text = text;
        }

        private void UpdateDoubleValue()
        {
            var text = RemoveUnitText(Text);
            var minus = text.StartsWith(MinusString);
            text = HandleMinus(text, minus);
            // The decimal point fix-up runs before truncation because HandleDecimalPlaces measures
            // from the first period.
            text = HandleDecimalPoint(text);
            text = HandleDecimalPlaces(text);

            double value;
            double.TryParse(text, out value);
            // When the parsed value differs, this assignment re-enters through
            // OnDoubleValueChanged before the outer call renders.
            DoubleValue = value;

            // The minus flag matters only when the value is zero, where it shows as "-0.00" with
            // two places.
            text = ComposeDoubleValueText(DoubleValue, _minusPressed ? true : minus);
            ShowText(text);

            _minusPressed = _plusPressed = false;
        }

        private string ComposeDoubleValueText(double value, bool minus)
        {
            // The format is built from DecimalPlaces, so "{0:F2}" renders 3.14 as "3.14"; with
            // unit "mm" the result is "3.14 mm".
            var formatStr = string.Format("{{0:F{0}}}", DecimalPlaces);
            var text = string.Format(formatStr, value);

            if (0 == value.CompareTo(0))
            {
                if (minus)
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

        private string HandleDecimalPoint(string text)
        {
            var ps1 = text.IndexOf(PeriodString, StringComparison.Ordinal);
            var ps2 = text.IndexOf(PeriodString, ps1 + 1, StringComparison.Ordinal);

            if (-1 != ps1 && -1 != ps2)
            {
                // Keeps the position of the second period and drops the others. Example: "1.2.3"
                // has periods at 1 and 3; removing them gives "123", and inserting at 3 - 1 = 2
                // gives "12.3".
                var point = ps2;

                text = text.Replace(PeriodString, string.Empty);
                if (point > ps2)
                {
                    point--;
                }
                point--;

                text = text.Insert(point, PeriodString);
            }

            return text;
        }

        private string HandleDecimalPlaces(string text)
        {
            if (-1 < text.IndexOf(PeriodString, StringComparison.Ordinal))
            {
                // Truncates rather than rounds. Example: "3.14159" with two places has its period
                // at 1, so width is 1 + 1 + 2 = 4 and the result is "3.14".
                var width = text.IndexOf(PeriodString, StringComparison.Ordinal) + 1 + DecimalPlaces;

                if (width < text.Length)
                {
                    text = text.Substring(0, width);
                }
            }

            return text;
        }

        private void UpdateHexValue()
        {
            var text = RemoveUnitText(Text);
            Int64 data;
            try
            {
                var hexString = text;
                // The prefix test ignores case, so "0X" is stripped too.
                if (text.StartsWith("0x", true, null))
                {
                    hexString = text.Substring(2);
                }
                // The parse result is ignored; unparsable text leaves data at 0. HexNumber reads
                // sixteen digits with the top bit set as two's complement, so "FFFFFFFFFFFFFFFF"
                // gives -1.
                Int64.TryParse(hexString, NumberStyles.HexNumber, null, out data);
            }
            catch(Exception)
            {
                data = 0;
            }

            // The sign is flipped only when it points the wrong way, so "-" on a negative value or
            // "+" on a positive one changes nothing, and 0 stays 0. Example: 0x10 with "-" becomes
            // -16, shown as "0xFFFFFFFFFFFFFFF0".
            if ((_minusPressed && 0 <= data) ||
                (_plusPressed && 0 > data))
            {
                data *= -1;
            }

            if (_hexNot)
            {
                // The bitwise complement is applied after any sign change. Example: 0xFF becomes
                // -256, shown as "0xFFFFFFFFFFFFFF00".
                data = ~data;
                _hexNot = false;
            }

            IntValue = data;
            text = ComposeHexValueText(IntValue);
            ShowText(text);

            _minusPressed = _plusPressed = false;
        }

        private int GetHexDigits()
        {
            // Picks the smallest of 2, 4, 8 or 16 digits that holds a non-negative value;
            // negatives always take 16 because they are shown as two's complement. Example: 0x100
            // exceeds 0xFF, so it gets 4 digits.
            var digits = 0;

            if (IntValue >= 0)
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
                else if (ulong.MaxValue >= (ulong)IntValue)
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

        private string ComposeHexValueText(Int64 value)
        {
            // Builds a format such as "0x{0:X4}" at run time, so 256 with 4 digits gives "0x0100".
            var formatStr = string.Format("0x{{0:X{0}}}", GetHexDigits());
            var text = string.Format(formatStr, value);

            if (!string.IsNullOrEmpty(UnitText))
            {
                text = text + WhiteSpaceString + UnitText;
            }

            return text;
        }
    }
}
