using System.Windows;
using System.Windows.Controls;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf.ContextMenus;

namespace ObdeVik.Controls.Panels.RecorderPanel.ContextMenus
{
    /// <summary>
    /// Context menu of the recorder plot: the plot's tracker item and the export of the recorded
    /// data to a CSV file.
    /// </summary>
    public class DataRecorderContextMenu : FixDivPlotContextMenu
    {
        public DataRecorderContextMenu()
        {
            var menuItemExport = new MenuItem { Header = "Export to CSV" };
            menuItemExport.Click += OnMenuItemExportClick;
            Items.Add(menuItemExport);
        }

        /// <summary>
        /// The recorder panel whose data is exported.
        /// </summary>
        public RecorderPanelViewModel RecorderPanelViewModel { get; set; }

        private void OnMenuItemExportClick(object sender, RoutedEventArgs e)
        {
            if (RecorderPanelViewModel != null)
            {
                RecorderPanelViewModel.ExportRecordedDataToCsv();
            }
        }
    }
}
