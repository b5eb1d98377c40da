using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using CommonNetLib.MvvmFramework.Models;

namespace CommonNetLib.Controls.TreeGridCtrl.Classes
{
    /// <summary>
    /// A row of the TreeGrid with its child rows. The TreeGridViewModel subscribes to the rows
    /// given to AddRow only, so each row passes on the ChildAdded, Expanding, Collapsing and
    /// VisiblityChanged events of its children: the view model hears those of every level.
    /// </summary>
    public class TreeGridRowModel : ModelBase
    {
        #region private fields

        private readonly List<TreeGridRowModel> _childRows = new List<TreeGridRowModel>();

        private bool _isVisible;

        private bool? _isExpanded;

        #endregion // private fields

        #region events

        /// <summary>
        /// Raised with parent and child after the child has been added to the parent's ChildRows.
        /// </summary>
        public event Action<TreeGridRowModel, TreeGridRowModel> ChildAdded;

        public event Action<TreeGridRowModel> Expanding;

        public event Action<TreeGridRowModel> Collapsing;

        public event Action<TreeGridRowModel> VisiblityChanged;

        #endregion // events

        #region properties

        public TreeGridRowModel Parent { get; private set; }

        public List<TreeGridRowModel> ChildRows
        {
            get { return _childRows; }
        }

        public bool HasChildren
        {
            get { return _childRows.Count > 0; }
        }

        /// <summary>
        /// True while the rows are shown as tree rather than as flat list.
        /// </summary>
        public bool TreeViewMode { get; set; }

        /// <summary>
        /// True while the grid holds a row container for this row.
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Element the first column generated for this row.
        /// </summary>
        public FrameworkElement FirstColumnItem { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (value != _isVisible)
                {
                    _isVisible = value;
                    // A hidden row hides its whole subtree; a shown row shows its children only
                    // when it is expanded.
                    foreach (var childRow in _childRows)
                    {
                        childRow.IsVisible = value && (IsExpanded == true);
                    }
                    OnPropertyChanged("IsVisible");
                    if (VisiblityChanged != null)
                    {
                        VisiblityChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Null until first set. Setting true raises Expanding, setting false raises Collapsing; the
        /// TreeGridViewModel then shows or hides the child rows.
        /// </summary>
        public bool? IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                    var handler = (value == true) ? Expanding : Collapsing;
                    if (handler != null)
                    {
                        handler(this);
                    }
                }
            }
        }

        #endregion // properties

        #region methods

        /// <summary>
        /// Adds a child row behind the existing ones. It is visible when this row is visible and
        /// expanded.
        /// </summary>
        public void AddRow(TreeGridRowModel rowModel, bool expanded)
        {
            if (rowModel != null)
            {
                rowModel.Parent = this;
                rowModel.IsVisible = IsVisible && (IsExpanded == true);
                rowModel.IsExpanded = expanded;

                rowModel.ChildAdded += OnChildAdded;
                rowModel.Expanding += OnChildExpanding;
                rowModel.Collapsing += OnChildCollapsing;
                rowModel.VisiblityChanged += OnChildVisiblityChanged;

                _childRows.Add(rowModel);
                OnChildAdded(this, rowModel);
            }
        }

        /// <summary>
        /// Adds the parent, grandparent, ... up to the top row.
        /// </summary>
        public void GetAncestors(ref ArrayList ancestors)
        {
            for (var parent = Parent; parent != null; parent = parent.Parent)
            {
                ancestors.Add(parent);
            }
        }

        /// <summary>
        /// Text that identifies the row's source item.
        /// </summary>
        public virtual string GetSourceItemId()
        {
            return string.Empty;
        }

        private void OnChildAdded(TreeGridRowModel parent, TreeGridRowModel child)
        {
            if (ChildAdded != null)
            {
                ChildAdded(parent, child);
            }
        }

        private void OnChildExpanding(TreeGridRowModel rowModel)
        {
            if (Expanding != null)
            {
                Expanding(rowModel);
            }
        }

        private void OnChildCollapsing(TreeGridRowModel rowModel)
        {
            if (Collapsing != null)
            {
                Collapsing(rowModel);
            }
        }

        private void OnChildVisiblityChanged(TreeGridRowModel rowModel)
        {
            if (VisiblityChanged != null)
            {
                VisiblityChanged(rowModel);
            }
        }

        #endregion // methods
    }
}
