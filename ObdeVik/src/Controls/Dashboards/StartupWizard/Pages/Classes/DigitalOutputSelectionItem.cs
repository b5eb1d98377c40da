/*
 * Wraps one digital output proxy as a view model for a startup wizard page, exposing its label,
 * its selected functionality and the functionalities still free to pick. The pick list is filtered
 * against the sibling items of a parent StartupDigitalOutputsViewModel, so each read looks at the
 * current selection of every other item. A Selector reports selection changes through a command,
 * and they are written straight into the proxy. The mask/polarity and holding-brake child view
 * models are created lazily on first access, and Release passes release on to whichever of them
 * were created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    public class DigitalOutputSelectionItem : ViewModelBase
    {
        private readonly DigitalOutputProxy _digitalOutput;

        /// <summary>
        /// Names the numeric functionality values this item treats specially;
        /// PredefinedFunctionality does the value mapping.
        /// </summary>
        public enum EDigitalOutputPredefinedFunctionality : int
        {
            None = 0,
            HoldingBrake = 1,
        }

        private ICommand _functionalitySelectionChanged;
        /// <summary>
        /// Owning view model; siblings are consulted for filtering, and the holding-brake child
        /// gets a typed parent, only when this is a StartupDigitalOutputsViewModel.
        /// </summary>
        private readonly ViewModelBase _parent;
        private MaskPolarityViewModel _maskPolarityViewModel;
        private DigitalOutputHoldingBrakeViewModel _holdingBrakeViewModel;

        /// <summary>
        /// Neither argument is checked; with a null digitalOutput, IdLabel, Functionality and
        /// FunctionalityValue return an empty string or 0.
        /// </summary>
        public DigitalOutputSelectionItem(ViewModelBase parent, DigitalOutputProxy digitalOutput)
        {
            _digitalOutput = digitalOutput;
            _parent = parent;
        }

        public ViewModelBase Parent 
        {
            get
            {
                return _parent;
            }
        }

        public string IdLabel
        {
            get
            {
                string result = string.Empty;
                if (_digitalOutput != null)
                {
                    result = _digitalOutput.Label;
                }

                return result;
            }
        }

        /// <summary>
        /// Gives the label alone, or the label and functionality joined as FormatIdFuncLabel builds
        /// them.
        /// </summary>
        public string IdFuncLabel
        {
            get
            {
                return FormatIdFuncLabel();
            }
        }

        public string Functionality
        {
            get
            {
                string result = string.Empty;
                if (_digitalOutput != null)
                {
                    result = _digitalOutput.Functionality;
                }

                return result;
            }
            set
            {
                if (_digitalOutput != null)
                {
                    _digitalOutput.Functionality = value;
                    // FunctionalityValue is read back from the proxy's selection parameter, so it
                    // is announced as well once the string has been written.
                    OnPropertyChanged("Functionality");
                    OnPropertyChanged("FunctionalityValue");
                }
            }
        }

        /// <summary>
        /// Numeric value of the selection parameter; it is 0 when there is no proxy, no parameter,
        /// or GetValue fails, and also when the stored value is 0.
        /// </summary>
        public long FunctionalityValue
        {
            get
            {
                long result = 0L;
                if (_digitalOutput != null)
                {
                    var unit = string.Empty;
                    var valueLong = 0L;
                    if (_digitalOutput.FunctionalitySelectionParameter != null
                        && _digitalOutput.FunctionalitySelectionParameter.GetValue(ref valueLong, ref unit))
                    {
                        result = valueLong;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Only value 24 maps to HoldingBrake; every other value maps to None, including the 0
        /// returned by a failed read.
        /// </summary>
        public EDigitalOutputPredefinedFunctionality PredefinedFunctionality
        {
            get
            {
                EDigitalOutputPredefinedFunctionality result;

                long functionality = FunctionalityValue;

                if (functionality == 24L)
                {
                    result = EDigitalOutputPredefinedFunctionality.HoldingBrake;
                }
                else
                {
                    result = EDigitalOutputPredefinedFunctionality.None;
                }
                return result;
            }
        }

        /// <summary>
        /// Recomputed on every read: the proxy's list minus what other outputs already use (see
        /// FilterUsedDigitalOutputs).
        /// </summary>
        public List<string> Functionalities
        {
            get
            {
                List<string> result;
                FilterUsedDigitalOutputs(_digitalOutput.Functionalities, out result);
                return result;
            }
        }

        public DigitalOutputProxy DigitalOutput
        {
            get
            {
                return _digitalOutput;
            }
        }

        public ICommand FunctionalitySelectionChanged
        {
            get
            {
                // Created once and cached; CanExecute always returns true.
                return _functionalitySelectionChanged ?? (_functionalitySelectionChanged = new DelegateCommand<RoutedEventArgs>(OnFunctionalitySelectionChanged, e => true));
            }
        }

        public MaskPolarityViewModel MaskPolarityViewModel
        {
            get
            {
                if (_maskPolarityViewModel == null)
                {
                    // Assigned through the private setter so PropertyChanged fires for the first
                    // creation as well.
                    MaskPolarityViewModel = new MaskPolarityViewModel(this);
                }

                return _maskPolarityViewModel;
            }
            private set
            {
                if (_maskPolarityViewModel != value)
                {
                    _maskPolarityViewModel = value;
                    OnPropertyChanged("MaskPolarityViewModel");
                }
            }
        }

        public DigitalOutputHoldingBrakeViewModel DigitalOutputHoldingBrakeViewModel
        {
            get
            {
                if (_holdingBrakeViewModel == null)
                {
                    // If Parent is not a StartupDigitalOutputsViewModel, the cast yields null and
                    // that null is what the child receives.
                    DigitalOutputHoldingBrakeViewModel = new DigitalOutputHoldingBrakeViewModel(Parent as StartupDigitalOutputsViewModel, this);
                }

                return _holdingBrakeViewModel;
            }
            private set
            {
                if (_holdingBrakeViewModel != value)
                {
                    _holdingBrakeViewModel = value;
                    OnPropertyChanged("DigitalOutputHoldingBrakeViewModel");
                }
            }
        }

        /// <summary>
        /// Reads the fields rather than the lazy properties, so only children that already exist
        /// are released and none is created here.
        /// </summary>
        public void Release()
        {
            ReleaseMaskPolarityViewModel();

            ReleaseHoldingBrakeViewModel();
        }

        private void ReleaseMaskPolarityViewModel()
        {
            if (_maskPolarityViewModel != null)
            {
                _maskPolarityViewModel.Release();
            }
        }

        private void ReleaseHoldingBrakeViewModel()
        {
            if (_holdingBrakeViewModel != null)
            {
                _holdingBrakeViewModel.Release();
            }
        }

        /// <summary>
        /// result refers to the same list object that was passed in, so the removals below act on
        /// that list and not on a copy made here. Without a StartupDigitalOutputsViewModel parent,
        /// the list comes back unfiltered.
        /// </summary>
        private void FilterUsedDigitalOutputs(List<string> functionalities, out List<string> result)
        {
            result = functionalities;

            if (_digitalOutput != null)
            {
                var digitalOutputsViewModel = Parent as StartupDigitalOutputsViewModel;

                if (digitalOutputsViewModel != null)
                {
                    foreach (var tmp in digitalOutputsViewModel.Outputs)
                    {
                        // Removes the current functionality string of every other item whose value
                        // is not 255, so two items can share a string only through value 255.
                        if (!tmp.Equals(this) && tmp.FunctionalityValue != 255L)
                        {
                            result.Remove(tmp.Functionality);
                        }
                    }

                    // Runs after the per-item removal, so it can also drop a string that no
                    // sibling holds directly.
                    MutualFunctionalityExclusion(result, digitalOutputsViewModel, 0L, 24L);//Disable, HoldingBrake
                }
            }
        }

        /// <summary>
        /// If any other item currently holds either value, the strings for both values are removed
        /// from this item's list. Example: a sibling holding 24 removes the strings for 0 and for
        /// 24 here, even when no sibling holds 0. The strings come from this item's own enum range;
        /// a value not found there is skipped, and Remove on an absent string only returns false.
        /// </summary>
        private void MutualFunctionalityExclusion(List<string> functionalities, StartupDigitalOutputsViewModel digitalOutputsViewModel, long firstFunctionality, long secondFunctionality)
        {
            foreach (var tmp in digitalOutputsViewModel.Outputs)
            {
                if (!tmp.Equals(this))
                {
                    if (tmp.FunctionalityValue == firstFunctionality || tmp.FunctionalityValue == secondFunctionality)
                    {
                        string functionality;
                        if (functionalities != null)
                        {
                            if (GetFunctionality(firstFunctionality, out functionality))
                            {
                                functionalities.Remove(functionality);
                            }
                            if (GetFunctionality(secondFunctionality, out functionality))
                            {
                                functionalities.Remove(functionality);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs the parameter's long enum range with its string enum range by index and returns
        /// the string at the first index whose value matches. It returns false with an empty string
        /// when either range cannot be read, when their counts differ, or when the value is absent.
        /// </summary>
        private bool GetFunctionality(long functionalityValue, out string functionality)
        {
            bool result = false;
            functionality = string.Empty;

            if (_digitalOutput != null)
            {
                List<long> functionalitiesRangeValues = new List<long>();
                List<string> functionalitiesRangeStrings = new List<string>();

                if (_digitalOutput.FunctionalitySelectionParameter != null
                    && _digitalOutput.FunctionalitySelectionParameter.GetEnumRange<long>(ref functionalitiesRangeValues)
                    && _digitalOutput.FunctionalitySelectionParameter != null
                    && _digitalOutput.FunctionalitySelectionParameter.GetEnumRange<string>(ref functionalitiesRangeStrings)
                    && functionalitiesRangeStrings.Count == functionalitiesRangeValues.Count)
                {
                    for (int i = 0; i < functionalitiesRangeValues.Count; i++)
                    {        
                        if (functionalitiesRangeValues[i] == functionalityValue)
                        {
                            functionality = functionalitiesRangeStrings[i];
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// SelectedValue is cast with as, so a non-string value sets Functionality to null; a
        /// missing source or selection leaves it unchanged.
        /// </summary>
        private void OnFunctionalitySelectionChanged(RoutedEventArgs e)
        {
            if (e != null)
            {
                var selector = e.Source as Selector;
                if (selector != null && selector.SelectedValue != null)
                {
                    Functionality = selector.SelectedValue as string;
                }
            }
        }

        /// <summary>
        /// Functionality is corrected before polarity; each step replaces a stored value that is
        /// not in its parameter's enum range.
        /// </summary>
        public void RefreshView()
        {
            InitFunctionality();
            InitPolarity();
        }

        /// <summary>
        /// If the current enum string is not among the range strings, the last range entry is
        /// written through the Functionality setter, which also raises change notifications.
        /// Nothing happens when the range is empty or the value cannot be read.
        /// </summary>
        private void InitFunctionality()
        {
            if (_digitalOutput != null && _digitalOutput.FunctionalitySelectionParameter != null)
            {
                var functionalitiesParam = _digitalOutput.FunctionalitySelectionParameter;

                List<string> functionalitiesRangeStrings = new List<string>();
                if (functionalitiesParam.GetEnumRange<string>(ref functionalitiesRangeStrings) && functionalitiesRangeStrings.Count > 0)
                {
                    //check value if it is between as interval
                    string value = string.Empty;
                    string unit = "";
                    if (functionalitiesParam.GetValue(ref value, ref unit, ValueFormat.Enum))
                    {
                        var strV = functionalitiesRangeStrings.Find(x => x == value);
                        if (string.IsNullOrEmpty(strV))
                        {
                            Functionality = functionalitiesRangeStrings.Last();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only if the mask/polarity child already exists, because it reads the field and not
        /// the lazy property. An out-of-range value is replaced with the first range entry, whereas
        /// functionality falls back to the last. InitModelData runs whenever the model exists, even
        /// if the range cannot be read.
        /// </summary>
        private void InitPolarity()
        {
            if (_maskPolarityViewModel != null && _maskPolarityViewModel.PolarityViewModel != null && _maskPolarityViewModel.PolarityViewModel.Model != null)
            {
                var polarityParam = _maskPolarityViewModel.PolarityViewModel.Model;

                List<string> polarityRangeStrings = new List<string>();
                if (polarityParam.GetEnumRange<string>(ref polarityRangeStrings) && polarityRangeStrings.Count > 0)
                {
                    //check value if it is between as interval
                    string value = string.Empty;
                    string unit = "";
                    if (polarityParam.GetValue(ref value, ref unit, ValueFormat.Enum))
                    {
                        var strV = polarityRangeStrings.Find(x => x == value);
                        if (string.IsNullOrEmpty(strV))
                        {
                            polarityParam.SetValue(polarityRangeStrings.First());
                        }
                    }
                }

                _maskPolarityViewModel.PolarityViewModel.InitModelData();
            }
        }

        /// <summary>
        /// Example: label "A" with functionality "B" gives "A - B". The separator is added only
        /// when both strings are non-empty, and when IsFunctionalityNone is true the label alone is
        /// returned.
        /// </summary>
        private string FormatIdFuncLabel()
        {
            string str = "";
            if (_digitalOutput != null)
            {
                str = _digitalOutput.Label;
                if (!_digitalOutput.IsFunctionalityNone)
                {
                    if (!string.IsNullOrEmpty(_digitalOutput.Label) && !string.IsNullOrEmpty(_digitalOutput.Functionality))
                    {
                        str += " - ";
                    }
                    str += _digitalOutput.Functionality;
                }
            }

            return str;
        }
    }
}
