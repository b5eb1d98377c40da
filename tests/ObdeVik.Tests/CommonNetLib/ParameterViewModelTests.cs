/*
 * Tests the slider editor's view model against an in-memory parameter model. Each test sets that
 * model's value, write acceptance, format, size, data type and access. Init binds and loads the
 * editor. Each test then checks what the editor read (label, range, unit, help id, which numeric
 * value it fills) or what a written value does to the model. The fake's Value field is the shared
 * state: GetValue reads it, and SetValue<T> overwrites it only while Accepts is true, so a refused
 * write leaves the old value for the editor to read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// The parameter editors' data logic (ParameterViewModelBase) over a parameter model, through
    /// the slider editor: ParameterEditViewModel.InitModelData and the model's Changed handler both
    /// reach ResourceDictionaries (WPF) and can't run here. Format is not named: its enum is nested
    /// in the WPF DaltelixTextBox, so the tests look at which value the editor fills.
    /// </summary>
    public class ParameterViewModelTests
    {
        /// <summary>
        /// Implements IParameterModel with a constant identity (label "Speed", index 0x2000,
        /// subindex 1, unit "rpm") and never raises Changed or RangeChanged. Only the settable
        /// properties and the two public fields vary between tests.
        /// </summary>
        private class FakeParameterModel : IParameterModel
        {
            /// <summary>
            /// The device value: each successful typed or string GetValue converts it, and an
            /// accepted SetValue&lt;T&gt; replaces it.
            /// </summary>
            public double Value = 12.5;
            /// <summary>
            /// When false, SetValue&lt;T&gt; leaves Value untouched and returns false; this is how
            /// the tests model a refused write.
            /// </summary>
            public bool Accepts = true;
            public ValueFormat DefaultValueFormat { get; set; } = ValueFormat.Float;
            public uint DecimalPlaces { get; set; } = 2;
            public uint SizeInBytes { get; set; } = 4;
            public DataType DataType { get; set; } = DataType.Float;
            public AccessType AccessType { get; set; } = AccessType.ReadWrite;
            public ParameterSpinnerMode SpinnerMode { get; set; }
            public string UniqueId { get { return "p"; } }
            public string Label { get { return "Speed"; } }
            public ushort Index { get { return 0x2000; } }
            public byte SubIndex { get { return 1; } }
            public string AccessTypeLabel { get { return ""; } }
            public bool IsWritable { get { return true; } }
            public bool IsReadable { get { return true; } }
            public bool IsSupported { get { return true; } }
            public bool IsPersistent { get { return false; } }
            public bool IsVisible { get { return true; } }
            public bool IsUserLevelAvailable(string userLevel) { return true; }
            public string DataTypeLabel { get { return ""; } }
            public uint SizeInBits { get { return SizeInBytes * 8; } }
            public string BitInfo { get { return ""; } }
            /// <summary>
            /// Reports a fixed range of 0 to 100 for any T through To&lt;T&gt;, which is where the
            /// editor's DoubleValueMax of 100 comes from.
            /// </summary>
            public bool GetRange<T>(ref T minValue, ref T maxValue) { minValue = To<T>(0); maxValue = To<T>(100); return true; }
            public bool GetRange<T>(ref T minValue, ref T maxValue, ref string minMessage, ref string maxMessage) { return GetRange(ref minValue, ref maxValue); }
            public bool GetEnumRange<T>(ref List<T> enumRange) { return false; }
            public bool GetValue(ref byte[] value) { return false; }
            /// <summary>
            /// Formats with the invariant culture whatever format is asked for, so 12.5 becomes
            /// "12.5" on any machine.
            /// </summary>
            public bool GetValue(ref string value, ref string unit, ValueFormat format) { value = Value.ToString(CultureInfo.InvariantCulture); unit = "rpm"; return true; }
            public bool GetValue<T>(ref T value, ref string unit) { value = To<T>(Value); unit = "rpm"; return true; }
            public bool SetValue(string value) { return false; }
            public bool SetValue<T>(T value) { if (Accepts) { Value = Convert.ToDouble(value); } return Accepts; }
            public bool GetValueDescription(string value, ref string description) { return false; }
            public bool GetValueDescription<T>(T value, ref string description) { return false; }
            public bool GetDefaultValue(ref string value, ref string unit, ValueFormat format) { return false; }
            public bool GetDefaultValue<T>(ref T value, ref string unit) { return false; }
            public bool SetDefaultValue() { return false; }
            public bool GetRawValue<T>(ref T value) { return false; }
            public event EventHandler<GenericEventArgs<IParameterModel>> Changed;
            public event EventHandler<GenericEventArgs<IParameterModel>> RangeChanged;
            /// <summary>
            /// Convert.ChangeType rounds when T is integral: 12.5 to int gives 12 (round half to
            /// even), and 100 stays 100.
            /// </summary>
            private static T To<T>(double value) { return (T)Convert.ChangeType(value, typeof(T)); }
        }

        /// <summary>
        /// InitModel comes first because InitModelData takes no argument and loads from the model
        /// bound here. Both are asserted, so a failed bind or load fails the test at this point
        /// rather than at a later value check.
        /// </summary>
        private static ParameterSliderViewModel Init(FakeParameterModel model)
        {
            var viewModel = new ParameterSliderViewModel();
            Assert.True(viewModel.InitModel(model));
            Assert.True(viewModel.InitModelData());
            return viewModel;
        }

        [Fact]
        public void InitReadsLabelRangeValueAndHelpIdOfTheModel()
        {
            var viewModel = Init(new FakeParameterModel());

            Assert.Equal("Speed", viewModel.Label);
            // 12.5 keeps its fraction, so the default model (Float, 2 decimal places) is edited
            // through the double value.
            Assert.Equal(12.5, viewModel.DoubleValue);
            Assert.Equal(100, viewModel.DoubleValueMax);
            Assert.Equal("rpm", viewModel.Unit);
            Assert.False(viewModel.IsReadOnly);
            Assert.Equal(0x10200001u, viewModel.HelpId);
        }

        [Fact]
        public void FormatFollowsValueFormatSizeAndAccess()
        {
            // Float without decimal places is edited as integer.
            var viewModel = Init(new FakeParameterModel { Value = 12, DecimalPlaces = 0 });
            // 12 arrives through the integer value; a Value of 12.5 would reach IntValue as 12
            // through To<T>'s rounding.
            Assert.Equal(12, viewModel.IntValue);

            // More than 8 bytes, or a read-only UInt64, is shown as text: no number is read.
            viewModel = Init(new FakeParameterModel { Value = 12, DefaultValueFormat = ValueFormat.Hex, SizeInBytes = 16, DataType = DataType.Array });
            Assert.Equal(0, viewModel.IntValue);
            viewModel = Init(new FakeParameterModel { Value = 12, DefaultValueFormat = ValueFormat.Dec, SizeInBytes = 8, DataType = DataType.UInt64, AccessType = AccessType.Read });
            Assert.Equal(0, viewModel.IntValue);
            // Read access is the only access change from the default ReadWrite, which gave
            // IsReadOnly false in the first test.
            Assert.True(viewModel.IsReadOnly);
        }

        [Fact]
        public void WrittenValueReachesTheModel()
        {
            var model = new FakeParameterModel();
            var viewModel = Init(model);

            // The test runs ValueChangedCommand after setting the property, as the view does; the
            // write lands in the model's Value field through SetValue<T>.
            viewModel.DoubleValue = 50;
            viewModel.ValueChangedCommand.Execute(null);

            // Value went from 12.5 to 50, so the fake accepted and stored the write.
            Assert.Equal(50, model.Value);
        }

        [Fact]
        public void RejectedWriteShowsTheDeviceValueAgain()
        {
            // Accepts false makes SetValue<T> return false and keep Value at 12.5.
            var model = new FakeParameterModel { Accepts = false };
            var viewModel = Init(model);

            viewModel.DoubleValue = 50;
            viewModel.ValueChangedCommand.Execute(null);

            // The editor's 50 is replaced by the model's unchanged 12.5, so a refused write ends
            // with the device value read back into the editor.
            Assert.Equal(12.5, viewModel.DoubleValue);
        }
    }
}
