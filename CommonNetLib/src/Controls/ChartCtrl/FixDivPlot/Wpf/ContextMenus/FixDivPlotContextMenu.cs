using System.Windows;
using System.Windows.Controls;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf.ContextMenus
{
    /// <summary>
    /// Context menu of a fixed-division plot; its check item shows and hides the tracker.
    /// </summary>
    public class FixDivPlotContextMenu : ContextMenu
    {
        private readonly MenuItem _menuItemTracker;

        public FixDivPlotContextMenu()
        {
            _menuItemTracker = new MenuItem { Header = "Tracker", IsCheckable = true };
            _menuItemTracker.Click += OnMenuItemTrackerClick;
            Items.Add(_menuItemTracker);
        }

        /// <summary>
        /// The plot the menu acts on.
        /// </summary>
        public FixDivPlot Plot { get; set; }

        public bool MenuItemTrackerChecked
        {
            get { return _menuItemTracker.IsChecked; }
            set { _menuItemTracker.IsChecked = value; }
        }

        private void OnMenuItemTrackerClick(object sender, RoutedEventArgs e)
        {
            if (Plot != null)
            {
                Plot.IsTrackerVisible = _menuItemTracker.IsChecked;
            }
        }
    }
}
