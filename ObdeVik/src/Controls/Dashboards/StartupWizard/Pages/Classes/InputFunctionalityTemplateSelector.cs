using System.Windows;
using System.Windows.Controls;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
	/// <summary>
	/// Picks the settings template for a digital input from its predefined functionality; inputs
	/// without a polarity parameter always get NoneDataTemplate.
	/// </summary>
	public class InputFunctionalityTemplateSelector : DataTemplateSelector
	{
		#region Public members

		public DataTemplate NoneDataTemplate { get; set; }

		public DataTemplate MaskPolarityDataTemplate { get; set; }

		public DataTemplate TouchProbeDataTemplate { get; set; }

		#endregion

		#region Public methods

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var result = NoneDataTemplate;

			var digitalInput = item as DigitalInputSelectionItem;
			if (digitalInput != null)
			{
				var input = digitalInput.DigitalInput;
				if (input != null)
				{
					var polarityParameter = input.PolarityParameter;
					if (polarityParameter != null)
					{
						// Subscribes before choosing, so a later SelectedInput or Functionality
						// change reselects the template even when the bound item itself stays the
						// same.
						ForceContainterRefresh(container, digitalInput);

						switch (digitalInput.PredefinedFunctionality)
						{
							case DigitalInputSelectionItem.EDigitalInputPredefinedFunctionality.None:
								result = MaskPolarityDataTemplate;
								break;
							case DigitalInputSelectionItem.EDigitalInputPredefinedFunctionality.TouchProbe:
								result = TouchProbeDataTemplate;
								break;
							default:
								result = NoneDataTemplate;
								break;
						}
					}
				}
			}

			return result;
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Invokes the selection process of the correct ContentTemplate explicitly if data of the underlying model is changed.
		/// This has to be done because of some model changes which are not triggered by a direct change in the UI (e.g. change of the SelectedInput in the parent view model
		/// which results in a update of this.MaskPolarity)
		/// </summary>
		/// <param name="container">The container in which the selection will (maybe) be repeated.</param>
		/// <param name="selectionItem">The item to which this Selector is bound.</param>
		private void ForceContainterRefresh(DependencyObject container, DigitalInputSelectionItem selectionItem)
		{
			// HINT: Sometimes we need to invoke another refresh of the ContentPresenter. This can not be handled in the binding translation because the 
			// refresh will not be triggered on changing of parameter of the connected digital input.
			System.ComponentModel.PropertyChangedEventHandler onSelectionChanged = null;
			System.ComponentModel.PropertyChangedEventHandler onFunctionalityChanged = null;
			onSelectionChanged = (o, args) =>
			{
				if (args.PropertyName == "SelectedInput")
				{
					// Each handler unsubscribes both handlers before reassigning the selector, because
					// the reassignment calls SelectTemplate again, which subscribes fresh
					// handlers; without this, handlers would pile up.
					selectionItem.Parent.PropertyChanged -= onSelectionChanged;
					selectionItem.PropertyChanged -= onFunctionalityChanged;
					// Assumes the container is a ContentPresenter; any other container throws when
					// the event fires.
					var presenter = (ContentPresenter)container;
					// Setting null first is needed because assigning the same selector instance
					// again would not raise a change and the template would not be reselected.
					presenter.ContentTemplateSelector = null;
					presenter.ContentTemplateSelector = this;
				}
				return;
			};
			selectionItem.Parent.PropertyChanged += onSelectionChanged;

			onFunctionalityChanged = (o, args) =>
			{
				if (args.PropertyName == "Functionality")
				{
					selectionItem.PropertyChanged -= onFunctionalityChanged;
					selectionItem.Parent.PropertyChanged -= onSelectionChanged;
					var presenter = (ContentPresenter)container;
					presenter.ContentTemplateSelector = null;
					presenter.ContentTemplateSelector = this;
				}
				return;
			};
			selectionItem.PropertyChanged += onFunctionalityChanged;
		}

		#endregion
	}
}
