/*
 * View model of one wizard page: two labels, flags for selection, visibility, expansion, active
 * page and the state icon, and a page state. Each property setter stores its value and raises a
 * change notification. The parent constructor ties pages into a tree through Parent and SubPages.
 * Derived pages override the four lifecycle methods, which here only return true, and SetHelpId
 * packs four bytes into HelpId.
 */
using System.Collections.Generic;
using CommonNetLib.MvvmFramework.ViewModels;

namespace CommonNetLib.Controls.WizardCtrl {
    #region WizardPageViewModel
    /// <summary>
    /// View model of one wizard page. A page made with a parent adds itself to the parent's
    /// sub-pages, which WizardViewModelBase counts flat after their parent.
    /// </summary>
    public class WizardPageViewModel : ViewModelBase {

        #region Fields

        /// <summary>
        /// Grows only when a page is built with this page as parent, or when a caller edits
        /// SubPages directly, since the list itself is handed out.
        /// </summary>
        private readonly List<WizardPageViewModel> _subPages = new List<WizardPageViewModel>();
        private string _pageLabel;
        private string _treePageLabel;
        /// <summary>
        /// Selectable, visible and state icon shown are the defaults; only the (string, bool)
        /// constructor changes selectability.
        /// </summary>
        private bool _isSelectable = true;
        private bool _isVisible = true;
        private bool _isSelected;
        private bool _isActivePage;
        private bool _isExpanded;
        private bool _isPageStateIconVisible = true;
        private WizardPageState _pageState;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Writes the fields directly, so no change notification is raised, unlike Init, which goes
        /// through the setters.
        /// </summary>
        public WizardPageViewModel(string pageLabel, string treePageLabel) {
            _pageLabel = pageLabel;
            _treePageLabel = treePageLabel;
        }

        /// <summary>
        /// Init gives both labels the same text before selectability is set.
        /// </summary>
        public WizardPageViewModel(string pageLabel, bool isSelectable) {
            Init(pageLabel);
            _isSelectable = isSelectable;
        }

        /// <summary>
        /// A null parent makes a top-level page. The labels stay null until Init or the label
        /// setters are used.
        /// </summary>
        public WizardPageViewModel(WizardPageViewModel parent) {
            Parent = parent;
            if (null != parent) {
                parent.SubPages.Add(this);
            }
        }

        #endregion // Constructors

        #region Properties

        public WizardPageViewModel Parent { get; private set; }

        public List<WizardPageViewModel> SubPages {
            get {
                return _subPages;
            }
        }

        /// <summary>
        /// The setters have no equality check, so assigning the same value still raises a
        /// notification.
        /// </summary>
        public string PageLabel {
            get {
                return _pageLabel;
            }
            set {
                _pageLabel = value;
                OnPropertyChanged("PageLabel");
            }
        }

        public string TreePageLabel {
            get {
                return _treePageLabel;
            }
            set {
                _treePageLabel = value;
                OnPropertyChanged("TreePageLabel");
            }
        }

        public bool IsSelectable {
            get {
                return _isSelectable;
            }
            set {
                _isSelectable = value;
                OnPropertyChanged("IsSelectable");
            }
        }

        public bool IsVisible {
            get {
                return _isVisible;
            }
            set {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public bool IsSelected {
            get {
                return _isSelected;
            }
            set {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsActivePage {
            get {
                return _isActivePage;
            }
            set {
                _isActivePage = value;
                OnPropertyChanged("IsActivePage");
            }
        }

        public bool IsExpanded {
            get {
                return _isExpanded;
            }
            set {
                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        public bool IsPageStateIconVisible {
            get {
                return _isPageStateIconVisible;
            }
            set {
                _isPageStateIconVisible = value;
                OnPropertyChanged("IsPageStateIconVisible");
            }
        }

        public WizardPageState PageState {
            get {
                return _pageState;
            }
            set {
                _pageState = value;
                OnPropertyChanged("PageState");
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Sets the page label and the label of the page in the tree.
        /// </summary>
        public void Init(string label) {
            PageLabel = label;
            TreePageLabel = label;
        }

        /// <summary>
        /// Sets the context help id of the page: type, target, sub-target and sub-sub-target give
        /// its four bytes from the top, e.g. 48, 1, 2, 0 gives 0x30010200.
        /// </summary>
        public void SetHelpId(byte type, byte target, byte subTarget, byte subSubTarget) {
            // Each byte is shifted into its own 8-bit slot and the slots never overlap, so the
            // additions act as a bitwise OR and the sum always fits in a uint. For example, 255,
            // 255, 255, 255 gives 0xFFFFFFFF.
            HelpId = ((uint)type << 24) + ((uint)target << 16) + ((uint)subTarget << 8) + subSubTarget;
        }

        /// <summary>
        /// The base lifecycle methods do nothing and report true. A derived page overrides the ones
        /// it needs.
        /// </summary>
        public virtual bool Initialize() {
            return true;
        }

        public virtual bool Release() {
            return true;
        }

        /// <summary>
        /// Called when the page becomes visible; derived pages connect their parameters here.
        /// </summary>
        public virtual bool Show() {
            return true;
        }

        public virtual bool Hide() {
            return true;
        }

        #endregion // Methods
    }
    #endregion // WizardPageViewModel
}
