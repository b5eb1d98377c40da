/*
 * Exposes two always-enabled commands that switch the recorder plot between linear drawing and
 * sample-and-hold drawing. Both commands go through SampleAndHold, which passes true or false to
 * the plot model and does nothing when no plot model was given.
 */
using System.Windows.Input;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.Models;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.DisplayMode
{
    public class DisplayModeViewModel : ModelBase
    {
        public FixDivPlotModel PlotModel { get; private set; }

        private ICommand _linearDisplayModeClickedCommand;
        public ICommand LinearDisplayModeClickedCommand
        {
            get
            {
                // The command is created once and cached; its can-execute delegate always returns
                // true, so the button is never disabled.
                return _linearDisplayModeClickedCommand ?? (_linearDisplayModeClickedCommand = new DelegateCommand(delegate { OnLinearDisplayModeClicked(); }, delegate { return true; }));
            }
        }

        private ICommand _sampleAndHoldDisplayModeClickedCommand;
        public ICommand SampleAndHoldDisplayModeClickedCommand
        {
            get
            {
                // Same pattern as the linear command; executing it turns sample-and-hold on.
                return _sampleAndHoldDisplayModeClickedCommand ?? (_sampleAndHoldDisplayModeClickedCommand = new DelegateCommand(delegate { OnSampleAndHoldDisplayModeClickedCommand(); }, delegate { return true; }));
            }
        }

        private void OnSampleAndHoldDisplayModeClickedCommand()
        {
            SampleAndHold(true);
        }

        private void OnLinearDisplayModeClicked()
        {
            SampleAndHold(false);
        }

        /// <summary>
        /// The plot model may be null; SampleAndHold checks for that before each call.
        /// </summary>
        public DisplayModeViewModel(FixDivPlotModel plotModel)
        {
            PlotModel = plotModel;
        }

        /// <summary>
        /// Linear mode passes false and sample-and-hold mode passes true; a null PlotModel makes
        /// both commands do nothing.
        /// </summary>
        private void SampleAndHold(bool sampleHold)
        {
            if (PlotModel != null)
                PlotModel.SetSampleAndHold(sampleHold);
        }
    }
}
