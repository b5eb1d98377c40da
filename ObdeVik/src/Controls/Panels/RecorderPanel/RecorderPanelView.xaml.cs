/*
 * Code-behind for the recorder panel view. Whenever the layout root's data context changes, it
 * builds a data recorder context menu for the recorder plot and sets it on both the view and the
 * plot. It also exposes a SettingsVisible dependency property, and changes to it are forwarded to
 * the recorder panel view model only while that view model is the selected panel of its panel
 * container.
 */
using System.Windows;
using System.Windows.Controls;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.RecorderPanel.ContextMenus;


namespace ObdeVik.Controls.Panels.RecorderPanel
{
    /// <summary>
    /// Interaction logic for RecorderPanelView.xaml
    /// </summary>
    public partial class RecorderPanelView : UserControl
    {
        #region Properties

        /// <summary>
        /// No default value is given, so the bool starts false; the callback runs only when the
        /// effective value changes.
        /// </summary>
        public static readonly DependencyProperty SettingsVisibleProperty =
            DependencyProperty.Register("SettingsVisible",
                                        typeof(bool),
                                        typeof(RecorderPanelView),
                                        new PropertyMetadata(new PropertyChangedCallback(SettingsVisibilityChanged)));

        public bool SettingsVisible
        {
            get { return (bool)GetValue(SettingsVisibleProperty); }
            set { SetValue(SettingsVisibleProperty, value); }
        }
       
        #endregion

        public RecorderPanelView()
        {
            InitializeComponent();
            // Subscribed on LayoutRoot, so the menu is rebuilt each time its DataContext changes,
            // including changes inherited from a parent.
            LayoutRoot.DataContextChanged += OnDataContextChanged;
        }

        #region Get View Model

        /// <summary>
        /// Returns null when LayoutRoot or its data context is missing, or when the context is of
        /// another type.
        /// </summary>
        private RecorderPanelViewModel GetViewModel()
        {
            RecorderPanelViewModel recorderPanelViewModel = null;
            if (LayoutRoot != null && LayoutRoot.DataContext != null)
            {
                recorderPanelViewModel = LayoutRoot.DataContext as RecorderPanelViewModel;
            }

            return recorderPanelViewModel;
        }

        #endregion

        #region Create Context Menu

        /// <summary>
        /// Looks up DataRecorderPlotView by name, then RecorderPlot inside it. If either lookup
        /// fails or there is no view model, the current context menu is left unchanged; otherwise
        /// the view and the plot share one menu instance.
        /// </summary>
        private void CreateContextMenu()
        {
            var dataRecorderPlotView = FindName("DataRecorderPlotView") as UserControl;
            if (dataRecorderPlotView != null)
            {
                var plot = dataRecorderPlotView.FindName("RecorderPlot") as FixDivPlot;
                if (plot != null)
                {
                    var recorderPanelViewModel = GetViewModel ();
                    if(recorderPanelViewModel != null)
                    {
                        var contextMenu = new DataRecorderContextMenu
                                                              {
                                                                  Plot = plot,
                                                                  RecorderPanelViewModel = recorderPanelViewModel,
                                                              };
                        ContextMenu = contextMenu;
                        plot.ContextMenu = contextMenu;
                    }
                }
            }
        }

        #endregion

        #region Properties Changed

        /// <summary>
        /// Static callback required by the property metadata; forwards the new value to the view
        /// instance whose property changed.
        /// </summary>
        protected static void SettingsVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RecorderPanelView)d).OnSettingsVisibilityChanged((bool)e.NewValue);
        }

        private void OnSettingsVisibilityChanged(bool newValue)
        {
            var recorderPanelViewModel = GetViewModel();
            if (recorderPanelViewModel != null && recorderPanelViewModel.Parent is PanelContainerViewModel)
            {
                var panelContainerViewModel = (PanelContainerViewModel)recorderPanelViewModel.Parent;

                // Reference comparison, so a recorder panel that is not the selected one ignores
                // the change.
                if (panelContainerViewModel.SelectedPanelViewModel == recorderPanelViewModel)
                {
                    recorderPanelViewModel.OnSettingsVisibilityChange(newValue);
                }
            }
        }
        #endregion

        #region Event Handler
        
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            CreateContextMenu();
            // Forces a layout pass once the menu has been rebuilt.
            LayoutRoot.UpdateLayout();
        }

       
        #endregion
    }
}
