/*
 * Wraps a fixed-division plot model for the recorder panel and owns a legend view model built on
 * the same plot. Show and Hide pass through to the legend before the base class, and UpdateLegend
 * refreshes the legend and then redraws the plot.
 */
using System;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using ObdeVik.Controls.Classes.UiElement;

namespace ObdeVik.Controls.Panels.RecorderPanel
{
    public class DataRecorderPlotViewModel : UiElementViewModel
    {
        private readonly FixDivPlotModel _plotModel;

        public FixDivPlotModel PlotModel
        {
            get { return _plotModel; }
        }

        private DataRecorderPlotLegendViewModel _legendViewModel;
        public DataRecorderPlotLegendViewModel LegendViewModel
        {
            // Built on first use with this view model as parent and the same plot model, so it
            // always shares the plot given to the constructor.
            get { return _legendViewModel ?? (_legendViewModel = new DataRecorderPlotLegendViewModel(this, _plotModel)); }
        }

        private bool _isLegendVisible;
        public bool IsLegendVisible
        {
            get { return _isLegendVisible; }
            set
            {
                _isLegendVisible = value;
                // Raises the change notification on every set, even when the value has not
                // changed.
                OnPropertyChanged("IsLegendVisible");
            }
        }

        /// <summary>
        /// Sits one priority level above its parent.
        /// </summary>
        public DataRecorderPlotViewModel(UiElementViewModel parent, FixDivPlotModel plotModel) : base(parent, "DataRecorderPlotViewModel", parent.Priority + 1)
        {
            // A null plot model fails construction here, so _plotModel is set for the object's
            // whole life.
            if (plotModel == null) throw new Exception("PlotModel not initialized!");
            _plotModel = plotModel;
        }

        public void UpdateLegend()
        {
            // The legend is brought up to date first, so the redraw that follows uses the current
            // legend state.
            LegendViewModel.Update();
            if (_plotModel != null)
                _plotModel.RefreshPlot(false);
        }

        public override bool Show()
        {
            // The legend is shown before the base Show, and the base result is what gets returned.
            LegendViewModel.Show();
            return base.Show();
        }

        public override bool Hide()
        {
            LegendViewModel.Hide();
            return base.Hide();
        }
    }
}
