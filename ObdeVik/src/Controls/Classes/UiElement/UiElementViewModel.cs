using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using CommonNetLib.Common;
using CommonNetLib.MvvmFramework.ViewModels;

namespace ObdeVik.Controls.Classes.UiElement
{
    /// <summary>
    /// Base of the view models of the controller view: an element of a tree (a child made with a
    /// parent registers itself in the parent's ChildElements) which is initialized and released
    /// per mode (minimized, maximized), shown, hidden, maximized and minimized. The initialize
    /// thread initializes the elements of the tree in the order of their priority (0 first).
    /// </summary>
    public class UiElementViewModel : ViewModelBase
    {
        #region UiElementMaximizeFlag

        /// <summary>
        /// Values of the maximize flag of a controller view function id.
        /// </summary>
        public static class UiElementMaximizeFlag
        {
            /// <summary>
            /// The view is not maximized.
            /// </summary>
            public const byte Closed = 0;
        }

        #endregion

        #region Fields

        private readonly List<UiElementViewModel> _childElements = new List<UiElementViewModel>();
        private string _label;
        private string _prefix;
        private bool _isVisible;
        private bool _isMaximized;
        private bool _isInitializedMinimized;
        private bool _isInitializedMaximized;
        private bool _isVisibleAfterInitMinimized;
        private bool _isVisibleAfterInitMaximized;
        private bool _isVisibleMinimized = true;
        private bool _isVisibleMaximized = true;
        private bool _isScrollBarEnabled = true;

        #endregion

        #region Constructors

        public UiElementViewModel(string uniqueId)
            : this(null, uniqueId, 0, false)
        {
        }

        public UiElementViewModel(string uniqueId, int priority)
            : this(null, uniqueId, priority, false)
        {
        }

        /// <summary>
        /// The element takes the priority of its parent.
        /// </summary>
        public UiElementViewModel(UiElementViewModel parent, string uniqueId)
            : this(parent, uniqueId, false)
        {
        }

        /// <summary>
        /// The element takes the priority of its parent and starts visible when isVisible is set.
        /// </summary>
        public UiElementViewModel(UiElementViewModel parent, string uniqueId, bool isVisible)
            : this(parent, uniqueId, parent != null ? parent.Priority : 0, isVisible)
        {
        }

        public UiElementViewModel(UiElementViewModel parent, string uniqueId, int priority)
            : this(parent, uniqueId, priority, false)
        {
        }

        private UiElementViewModel(UiElementViewModel parent, string uniqueId, int priority, bool isVisible)
        {
            UniqueId = uniqueId;
            Priority = priority;
            _isVisible = isVisible;
            Parent = parent;
            if (parent != null)
            {
                parent.AddChildElement(this);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the element has been initialized in the mode carried.
        /// </summary>
        public event EventHandler<GenericEventArgs<UiElementInitializeMode>> Initialized;

        public event EventHandler Maximized;

        public event EventHandler Minimized;

        #endregion

        #region Properties

        public string UniqueId { get; private set; }

        public UiElementViewModel Parent { get; private set; }

        public List<UiElementViewModel> ChildElements
        {
            get { return _childElements; }
        }

        /// <summary>
        /// Initialization order; 0 is the highest priority.
        /// </summary>
        public int Priority { get; set; }

        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                OnPropertyChanged("Label");
            }
        }

        public string Prefix
        {
            get { return _prefix; }
            set
            {
                _prefix = value;
                OnPropertyChanged("Prefix");
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            private set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Whether the element has a view in the minimized layout.
        /// </summary>
        public bool IsVisibleMinimized
        {
            get { return _isVisibleMinimized; }
            set { _isVisibleMinimized = value; }
        }

        /// <summary>
        /// Whether the element has a view in the maximized layout.
        /// </summary>
        public bool IsVisibleMaximized
        {
            get { return _isVisibleMaximized; }
            set { _isVisibleMaximized = value; }
        }

        public bool IsMaximized
        {
            get { return _isMaximized; }
            private set
            {
                _isMaximized = value;
                OnPropertyChanged("IsMaximized");
            }
        }

        public bool IsInitializedMinimized
        {
            get { return _isInitializedMinimized; }
        }

        public bool IsInitializedMaximized
        {
            get { return _isInitializedMaximized; }
        }

        /// <summary>
        /// Set by a Show made before the minimized initialization; the element shows itself once
        /// initialized.
        /// </summary>
        public bool IsShowPending { get; private set; }

        public bool IsScrollBarEnabled
        {
            get { return _isScrollBarEnabled; }
            set
            {
                _isScrollBarEnabled = value;
                OnPropertyChanged("IsScrollBarEnabled");
            }
        }

        #endregion

        #region Initialize and release

        public bool IsInitialized(UiElementInitializeMode mode)
        {
            return mode == UiElementInitializeMode.Maximized ? _isInitializedMaximized : _isInitializedMinimized;
        }

        /// <summary>
        /// Marks the element initialized in the mode and raises Initialized. A visibility set by
        /// SetAfterInitVisibility for the mode holds for this initialization only.
        /// </summary>
        public virtual bool Initialize(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Maximized)
            {
                _isInitializedMaximized = true;
            }
            else
            {
                _isInitializedMinimized = true;
            }
            OnInitialized(new GenericEventArgs<UiElementInitializeMode>(mode));
            SetAfterInitVisibility(mode, false);
            return true;
        }

        /// <summary>
        /// Marks the element uninitialized in the mode, so it is initialized again.
        /// </summary>
        public virtual bool Release(UiElementInitializeMode mode)
        {
            if (mode == UiElementInitializeMode.Maximized)
            {
                _isInitializedMaximized = false;
            }
            else
            {
                _isInitializedMinimized = false;
            }
            return true;
        }

        protected virtual void OnInitialized(GenericEventArgs<UiElementInitializeMode> e)
        {
            EventHandler<GenericEventArgs<UiElementInitializeMode>> handler = Initialized;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Whether the element is to be shown once initialized in the mode.
        /// </summary>
        public void SetAfterInitVisibility(UiElementInitializeMode mode, bool visible)
        {
            if (mode == UiElementInitializeMode.Maximized)
            {
                _isVisibleAfterInitMaximized = visible;
            }
            else
            {
                _isVisibleAfterInitMinimized = visible;
            }
        }

        public bool IsVisibleAfterInit(UiElementInitializeMode mode)
        {
            return mode == UiElementInitializeMode.Maximized ? _isVisibleAfterInitMaximized : _isVisibleAfterInitMinimized;
        }

        #endregion

        #region Show and hide

        public virtual bool Show()
        {
            IsShowPending = !_isInitializedMinimized;
            IsVisible = true;
            return true;
        }

        public virtual bool Hide()
        {
            IsShowPending = false;
            IsVisible = false;
            return true;
        }

        #endregion

        #region Maximize and minimize

        /// <summary>
        /// Maximizes the element with itself as source.
        /// </summary>
        public bool Maximize()
        {
            return Maximize(this);
        }

        /// <summary>
        /// Minimizes the element with itself as source.
        /// </summary>
        public bool Minimize()
        {
            return Minimize(this);
        }

        public virtual bool Maximize(FrameworkElement source)
        {
            return SetMaximized(true);
        }

        public virtual bool Maximize(UiElementViewModel source)
        {
            return SetMaximized(true);
        }

        public virtual bool Minimize(FrameworkElement source)
        {
            return SetMaximized(false);
        }

        public virtual bool Minimize(UiElementViewModel source)
        {
            return SetMaximized(false);
        }

        protected virtual void OnMaximized()
        {
            EventHandler handler = Maximized;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnMinimized()
        {
            EventHandler handler = Minimized;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private bool SetMaximized(bool maximized)
        {
            IsMaximized = maximized;
            if (maximized)
            {
                OnMaximized();
            }
            else
            {
                OnMinimized();
            }
            return true;
        }

        #endregion

        #region Element tree

        /// <summary>
        /// Adds the element to the children; an element already there is not added twice.
        /// </summary>
        public virtual bool AddChildElement(UiElementViewModel element)
        {
            bool added = false;
            if (element != null)
            {
                lock (_childElements)
                {
                    if (!_childElements.Contains(element))
                    {
                        _childElements.Add(element);
                        added = true;
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// All elements below this one, parents before their children, ordered by priority (0
        /// first); elements of the same priority keep the tree order.
        /// </summary>
        public List<UiElementViewModel> GetSortedElementList()
        {
            List<UiElementViewModel> elements = new List<UiElementViewModel>();
            CollectChildElements(elements);
            return elements.OrderBy(element => element.Priority).ToList();
        }

        private void CollectChildElements(List<UiElementViewModel> elements)
        {
            UiElementViewModel[] children;
            lock (_childElements)
            {
                children = _childElements.ToArray();
            }
            foreach (UiElementViewModel child in children)
            {
                if (child != null && !elements.Contains(child))
                {
                    elements.Add(child);
                    child.CollectChildElements(elements);
                }
            }
        }

        /// <summary>
        /// True if the element is the given root or lies below it.
        /// </summary>
        public bool ElementExistsInTree(UiElementViewModel root)
        {
            for (UiElementViewModel element = this; element != null; element = element.Parent)
            {
                if (ReferenceEquals(element, root))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Help and logging

        /// <summary>
        /// Packs the four parts into the help id, one byte each, type in the top byte.
        /// </summary>
        public void SetHelpId(byte type, byte target, byte subTarget, byte subSubTarget)
        {
            HelpId = ((uint)type << 24) + ((uint)target << 16) + ((uint)subTarget << 8) + subSubTarget;
        }

        /// <summary>
        /// Id of the data source item the element shows, used in logging.
        /// </summary>
        protected virtual string GetSourceItemId()
        {
            return UniqueId;
        }

        /// <summary>
        /// Traces a step of opening the view, with the element's source item id.
        /// </summary>
        protected void LoggingOpeningView(string msg)
        {
            Trace.WriteLine(string.Format("{0} [{1}]: {2}", UniqueId, GetSourceItemId(), msg));
        }

        #endregion
    }
}
