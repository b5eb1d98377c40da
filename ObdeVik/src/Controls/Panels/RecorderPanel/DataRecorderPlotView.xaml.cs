using System.Windows.Controls;

namespace ObdeVik.Controls.Panels.RecorderPanel
{
    /// <summary>
    /// Interaction logic for DataRecorderPlotView.xaml: the recorder plot (RecorderPlot) and the
    /// recorder's start, stop, trigger and settings buttons.
    /// </summary>
    public partial class DataRecorderPlotView : UserControl
    {
        public DataRecorderPlotView()
        {
            InitializeComponent();
        }
    }
}
