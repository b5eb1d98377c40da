namespace CommonNetLib.Controls.TreeGridCtrl {
    using CommonNetLib.Controls.TreeGridCtrl.Classes;
    using CommonNetLib.MvvmFramework.ViewModels;
    using CommonNetLib.MvvmFramework.Commands;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Keeps rows in two lists: _dataRowTree holds only the rows given to AddRow, while _dataRows
    /// is the flat display list in which OnChildAdded places each child after its parent. The grid
    /// binds to a view over _dataRows that hides rows whose IsVisible is false and orders them with
    /// RowSorter. An ArrayList raises no collection-change events, so the view picks up adds and
    /// clears only through a DataRows notification or RefreshRows. Most methods follow one rule:
    /// run directly when there is no dispatcher or the caller is on its thread, otherwise marshal
    /// the same work onto it.
    /// </summary>
    public class TreeGridViewModel : ViewModelBase {
        // ========================================================================
        // FIELDS : TreeGridRowModel and collections

        /// <summary>
        /// Tree of DataRows
        /// </summary>
        private readonly List<TreeGridRowModel> _dataRowTree =
            new List<TreeGridRowModel>();

        /// <summary>
        /// List of DataRows
        /// </summary>
        private readonly ArrayList _dataRows =
            new ArrayList();

        /// <summary>
        /// View of DataRows
        /// </summary>
        private readonly ListCollectionView _dataRowsView;

        /// <summary>
        /// Object for sorting all rows
        /// </summary>
        private TreeGridDataRowSorter _dataRowSorter =
            new TreeGridDataRowSorter();

        /// <summary>
        /// Selected row object
        /// </summary>
        private object _selectedRow;

        /// <summary>
        /// Selecting row object
        /// </summary>
        private object _selectingRow;

        /// <summary>
        /// previous selecting row
        /// </summary>
        private object _previousSelectedRow;

        // ========================================================================
        // FIELDS : UiDispatcher

        /// <summary>
        /// Refer to UiDispatcher object(method) to send the message to UI Thread
        /// </summary>
        private Dispatcher _uiDispatcher;

        // ========================================================================
        // FIELDS : Some boolean flags

        /// <summary>
        /// True, if collapsing the row is currently NOW
        /// </summary>
        private bool _collapsing;

        /// <summary>
        /// True, if expanding the row is currently NOW
        /// </summary>
        private bool _expanding;

        // ========================================================================
        // FIELDS : Command for DataGrid

        /// <summary>
        /// Command object for sorting rows.
        /// </summary>
        private ICommand _sortingCommand;

        /// <summary>
        /// Command object for mouse double click
        /// </summary>
        private ICommand _previewMouseDoubleClickCommand;

        /// <summary>
        /// Command object for mouse double click
        /// </summary>
        private ICommand _mouseDoubleClickCommand;

        /// <summary>
        /// Command object for collapsing all rows.
        /// </summary>
        private ICommand _collapseAllCommand;

        /// <summary>
        /// Command object for expanding all rows.
        /// </summary>
        private ICommand _expandAllCommand;

        /// <summary>
        /// Command object for selection changed.
        /// </summary>
        private ICommand _selectionChangedCommand;

        /// <summary>
        /// Command object for preview mouse left button down.
        /// </summary>
        private ICommand _previewMouseLeftButtonDownCommand;

        /// <summary>
        /// Command object for preview mouse right button down.
        /// </summary>
        private ICommand _previewMouseRightButtonDownCommand;

        /// <summary>
        /// Command object for loading row.
        /// </summary>
        private ICommand _loadingRowCommand;

        /// <summary>
        /// Command object for unloading row.
        /// </summary>
        private ICommand _unloadingRowCommand;

        // ========================================================================
        // CONSTRUCTORS

        public TreeGridViewModel() {
            // get the default view of IEnumerable
            // for details -> @link http://msdn.microsoft.com/en-us/library/ms601333.aspx
            _dataRowsView =
                CollectionViewSource
                   .GetDefaultView(_dataRows) as ListCollectionView;

            // HACK: pickup dispatcher object
            if (System.Windows.Application.Current != null)
                _uiDispatcher =
                    System.Windows.Application.Current.Dispatcher;

            // set filter and custom sorter.
            if (_dataRowsView != null) {
                // Items that are not TreeGridRowModel are always filtered out.
                _dataRowsView.Filter =
                    RowFilter;

                // The field initializer has already created the sorter, so CustomSort is not null
                // here. Replacing RowSorter later changes the comparer only once ResortRows or a
                // header click reassigns CustomSort.
                _dataRowsView.CustomSort =
                    this.RowSorter;
            }
        }

        // ========================================================================
        // PROPERTIES : Dispatcher

        /// <summary>
        /// Get/Set UI Dispatcher for Locking UI Thread without Dispatcher.
        /// </summary>
        public Dispatcher UiDispatcher {
            // With a null dispatcher every method runs on the calling thread without marshalling.
            // The constructor takes the application's dispatcher when an Application exists;
            // without one, set it here.
            get { return _uiDispatcher; }
            set { _uiDispatcher = value; }
        }

        // ========================================================================
        // PROPERTIES : Row Sorter

        public TreeGridDataRowSorter RowSorter {
            get { return _dataRowSorter; }
            set { _dataRowSorter = value; }
        }

        /// <summary>
        /// Get/Set the row object which is selected, which is CURRENTLY selected.
        ///
        /// DataGrid(wpf) automatically scroll to this object, so that selected object
        /// always visible to the users.
        /// </summary>
        public object SelectedRow {
            // The setter raises the notification even when the value is unchanged.
            get { return _selectedRow; }
            set {
                _selectedRow = value;
                OnPropertyChanged("SelectedRow");
            }
        }

        /// <summary>
        /// Get/Set the row object which is selected/reselected, which is PREVIOUSLY selected.
        ///
        /// DataGrid(wpf) automatically scroll to this object, so that selected object
        /// always visible to the users.
        /// </summary>
        public object SelectingRow {
            // ScrollIntoView sets this to null and back so the bound grid sees a real change.
            get { return _selectingRow; }
            set {
                _selectingRow = value;
                OnPropertyChanged("SelectingRow");
            }
        }

        // ========================================================================
        // PROPERTIES : Row Containers

        /// <summary>
        /// Get rows
        /// </summary>
        public IEnumerable DataRows {
            // The grid must bind to this filtered, sorted view rather than to RawDataRows, or
            // collapsed rows would show.
            get { return _dataRowsView; }
        }

        /// <summary>
        /// Get raw rows
        /// </summary>
        protected IEnumerable RawDataRows {
            get { return _dataRows; }
        }

        // ========================================================================
        // PROPERTIES : Commands

        /// <summary>
        /// Return an ICommnad object which provide "Sorting" event of the DataGrid(WPF).
        /// </summary>
        public ICommand SortingCommand {
            get {
                // Created on first read and reused; it can always execute. The other command
                // properties follow the same pattern.
                return _sortingCommand
                       ?? (_sortingCommand
                              = new DelegateCommand
                                       <DataGridSortingEventArgs>(
                                    OnSorting,
                                    e => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "CollapseAll" event of the DataGrid(WPF).
        /// </summary>
        public ICommand CollapseAllCommand {
            get {
                return _collapseAllCommand
                       ?? (_collapseAllCommand
                              = new DelegateCommand
                                       (
                                    OnCollapseAll,
                                    () => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "ExpandAll" event of the DataGrid(WPF).
        /// </summary>
        public ICommand ExpandAllCommand {
            get {
                return _expandAllCommand
                       ?? (_expandAllCommand
                              = new DelegateCommand
                                       (
                                    OnExpandAll,
                                    () => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "SelectionChanged" event of the DataGrid(WPF).
        /// </summary>
        public ICommand SelectionChangedCommand {
            get {
                return _selectionChangedCommand
                       ?? (_selectionChangedCommand
                              = new DelegateCommand<SelectionChangedEventArgs>(
                                    OnSelectionChanged,
                                    e => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "MouseDoubleClick" event of the DataGrid(WPF).
        /// </summary>
        public ICommand MouseDoubleClickCommand {
            get {
                return _mouseDoubleClickCommand
                       ?? (_mouseDoubleClickCommand
                              = new DelegateCommand<MouseButtonEventArgs>(
                                    OnMouseDoubleClick,
                                    e => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "PreviewMouseDoubleClick" event of the DataGrid(WPF).
        /// </summary>
        public ICommand PreviewMouseDoubleClickCommand {
            get {
                return _previewMouseDoubleClickCommand
                       ?? (_previewMouseDoubleClickCommand
                              = new DelegateCommand<MouseButtonEventArgs>(
                                    OnPreviewMouseDoubleClick,
                                    e => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "PreviewMouseLeftButtonDown" event of the DataGrid(WPF).
        /// </summary>
        public ICommand PreviewMouseLeftButtonDownCommand {
            get {
                return _previewMouseLeftButtonDownCommand
                       ?? (_previewMouseLeftButtonDownCommand
                              = new DelegateCommand<MouseButtonEventArgs>(
                                    OnPreviewMouseLeftButtonDown,
                                    e => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "PreviewMouseRightButtonDown" event of the DataGrid(WPF).
        /// </summary>
        public ICommand PreviewMouseRightButtonDownCommand {
            get {
                return _previewMouseRightButtonDownCommand
                       ?? (_previewMouseRightButtonDownCommand
                              = new DelegateCommand<MouseButtonEventArgs>(
                                    OnPreviewMouseRightButtonDown,
                                    e => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "LoadingRow" event of the DataGrid(WPF).
        /// </summary>
        public ICommand LoadingRowCommand {
            get {
                return _loadingRowCommand
                       ?? (_loadingRowCommand
                              = new DelegateCommand<DataGridRowEventArgs>(
                                    OnLoadingRow,
                                    e => true));
            }
        }

        /// <summary>
        /// Return an ICommnad object which provide "UnloadingRow" event of the DataGrid(WPF).
        /// </summary>
        public ICommand UnloadingRowCommand {
            get {
                return _unloadingRowCommand
                       ?? (_unloadingRowCommand
                              = new DelegateCommand<DataGridRowEventArgs>(
                                    OnUnloadingRow,
                                    e => true));
            }
        }

        // ========================================================================
        // PROPERTIES : for batch process

        /// <summary>
        /// Get/Set whether LockUpdate is on or Off.
        /// LockUpdate MUST BE used for must be blocking with "Dispatcher(UI Thread)"
        /// then it will send the refresh-message to "Dispatcher(UI Thread)",
        /// and it will block the UI Holding long time.
        ///
        /// If you want to block the holding with "Dispatcher(UI Thread)", You MUST
        /// send the notify the in-ended to LockUpdate = false after the procession.
        /// </summary>
        public bool LockUpdate { get; set; }

        // ========================================================================
        // METHODS : Row filter

        /// <summary>
        /// Filter to turn on or off "IsVisible" flag.
        /// </summary>
        private bool RowFilter(object item) {
            bool rt = false;
            // The view may call the filter from whichever thread refreshes it; IsVisible is always
            // read on the UI thread.
            if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                // UI Operation
                var dataModel = item as TreeGridRowModel;
                if (dataModel != null)
                    rt = dataModel.IsVisible;
            } else {
                // NOT UI Operation
                _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                     (Action)(() => {
                                         // Invoke waits for this delegate, so rt is set before the
                                         // method returns.
                                         var dataModel = item as TreeGridRowModel;
                                         if (dataModel != null)
                                             rt = dataModel.IsVisible;
                                     }));
            }
            return rt;
        }

        /// <summary>
        /// Add the row, which is just added.
        /// </summary>
        public bool AddRow(TreeGridRowModel rowModel, bool expanded) {
            // Returns false and does nothing for a null row. Handlers are attached before
            // IsVisible and IsExpanded are set, so any events those setters raise already reach
            // this view model. Adding the same row twice subscribes the handlers again and lists
            // it twice.
            bool rt = false;
            if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                // UI Operation
                if (rowModel != null
                    && _dataRowTree != null && _dataRows != null) {
                    // add hook
                    rowModel.ChildAdded += OnChildAdded;
                    rowModel.Expanding += OnExpanding;
                    rowModel.Collapsing += OnCollapsing;
                    rowModel.VisiblityChanged += OnVisiblityChanged;

                    // make it visible
                    rowModel.IsVisible = true;
                    rowModel.IsExpanded = expanded;

                    // add it
                    _dataRowTree.Add(rowModel);
                    // While LockUpdate is true the DataRows notification is skipped, so a batch of
                    // adds appears only after a later notification or RefreshRows.
                    _dataRows.Add(rowModel);

                    // target to update the view
                    if (!LockUpdate)
                        OnPropertyChanged("DataRows");

                    // reset flag
                    rt = true;
                }
            } else {
                // NOT UI Operation
                _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                     (Action)(() => {
                                                  // Same steps as the UI branch, run synchronously on
                                                  // the dispatcher so rt holds the result on return.
                                                  if (rowModel != null
                                                      && _dataRowTree != null && _dataRows != null) {
                                                      rowModel.ChildAdded += OnChildAdded;
                                                      rowModel.Expanding += OnExpanding;
                                                      rowModel.Collapsing += OnCollapsing;
                                                      rowModel.VisiblityChanged += OnVisiblityChanged;

                                                      rowModel.IsVisible = true;
                                                      rowModel.IsExpanded = expanded;

                                                      _dataRowTree.Add(rowModel);
                                                      _dataRows.Add(rowModel);

                                                      if (!LockUpdate)
                                                          OnPropertyChanged("DataRows");

                                                      rt = true;
                                                  }
                                              }));
            }
            return rt;
        }

        /// <summary>
        /// Clear cached values and just recreate the default view
        /// </summary>
        public void DeleteAllRows() {
            // Clears both lists but raises no DataRows notification, so the grid keeps showing the
            // old rows until the view is refreshed or rebound.
            if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                // UI Operation
                if (_dataRowTree != null)
                    _dataRowTree.Clear();
                if (_dataRows != null)
                    _dataRows.Clear();
            } else {
                // NOT UI Operation
                _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                     (Action)(() => {
                                                  if (_dataRowTree != null)
                                                      _dataRowTree.Clear();
                                                  if (_dataRows != null)
                                                      _dataRows.Clear();
                                              }));
            }
        }

        /// <summary>
        /// Refresh rows
        ///
        /// This must be called by UI Thread (Use Dispatcher to call)
        /// </summary>
        // because of varied access from interface, this method needs to be protected with a lock.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void RefreshRows() {
            // Synchronized locks this instance, so concurrent callers run one at a time. From a
            // non-UI thread the refresh is only queued and may run after this method returns.
            if(_dataRowsView != null) {
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    _dataRowsView.Refresh();
                } else {
                    _uiDispatcher.BeginInvoke(DispatcherPriority.DataBind,
                                              (Action)(() => _dataRowsView.Refresh()));
                }
            }
        }

        /// <summary>
        /// Resort all rows
        ///
        /// This must be called by UI Thread (Use Dispatcher to call)
        /// </summary>
        public void ResortRows(string columnName) {
            if (_dataRowsView != null) {
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    // Clearing CustomSort and assigning the sorter again makes the view re-sort
                    // with the new PropertyName; changing PropertyName alone would not reorder the
                    // view.
                    _dataRowsView.CustomSort = null;
                    _dataRowSorter.PropertyName = columnName;
                    _dataRowsView.CustomSort = _dataRowSorter;
                } else {
                    // Queued rather than waited for, so the new order may not be applied yet when
                    // this method returns.
                    _uiDispatcher.BeginInvoke(DispatcherPriority.DataBind,
                                              (Action)(() => {
                                                           this._dataRowsView.CustomSort = null;
                                                           _dataRowSorter.PropertyName = columnName;
                                                           _dataRowsView.CustomSort = _dataRowSorter;
                                                       }));
                }
            }
        }

        // ========================================================================
        // METHODS : DataRowModel handlers

        /// <summary>
        /// Callback method
        ///
        /// Get notified that a child has just been added to a parent row.
        /// </summary>
        protected virtual void OnChildAdded(TreeGridRowModel parentRowModel,
                                            TreeGridRowModel childRowModel) {
            if (_dataRowsView != null) {
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    // Searches from the end for the parent by reference. If the parent is not in
                    // _dataRows the child is not listed, yet the notification below is still
                    // raised.
                    for (int i = _dataRows.Count - 1; i >= 0; i--) {
                        if (_dataRows[i] == parentRowModel) {
                            // Parent at index 3 with 2 child rows in a list of 10 gives tail 5,
                            // below 10, so the child is inserted at 5, after its older sibling.
                            // Parent at 8 with 2 children gives tail 10, not below 10, so the
                            // child is appended at index 10.
                            int tail = i + parentRowModel.ChildRows.Count;
                            if (tail < _dataRows.Count)
                                _dataRows.Insert(tail, childRowModel);
                            else
                                _dataRows.Add(childRowModel);
                            // Only the last occurrence of the parent receives the child.
                            break;
                        }
                    }
                    if (!LockUpdate)
                        OnPropertyChanged("DataRows");   // targets to update the view.
                } else {
                    _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                         (Action)(() => {
                                                      for (int i = _dataRows.Count - 1; i >= 0; i--) {
                                                          if (_dataRows[i] == parentRowModel) {
                                                              int tail = i + parentRowModel.ChildRows.Count;
                                                              if (tail < _dataRows.Count)
                                                                  _dataRows.Insert(tail, childRowModel);
                                                              else
                                                                  _dataRows.Add(childRowModel);
                                                              break;
                                                          }
                                                      }
                                                      if (!LockUpdate)
                                                          OnPropertyChanged("DataRows");  // targets to update the view.
                                                  }));
                }
            }
        }

        /// <summary>
        /// Callback method
        ///
        /// Get notified that the parent row has just been expanded.
        /// </summary>
        /// <param name="rowModel"></param>
        protected virtual void OnExpanding(TreeGridRowModel rowModel) {
            if (_dataRowsView != null && rowModel != null) {
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    // UI Operation
                    _expanding = true;
                    foreach (var childRow in rowModel.ChildRows)
                        childRow.IsVisible = true;
                    // Each EditItem commits the one before it, and the CommitEdit below commits
                    // the last, so the view re-applies its filter and sort to every child touched.
                    _expanding = false;

                    // target to update the view
                    _dataRowsView.CommitEdit();
                } else {
                    // NOT UI Operation
                    _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                         (Action)(() => {
                                                      // Same steps run synchronously on the dispatcher;
                                                      // the caller waits for them.
                                                      _expanding = true;
                                                      foreach (var childRow in rowModel.ChildRows)
                                                          childRow.IsVisible = true;
                                                      _expanding = false;

                                                      _dataRowsView.CommitEdit();
                                                  }));
                }
            }
        }

        /// <summary>
        /// Callback method
        ///
        /// Get notified that the parent row has just been collapsed.
        /// </summary>
        protected virtual void OnCollapsing(TreeGridRowModel rowModel) {
            if (_dataRowsView != null && rowModel != null) {
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    // UI Operation
                    _collapsing = true;
                    // Only direct children are hidden; rows further down keep their IsVisible
                    // unless changed elsewhere.
                    foreach (var childRow in rowModel.ChildRows)
                        childRow.IsVisible = false;
                    _collapsing = false;
                } else {
                    // NOT UI Operation
                    _collapsing = true;
                    foreach (var childRow in rowModel.ChildRows)
                        childRow.IsVisible = false;
                    _collapsing = false;
                }

                // The commit always runs on the UI thread and makes the view drop the rows just
                // hidden.
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess())
                    _dataRowsView.CommitEdit();
                else {
                    _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                         (Action)(() => _dataRowsView.CommitEdit()));
                }
            }
        }

        /// <summary>
        /// Callback method
        ///
        /// Get notified that the visibility of the row has been changed.
        /// </summary>
        protected virtual void OnVisiblityChanged(TreeGridRowModel rowModel) {
            // Visibility changes outside OnExpanding and OnCollapsing open no edit here and reach
            // the view only through a refresh.
            if (_expanding || _collapsing) {
                if (_dataRowsView != null && rowModel != null) {
                    if (_uiDispatcher == null || _uiDispatcher.CheckAccess())
                        _dataRowsView.EditItem(rowModel);
                    else {
                        _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                             (Action)(() => _dataRowsView.EditItem(rowModel)));
                    }
                }
            }
        }

        // ========================================================================
        // METHODS : DataGrid handlers

        /// <summary>
        /// Callback method for DataGrid sorting event.
        /// </summary>
        protected virtual void OnSorting(DataGridSortingEventArgs e) {
            if (_dataRowsView != null) {
                // If no sorter is set, the event stays unhandled and the DataGrid's own sorting
                // applies.
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    // UI Operation
                    if (_dataRowSorter != null) {
                        // Same clear-and-reassign step as ResortRows; each header click flips the
                        // direction before the sort is reapplied.
                        _dataRowsView.CustomSort = null;
                        _dataRowSorter.PropertyName = e.Column.SortMemberPath;
                        _dataRowSorter.ToggleSortDirection();
                        _dataRowsView.CustomSort = _dataRowSorter;
                        // Keeps the header arrow in step with the sorter's direction.
                        e.Column.SortDirection = _dataRowSorter.SortDirection;
                        // Marking the event handled stops the DataGrid from adding its own
                        // SortDescriptions on top of the custom sort.
                        e.Handled = true;
                    }
                } else {
                    // NOT UI Operation
                    _uiDispatcher.Invoke(DispatcherPriority.DataBind,
                                         (Action)(() => {
                                                      _dataRowsView.CustomSort = null;
                                                      _dataRowSorter.PropertyName = e.Column.SortMemberPath;
                                                      _dataRowSorter.ToggleSortDirection();
                                                      _dataRowsView.CustomSort = _dataRowSorter;
                                                      e.Column.SortDirection = _dataRowSorter.SortDirection;
                                                      e.Handled = true;
                                                  }));
                }
            }
        }

        /// <summary>
        /// Callback method for DataGrid selecting event.
        /// </summary>
        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e) {
            // this method does nothing.
        }

        /// <summary>
        /// Callback method for method for CollapseAll Direction menu.
        /// </summary>
        protected virtual void OnCollapseAll() {
            // Runs only on the UI thread; a call from another thread does nothing. Walking every
            // row of the flat list reaches all levels. Afterwards the selection captured at the
            // last mouse press is restored and scrolled into view.
            if (_dataRowsView != null) {
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    // UI Operation
                    foreach (TreeGridRowModel rowModel in _dataRows) {
                        // The foreach casts each item, so _dataRows may hold only TreeGridRowModel
                        // or null.
                        if (rowModel != null && rowModel.HasChildren) {
                            foreach (var childRow in rowModel.ChildRows) {
                                // When the parent is expanded, OnCollapsing also hides the child's
                                // own children; a null IsExpanded counts as collapsed.
                                if (rowModel.IsExpanded != null) {
                                    if (rowModel.IsExpanded.Value)
                                        this.OnCollapsing(childRow);
                                }
                                childRow.IsVisible = false;
                                // Opening an edit per row lets the final CommitEdit re-filter
                                // every row changed in this loop.
                                _dataRowsView.EditItem(childRow);
                            }
                            rowModel.IsExpanded = false;
                            _dataRowsView.EditItem(rowModel);
                        }
                    }
                    _dataRowsView.CommitEdit();  // target for updating the view.

                    this.SelectedRow = _previousSelectedRow;
                    this.ScrollIntoView();
                }
            }
        }

        /// <summary>
        /// Setting null first makes the bound value actually change even when the same row is
        /// reassigned, so the grid scrolls to it again.
        /// </summary>
        private void ScrollIntoView() {
            // HACK: allow to scroll automatically into the view.
            SelectingRow = null;
            SelectingRow = _previousSelectedRow;
        }

        /// <summary>
        /// Callback method for ExpandAll Direction menu.
        /// </summary>
        protected virtual void OnExpandAll() {
            // Same thread rule as OnCollapseAll. Every row in the flat list is made visible and
            // marked expanded, including rows without children.
            if (_dataRowsView != null) {
                if (_uiDispatcher == null || _uiDispatcher.CheckAccess()) {
                    // UI Operation
                    foreach (TreeGridRowModel rowModel in _dataRows) {
                        if (rowModel != null) {
                            foreach (var childRow in rowModel.ChildRows) {
                                childRow.IsVisible = true;
                                _dataRowsView.EditItem(childRow);
                            }
                            rowModel.IsExpanded = true;
                            _dataRowsView.EditItem(rowModel);
                        }
                    }
                    _dataRowsView.CommitEdit();   // target for updating the view.

                    this.SelectedRow = _previousSelectedRow;
                    this.ScrollIntoView();
                }
            }
        }

        /// <summary>
        /// Callback method for mouse double click event.
        /// </summary>
        protected virtual void OnMouseDoubleClick(MouseButtonEventArgs e) {
        }

        /// <summary>
        /// Callback method for preview mouse double click event.
        /// </summary>
        protected virtual void OnPreviewMouseDoubleClick(MouseButtonEventArgs e) {
        }

        /// <summary>
        /// Callback method for selected row candidate.
        /// </summary>
        protected virtual void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e) {
            // Remembers the selection before the click changes it; ExpandAll and CollapseAll
            // restore this row. Handled stays false so the grid processes the click normally.
            this._previousSelectedRow = this.SelectedRow;
            e.Handled = false;
        }

        /// <summary>
        /// Callback method for selected row candidate.
        /// </summary>
        protected virtual void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e) {
            // Same capture, but the press is marked handled so the grid's ordinary handlers for it
            // do not run.
            this._previousSelectedRow = this.SelectedRow;
            e.Handled = true;
        }

        /// <summary>
        /// Callback method for loading row event.
        /// </summary>
        protected virtual void OnLoadingRow(DataGridRowEventArgs e) {
            // The grid raises LoadingRow and UnloadingRow as it creates and releases row
            // containers while scrolling, so IsLoaded tells whether a row currently has one.
            var obj = e.Row.Item as TreeGridRowModel;
            if (obj != null)
                obj.IsLoaded = true;

            LoggingLoadingRows(e.Row, "LoadingRow");
        }

        /// <summary>
        /// Callback method for unloading row event.
        /// </summary>
        protected virtual void OnUnloadingRow(DataGridRowEventArgs e) {
            var obj = e.Row.Item as TreeGridRowModel;
            if (obj != null)
                obj.IsLoaded = false;

            LoggingLoadingRows(e.Row, "UnloadingRow");
        }

        /// <summary>
        /// Logging
        /// </summary>
        protected void LoggingLoadingRows(DataGridRow row, string msg) {
        }
    }
}
