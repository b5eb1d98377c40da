/*
 * Forwards the tree grid's row, sorting and selection events as commands to the
 * ParameterTreeViewModel in DataContext, and hands the view itself to each new view model through
 * InitView. Every handler looks up DataContext at call time, so an event that arrives while
 * DataContext holds another type or null is dropped.
 */
using System.Windows;
using System.Windows.Controls;
using ObdeVik.Controls.Panels.ParameterPanel.Classes;

namespace ObdeVik.Controls.Panels.ParameterPanel
{
    /// <summary>
    /// Tree grid of the parameters of a ParameterTreeViewModel (its DataContext), which gets this
    /// view handed on and the grid's row, sorting and selection events; the first column holds the
    /// row's expander.
    /// </summary>
    public partial class ParameterTreeView : UserControl
    {
        public ParameterTreeView()
        {
            InitializeComponent();
            // Fires whenever the effective DataContext changes, including one inherited from a
            // parent element, so every new view model receives this view.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A null or differently typed DataContext is ignored, and the previous view model gets
            // no call.
            var viewModel = e.NewValue as ParameterTreeViewModel;
            if (viewModel != null)
            {
                viewModel.InitView(this);
            }
        }

        private void OnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            var viewModel = DataContext as ParameterTreeViewModel;
            if (viewModel != null)
            {
                // The grid's row event args are passed on unchanged as the command parameter.
                viewModel.LoadingRowCommand.Execute(e);
            }
        }

        private void OnUnloadingRow(object sender, DataGridRowEventArgs e)
        {
            var viewModel = DataContext as ParameterTreeViewModel;
            if (viewModel != null)
            {
                viewModel.UnloadingRowCommand.Execute(e);
            }
        }

        private void OnSorting(object sender, DataGridSortingEventArgs e)
        {
            var viewModel = DataContext as ParameterTreeViewModel;
            if (viewModel != null)
            {
                viewModel.SortingCommand.Execute(e);
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = DataContext as ParameterTreeViewModel;
            if (viewModel != null)
            {
                viewModel.SelectionChangedCommand.Execute(e);
            }
        }
    }
}
