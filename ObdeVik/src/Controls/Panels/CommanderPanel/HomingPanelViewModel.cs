/*
 * Backs the homing panel of the commander view. It follows the drive's CiA 402 state, binds a
 * combo box to the drive's homing method parameter, and hosts a homing profile child view model. A
 * minimized Initialize subscribes to state changes, sets up the child with the same proxy, and
 * connects the parameter. Release undoes the subscription. Show and Hide start and stop automatic
 * parameter updates. While the drive is referencing, a state handler disables panel navigation in
 * the container. Maximize and Minimize switch the LayoutRoot grid between a split layout and a
 * single top-left cell, and keep cloned row and column definitions so the layout can be restored.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.Controls.Parameters;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using CommonNetLib.MvvmFramework.ViewModels;

using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Panels.Classes;
using ObdeVik.Controls.Panels.CommanderPanel.Views.Homing;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;

using DtmAxisProxy = ObdeVik.ManagedProxy.DtmAxis.DtmAxisProxy;
using ReadAccessMode = ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions.ReadAccessMode;
using ViewConnectedParameterProxy = ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy;

namespace ObdeVik.Controls.Panels.CommanderPanel
{
    internal class HomingPanelViewModel
        : PanelViewModelBase
    {
        #region members

        /// <summary>
        /// Both child view models are created lazily by their properties, so they exist even when
        /// Initialize never runs in minimized mode.
        /// </summary>
        private ParameterComboViewModel _homingMethodViewModel;
        private HomingProfileViewModel _homingProfileViewModel;

        /// <summary>
        /// Stays false until the first Maximize applies the default layout. It gates
        /// StorePanelsState and LoadPanelsState, so a Minimize before any Maximize stores nothing.
        /// </summary>
        private bool _panelsStateIsValid;
        /// <summary>
        /// Clones of the grid definitions, captured at Minimize and copied back into the grid at
        /// the next Maximize.
        /// </summary>
        private readonly List<RowDefinition> _rowDefinitionCollection = new List<RowDefinition>();
        private readonly List<ColumnDefinition> _columnDefinitionCollection = new List<ColumnDefinition>();

        private Cia402Status _deviceState;

        /// <summary>
        /// Filled through the out parameter in InitConnections. Show and Hide touch it only when it
        /// is not null.
        /// </summary>
        private ViewConnectedParameterProxy _homingMethodConnection;
        private FixDivPlotModel _plotModel = new FixDivPlotModel();
        private string _modeLabel = "Method";
        #endregion

        #region constructor
        public HomingPanelViewModel(IDashboardPanelManager dashboardPanelManager, UiElementViewModel parent, int priority, string label, string prefix)
            : base(dashboardPanelManager, parent, "HomingPanel", priority)
        {
            Prefix = prefix;
            Label = label;

            SetHelpId(32, 10, 0, 0);
        }
        #endregion

        #region public properties

        public Cia402Status DeviceState
        {
            get { return _deviceState; }
            set
            {
                _deviceState = value;
                OnPropertyChanged("DeviceState");
            }
        }

        /// <summary>
        /// Returns null when the parent is not a panel container, which turns EnablePanelNavigation
        /// into a no-op.
        /// </summary>
        private PanelContainerViewModel PanelContainer
        {
            get
            {
                if(Parent is PanelContainerViewModel)
                {
                    return Parent as PanelContainerViewModel;
                }
                return null;
            }
        }
        #endregion

        #region public methods

        public override bool Initialize(UiElementInitializeMode mode)
        {
            // Event subscription, child setup and the parameter connection happen only in the minimized mode
            // and only with a proxy; in every other mode this only forwards to the base class.
            if (mode == UiElementInitializeMode.Minimized && (DtmAxisProxy != null))
            {
                // Detaching before attaching keeps exactly one handler even if the minimized
                // Initialize runs more than once. DeviceState is then seeded from the proxy's
                // current status.
                DtmAxisProxy.Cia402StateChanged -= OnCia402StateChanged;
                DtmAxisProxy.Cia402StateChanged += OnCia402StateChanged;
                DeviceState = DtmAxisProxy.Cia402Status;

                InitChildViewModels(mode);
                InitConnections();
            }

            return base.Initialize(mode); ;
        }

        /// <summary>
        /// Re-evaluates navigation on every state change, so the container locks navigation when
        /// referencing starts and unlocks it when referencing ends.
        /// </summary>
        private void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs e)
        {
            DeviceState = e.NewStatus;
            EnablePanelNavigation(CanLeave());
        }

        public bool CanLeave()
        {
            //We can only leave the control, if the drive is not referencing
            return((DeviceState != Cia402Status.Referencing));
        }

        /// <summary>
        /// Acts only when this panel is the container's selected panel. A maximized panel always
        /// disables navigation, for example EnableNavigation(false) while maximized even when
        /// CanLeave is true, and navigation is enabled only when the panel is minimized and not
        /// referencing.
        /// </summary>
        private void EnablePanelNavigation(bool enable)
        {
            if (PanelContainer != null)
            {
                if (PanelContainer.SelectedPanelViewModel == this)
                {
                    PanelContainer.EnableNavigation(enable && !IsMaximized);
                }
            }
        }

        /// <summary>
        /// Hide stops the auto update of the method parameter and the profile, and the minimized
        /// release detaches the state handler, before the base release runs.
        /// </summary>
        public override bool Release(UiElementInitializeMode mode)
        {
            Hide();
            if (mode == UiElementInitializeMode.Minimized && (DtmAxisProxy != null))
            {
                DtmAxisProxy.Cia402StateChanged -= OnCia402StateChanged;
            }
            return base.Release(mode);
        }
        #endregion

        #region public properties

        public ParameterComboViewModel HomingMethodViewModel
        {
            // The combo is built with its label hidden. InitConnections later supplies its model.
            get { return _homingMethodViewModel ?? (_homingMethodViewModel = new ParameterComboViewModel { ShowLabel = false }); }
        }

        public HomingProfileViewModel HomingProfileViewModel
        {
            // The profile is created with this panel as its parent. Its setter notifies so a
            // replaced instance reaches the view.
            get { return _homingProfileViewModel ?? (_homingProfileViewModel = new HomingProfileViewModel(this)); }
            set
            {
                _homingProfileViewModel = value;
                OnPropertyChanged("HomingProfileViewModel");
            }
        }

        /// <summary>
        /// Must be set before the minimized Initialize, which otherwise skips the subscription and
        /// the connection.
        /// </summary>
        public DtmAxisProxy DtmAxisProxy { get; set; }

        public FixDivPlotModel PlotModel
        {
            get { return _plotModel; }
            set
            {
                _plotModel = value;
                OnPropertyChanged("PlotModel");
            }
        }

        public string ModeLabel
        {
            get { return _modeLabel; }
            set
            {
                _modeLabel = value;
                OnPropertyChanged("ModeLabel");
            }
        }
        #endregion

        #region Maximization

        /// <summary>
        /// ConvertFrom("0") yields a zero-pixel length. It is applied to the second column and the
        /// second row, which InitPanelsState sizes as the 8-pixel splitter tracks, and each is
        /// collapsed only when the grid has more than one definition of that kind.
        /// </summary>
        private static void HideGridSplitters(Grid layoutRootGrid)
        {
            var c = new GridLengthConverter();
            var val = c.ConvertFrom("0");

            if (val != null)
            {
                if (layoutRootGrid.ColumnDefinitions.Count > 1)
                {
                    layoutRootGrid.ColumnDefinitions[1].Width = (GridLength) val;
                }

                if (layoutRootGrid.RowDefinitions.Count > 1)
                {
                    layoutRootGrid.RowDefinitions[1].Height = (GridLength) val;
                }
            }
        }

        /// <summary>
        /// Applies the default split. For columns this is 6*, 8 px and 6*, so the two outer columns
        /// share the width left after the splitter equally. For rows it is 4*, 8 px and 8*, so the
        /// top row gets one third of the remaining height, but at least 194 px.
        /// </summary>
        private void InitPanelsState(Grid layoutRootGrid)
        {
            if ((layoutRootGrid != null) && (!_panelsStateIsValid))
            {
                int i = 0;
                foreach (ColumnDefinition col in layoutRootGrid.ColumnDefinitions)
                {
                    if (i == 0)
                    {
                        col.Width = new GridLength(6, GridUnitType.Star);
                    }
                    else if (i == 1)
                    {
                        col.Width = new GridLength(8, GridUnitType.Pixel);
                    }
                    else if (i == 2)
                    {
                        col.Width = new GridLength(6, GridUnitType.Star);
                    }
                    i++;
                }

                i = 0;
                foreach (RowDefinition row in layoutRootGrid.RowDefinitions)
                {
                    if (i == 0)
                    {
                        row.Height = new GridLength(4, GridUnitType.Star);
                        row.MinHeight = 4 + 190;
                    }
                    else if (i == 1)
                    {
                        row.Height = new GridLength(8, GridUnitType.Pixel);
                    }
                    else if (i == 2)
                    {
                        row.Height = new GridLength(8, GridUnitType.Star);
                    }
                    i++;
                }
                // Forces an immediate layout pass, so the new sizes take effect before anything
                // reads the grid.
                layoutRootGrid.UpdateLayout();

                _panelsStateIsValid = true;
            }
        }

        /// <summary>
        /// Stores clones rather than the grid's own definition objects, so later changes to the
        /// grid cannot alter the saved layout.
        /// </summary>
        private void StorePanelsState(Grid layoutRootGrid)
        {
            if ((layoutRootGrid != null) && _panelsStateIsValid)
            {
                _columnDefinitionCollection.Clear();
                foreach (var col in layoutRootGrid.ColumnDefinitions)
                {
                    _columnDefinitionCollection.Add(DashboardHelper.CloneElement(col));
                }
                
                _rowDefinitionCollection.Clear();
                foreach (var row in layoutRootGrid.RowDefinitions)
                {
                    _rowDefinitionCollection.Add(DashboardHelper.CloneElement(row));
                }
            }
        }

        /// <summary>
        /// Replaces all of the grid's definitions with fresh clones and leaves the stored copies
        /// untouched, so the same saved layout can be restored on every later Maximize.
        /// </summary>
        private void LoadPanelsState(Grid layoutRootGrid)
        {
            if ((layoutRootGrid != null) && _panelsStateIsValid)
            {
                layoutRootGrid.ColumnDefinitions.Clear();
                foreach (var col in _columnDefinitionCollection)
                {
                    layoutRootGrid.ColumnDefinitions.Add(DashboardHelper.CloneElement(col));
                }

                layoutRootGrid.RowDefinitions.Clear();
                foreach (var row in _rowDefinitionCollection)
                {
                    layoutRootGrid.RowDefinitions.Add(DashboardHelper.CloneElement(row));
                }
            }
        }

        /// <summary>
        /// The first Maximize applies the default layout, and later ones restore the layout saved
        /// by the last Minimize. If LayoutRoot is not found, both paths do nothing, and the child
        /// elements are still maximized with the same source.
        /// </summary>
        public override bool Maximize(FrameworkElement source)
        {
            var layoutRootGrid = source.FindName("LayoutRoot") as Grid;
            if (!_panelsStateIsValid)
            {
                InitPanelsState(layoutRootGrid);
            }
            else
            {
                LoadPanelsState(layoutRootGrid);
            }
            
            if(ChildElements != null)
            {
                foreach (var childElement in ChildElements)
                {
                    childElement.Maximize(source);
                }
            }

            return base.Maximize(source);
        }

        /// <summary>
        /// The layout is stored before the splitters and cells are collapsed, so the next Maximize
        /// restores the user's split layout rather than the collapsed one.
        /// </summary>
        public override bool Minimize(FrameworkElement source)
        {
            var layoutRootGrid = source.FindName("LayoutRoot") as Grid;
            if (layoutRootGrid != null)
            {
                StorePanelsState(layoutRootGrid);
                HideGridSplitters(layoutRootGrid);
                OnMinimizePanel(layoutRootGrid);
            }

            if(ChildElements != null)
            {
                foreach (var childElement in ChildElements)
                {
                    childElement.Minimize(source);
                }
            }

            return base.Minimize(source);
        }

		/// <summary>
		/// Sets the first row and the first column to "*" and the third row and the third column to
		/// zero. Together with the zeroed splitters, only the top-left cell keeps space.
		/// </summary>
		private void OnMinimizePanel(Grid layoutRootGrid)
		{
			var c = new GridLengthConverter();
			var valZero = c.ConvertFrom("0");
			var valStar = c.ConvertFrom("*");

			if (layoutRootGrid.ColumnDefinitions.Count > 1
				&& layoutRootGrid.RowDefinitions.Count > 1)
			{
				if (valStar != null)
				{
					layoutRootGrid.ColumnDefinitions[0].Width = (GridLength)valStar;
					layoutRootGrid.RowDefinitions[0].Height = (GridLength)valStar;
				}

				if (valZero != null)
				{
					layoutRootGrid.RowDefinitions[2].Height = (GridLength)valZero;
					layoutRootGrid.ColumnDefinitions[2].Width = (GridLength)valZero;
				}
			}
		}
		#endregion

		#region panel handling

		/// <summary>
		/// The base Show runs first. Automatic updates of the homing method start with an interval
		/// argument of 1, and the combo reloads its data, but only when a connection exists. The
		/// profile is shown either way.
		/// </summary>
		public override bool Show()
        {
            var ret = base.Show();

            if (_homingMethodConnection != null)
            {
                _homingMethodConnection.StartAutoUpdate(1);
                HomingMethodViewModel.InitModelData();
            }
            HomingProfileViewModel.Show();
            return ret;
        }

        /// <summary>
        /// The profile is hidden first. When a connection exists, the returned value is the result
        /// of StopAutoUpdate rather than the base result.
        /// </summary>
        public override bool Hide()
        {
            var ret = base.Hide();

            HomingProfileViewModel.Hide();
            if (_homingMethodConnection != null)
            {
                ret = _homingMethodConnection.StopAutoUpdate();
            }
            return ret;
        }
        #endregion

        #region private methods

        /// <summary>
        /// The child receives the same proxy and the same initialize mode as this panel.
        /// </summary>
        private void InitChildViewModels(UiElementInitializeMode mode)
        {
            HomingProfileViewModel.DtmAxisProxy = DtmAxisProxy;
            HomingProfileViewModel.Initialize(mode);
        }

        private void InitConnections()
        {
            // Connects to the homing method entry of the drive's CANopen object dictionary by
            // index and subindex. Only when the connection succeeds are reads set to the cache
            // mode and the combo model bound to it.
            var dictionary = DtmAxisProxy.DcsCanOpenDrive;
            if (DtmAxisProxy.ConnectParameter(dictionary.HomingMethod.Index,
                dictionary.HomingMethod.SubIndex,
                out _homingMethodConnection))
            {
                _homingMethodConnection.ReadAccessMode = ReadAccessMode.Cache;
                HomingMethodViewModel.InitModel(_homingMethodConnection);
            }
        }
        #endregion
    }
}
