/*
 * View model for one inputs/outputs panel entry that wraps a holding brake view model and labels
 * it from an output name and a functionality name. The constructor stores the axis proxy and takes
 * its DcsElvetraDrive. Both are passed to the inner HoldingBrakeViewModel when it is first
 * created. Initialize and Release reach the inner model only in Maximized mode, and only when the
 * maximized flag shows a state change. Show and Hide reach it only on visibility changes, and in
 * each case the inner call comes before the base call.
 */
using System.Windows;
using CommonNetLib.CommunicationModel.Definitions;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Classes.HoldingBrake;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Views
{
    public class HoldingBrakeFunctionalityViewModel : UiElementViewModel
    {
        readonly DtmAxisProxy _dtmAxisProxy;

        DcsElvetraDrive _dcsElvetraDrive;
        HoldingBrakeViewModel _holdingBrakeViewModel;

        /// <summary>
        /// The base receives the fixed id "HoldingBrakeFunctionalityViewModel" and false. The label
        /// and drive are set before any lazy creation of the inner model.
        /// </summary>
        public HoldingBrakeFunctionalityViewModel(UiElementViewModel parent, DtmAxisProxy dtmAxisProxy, string outputLabel, string functionalityLabel)
            :
            base(parent, "HoldingBrakeFunctionalityViewModel", false)
        {
            _dtmAxisProxy = dtmAxisProxy;

            Label = FormatLabel(outputLabel, functionalityLabel);

            InitDictionaryInfos(dtmAxisProxy);
        }

        public DtmAxisProxy DtmAxisProxy
        {
            get { return _dtmAxisProxy; }
        }

        public DcsElvetraDrive DcsElvetraDrive
        {
            get { return _dcsElvetraDrive; }
        }

        /// <summary>
        /// Delegates to the inner model and creates it on first read.
        /// </summary>
        public bool IsHoldingBrakeSupported
        {
            get
            {
                bool isSupported = false;

                if (HoldingBrakeViewModel != null)
                {
                    isSupported = HoldingBrakeViewModel.IsHoldingBrakeSupported;
                }

                return isSupported;
            }
        }

        public HoldingBrakeViewModel HoldingBrakeViewModel
        {
            // Created on first access with whatever DcsElvetraDrive holds then; if the proxy was
            // null this is null and stays captured in the inner model.
            get { return _holdingBrakeViewModel ?? (_holdingBrakeViewModel = new HoldingBrakeViewModel(DtmAxisProxy, DcsElvetraDrive)); }
        }

        /// <summary>
        /// Leaves _dcsElvetraDrive null when the proxy is null.
        /// </summary>
        private void InitDictionaryInfos(DtmAxisProxy dtmAxisProxy)
        {
            // dcs data dictionaries
            if (dtmAxisProxy != null)
            {
                _dcsElvetraDrive = dtmAxisProxy.DcsElvetraDrive;
            }
        }

        public override bool Initialize(UiElementInitializeMode mode)
        {
            // The inner model is initialized only on the first maximized initialization, because
            // IsInitializedMaximized is checked before base.Initialize runs.
            if (mode == UiElementInitializeMode.Maximized && !IsInitializedMaximized)
            {
                if (HoldingBrakeViewModel != null)
                {
                    HoldingBrakeViewModel.Initialize();
                }
            }

            return base.Initialize(mode);
        }

        public override bool Release(UiElementInitializeMode mode)
        {
            // Mirrors Initialize: the inner model is released only when a maximized initialization
            // is active.
            if (mode == UiElementInitializeMode.Maximized && IsInitializedMaximized)
            {
                if (HoldingBrakeViewModel != null)
                {
                    HoldingBrakeViewModel.Release();
                }
            }

            return base.Release(mode);
        }

        /// <summary>
        /// Adds " - " only when both parts are non-empty. Examples: "Out1" and "Brake" give "Out1 -
        /// Brake", "Out1" and "" give "Out1", null and "Brake" give "Brake", and two nulls give "".
        /// </summary>
        string FormatLabel(string outputLabel, string functionalityLabel)
        {
            string formattedLabel = outputLabel;
            if(!string.IsNullOrEmpty(outputLabel) && !string.IsNullOrEmpty(functionalityLabel))
            {
                formattedLabel += " - ";
            }
            formattedLabel += functionalityLabel;

            return formattedLabel;
        }

        public override bool Show()
        {
            // Forwards to the inner model only when the entry is not already visible.
            if (!IsVisible)
            {
                if (HoldingBrakeViewModel != null)
                {
                    HoldingBrakeViewModel.Show();
                }
            }

            return base.Show();
        }     

        public override bool Hide()
        {
            // Forwards to the inner model only when the entry is currently visible.
            if (IsVisible)
            {
                if (HoldingBrakeViewModel != null)
                {
                    HoldingBrakeViewModel.Hide();
                }
            }

            return base.Hide();
        }
    }
}
