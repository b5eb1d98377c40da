/*
 * View model for a recorder plot's legend. It passes the plot model's legend items, time base and
 * trigger info through to bindings and tracks whether the enclosing recorder panel is minimized.
 * At construction it searches up the parent chain for the nearest recorder panel view model and
 * subscribes to its Minimized and Maximized events, which set RecorderPanelMinimized. Update only
 * raises change notifications, so bound views read the current values again from the plot model.
 */
using System;
using ObdeVik.Controls.Classes.UiElement;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel.Classes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend;

namespace ObdeVik.Controls.Panels.RecorderPanel
{
    public class DataRecorderPlotLegendViewModel : UiElementViewModel
    {
        private readonly FixDivPlotModel _plotModel;
        /// <summary>
        /// Starts true, so until the first panel event the legend acts as if its panel were
        /// minimized, whatever the panel's real state.
        /// </summary>
        private bool _recorderPanelMinimized = true;

        public DataRecorderPlotLegendViewModel(UiElementViewModel parent, FixDivPlotModel plotModel)
            : base(parent, "DataRecorderPlotLegendViewModel", parent.Priority + 1)
        {
            _plotModel = plotModel;
            InitEventsObserver();
        }

        public FixDivPlotModel PlotModel
        {
            get { return _plotModel; }
        }

        public FixDivLegendItems SerieLegendItems
        {
            get { return _plotModel.SerieLegendItems; }
        }

        public FixDivTimebaseInfo TimebaseInfo
        {
            get { return _plotModel.TimebaseInfo; }
        }

        public FixDivTriggerInfo TriggerInfo
        {
            get { return _plotModel.TriggerInfo; }
        }

        public bool RecorderPanelMinimized
        {
            get { return _recorderPanelMinimized; }
            set
            {
                _recorderPanelMinimized = value;
                OnPropertyChanged("RecorderPanelMinimized");
            }
        }

        private void OnRecorderPanelMinimized(object sender, EventArgs eventArgs)
        {
            RecorderPanelMinimized = true;

        }

        private void OnRecorderPanelMaximized(object sender, EventArgs eventArgs)
        {
            RecorderPanelMinimized = false;
        }

        private void InitEventsObserver()
        {
            RecorderPanelViewModel panelViewModel = GetRecorderPanelViewModel();
            if (panelViewModel != null)
            {
                panelViewModel.Minimized += OnRecorderPanelMinimized;
                panelViewModel.Maximized += OnRecorderPanelMaximized;
            }
        }

        /// <summary>
        /// TriggerInfo gets no notification here, so a view bound to it is not refreshed by Update.
        /// </summary>
        public void Update()
        {
            OnPropertyChanged("TimebaseInfo");
            OnPropertyChanged("SerieLegendItems");
        }

        private RecorderPanelViewModel GetRecorderPanelViewModel()
        {
            RecorderPanelViewModel recorderPanelViewModel = null;
            // Walks up from the direct parent and stops at the first match. If none is found, no
            // events are subscribed and RecorderPanelMinimized keeps its initial true.
            for (UiElementViewModel checkParent = Parent; checkParent != null; checkParent = checkParent.Parent)
            {
                if (checkParent is RecorderPanelViewModel)
                {
                    recorderPanelViewModel = checkParent as RecorderPanelViewModel;
                    break;
                }
            }
            return recorderPanelViewModel;
        }
    }
}
