/*
 * Shows device parameters, narrowed by a parameter filter, as a tree grid whose rows connect to
 * live values from either an axis or a controller proxy. Load runs in a fixed order: it copies the
 * filtered entries into a cache tree, turns that tree into up to three levels of row models,
 * connects each row and picks an editor view model for it, and then binds models to editors. The
 * list of model and view-model pairs is shared state, filled while rows are created. Auto update,
 * parent lookup and row lookup all search it by UniqueId. ShowView and HideView start and stop
 * live reading for the whole grid, and row loading and unloading do the same for single rows. Two
 * commands let the user read the selected value online once, or define a filter and report the
 * change through ParameterFilterChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

using CommonNetLib.Controls.Parameters;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Common;
using CommonNetLib.Controls.TreeGridCtrl;
using CommonNetLib.Controls.TreeGridCtrl.Classes;
using CommonNetLib.MvvmFramework.Commands;

using ObdeVik.Controls.Classes;
using ObdeVik.Controls.Panels.ParameterPanel.Classes;

using ObdeVik.ManagedProxy;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;


namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
    /// <summary>
    /// Each constructor assigns only one of the two readonly proxies, so for the lifetime of an
    /// instance at most one of the axis and controller proxies is non-null. Every method that
    /// touches a proxy tests both for null, so one code path serves either source.
    /// </summary>
    public class ParameterTreeViewModel : TreeGridViewModel
    {
        #region Private members

        /// <summary>
        /// Interval passed to every StartAutoUpdate call on a connected parameter, both for the
        /// whole grid and for single rows as they load; its unit is whatever the proxy's
        /// StartAutoUpdate expects.
        /// </summary>
        private const uint ONLINE_READ_INTERVAL = 1;

        private ParameterTreeView _parameterTreeView;
        private readonly DtmAxisProxy _dtmAxisProxy;
        private readonly DtmControllerProxy _dtmControllerProxy;
        /// <summary>
        /// Set by both constructors. InitDefaultLevelExpanded counts its ids to choose the
        /// expansion level, and each cache preparation passes it to its proxy's SetParameterFilter.
        /// </summary>
        private readonly ParameterFilterProxy _parameterFilterProxy;
        /// <summary>
        /// Null until CreateViewModel records the first connected model, and afterwards cleared but
        /// never set back to null. One entry is added for each connected row, including structured
        /// group rows whose view model is null.
        /// </summary>
        private List<ParameterModelViewModelPair> _parameterModelViewModelPairs;
        /// <summary>
        /// Root node holding no value of its own. Its children are the top-level entries, their
        /// children are struct members or grouped entries, and grouped struct entries add a third
        /// level. AddParametersToCache builds it and AddParameterEntryRows reads it.
        /// </summary>
        private TreeNode<ParameterEntryCacheItem> _cacheTree;
        /// <summary>
        /// -1 means no rows start expanded, 0 means first-level rows start expanded, and 1 means
        /// second-level rows do as well. The values are compared with &gt;= in
        /// IsFirstLevelByDefaultExpanded and IsSecondLevelByDefaultExpanded.
        /// </summary>
        private int _defaultLevelExpanded = -1;

        #endregion

        #region Init/cleanup

        /// <summary>
        /// Axis variant: parameter connections, struct variables, filter queries and filter
        /// definitions all go through the axis proxy, and the controller proxy stays null.
        /// </summary>
        public ParameterTreeViewModel(DtmAxisProxy dtmAxisProxy, ParameterFilterProxy parameterFilterProxy)
        {
            RowSorter = new ParameterRowSorter();

            _dtmAxisProxy = dtmAxisProxy;
            _parameterFilterProxy = parameterFilterProxy;
        }

        /// <summary>
        /// Controller variant: every proxy call goes through the controller, and the axis proxy
        /// stays null.
        /// </summary>
        public ParameterTreeViewModel(DtmControllerProxy dtmControllerProxy, ParameterFilterProxy parameterFilterProxy)
        {
            RowSorter = new ParameterRowSorter();

            _dtmControllerProxy = dtmControllerProxy;
            _parameterFilterProxy = parameterFilterProxy;            
        }
        #endregion

        #region Commands

        private ICommand _readValueCommand;
        /// <summary>
        /// Created on first access and reused afterwards. CanExecute always returns true, so the
        /// command stays enabled with no selection; OnReadValue then does nothing because
        /// ReadParameterEntryValue ignores a null row.
        /// </summary>
        public ICommand ReadValueCommand
        {
            get
            {
                if (null == _readValueCommand)
                {
                    _readValueCommand = new DelegateCommand(OnReadValue, () => true);
                }
                return _readValueCommand;
            }
        }


        private ICommand _defineParameterFilterCommand;
        /// <summary>
        /// Created once and always executable; OnDefineParameterFilter decides whether anything
        /// changed and whether an event is raised.
        /// </summary>
        public ICommand DefineParameterFilterCommand
        {
            get
            {
                if (null == _defineParameterFilterCommand)
                {
                    _defineParameterFilterCommand = new DelegateCommand(OnDefineParameterFilter, () => true);
                }
                return _defineParameterFilterCommand;
            }
        }
        #endregion       
        
        #region Public event members

        /// <summary>
        /// Raised only from OnDefineParameterFilter, with SelectionChanged when a different filter
        /// name came back and CurrentModified when the same filter's id list changed.
        /// </summary>
        public event EventHandler<ParameterFilterEventArgs> ParameterFilterChanged;

        /// <summary>
        /// Raised at the end of every Load, after rows have been refreshed and sorted by Index, so
        /// handlers see the final row order.
        /// </summary>
        public event EventHandler LoadCompleted;

        /// <summary>
        /// Rows are refreshed and sorted by Index before listeners are told that loading completed.
        /// </summary>
        protected virtual void OnLoadCompleted()
        {
            RefreshRows();
            ResortRows("Index");

            // Copying the delegate to a local first means a subscriber that unsubscribes between
            // the null check and the call cannot cause a null invocation.
            EventHandler loadCompleted = LoadCompleted;
            if (null != loadCompleted)
            {
                loadCompleted(this, EventArgs.Empty);
            }
        }
        #endregion

        #region TreeGrid related methods

        protected override void OnSorting(DataGridSortingEventArgs e)
        {
            // Sorting by display columns 0, 1 or 4 keeps the tree layout; any other column shows
            // the rows flat. Updates are locked while the mode of every row is switched.
            bool treeViewMode = (e.Column.DisplayIndex == 0 || e.Column.DisplayIndex == 1 || e.Column.DisplayIndex == 4);

            LockUpdate = true;

            foreach (object dataRow in DataRows)
            {
                TreeGridRowModel rowModel = dataRow as TreeGridRowModel;
                if (null != rowModel)
                {
                    rowModel.TreeViewMode = treeViewMode;
                }
            }

            LockUpdate = false;

            // The mode of every row is switched before base.OnSorting runs, so the base sort works
            // on rows that already have the tree or flat mode for the clicked column.
            base.OnSorting(e);
        }


        /// <summary>
        /// Uses the same copy-then-invoke pattern as OnLoadCompleted; callers build the event args,
        /// including the filter name and status.
        /// </summary>
        protected virtual void OnParameterFilterChanged(ParameterFilterEventArgs eventArgs)
        {
            EventHandler<ParameterFilterEventArgs> parameterFilterChanged = ParameterFilterChanged;
            if (null != parameterFilterChanged)
            {
                parameterFilterChanged(this, eventArgs);
            }
        }


        /// <summary>
        /// Double clicking anywhere in a row starts editing the row's value cell rather than the
        /// cell under the pointer. A null event, a click outside rows, or a read-only value cell
        /// does nothing.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (null != e)
            {
                FrameworkElement clickedElement = e.OriginalSource as FrameworkElement;

                // Walks up the visual tree from the clicked element to the containing row; stops
                // with null when the click was outside any row.
                while ((clickedElement as DataGridRow) == null && null != clickedElement)
                {
                    clickedElement = VisualTreeHelper.GetParent(clickedElement) as FrameworkElement;
                }

                DataGridRow dataGridRow = clickedElement as DataGridRow;
                if (null != dataGridRow)
                {
                    // The presenter holds the row's generated cells; if it is not found or has no
                    // cells yet, the double click is ignored.
                    DataGridCellsPresenter cellsPresenter = GenericUtils.GetVisualChild<DataGridCellsPresenter>(dataGridRow);
                    if (null != cellsPresenter && cellsPresenter.Items.Count > 0)
                    {
                        // The value editor is in the last cell of the row, so editing always
                        // starts on that column.
                        int columnIndex = cellsPresenter.Items.Count - 1;

                        DataGridCell valueCell = cellsPresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
                        // A cell that is missing, already editing or read-only is left alone, so a
                        // second double click does not restart an edit in progress.
                        if (null != valueCell && !valueCell.IsEditing && !valueCell.IsReadOnly)
                        {
                            DataGrid dataGrid = GenericUtils.FindVisualParent<DataGrid>(valueCell);
                            if (null != dataGrid)
                            {
                                // Focus and selection make this value cell the grid's current
                                // cell, which is the cell DataGrid.BeginEdit acts on; without them
                                // the edit could start on another cell.
                                if (!valueCell.IsFocused)
                                {
                                    valueCell.Focus();
                                }
                                if (!valueCell.IsSelected)
                                {
                                    valueCell.IsSelected = true;
                                }
                                dataGrid.BeginEdit();
                            }
                        }
                    }
                }
            }
        }

        protected override void OnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            // avoid expansion on column header double click
            DependencyObject clickedElement = e.OriginalSource as DependencyObject;
            // A double click inside a column header is marked handled and goes no further, so it
            // neither selects nor expands a row.
            while (null != clickedElement && !(clickedElement is DataGridColumnHeader))
            {
                clickedElement = VisualTreeHelper.GetParent(clickedElement);
            }
            if (null != clickedElement)
            {
                e.Handled = true;
                return;
            }

            // select the corresponding row
            FrameworkElement originalSource = e.OriginalSource as FrameworkElement;

            // The row is focused and selected before the base handler runs, so the later double
            // click handling edits the row that was clicked.
            while ((originalSource as DataGridRow) == null && null != originalSource)
            {
                originalSource = VisualTreeHelper.GetParent(originalSource) as FrameworkElement;
            }
            // The loop above stops only on a DataGridRow or on null, so a non-null value here is
            // always a row and the cast on the next line cannot yield null.
            if (null != originalSource)
            {
                DataGridRow dataGridRow = originalSource as DataGridRow;

                if (!dataGridRow.IsFocused)
                {
                    dataGridRow.Focus();
                }
                if (!dataGridRow.IsSelected)
                {
                    dataGridRow.IsSelected = true;
                }
            }

            // The base handler runs for row clicks and for clicks outside any row; only header
            // clicks return early.
            base.OnPreviewMouseDoubleClick(e);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Only the first added item sets the help context; an empty selection change leaves it
            // unchanged.
            if (null != e.AddedItems && e.AddedItems.Count > 0)
            {
                ParameterEntryRowModel parameterEntryRowModel = e.AddedItems[0] as ParameterEntryRowModel;
                if (null != parameterEntryRowModel)
                {
                    // The row's Index and SubIndex become the help context, so the help shown
                    // follows the most recently selected parameter row.
                    SetObjectHelpId(parameterEntryRowModel.Index, parameterEntryRowModel.SubIndex);
                }
            }
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Only stores the view reference; it does not need to run before or after Load.
        /// </summary>
        public void InitView(ParameterTreeView parameterTreeView)
        {
            _parameterTreeView = parameterTreeView;
        }

        
        /// <summary>
        /// Order matters: the view is cleared, the expansion level is derived from the filter size,
        /// the cache is built, rows are created, and only then are models bound to their view
        /// models with updates locked.
        /// </summary>
        public void Load()
        {            
            ClearViewModel();
            
            InitDefaultLevelExpanded();

            // Both cache preparations run in a fixed order, but each returns early when its own
            // proxy is null, so only the proxy set by the constructor adds entries.
            PrepareControllerParameterEntriesCache();
            PrepareAxisParameterEntriesCache();
            
            AddParameterEntryRows();
            // InitViewModels must follow AddParameterEntryRows, because the pairs it binds are
            // recorded only while rows are created and connected.
            InitViewModels();

            // Runs even when no rows were added, so LoadCompleted fires after every Load.
            OnLoadCompleted();
        }

        /// <summary>
        /// Live updates are stopped before rows and pairs are cleared; the result reflects only the
        /// stop.
        /// </summary>
        public bool Close()
        {
            bool result = HideView();

            // The pair list is cleared in place and all rows are deleted, so a later Load starts
            // with no pairs and no rows.
            ClearViewModel();

            return result;
        }

        /// <summary>
        /// Returns true when there are no pairs at all, because StartAutoUpdate starts from true
        /// and only a failed start sets it to false.
        /// </summary>
        public bool ShowView()
        {
            // start online mode
            return StartAutoUpdate();
        }

        /// <summary>
        /// Also called from Close before the pairs are cleared, so every connected parameter can
        /// still be found and stopped.
        /// </summary>
        public bool HideView()
        {
            // stop online mode
            return StopAutoUpdate();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Binds each view model to its model under LockUpdate, the same guard OnSorting uses
        /// around its row loop. Pairs from structured group rows have a null view model and are
        /// skipped, so they are never bound.
        /// </summary>
        private void InitViewModels()
        {
            LockUpdate = true;

            if (null != _parameterModelViewModelPairs)
            {
                foreach (ParameterModelViewModelPair parameterModelViewModelPair in _parameterModelViewModelPairs)
                {
                    ParameterViewModelBase parameterViewModel = parameterModelViewModelPair.ViewModel;
                    IParameterModel parameterModel = parameterModelViewModelPair.Model;

                    if (null != parameterViewModel && null != parameterModel)
                    {
                        parameterViewModel.InitModel(parameterModel);
                    }
                }
            }

            LockUpdate = false;
        }
        
        /// <summary>
        /// Worked values: a filter of 15 ids gives 0, so first-level rows start expanded and
        /// second-level rows stay collapsed; a filter of 25 ids gives -1, so every row starts
        /// collapsed. With no filter proxy the field keeps its previous value.
        /// </summary>
        private void InitDefaultLevelExpanded()
        {
            if (null != _parameterFilterProxy)
            {
                List<string> filterUniqueIdList = new List<string>(_parameterFilterProxy.ParameterUniqueIds);

                // A filter of 20 or fewer ids expands the first level by default; larger filters
                // start fully collapsed. The second check compares a count with -1, so a count
                // never satisfies it and the second level is never expanded by default here.
                _defaultLevelExpanded = -1;
                if (filterUniqueIdList.Count <= 20)
                {
                    _defaultLevelExpanded = 0;
                }
                if (filterUniqueIdList.Count <= -1)
                {
                    _defaultLevelExpanded = 1;
                }
            }
        }

        /// <summary>
        /// The filter is handed to the controller first, and entries are read only when
        /// SetParameterFilter reports success and the filter holds at least one id; otherwise this
        /// call adds no entries.
        /// </summary>
        private void PrepareControllerParameterEntriesCache()
        {
            if (null != _dtmControllerProxy && null != _parameterFilterProxy)
            {
                bool valid = _dtmControllerProxy.SetParameterFilter(_parameterFilterProxy);

                if (valid && _parameterFilterProxy.ParameterUniqueIds.Any())
                {
                    IEnumerable<ParameterEntryBaseProxy> parameterEntryBaseItems = _dtmControllerProxy.ParameterEntryBaseItems;

                    AddParametersToCache(parameterEntryBaseItems);
                }
            }
        }

        /// <summary>
        /// Same steps as the controller preparation, but through the axis proxy; each Load runs it
        /// after the controller step.
        /// </summary>
        private void PrepareAxisParameterEntriesCache()
        {
            if (null != _dtmAxisProxy && null != _parameterFilterProxy)
            {
                bool valid = _dtmAxisProxy.SetParameterFilter(_parameterFilterProxy);

                if (valid && _parameterFilterProxy.ParameterUniqueIds.Any())
                {
                    IEnumerable<ParameterEntryBaseProxy> parameterEntryBaseItems = _dtmAxisProxy.ParameterEntryBaseItems;

                    AddParametersToCache(parameterEntryBaseItems);
                }
            }
        }


        /// <summary>
        /// A null item sequence still produces a fresh, empty root, so Load builds no rows from it.
        /// </summary>
        private void AddParametersToCache(IEnumerable<ParameterEntryBaseProxy> parameterEntryBaseItems)
        {
            // The cache tree is replaced on every call, so when both a controller and an axis
            // proxy are present, the axis entries prepared later in Load discard the controller
            // entries.
            _cacheTree = new TreeNode<ParameterEntryCacheItem>();

            if (null != parameterEntryBaseItems)
            {
                foreach (ParameterEntryBaseProxy parameterEntryBaseProxy in parameterEntryBaseItems)
                {
                    AddParameterEntryItemToCache(parameterEntryBaseProxy);
                }
            }
        }


        /// <summary>
        /// Sorts each proxy into one of three cache shapes: a plain entry, which has struct members
        /// as children when it is struct-typed; a structured group with entries as children and
        /// their struct members as grandchildren; or, for any other proxy type, a single leaf.
        /// </summary>
        private void AddParameterEntryItemToCache(ParameterEntryBaseProxy parameterEntryBaseProxy)
        {
            if (parameterEntryBaseProxy is ParameterEntryProxy)
            {
                ParameterEntryProxy parameterEntryProxy = parameterEntryBaseProxy as ParameterEntryProxy;

                ParameterEntryCacheItem lineStorageItem = new ParameterEntryCacheItem()
                {
                    UniqueId = parameterEntryProxy.UniqueId,
                    Index = parameterEntryProxy.Index,
                    SubIndex = parameterEntryProxy.SubIndex,
                    Bit = GetBitInfo(parameterEntryProxy),
                    Name = parameterEntryProxy.Label,
                    Access = parameterEntryProxy.AccessTypeLabel,
                    Type = parameterEntryProxy.DataTypeLabel
                };
                TreeNode<ParameterEntryCacheItem> lineStorageTreeNode = _cacheTree.AddChild(lineStorageItem);

                // Each struct member becomes a child carrying its bit offset and, in
                // StructVariable, its own id. A non-empty StructVariable later makes
                // AddParameterEntryRow connect the member through its parent row instead of by
                // index.
                if (parameterEntryProxy.DataType == DataType.Struct)
                {
                    foreach (ParameterStructVariableProxy structVariableProxy in parameterEntryProxy.StructVariables)
                    {
                        ParameterEntryCacheItem lineStorageChildItem = new ParameterEntryCacheItem()
                        {
                            UniqueId = parameterEntryProxy.UniqueId + "_" + structVariableProxy.UniqueId,
                            Index = structVariableProxy.Index,
                            SubIndex = structVariableProxy.SubIndex,
                            Bit = structVariableProxy.BitInfo,
                            Name = structVariableProxy.Label,
                            Access = structVariableProxy.AccessTypeLabel,
                            Type = structVariableProxy.DataTypeLabel,
                            BitOffset = structVariableProxy.OffsetInBits,
                            StructVariable = structVariableProxy.UniqueId
                        };
                        lineStorageTreeNode.AddChild(lineStorageChildItem);
                    }
                }
            }
            else if (parameterEntryBaseProxy is StructuredParameterEntryProxy)
            {
                StructuredParameterEntryProxy structuredParameterEntryProxy = parameterEntryBaseProxy as StructuredParameterEntryProxy;

                // A structured group row has no UniqueId and no SubIndex; it only groups its child
                // entries and is connected with the structured flag set, so no value editor is
                // created for it.
                ParameterEntryCacheItem lineStorageItem = new ParameterEntryCacheItem()
                {
                    Index = parameterEntryBaseProxy.Index,
                    Name = parameterEntryBaseProxy.Label,
                    Structured = true,
                };
                TreeNode<ParameterEntryCacheItem> lineStorageTreeNode = _cacheTree.AddChild(lineStorageItem);

                // The foreach casts every grouped item to ParameterEntryProxy. Grouped entries
                // form the second level, so members of a struct-typed grouped entry form the third
                // level, which AddParameterEntryRows adds collapsed.
                foreach (ParameterEntryProxy parameterEntryProxy in structuredParameterEntryProxy.ParameterEntryItems)
                {
                    ParameterEntryCacheItem lineStorageChildItem = new ParameterEntryCacheItem()
                    {
                        UniqueId = parameterEntryProxy.UniqueId,
                        Index = parameterEntryProxy.Index,
                        SubIndex = parameterEntryProxy.SubIndex,
                        Bit = GetBitInfo(parameterEntryProxy),
                        Name = parameterEntryProxy.Label,
                        Access = parameterEntryProxy.AccessTypeLabel,
                        Type = parameterEntryProxy.DataTypeLabel
                    };
                    TreeNode<ParameterEntryCacheItem> lineStorageChildTreeNode = lineStorageTreeNode.AddChild(lineStorageChildItem);

                    if (parameterEntryProxy.DataType == DataType.Struct)
                    {
                        foreach (ParameterStructVariableProxy structVariableProxy in parameterEntryProxy.StructVariables)
                        {
                            ParameterEntryCacheItem lineStorageChildChildItem = new ParameterEntryCacheItem()
                            {
                                UniqueId = parameterEntryProxy.UniqueId + "_" + structVariableProxy.UniqueId,
                                Index = structVariableProxy.Index,
                                SubIndex = structVariableProxy.SubIndex,
                                Bit = structVariableProxy.BitInfo,
                                Name = structVariableProxy.Label,
                                Access = structVariableProxy.AccessTypeLabel,
                                Type = structVariableProxy.DataTypeLabel,
                                BitOffset = structVariableProxy.OffsetInBits,
                                StructVariable = structVariableProxy.UniqueId
                            };
                            lineStorageChildTreeNode.AddChild(lineStorageChildChildItem);
                        }
                    }
                }
            }
            else
            {
                // Entries of any other proxy type become a flat row with no sub-entries.
                ParameterEntryCacheItem lineStorageItem = new ParameterEntryCacheItem()
                {
                    UniqueId = parameterEntryBaseProxy.UniqueId,
                    Index = parameterEntryBaseProxy.Index,
                    Name = parameterEntryBaseProxy.Label
                };
                _cacheTree.AddChild(lineStorageItem);
            }
        }

        /// <summary>
        /// Returns an empty string for a null entry as well as for a non-struct entry, so callers
        /// never get null from here.
        /// </summary>
        private string GetBitInfo(ParameterEntryProxy parameterEntryProxy)
        {
            string bitInfo = "";
            if (null != parameterEntryProxy)
            {
                // Bit information is taken only for struct-typed entries; every other type gets an
                // empty string.
                if (parameterEntryProxy.DataType == DataType.Struct)
                {
                    bitInfo = parameterEntryProxy.BitInfo;
                }
            }
            return bitInfo;
        }


        /// <summary>
        /// Mirrors the cache's three levels. For example, with a level of 0 top rows are added
        /// expanded, their children collapsed because the second-level check needs 1, and
        /// third-level rows always collapsed.
        /// </summary>
        private void AddParameterEntryRows()
        {
            if (null != _cacheTree)
            {
                ParameterEntryRowModel lineStorageRowModelParent;
                ParameterEntryRowModel lineStorageRowModelChild;
                // The row tree has at most three levels: top entries, their children, and struct
                // members of second-level entries. Deeper cache nodes are not turned into rows.
                foreach (TreeNode<ParameterEntryCacheItem> lineStorageTreeNode in _cacheTree.Children)
                {
                    // Each parent row is created and connected before its children are visited,
                    // which struct members need in order to connect through it.
                    lineStorageRowModelParent = AddParameterEntryRow(lineStorageTreeNode.Value, null, IsFirstLevelByDefaultExpanded());
                    foreach (TreeNode<ParameterEntryCacheItem> lineStorageChildTreeNode in lineStorageTreeNode.Children)
                    {
                        lineStorageRowModelChild = AddParameterEntryRow(lineStorageChildTreeNode.Value, lineStorageRowModelParent, IsSecondLevelByDefaultExpanded());
                        foreach (TreeNode<ParameterEntryCacheItem> lineStorageChildChildTreeNode in lineStorageChildTreeNode.Children)
                        {
                            AddParameterEntryRow(lineStorageChildChildTreeNode.Value, lineStorageRowModelChild, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies a cache item into a row model, connects the row to a live parameter or struct
        /// variable, and attaches it under the parent or at the top level. Returns null for a null
        /// cache item; children of such an item then get a null parent and are added at the top
        /// level.
        /// </summary>
        private ParameterEntryRowModel AddParameterEntryRow(ParameterEntryCacheItem parameterEntryCacheItem, ParameterEntryRowModel parentRow, bool expanded)
        {
            ParameterEntryRowModel lineStorageRowModel = null;
            if (null != parameterEntryCacheItem)
            {
                lineStorageRowModel = new ParameterEntryRowModel()
                {
                    UniqueId = parameterEntryCacheItem.UniqueId,
                    Index = parameterEntryCacheItem.Index,
                    SubIndex = parameterEntryCacheItem.SubIndex,
                    Bits = parameterEntryCacheItem.Bit,
                    Name = parameterEntryCacheItem.Name,
                    Access = parameterEntryCacheItem.Access,
                    Type = parameterEntryCacheItem.Type,
                    StructVariable = parameterEntryCacheItem.StructVariable,
                    BitOffset = parameterEntryCacheItem.BitOffset
                };

                ViewConnectedParameterProxy viewModelItem;
                // Rows without a struct variable connect by index and subindex; struct members
                // must connect through their parent's connected parameter, so the parent row has
                // to be added and connected before its children.
                if (String.IsNullOrEmpty(lineStorageRowModel.StructVariable))
                {
                    // A failed connection leaves Value null, so the row has no editor, is skipped
                    // by InitViewModels and ReadParameterEntryValue, and records no pair.
                    if (ConnectParameter(lineStorageRowModel.Index, lineStorageRowModel.SubIndex, out viewModelItem))
                    {
                        // Group rows pass Structured as true, so they record a pair but get no
                        // editor.
                        lineStorageRowModel.Value = CreateViewModel(viewModelItem, parameterEntryCacheItem.Structured);
                    }
                }
                else
                {
                    // The parent is found through its model/view-model pair by UniqueId; a parent
                    // without a connection yields null here.
                    ViewConnectedParameterProxy viewModelItemParent = GetConnectedParameter(parentRow);
                    ViewConnectedStructVariableProxy viewModelStructVariable;
                    if (ConnectStructVariable(viewModelItemParent, lineStorageRowModel.StructVariable, out viewModelStructVariable))
                    {
                        lineStorageRowModel.Value = CreateViewModel(viewModelStructVariable);
                    }                    
                }

                if (null != parentRow)
                {
                    parentRow.AddRow(lineStorageRowModel, expanded);
                }
                else
                {
                    // Rows without a parent go straight to the grid's top level through the base
                    // class.
                    base.AddRow(lineStorageRowModel, expanded);
                }
            }
            return lineStorageRowModel;
        }


        /// <summary>
        /// Picks an editor by unit and then by data type. Example: a model reporting unit "%" gets
        /// a slider even when its type is Enum; an Enum or Bitset model without that unit gets a
        /// combo; any other model gets a text edit. Returns null, and records no pair, when the
        /// model is null.
        /// </summary>
        private ParameterViewModelBase CreateViewModel(IParameterModel model, bool structuredParameter = false)
        {
            ParameterViewModelBase viewModelBase = null;
            if (null != model)
            {
                
                if (!structuredParameter)
                {
                    double defaultValue = 0;
                    string unit = "";

                    // The default value is read only for its unit; a percent unit selects a slider
                    // editor before the data type is considered.
                    model.GetDefaultValue<double>(ref defaultValue, ref unit);

                    if (unit == "%")
                    {
                        viewModelBase = new ParameterSliderViewModel
                        {
                            ShowLabel = false
                        };
                    }
                    else if (model.DataType == DataType.Enum || model.DataType == DataType.Bitset)
                    {
                        viewModelBase = new ParameterComboViewModel
                        {
                            ShowLabel = false
                        };
                    }
                    else
                    {
                        viewModelBase = new ParameterEditViewModel()
                        {
                            ShowLabel = false
                        };
                    }
                }
                // The pair is recorded even when no view model was created (structured
                // parameters), so the model still takes part in auto update and the UniqueId
                // lookups.
                if (null == _parameterModelViewModelPairs)
                {
                    _parameterModelViewModelPairs = new List<ParameterModelViewModelPair>();
                }
                // Each call appends a pair, so every successful connection during Load adds
                // exactly one entry that the UniqueId lookups later search.
                _parameterModelViewModelPairs.Add(new ParameterModelViewModelPair()
                {
                    Model = model,
                    ViewModel = viewModelBase
                });
            }
            return viewModelBase;
        }


        private bool IsFirstLevelByDefaultExpanded()
        {
            return _defaultLevelExpanded >= 0;
        }

        /// <summary>
        /// Only a level of 1 or more expands second-level rows; third-level rows are added
        /// collapsed whatever the level.
        /// </summary>
        private bool IsSecondLevelByDefaultExpanded()
        {
            return _defaultLevelExpanded >= 1;
        }

        /// <summary>
        /// Pairs are cleared before rows are deleted; the list instance itself is kept for reuse by
        /// the next Load.
        /// </summary>
        private void ClearViewModel()
        {
            if (null != _parameterModelViewModelPairs)
            {
                _parameterModelViewModelPairs.Clear();
            }

            DeleteAllRows();
        }

        /// <summary>
        /// Connects by index and subindex. The result is true only when a proxy both reports
        /// success and returns a non-null parameter; otherwise the out value is whatever the last
        /// call left in it, starting from null.
        /// </summary>
        private bool ConnectParameter(ushort index, byte subIndex, out ViewConnectedParameterProxy connectedParameter)
        {
            bool result = false;

            connectedParameter = null;
            // Both proxies are tried in turn; when both are set, the controller connection
            // overwrites the out value from the axis, so the controller's connected parameter is
            // the one returned.
            if (null != _dtmAxisProxy && _dtmAxisProxy.ConnectParameter(index, subIndex, out connectedParameter) && null != connectedParameter)
            {
                // Connected parameters read from the cache by default; ReadParameterEntryValue
                // switches to online only for the duration of an explicit read.
                connectedParameter.ReadAccessMode = ReadAccessMode.Cache;
                result = true;
            }
            if (null != _dtmControllerProxy && _dtmControllerProxy.ConnectParameter(index, subIndex, out connectedParameter) && null != connectedParameter)
            {
                connectedParameter.ReadAccessMode = ReadAccessMode.Cache;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// The parent parameter may be null when the parent row failed to connect or was absent; it
        /// is passed to the proxy unchanged, and the result depends on the proxy's answer.
        /// </summary>
        private bool ConnectStructVariable(ViewConnectedParameterProxy connectedParameter, string variableUniqueId, out ViewConnectedStructVariableProxy connectedStructVariable)
        {
            bool result = false;

            connectedStructVariable = null;
            
            // Same order as ConnectParameter: a controller connection replaces an axis connection
            // in the out value when both proxies exist.
            if (null != _dtmAxisProxy && _dtmAxisProxy.ConnectStructVariable(connectedParameter, variableUniqueId, out connectedStructVariable) && null != connectedStructVariable)
            {
                connectedStructVariable.ReadAccessMode = ReadAccessMode.Cache;
                result = true;
            }
            if (null != _dtmControllerProxy && _dtmControllerProxy.ConnectStructVariable(connectedParameter, variableUniqueId, out connectedStructVariable) && null != connectedStructVariable)
            {
                connectedStructVariable.ReadAccessMode = ReadAccessMode.Cache;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null parent row, for a parent without a recorded pair, or for a pair
        /// whose model is not a ViewConnectedParameterProxy.
        /// </summary>
        private ViewConnectedParameterProxy GetConnectedParameter(ParameterEntryRowModel parentRow)
        {
            ViewConnectedParameterProxy connectedParameter = null;

            ParameterModelViewModelPair parentRowModelViewModelPair = FindModelViewModelPair(parentRow);
            if (null != parentRowModelViewModelPair)
            {
                connectedParameter = parentRowModelViewModelPair.Model as ViewConnectedParameterProxy;
            }

            return connectedParameter;
        }


        /// <summary>
        /// Starts live reading only for rows that are visible and loaded; stops at the first start
        /// that fails and returns false. Models without auto-update support are still read once.
        /// </summary>
        private bool StartAutoUpdate()
        {
            bool result = true;

            if (null != _parameterModelViewModelPairs)
            {
                ViewConnectedParameterProxy viewConnectedParameter;
                ParameterEntryRowModel parameterEntryRowModel;
                foreach (ParameterModelViewModelPair modelViewModelPair in _parameterModelViewModelPairs)
                {
                    // Pairs whose model is not a ViewConnectedParameterProxy, such as struct
                    // member models, are skipped and leave result unchanged.
                    if (modelViewModelPair.Model is ViewConnectedParameterProxy)
                    {
                        viewConnectedParameter = modelViewModelPair.Model as ViewConnectedParameterProxy;

                        // FindRowModel scans RawDataRows once for each pair, so the cost grows
                        // with rows times pairs.
                        parameterEntryRowModel = FindRowModel(modelViewModelPair);

                        // Rows that are hidden or not yet loaded are left for OnLoadingRow, which
                        // starts them when their row loads.
                        if (null != parameterEntryRowModel && parameterEntryRowModel.IsVisible && parameterEntryRowModel.IsLoaded)
                        {
                            if (viewConnectedParameter.IsAutoUpdateSupported)
                            {
                                // Only models that support auto update can change result, so
                                // models without that support never end the loop.
                                result = viewConnectedParameter.StartAutoUpdate(ONLINE_READ_INTERVAL);
                            }
                            // Reads the current value once so the row shows data before the first
                            // live update arrives.
                            modelViewModelPair.Read();
                        }
                    }

                    if (!result)
                    {
                        // error
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false when there are no pairs or the list is empty, because result starts false
        /// and only a stop call or a non-connected model sets it.
        /// </summary>
        private bool StopAutoUpdate()
        {
            bool result = false;

            if (null != _parameterModelViewModelPairs)
            {
                ViewConnectedParameterProxy viewConnectedParameter;
                foreach (ParameterModelViewModelPair modelViewModelPair in _parameterModelViewModelPairs)
                {
                    if (modelViewModelPair.Model is ViewConnectedParameterProxy)
                    {
                        viewConnectedParameter = modelViewModelPair.Model as ViewConnectedParameterProxy;

                        result = viewConnectedParameter.StopAutoUpdate();
                    }
                    else
                    {
                        result = true;
                    }

                    if (!result)
                    {
                        // error
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rows created by virtualization start live reading as they load and stop it as they
        /// unload, so only realized rows keep updating.
        /// </summary>
        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            // The row's item may not be a ParameterEntryRowModel; the cast then gives null and the
            // per-row start finds no pair.
            StartAutoUpdate(e.Row.Item as ParameterEntryRowModel);

            base.OnLoadingRow(e);
        }

        protected override void OnUnloadingRow(DataGridRowEventArgs e)
        {
            StopAutoUpdate(e.Row.Item as ParameterEntryRowModel);
            
            base.OnUnloadingRow(e);
        }

        /// <summary>
        /// Starts live reading for one row's connected parameter. The view model's data is
        /// initialized whether or not auto update started, so struct member rows also get data when
        /// they load; the start result is not returned.
        /// </summary>
        private void StartAutoUpdate(ParameterEntryRowModel rowModel)
        {
            ParameterModelViewModelPair modelViewModelPair = FindModelViewModelPair(rowModel);

            if (null != modelViewModelPair)
            {
                ViewConnectedParameterProxy viewConnectedParameter = modelViewModelPair.Model as ViewConnectedParameterProxy;
                if (null != viewConnectedParameter)
                {
                    if (viewConnectedParameter.IsAutoUpdateSupported)
                    {
                        viewConnectedParameter.StartAutoUpdate(ONLINE_READ_INTERVAL);
                    }
                }

                if (null != modelViewModelPair.ViewModel)
                {
                    modelViewModelPair.ViewModel.InitModelData();
                }
            }
        }

        /// <summary>
        /// Stops only connected parameters; a row without a pair or with a struct member model has
        /// nothing stopped here.
        /// </summary>
        private void StopAutoUpdate(ParameterEntryRowModel rowModel)
        {
            ParameterModelViewModelPair modelViewModelPair = FindModelViewModelPair(rowModel);

            if (null != modelViewModelPair)
            {
                ViewConnectedParameterProxy viewConnectedParameter = modelViewModelPair.Model as ViewConnectedParameterProxy;
                if (null != viewConnectedParameter)
                {
                    viewConnectedParameter.StopAutoUpdate();
                }
            }
        }

        /// <summary>
        /// Linear search of the pair list; returns null for a null row, a missing list, or no
        /// matching UniqueId.
        /// </summary>
        private ParameterModelViewModelPair FindModelViewModelPair(ParameterEntryRowModel rowModel)
        {
            ParameterModelViewModelPair modelViewModelPair = null;

            if (null != rowModel && null != _parameterModelViewModelPairs)
            {
                foreach (ParameterModelViewModelPair item in _parameterModelViewModelPairs)
                {
                    // Matches by UniqueId; the first pair with that id wins, so duplicate ids
                    // resolve to the earliest added model.
                    if (null != item.Model && rowModel.UniqueId == item.Model.UniqueId)
                    {
                        modelViewModelPair = item;
                        break;
                    }
                }
            }
            return modelViewModelPair;
        }

        /// <summary>
        /// Returns the first raw row whose UniqueId equals the model's, or null when the pair or
        /// its model is null or no row matches.
        /// </summary>
        private ParameterEntryRowModel FindRowModel(ParameterModelViewModelPair modelViewModelPair)
        {
            ParameterEntryRowModel rowModel = null;

            if (null != modelViewModelPair && null != modelViewModelPair.Model)
            {
                foreach (object rawDataRow in RawDataRows)
                {
                    ParameterEntryRowModel viewModel = rawDataRow as ParameterEntryRowModel;
                    if (null != viewModel && viewModel.UniqueId == modelViewModelPair.Model.UniqueId)
                    {
                        rowModel = viewModel;
                        break;
                    }
                }
            }
            return rowModel;
        }



        /// <summary>
        /// Reads the selected row's value with messages enabled; a selection that is not a
        /// ParameterEntryRowModel does nothing.
        /// </summary>
        void OnReadValue()
        {
            // read values
            ReadParameterEntryValue(SelectedRow as ParameterEntryRowModel, true);
        }


        /// <summary>
        /// Lets the active proxy define a filter, starting from the currently selected one, and
        /// raises ParameterFilterChanged only when the name or the id list changed.
        /// </summary>
        void OnDefineParameterFilter()
        {
            string lastFilter, currentFilter;

            string parameterFilter = string.Empty;
            string selectedParameterFilter = string.Empty;

            // The controller proxy takes precedence; the axis proxy is used only when no
            // controller proxy is set.
            if (null != _dtmControllerProxy)
            {
                if (_dtmControllerProxy.GetSelectedParameterFilter(ref selectedParameterFilter))
                {
                    parameterFilter = selectedParameterFilter;
                }
                // The id key is taken before DefineParameterFilter, which may change the filter's
                // contents. Example: "F1" holds A and B before and A, B and C after, so "AB"
                // differs from "ABC" and CurrentModified is raised. If no selected filter is
                // found, both names start empty and any non-empty result counts as a selection
                // change.
                lastFilter = GetSelectedFilterId(parameterFilter);
                if (_dtmControllerProxy.DefineParameterFilter(ref parameterFilter))
                {
                    // A different filter name means another filter was selected; the same name
                    // with a different concatenated id list means the selected filter's contents
                    // were edited. An unchanged filter raises no event.
                    if (parameterFilter != selectedParameterFilter)
                    {
                        OnParameterFilterChanged(new ParameterFilterEventArgs(parameterFilter, ParameterFilterEventStatus.SelectionChanged));
                    }
                    else
                    {
                        currentFilter = GetSelectedFilterId(parameterFilter);
                        if (lastFilter != currentFilter)
                        {
                            OnParameterFilterChanged(new ParameterFilterEventArgs(parameterFilter, ParameterFilterEventStatus.CurrentModified));
                        }
                    }
                }
            }
            else if (null != _dtmAxisProxy)
            {
                if (_dtmAxisProxy.GetSelectedParameterFilter(ref selectedParameterFilter))
                {
                    parameterFilter = selectedParameterFilter;
                }
                // Same steps as the controller branch: a key taken before defining, then a name
                // comparison, then a key comparison.
                lastFilter = GetSelectedFilterId(parameterFilter);
                if (_dtmAxisProxy.DefineParameterFilter(ref parameterFilter))
                {
                    if (parameterFilter != selectedParameterFilter)
                    {
                        OnParameterFilterChanged(new ParameterFilterEventArgs(parameterFilter, ParameterFilterEventStatus.SelectionChanged));
                    }
                    else
                    {
                        currentFilter = GetSelectedFilterId(parameterFilter);
                        if (lastFilter != currentFilter)
                        {
                            OnParameterFilterChanged(new ParameterFilterEventArgs(parameterFilter, ParameterFilterEventStatus.CurrentModified));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a comparison key by concatenating all parameter ids of the named filter, e.g. ids
        /// "A" and "B" give "AB". An unknown filter gives an empty string.
        /// </summary>
        string GetSelectedFilterId(string filterName)
        {
            string filterId = string.Empty;

            ParameterFilterProxy filterProxy;
            // The controller proxy wins when set, as in OnDefineParameterFilter, so the key is
            // built from the same proxy that defined the filter.
            if (null != _dtmControllerProxy)
            {
                if (_dtmControllerProxy.GetParameterFilter(filterName, out filterProxy))
                {
                    if (null != filterProxy)
                    {
                        foreach (string uniqueIdItem in filterProxy.ParameterUniqueIds)
                        {
                            filterId += uniqueIdItem;
                        }
                    }
                }
            }
            else if (null != _dtmAxisProxy)
            {
                if (_dtmAxisProxy.GetParameterFilter(filterName, out filterProxy))
                {
                    if (null != filterProxy)
                    {
                        foreach (string uniqueIdItem in filterProxy.ParameterUniqueIds)
                        {
                            filterId += uniqueIdItem;
                        }
                    }
                }
            }
            return filterId;
        }

        /// <summary>
        /// Rows with no editor are skipped. For rows with one, the read runs with the model
        /// switched to online access, and the saved mode is put back afterwards.
        /// </summary>
        private void ReadParameterEntryValue(ParameterEntryRowModel rowModel, bool showMsg)
        {
            if (null != rowModel)
            {
                ParameterViewModelBase variableBaseValue = rowModel.Value;
                if (null != variableBaseValue)
                {
                    // The previous access mode is restored after the read, so a manual read goes
                    // online once and the model returns to cache reading afterwards.
                    ReadAccessMode backupAccessMode = ReadAccessMode.Cache;
                    SetAccessModeOnline(variableBaseValue, ref backupAccessMode);

                    // showMsg is passed through unchanged to the view model's read; OnReadValue
                    // always passes true.
                    variableBaseValue.ReadModelData(showMsg);

                    ResetAccessModeOnline(variableBaseValue, backupAccessMode);
                }
            }
        }

        /// <summary>
        /// Saves the model's current mode into backupAccessMode and switches it to Online. Each of
        /// the two connected proxy types is checked separately, and a model of neither type is left
        /// untouched.
        /// </summary>
        private void SetAccessModeOnline(ParameterViewModelBase parameterViewModel, ref ReadAccessMode backupAccessMode)
        {
            if (null != parameterViewModel)
            {
                ViewConnectedParameterProxy connectedParameter = parameterViewModel.Model as ViewConnectedParameterProxy;
                if (null != connectedParameter)
                {
                    backupAccessMode = connectedParameter.ReadAccessMode;
                    connectedParameter.ReadAccessMode = ReadAccessMode.Online;
                }
                ViewConnectedStructVariableProxy connectedStructVariable = parameterViewModel.Model as ViewConnectedStructVariableProxy;
                if (null != connectedStructVariable)
                {
                    backupAccessMode = connectedStructVariable.ReadAccessMode;
                    connectedStructVariable.ReadAccessMode = ReadAccessMode.Online;
                }
            }
        }

        /// <summary>
        /// Restores the mode saved by SetAccessModeOnline, checking the model against the same two
        /// proxy types; called right after the read.
        /// </summary>
        private void ResetAccessModeOnline(ParameterViewModelBase parameterViewModel, ReadAccessMode backupAccessMode)
        {
            if (null != parameterViewModel)
            {
                ViewConnectedParameterProxy connectedParameter = parameterViewModel.Model as ViewConnectedParameterProxy;
                if (null != connectedParameter)
                {
                    connectedParameter.ReadAccessMode = backupAccessMode;
                }
                ViewConnectedStructVariableProxy connectedStructVariable = parameterViewModel.Model as ViewConnectedStructVariableProxy;
                if (null != connectedStructVariable)
                {
                    connectedStructVariable.ReadAccessMode = backupAccessMode;
                }
            }

        }
        #endregion
    }
}
