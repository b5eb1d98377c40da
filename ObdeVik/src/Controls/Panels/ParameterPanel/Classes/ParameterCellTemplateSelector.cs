/*
 * Chooses the WPF cell template for a parameter value. Edit, combo and slider view models get
 * their matching template when writable and the read-only template otherwise; any other item gets
 * null. Choosing a template also starts automatic updates on the parameter's connected proxy, so a
 * cell starts refreshing once its template is chosen. The two visual tree helpers walk up from a
 * container to the nearest ancestor of a given view type and return null if none exists.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;
using ObdeVik.Controls.Dashboards.ControllerDashboard;
using ObdeVik.Controls.Panels.PanelContainer;

#endregion

namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
  public class ParameterCellTemplateSelector : DataTemplateSelector
  {
    #region public properties

    public DataTemplate EditDataTemplate { get; set; }

    public DataTemplate ComboDataTemplate { get; set; }

    public DataTemplate SliderDataTemplate { get; set; }

    public DataTemplate ReadOnlyDataTemplate { get; set; }

    #endregion

    #region public methods

    /// <summary>
    /// viewModelBase is taken with as before the type checks, and each of the three branches reads
    /// IsWritable from it.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var dataTemplate = (DataTemplate)null;
      var viewModelBase = item as ParameterViewModelBase;
      if (item is ParameterEditViewModel)
      {
          dataTemplate = viewModelBase.IsWritable ? EditDataTemplate : ReadOnlyDataTemplate;
      }
      else if (item is ParameterComboViewModel)
      {
          dataTemplate = viewModelBase.IsWritable ? ComboDataTemplate : ReadOnlyDataTemplate;
      }
      else if (item is ParameterSliderViewModel)
      {
          dataTemplate = viewModelBase.IsWritable ? SliderDataTemplate : ReadOnlyDataTemplate;
      }
      // Called for every item with priority 1. StartAutoUpdate does nothing if the item is not a
      // ParameterViewModelBase or its model is not a ViewConnectedParameterProxy.
      StartAutoUpdate(viewModelBase, 1);
      return dataTemplate;
    }

    #endregion

    #region private methods

    private void StartAutoUpdate(ParameterViewModelBase viewModel, uint priority)
    {
      if (viewModel != null)
      {
        var model = viewModel.Model as ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy;
        if (model != null)
        {
          // InitModelData is called only after auto update has been started on the proxy.
          model.StartAutoUpdate(priority);
          viewModel.InitModelData();
        }
      }
    }

    private ControllerDashboardContentView GetParentViewController(DependencyObject container)
    {
      var view = VisualTreeHelper.GetParent(container);
      // Stops at the first ancestor of the wanted type, or when GetParent returns null above the
      // tree root.
      while (view as ControllerDashboardContentView == null && view != null)
      {
        view = VisualTreeHelper.GetParent(view);
      }

      return view as ControllerDashboardContentView;
    }

    private PanelContainerView GetParentViewAxis(DependencyObject container)
    {
      var view = VisualTreeHelper.GetParent(container);
      while (view as PanelContainerView == null && view != null)
      {
        view = VisualTreeHelper.GetParent(view);
      }

      return view as PanelContainerView;
    }

    #endregion
  }
}
