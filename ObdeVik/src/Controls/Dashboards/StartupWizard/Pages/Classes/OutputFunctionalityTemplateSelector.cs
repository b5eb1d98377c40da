/*
 * Picks the editor template for a digital output row in the startup wizard and makes the hosting
 * ContentPresenter choose again when something relevant changes. Only outputs that are
 * DigitalOutputProxy instances with a polarity parameter get a template other than
 * NoneDataTemplate. Each such selection also subscribes one-shot handlers, which fire when the
 * row's Functionality or the parent's SelectedOutput changes. They clear and reassign the
 * presenter's selector, and that reassignment triggers the next SelectTemplate call.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using static ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes.DigitalOutputSelectionItem;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
    public class OutputFunctionalityTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NoneDataTemplate
        { get; set; }

        public DataTemplate MaskPolarityDataTemplate
        { get; set; }

        public DataTemplate HoldingBrakeDataTemplate
        { get; set; }

        /// <summary>
        /// Example: a HoldingBrake output with a polarity parameter gets HoldingBrakeDataTemplate
        /// and a None output gets MaskPolarityDataTemplate. Any other functionality, a missing
        /// polarity parameter or an item that is not a DigitalOutputSelectionItem falls back to
        /// NoneDataTemplate.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var template = NoneDataTemplate;
            var selectionItem = item as DigitalOutputSelectionItem;
            if (selectionItem != null)
            {
                if (selectionItem.DigitalOutput is DigitalOutputProxy digitalOutputProxy)
                {
                    IParameterModel polarityParameter = digitalOutputProxy.PolarityParameter;
                    if (polarityParameter != null)
                    {
                        // Subscribes before the template is chosen, so every template chosen here
                        // is followed by one refresh once the functionality or the selected output
                        // changes.
                        ForceContainterRefresh(container, selectionItem);
                        switch (selectionItem.PredefinedFunctionality)
                        {
                            case EDigitalOutputPredefinedFunctionality.HoldingBrake:
                                template = HoldingBrakeDataTemplate;
                                break;
                            case EDigitalOutputPredefinedFunctionality.None:
                                template = MaskPolarityDataTemplate;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            return template;
        }

        /// <summary>
        /// container must be a ContentPresenter; the cast runs inside the handlers, so another
        /// container type fails only when one of the events fires. Setting the selector to null and
        /// then back to this makes the presenter run SelectTemplate again.
        /// </summary>
        private void ForceContainterRefresh(DependencyObject container, DigitalOutputSelectionItem selectionItem)
        {
            PropertyChangedEventHandler onSelectionChanged = null;
            PropertyChangedEventHandler onFunctionalityChanged = null;
            onSelectionChanged = (o, args) =>
            {
                if (args.PropertyName == "SelectedOutput")
                {
                    // Each handler removes both handlers on its first matching event, because the
                    // reselection below subscribes a fresh pair.
                    selectionItem.Parent.PropertyChanged -= onSelectionChanged;
                    selectionItem.PropertyChanged -= onFunctionalityChanged;
                    ContentPresenter presenter = (ContentPresenter)container;
                    presenter.ContentTemplateSelector = null;
                    presenter.ContentTemplateSelector = this; // force template reselection
                }
            };
            selectionItem.Parent.PropertyChanged += onSelectionChanged;

            onFunctionalityChanged = (o, args) =>
            {
                // Same one-shot cleanup as the selection handler, triggered by the item's own
                // Functionality change.
                if (args.PropertyName == "Functionality")
                {
                    selectionItem.PropertyChanged -= onFunctionalityChanged;
                    selectionItem.Parent.PropertyChanged -= onSelectionChanged;
                    ContentPresenter presenter = (ContentPresenter)container;
                    presenter.ContentTemplateSelector = null;
                    presenter.ContentTemplateSelector = this; // force template reselection
                }
            };
            selectionItem.PropertyChanged += onFunctionalityChanged;
        }
    }
}
