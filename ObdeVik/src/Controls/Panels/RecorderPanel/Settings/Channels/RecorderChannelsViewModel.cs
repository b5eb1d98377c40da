/*
 * Backs one recorder channel in the settings: it offers a list of recorder variables headed by a
 * "none" entry, writes the chosen variable into the channel proxy, and ties a check box to the
 * visibility of the channel's chart series. A choice made in a selector flows through
 * OnVariableSelectedCommand to the proxy and on to ChannelSelectionViewModel, while check box
 * changes go to RecorderPanelViewModel.OnShowChannel. When a selection change sets IsChecked
 * itself, the _internalUpdate flag makes the check box command ignore calls in that window. The
 * constructor stores its collaborators, then reads series visibility, channel index and the
 * variable list, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CommonNetLib.Common;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.Models;
using ObdeVik.Controls.Panels.RecorderPanel.Settings.Converters;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;

namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Channels
{
    public class RecorderChannelsViewModel : ModelBase
    {
        private bool _isChannelSelected = false;
        private bool _isChannelChecked = false;
        private ICommand _channelCheckedCommand;
        private ICommand _variableSelectionChangedCommand;
        private ICommand _variableSelectedCommand;
        private ICommand _changeVariableCommand;

        private uint _channelIndex = 0;

        /// <summary>
        /// Position in RecorderVariables; 0 is the leading none entry and is also the starting
        /// value.
        /// </summary>
        private int _selectedRecorderVariableIndex = 0;
        private string _selectedRecorderVariableLabel;

        private DataRecorderChannelProxy _channelProxy;
        private bool _isSelectionEnabled = false;
        /// <summary>
        /// True only while OnVariableSelectionChangedCommand sets IsChecked and the series
        /// visibility, so OnChannelCheckedCommand skips calls made during that window.
        /// </summary>
        private bool _internalUpdate = false;

        /// <summary>
        /// Chart series whose IsVisible follows IsChecked; null when the constructor got no series,
        /// in which case selection changes only update IsChecked.
        /// </summary>
        FixDivLineSeries _fixDivLineSeries;

        public ICommand VariableSelectionChangedCommand
        {
            get
            {
                // Each command is built once on first read and cached; its can-execute test always
                // returns true.
                return _variableSelectionChangedCommand ?? (_variableSelectionChangedCommand = new DelegateCommand<SelectionChangedEventArgs>(
                    (e) => OnVariableSelectionChangedCommand(e),
                    (e) =>
                    {
                        return true;
                    }));
            }
        }

        public ICommand VariableSelectedCommand
        {
            get
            {
                return _variableSelectedCommand ?? (_variableSelectedCommand = new DelegateCommand<RoutedEventArgs>(
                    (e) => OnVariableSelectedCommand(e),
                    (e) =>
                    {
                        return true;
                    }));
            }
        }

        public ICommand ChangeVariableCommand
        {
            get
            {
                return _changeVariableCommand ?? (_changeVariableCommand = new DelegateCommand<RoutedEventArgs>(
                    (e) => OnChangeVariableCommand(e),
                    (e) =>
                    {
                        return true;
                    }));
            }
        }

        public ICommand ChannelCheckedCommand
        {
            get
            {
                return _channelCheckedCommand ?? (_channelCheckedCommand = new DelegateCommand<RoutedEventArgs>(
                    (e) => OnChannelCheckedCommand(e),
                    (e) =>
                    {
                        return true;
                    }));
            }
        }

        public int SelectedRecorderVariableIndex
        {
            get
            {
                return _selectedRecorderVariableIndex;
            }
            set
            {
                _selectedRecorderVariableIndex = value;
                OnPropertyChanged("SelectedRecorderVariableIndex");
            }
        }

        public string SelectedRecorderVariableLabel
        {
            get
            {
                return _selectedRecorderVariableLabel;
            }
            set
            {
                _selectedRecorderVariableLabel = value;
                OnPropertyChanged("SelectedRecorderVariableLabel");
            }
        }

        public ChannelSelectionViewModel ChannelSelectionViewModel
        {
            get;
            private set;
        }

        public RecorderPanelViewModel RecorderPanelViewModel
        {
            get;
            private set;
        }

        public ObservableCollection<RecorderVariableViewModel> RecorderVariables
        {
            get;
            set;
        }

        public uint ChannelIndex
        {
            get
            {
                return _channelIndex;
            }
            set
            {
                _channelIndex = value;
                OnPropertyChanged("ChannelIndex");
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChannelChecked;
            }
            set
            {
                _isChannelChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsChannelSelected
        {
            get
            {
                return _isChannelSelected;
            }
            set
            {
                _isChannelSelected = value;
                OnPropertyChanged("IsChannelSelected");
            }
        }

        /// <summary>
        /// Re-read from the shared resource dictionary on each access; null when the key is absent,
        /// which then also becomes the none entry's label.
        /// </summary>
        public string LabelNone
        {
            get
            {
                if (CommonNetLib.Common.ResourceDictionaries.ResourceDictionary.Contains(ObdeVik.Themes.ResourceKeys.LabelNoneKey))
                {
                    return CommonNetLib.Common.ResourceDictionaries.ResourceDictionary[ObdeVik.Themes.ResourceKeys.LabelNoneKey] as string;
                }
                else
                {
                    return default(string);
                }
            }
        }

        public bool IsSelectionEnabled
        {
            get
            {
                return _isSelectionEnabled;
            }
            set
            {
                _isSelectionEnabled = value;
                OnPropertyChanged("IsSelectionEnabled");
            }
        }

        private void OnVariableSelectionChangedCommand(SelectionChangedEventArgs e)
        {
            // Only the first newly added item counts; selections that add nothing, or add
            // something other than a RecorderVariableViewModel, leave the state as it was.
            if (e != null)
            {
                if (e.AddedItems.Count > 0)
                {
                    RecorderVariableViewModel recorderVariableViewModel = e.AddedItems[0] as RecorderVariableViewModel;

                    if (recorderVariableViewModel != null)
                    {
                        _internalUpdate = true;
                        // The none entry carries no Variable, so picking it unchecks the channel
                        // and picking a real variable checks it; choosing "none" with a series
                        // present also hides that series.
                        this.IsChecked = (recorderVariableViewModel.Variable == null) ? false : true;

                        if(_fixDivLineSeries != null)
                        {
                            _fixDivLineSeries.IsVisible = this.IsChecked;
                        }
                        _internalUpdate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the event source to the nearest DataGridCell and, if that
        /// cell is neither read-only nor already editing, focuses it and then selects either the
        /// cell or its whole row depending on the grid's SelectionUnit.
        /// </summary>
        private void OnChangeVariableCommand(RoutedEventArgs e)
        {
            if (e != null)
            {
                FrameworkElement frameworkElement = e.Source as FrameworkElement;

                // Stops at the first DataGridCell ancestor, or at null when the source is not
                // inside a cell or the walk meets a parent that is not a FrameworkElement.
                while (!(frameworkElement is DataGridCell) && frameworkElement != null)
                {
                    frameworkElement = (VisualTreeHelper.GetParent(frameworkElement) as FrameworkElement);
                }

                DataGridCell dataGridCell = frameworkElement as DataGridCell;

                if (dataGridCell != null && !dataGridCell.IsEditing && !dataGridCell.IsReadOnly)
                {
                    if (!dataGridCell.IsFocused)
                    {
                        dataGridCell.Focus();
                    }

                    DataGrid dataGrid = GenericUtils.FindVisualParent<DataGrid>(dataGridCell);

                    if (dataGrid != null)
                    {
                        // With Cell or CellOrRowHeader selection the cell itself is selected; with
                        // FullRow the containing row is selected instead.
                        if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
                        {
                            if (!dataGridCell.IsSelected)
                            {
                                dataGridCell.IsSelected = true;
                            }
                        }
                        else
                        {
                            DataGridRow dataGridRow = GenericUtils.FindVisualParent<DataGridRow>(dataGridCell);

                            if (dataGridRow != null && !dataGridRow.IsSelected)
                            {
                                dataGridRow.IsSelected = true;
                            }
                        }
                    }
                }
            }
        }

        private void OnVariableSelectedCommand(RoutedEventArgs e)
        {
            if (e != null)
            {
                Selector selector = e.Source as Selector;

                if (selector != null)
                {
                    RecorderVariableViewModel recorderVariableViewModel = selector.SelectedItem as RecorderVariableViewModel;

                    if (recorderVariableViewModel != null)
                    {
                        // The label is updated before the proxy, so GetSelectedVariable and the
                        // check box logic see the new choice even when the proxy already held this
                        // variable.
                        this.SelectedRecorderVariableLabel = recorderVariableViewModel.Label;

                        bool isUpdated = false;

                        if (recorderVariableViewModel.Variable != null)
                        {
                            // Reselecting the variable the proxy already holds changes nothing and
                            // sends no notification.
                            if (_channelProxy.ActiveVariable != recorderVariableViewModel.Variable)
                            {
                                _channelProxy.ActiveVariable = recorderVariableViewModel.Variable;
                                isUpdated = true;
                            }
                        }
                        else
                        {
                            // Choosing the none entry always clears the proxy and counts as an
                            // update, even if it was already null, so ChannelSelectionViewModel is
                            // notified each time.
                            _channelProxy.ActiveVariable = null;
                            isUpdated = true;
                        }
                        if (this.ChannelSelectionViewModel != null)
                        {
                            // ChannelSelectionViewModel receives this channel's index with the new
                            // entry; when it is null the proxy is still updated.
                            if (isUpdated)
                            {
                                this.ChannelSelectionViewModel.OnRecorderVariableChanged(_channelIndex, recorderVariableViewModel);
                            }
                        }
                    }
                }
            }
        }

        private void OnChannelCheckedCommand(RoutedEventArgs e)
        {
            CheckBox checkBox = e.Source as CheckBox;

            // Calls made while _internalUpdate is set are ignored, so IsChecked changes made by
            // OnVariableSelectionChangedCommand are not forwarded to the panel.
            if (!_internalUpdate)
            {
                if (checkBox != null)
                {
                    bool state;

                    // An indeterminate (null) check state is ignored, as is a missing panel view
                    // model.
                    if (checkBox.IsChecked != null)
                    {
                        if (this.RecorderPanelViewModel != null)
                        {
                            state = checkBox.IsChecked.Value;

                            // With the none label selected the panel is told false even when the
                            // box is ticked; the match is by label text.
                            if (this.SelectedRecorderVariableLabel == LabelNone)
                            {
                                state = false;
                            }

                            this.RecorderPanelViewModel.OnShowChannel(state, this.ChannelIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null arguments leave the matching members null. InitChannelCheckedFlag runs first so
        /// IsChecked starts from the series' visibility; then the index and variable list are read
        /// from the proxy, and with no proxy RecorderVariables stays null.
        /// </summary>
        public RecorderChannelsViewModel(
            RecorderPanelViewModel recorderPanelViewModel,
            ChannelSelectionViewModel channelSelectionViewModel,
            DataRecorderChannelProxy channelProxy,
            FixDivLineSeries series)
        {
            if (recorderPanelViewModel != null)
            {
                this.RecorderPanelViewModel = recorderPanelViewModel;
            }

            if (channelSelectionViewModel != null)
            {
                this.ChannelSelectionViewModel = channelSelectionViewModel;
            }

            if (channelProxy != null)
            {
                _channelProxy = channelProxy;
            }

            InitChannelCheckedFlag(series);
            InitChannel();
            InitRecorderVariableList();
        }

        private void InitChannel()
        {
            if (_channelProxy != null)
            {
                // Only channel 0 starts out selected.
                this.IsChannelSelected = (_channelProxy.ChannelIndex == 0) ? true : false;
                this.ChannelIndex = _channelProxy.ChannelIndex;
            }
        }

        private void InitRecorderVariableList()
        {
            if (_channelProxy != null)
            {
                InitRecorderVariableList(_channelProxy.Variables);
            }
        }

        private void InitRecorderVariableList(IEnumerable<DataRecorderChannelVariableProxy> variables)
        {
            if (_channelProxy != null)
            {
                DataRecorderChannelVariableProxy activeVariable = _channelProxy.ActiveVariable;

                // Starts at 1 because position 0 is the none entry added below; with variables A,
                // B, C and B active, B lands at index 2 and becomes the selected index and label.
                int index = 1; // include none-entry

                this.RecorderVariables = new ObservableCollection<RecorderVariableViewModel>()
                {
                    new RecorderVariableViewModel()
                    {
                        // The none entry is always marked selected, even when a real variable is
                        // active as well.
                        Label = LabelNone,
                        IsSelected = true
                    }
                };

                foreach (var variable in variables)
                {
                    // When several entries match, each one overwrites the index and label, so the
                    // last match wins.
                    bool isSelected = (activeVariable != null && variable == activeVariable);

                    this.RecorderVariables.Add(new RecorderVariableViewModel()
                    {
                        Label = variable.Label,
                        IsSelected = isSelected,
                        Variable = variable
                    });

                    if (isSelected)
                    {
                        this.SelectedRecorderVariableIndex = index;
                        this.SelectedRecorderVariableLabel = variable.Label;
                    }

                    index++;
                }

                // An index still at 0 means no entry matched the active variable, so the label
                // falls back to LabelNone; this relies on the index starting at 0, as it does in a
                // new instance.
                if (this.SelectedRecorderVariableIndex == 0)
                {
                    this.SelectedRecorderVariableLabel = LabelNone;
                }
            }
        }

        private void InitChannelCheckedFlag(FixDivLineSeries series)
        {
            if (series != null)
            {
                _fixDivLineSeries = series;

                // IsChecked mirrors the series' visibility at construction; without a series it
                // stays false.
                this.IsChecked = series.IsVisible;
            }
        }

        /// <summary>
        /// Finds the entry by label, not index: the first entry whose Label equals
        /// SelectedRecorderVariableLabel. With the none label it returns the leading none entry,
        /// with duplicate labels the earlier one, and when nothing matches it returns null.
        /// </summary>
        public RecorderVariableViewModel GetSelectedVariable()
        {
            RecorderVariableViewModel recorderVariableViewModel = default(RecorderVariableViewModel);

            foreach (var iRecorderVariableViewModel in this.RecorderVariables)
            {
                if (iRecorderVariableViewModel.Label == this.SelectedRecorderVariableLabel)
                {
                    recorderVariableViewModel = iRecorderVariableViewModel;
                    break;
                }
            }

            return recorderVariableViewModel;
        }
    }
}
