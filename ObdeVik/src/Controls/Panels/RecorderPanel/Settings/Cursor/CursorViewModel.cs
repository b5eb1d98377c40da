using System.Windows.Input;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.Models;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Cursor
{
    /// <summary>
    /// Cursor settings of the recorder chart: tells whether the cursor (tracker) is shown and puts
    /// it back to its start position.
    /// </summary>
    public class CursorViewModel : ModelBase
    {
        public FixDivPlotModel PlotModel { get; private set; }

        /// <summary>
        /// True while the plot shows the cursor; false without a plot model.
        /// </summary>
        public bool IsCursorVisible
        {
            get { return PlotModel != null && PlotModel.IsTrackerVisible; }
        }

        private ICommand _resetCursorClickedCommand;
        public ICommand ResetCursorClickedCommand
        {
            get
            {
                return _resetCursorClickedCommand ?? (_resetCursorClickedCommand = new DelegateCommand(delegate { OnResetCursorClicked(); }, delegate { return true; }));
            }
        }

        public CursorViewModel(FixDivPlotModel plotModel)
        {
            PlotModel = plotModel;
        }

        /// <summary>
        /// Does nothing when no plot model was given.
        /// </summary>
        private void OnResetCursorClicked()
        {
            if (PlotModel != null)
                PlotModel.ResetTracker();
        }
    }
}
