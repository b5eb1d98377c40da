using System.Windows;
using System.Windows.Controls;
using ObdeVik.Controls.Panels.ParameterPanel.Classes;

namespace ObdeVik.Controls.Panels.ParameterPanel
{
    /// <summary>
    /// Tree grid of the parameters of a ParameterTreeViewModel (its DataContext), which gets this
    /// view handed on.
    /// </summary>
    public partial class ParameterTreeView : UserControl
    {
        public ParameterTreeView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as ParameterTreeViewModel;
            if (viewModel != null)
            {
                viewModel.InitView(this);
            }
        }
    }
}
