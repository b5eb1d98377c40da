using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommonNetLib.HelpFramework.Interfaces;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.DashboardContainer.Classes;

namespace ObdeVik.Controls.ControllerView
{
    /// <summary>
    /// The view the native core hosts: the controller header and, in the AxisViewGrid, the
    /// controller dashboard column, the splitter and the column of the axis dashboards.
    /// </summary>
    public partial class ControllerView : UserControl, IHelpSinkProviderView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerView"/> class.
        /// </summary>
        public ControllerView()
        {
            InitializeComponent();

            // The AxisViewGrid is in the visual tree only once the view is loaded, and the
            // controller may have been handed to the view model after its data context was set.
            Loaded += (sender, e) => InitViewModel();
        }

        /// <summary>
        /// HelpRequestHandler finds this view as the root of the visual tree: the help id goes to
        /// the view model's help commands and so to the frame's help.
        /// </summary>
        public void ShowHelp(uint helpId)
        {
            var viewModel = DataContext as ControllerViewModel;
            if (viewModel != null)
            {
                viewModel.ShowHelpCommand.Execute(helpId);
            }
        }

        public void RefreshDynamicHelp(uint helpId)
        {
            var viewModel = DataContext as ControllerViewModel;
            if (viewModel != null)
            {
                viewModel.RefreshDynamicHelpCommand.Execute(helpId);
            }
        }

        private void UserControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InitViewModel();
        }

        /// <summary>
        /// Hands the view to its view model and, once the view model has its controller, gives the
        /// controller dashboard its view model and creates one view per axis dashboard, shown while
        /// its view model is visible.
        /// </summary>
        private void InitViewModel()
        {
            var viewModel = DataContext as ControllerViewModel;
            if (viewModel != null)
            {
                viewModel.InitView(this);
                if (viewModel.DtmController != null && ControllerDashboard.DataContext != viewModel.ControllerDashboardViewModel)
                {
                    ControllerDashboard.DataContext = viewModel.ControllerDashboardViewModel;
                    AxisDashboardContainer.Children.Clear();
                    foreach (UiElementViewModel dashboardViewModel in viewModel.AxisDashboardContainerViewModel.ChildElements)
                    {
                        var view = DashboardContainerModelSelector.Select(dashboardViewModel) as FrameworkElement;
                        if (view != null)
                        {
                            view.SetBinding(VisibilityProperty, new Binding("IsVisible") { Source = dashboardViewModel, Converter = new BooleanToVisibilityConverter() });
                            view.DataContext = dashboardViewModel;
                            AxisDashboardContainer.Children.Add(view);
                        }
                    }
                }
            }
        }
    }
}
