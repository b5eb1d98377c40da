/*
 * Reads and writes one digital input's functionality through its proxy and lazily creates child
 * view models for the polarity combo and the touch probe notice. A selector in the view fires
 * FunctionalitySelectionChanged, whose handler copies the selected string into Functionality. That
 * setter writes it to the proxy and raises change notifications. FunctionalityValue reads the raw
 * selection parameter, and PredefinedFunctionality derives its category from that value. Release
 * drops the children, and any later read builds fresh ones. With no proxy, the getters return
 * empty strings, 0 or null, and the setter does nothing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.ViewModels;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    /// <summary>
    /// View model for one digital input row in the startup wizard. It wraps a DigitalInputProxy
    /// and offers the settings of its functionality: the polarity, or the touch-probe notice.
    /// </summary>
    public class DigitalInputSelectionItem : ViewModelBase
    {
        private readonly DigitalInputProxy _digitalInput;

        /// <summary>
        /// Category derived by PredefinedFunctionality; None stands for every raw value without its
        /// own member.
        /// </summary>
        public enum EDigitalInputPredefinedFunctionality : int
        {
            None = 0,
            TouchProbe = 1,
        }

        /// <summary>
        /// Built on first read and cached, so bindings always get the same command instance.
        /// </summary>
        private ICommand _functionalitySelectionChanged;
        private readonly ViewModelBase _parent;
        private MaskPolarityViewModel _maskPolarityViewModel;
        private DigitalInputTouchProbeViewModel _touchProbeViewModel;

        /// <summary>
        /// Neither argument is checked here; a null digital input is handled by each getter
        /// instead.
        /// </summary>
        public DigitalInputSelectionItem(ViewModelBase parent, DigitalInputProxy digitalInput)
        {
            _digitalInput = digitalInput;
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
                return _digitalInput == null ? string.Empty : _digitalInput.Label;
            }
        }

        public string Functionality
        {
            get
            {
                return _digitalInput == null ? string.Empty : _digitalInput.Functionality;
            }
            set
            {
                if (_digitalInput != null)
                {
                    _digitalInput.Functionality = value;
                    OnPropertyChanged("Functionality");
                    // FunctionalityValue is read back from the selection parameter, so bindings to
                    // the raw value are told to re-read it after the new functionality is written.
                    OnPropertyChanged("FunctionalityValue");
                }
            }
        }

        /// <summary>
        /// Raw numeric value of the selection parameter; 0 when it cannot be read.
        /// </summary>
        public long FunctionalityValue
        {
            get
            {
                long result = 0L;
                // Needed only to satisfy GetValue's ref signature; the unit read back is
                // discarded.
                var unit = string.Empty;
                if (_digitalInput != null && _digitalInput.FunctionalitySelectionParameter != null)
                {
                    _digitalInput.FunctionalitySelectionParameter.GetValue(ref result, ref unit);
                }

                return result;
            }
        }

        /// <summary>
        /// Only the raw value 26 maps to TouchProbe; any other value gives None.
        /// </summary>
        public EDigitalInputPredefinedFunctionality PredefinedFunctionality
        {
            get
            {
                return FunctionalityValue == 26L ? EDigitalInputPredefinedFunctionality.TouchProbe : EDigitalInputPredefinedFunctionality.None;
            }
        }

        public List<string> Functionalities
        {
            get
            {
                // Gives null rather than an empty list when there is no input.
                return _digitalInput == null ? null : _digitalInput.Functionalities;
            }
        }

        public DigitalInputProxy DigitalInput
        {
            get
            {
                return _digitalInput;
            }
        }

        public ICommand FunctionalitySelectionChanged
        {
            get
            {
                // The predicate accepts every argument, so the command is always enabled.
                return _functionalitySelectionChanged ?? (_functionalitySelectionChanged = new DelegateCommand<RoutedEventArgs>(OnFunctionalitySelectionChanged, e => true));
            }
        }

        public MaskPolarityViewModel MaskPolarityViewModel
        {
            get
            {
                // Built on first read with this row; its constructor binds the input's polarity
                // parameter and loads its value at once.
                return _maskPolarityViewModel ?? (_maskPolarityViewModel = new MaskPolarityViewModel(this));
            }
        }

        /// <summary>
        /// The cast gives null when the parent is not a StartupDigitalInputsViewModel; the touch
        /// probe notice then stays hidden.
        /// </summary>
        public DigitalInputTouchProbeViewModel DigitalInputTouchProbeViewModel
        {
            get
            {
                return _touchProbeViewModel ?? (_touchProbeViewModel = new DigitalInputTouchProbeViewModel(Parent as StartupDigitalInputsViewModel, this));
            }
        }

        /// <summary>
        /// Releases the child view models created so far; the next read creates new ones.
        /// </summary>
        public void Release()
        {
            if (_maskPolarityViewModel != null)
            {
                _maskPolarityViewModel.Release();
                _maskPolarityViewModel = null;
            }

            if (_touchProbeViewModel != null)
            {
                _touchProbeViewModel.Release();
                _touchProbeViewModel = null;
            }
        }

        private void OnFunctionalitySelectionChanged(RoutedEventArgs e)
        {
            if (e != null)
            {
                var selector = e.Source as Selector;
                // Events from a source that is not a Selector, or raised while nothing is
                // selected, change nothing.
                if (selector != null && selector.SelectedValue != null)
                {
                    Functionality = selector.SelectedValue as string;
                }
            }
        }
    }
}
