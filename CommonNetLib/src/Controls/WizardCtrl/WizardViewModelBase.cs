/*
 * Base view model for a multi-page wizard; top-level pages each carry one level of sub-pages, and
 * the code walks them as one flat order: a page, then its sub-pages, then the next page. Derived
 * classes must override GetPages, which fills the list through AddPage, and GetViewType, which
 * maps a page view model to its view, because both base versions throw. All navigation (Back,
 * Next, Finish and direct selection) goes through the ActivePage setter. The setter skips pages
 * that are unselectable or hidden, swaps the Show/Hide calls and IsActivePage flags, and refreshes
 * the Back and Next enabled states. Views appear only after InitPageTransition has found a
 * TransitionCtrl; until then ShowView does nothing while the model still changes pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using CommonNetLib.Controls.Transition;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.ViewModels;

using CommonNetLib.Common;

using CommonNetLib.Themes;

using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;


namespace CommonNetLib.Controls.WizardCtrl {
    #region WizardViewModelBase
    public class WizardViewModelBase : ViewModelBase {

        #region Fields

        // Events

        #region WizardFinished

        public event EventHandler WizardBack;
        /// <summary>
        /// Each event is raised with EventArgs.Empty; WizardBack and WizardNext fire before the
        /// page moves, so handlers still see the page being left.
        /// </summary>
        public event EventHandler WizardNext;
        public event EventHandler WizardFinished;
        public event EventHandler WizardCanceled;
        public event EventHandler Custom1Clicked;
        public event EventHandler Custom2Clicked;
        public event EventHandler MaximizeParentView;
        public event EventHandler MinimizeParentView;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void DoMaximizeParentView() {
            EventHandler handler = MaximizeParentView;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void DoMinimizeParentView() {
            EventHandler handler = MinimizeParentView;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Meant to be subscribed to status events: each handler copies the new value into a
        /// bindable property, and that property raises its change notification.
        /// </summary>
        public void OnAxisLabelChanged(object sender, LabelChangedEventArgs e) {
            AxisLabel = e.Label;
        }

        public void OnCia402StateChanged(object sender, Cia402StatusChangedEventArgs e) {
            Cia402Status = e.NewStatus;
        }

        public void OnCommunicationStatusChanged(object sender,
            CommunicationStatusChangedEventArgs e) {
        
            CommunicationStatus = e.NewStatus;
        }

        /// <summary>
        /// Runs through the ToggleTreeVisibility command; IsVisibleTree raises the notification.
        /// </summary>
        private void OnToggleTreeVisibility() {
            IsVisibleTree = !IsVisibleTree;
        }

        /// <summary>
        /// GetTransitionType reads these: the right transition for a move to a higher flat index,
        /// the left one for a lower index. Neither raises a notification.
        /// </summary>
        private TransitionType _navigateLeftTransition;
        public TransitionType NavigateLeftTransition {
            get {
                return _navigateLeftTransition;
            }
            set {
                _navigateLeftTransition = value;
            }
        }
        private TransitionType _navigateRightTransition;
        public TransitionType NavigateRightTransition {
            get {
                return _navigateRightTransition;
            }
            set {
                _navigateRightTransition = value;
            }
        }

        private string _headerLabel;
        public string HeaderLabel {
            get {
                return _headerLabel;
            }
            set {
                _headerLabel = value;
                // Setting the header also sets the tree label, which appends the steps suffix.
                PageTreeLabel = _headerLabel;
                OnPropertyChanged("HeaderLabel");
            }
        }

        private string _headerDescription;
        public string HeaderDescription {
            get {
                return _headerDescription;
            }
            set {
                _headerDescription = value;
                OnPropertyChanged("HeaderDescription");
            }
        }

        private string _pageTreeLabel;
        public string PageTreeLabel {
            get {
                return _pageTreeLabel;
            }
            set {
                // A null value still yields a space plus the suffix, because string concatenation
                // treats null as empty.
                _pageTreeLabel = value + " " +
                    (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelSteps];
                OnPropertyChanged("PageTreeLabel");
            }
        }

        /// <summary>
        /// Holds only top-level pages. PagesCount counts each page plus its sub-pages, e.g. two
        /// pages with 3 and 0 sub-pages give (1+3)+(1+0)=5, and that total bounds every flat index.
        /// PagesCount reads the field directly, so it never triggers GetPages.
        /// </summary>
        private readonly List<WizardPageViewModel> _pages = new List<WizardPageViewModel>();
        public int PagesCount {
            get {
                return _pages.Sum(page => 1 + page.SubPages.Count);
            }
        }
        private bool _isVisible;
        /// <summary>
        /// Set only by Show and Hide, and it raises no notification; the ActivePage setter reads it
        /// to decide whether to call Show/Hide on pages.
        /// </summary>
        public bool IsVisible {
            get {
                return _isVisible;
            }
            private set {
                _isVisible = value;
            }
        }

        private string _axisLabel;
        public string AxisLabel {
            get {
                return _axisLabel;
            }
            set {
                _axisLabel = value;
                OnPropertyChanged("AxisLabel");
            }
        }

        /// <summary>
        /// Loads pages lazily through GetPages when none exist yet. If GetPages adds nothing, it
        /// runs again on every access. The list itself is returned, so callers can add to it too.
        /// </summary>
        public List<WizardPageViewModel> Pages {
            get {
                if (0 == PagesCount) {
                    GetPages();
                }
                return _pages;
            }
        }

        private WizardPageViewModel _activePage;
        /// <summary>
        /// When no page is active, the getter selects flat index 0 through ShowPage, which runs the
        /// setter. If no pages are loaded yet, ShowPage ignores the index and null is returned.
        /// </summary>
        public WizardPageViewModel ActivePage {
            get {
                if (null == _activePage) {
                    ShowPage(0, true);
                }
                return _activePage;
            }
            // Precondition: a null value that differs from the current page throws when
            // IsSelectable is read; ShowPage(int) passes only pages found by GetPage within range.
            set {
                if (_activePage != value) {
                    if (value.IsSelectable && value.IsVisible) {
                        // The view is built before _activePage is replaced, because
                        // GetTransitionType and ShowView both compare against the old page. With
                        // no old page, the transition is None.
                        ShowPage(value, GetTransitionType(value));
                        if (null != _activePage) {
                            // While the wizard is hidden, only the flags change; the new page's
                            // Show call waits until the wizard's own Show runs.
                            if (IsVisible) {
                                _activePage.Hide();
                            }
                            _activePage.IsActivePage = false;
                        }
                        _activePage = value;
                        _activePage.IsActivePage = true;
                        if (IsVisible) {
                            _activePage.Show();
                        }

                        // Expanding the parent keeps a selected sub-page visible in the tree.
                        if (null != _activePage.Parent) {
                            _activePage.Parent.IsExpanded = true;
                        }

                        UpdateButtonStates();
                    }
                    else {
                        // The page cannot be shown, so this picks a neighbouring flat index and
                        // re-enters the setter through ShowPage. The recursion repeats until it
                        // lands on a selectable, visible page or leaves the range, which ShowPage
                        // ignores.
                        int index = -1;
                        if (null != _activePage) {
                            index = GetPageIndex(_activePage);
                        }
                        int desiredIndex = GetPageIndex(value);

                        // Autoselect next page if not selectable
                        if (index < desiredIndex || !_move || desiredIndex <= 0) {
                            desiredIndex++;
                        }
                        else {
                            desiredIndex--;
                        }
                        ShowPage(desiredIndex, true);
                    }
                }
            }
        }

        /// <summary>
        /// Standard buttons start enabled and visible, custom buttons start hidden and disabled,
        /// the tree starts shown and the parent counts as minimized.
        /// </summary>
        private bool _isEnabledBack = true;
        private bool _isVisibleBack = true;
        private bool _isEnabledNext = true;
        private bool _isVisibleNext = true;
        private bool _isEnabledCancel = true;
        private bool _isVisibleCancel = true;
        private bool _isEnabledFinish = true;
        private bool _isVisibleFinish = true;
        private bool _isEnabledHelp = true;
        private bool _isVisibleHelp = true;
        private bool _isVisibleCustom1;
        private bool _isVisibleCustom2;
        private bool _isEnabledCustom1;
        private bool _isEnabledCustom2;
        private bool _isParentMinimized = true;
        private bool _isVisibleTree = true;
        private bool _isVisibleAxisStatusHeader;

        /// <summary>
        /// Every setter below raises its change notification even when the value is unchanged.
        /// </summary>
        public bool IsEnabledBack {
            get {
                return _isEnabledBack;
            }
            set {
                _isEnabledBack = value;
                OnPropertyChanged("IsEnabledBack");
            }
        }
        public bool IsVisibleBack {
            get {
                return _isVisibleBack;
            }
            set {
                _isVisibleBack = value;
                OnPropertyChanged("IsVisibleBack");
            }
        }

        public bool IsEnabledNext {
            get {
                return _isEnabledNext;
            }
            set {
                _isEnabledNext = value;
                OnPropertyChanged("IsEnabledNext");
            }
        }
        public bool IsVisibleNext {
            get {
                return _isVisibleNext;
            }
            set {
                _isVisibleNext = value;
                OnPropertyChanged("IsVisibleNext");
            }
        }

        public bool IsVisibleAxisStatusHeader {
            get {
                return _isVisibleAxisStatusHeader;
            }
            set {
                _isVisibleAxisStatusHeader = value;
                OnPropertyChanged("IsVisibleAxisStatusHeader");
            }
        }

        public bool IsEnabledCancel {
            get {
                return _isEnabledCancel;
            }
            set {
                _isEnabledCancel = value;
                OnPropertyChanged("IsEnabledCancel");
            }
        }
        public bool IsVisibleCancel {
            get {
                return _isVisibleCancel;
            }
            set {
                _isVisibleCancel = value;
                OnPropertyChanged("IsVisibleCancel");
            }
        }

        public bool IsEnabledCustom1 {
            get {
                return _isEnabledCustom1;
            }
            set {
                _isEnabledCustom1 = value;
                OnPropertyChanged("IsEnabledCustom1");
            }
        }
        public bool IsEnabledCustom2 {
            get {
                return _isEnabledCustom2;
            }
            set {
                _isEnabledCustom2 = value;
                OnPropertyChanged("IsEnabledCustom2");
            }
        }

        public bool IsVisibleCustom1 {
            get {
                return _isVisibleCustom1;
            }
            set {
                _isVisibleCustom1 = value;
                OnPropertyChanged("IsVisibleCustom1");
            }
        }
        public bool IsVisibleCustom2 {
            get {
                return _isVisibleCustom2;
            }
            set {
                _isVisibleCustom2 = value;
                OnPropertyChanged("IsVisibleCustom2");
            }
        }

        /// <summary>
        /// Initial label values come from InitResources, which writes the fields directly, so no
        /// notification fires during construction.
        /// </summary>
        private string _labelBack;
        public string LabelBack {
            get {
                return _labelBack;
            }
            set {
                _labelBack = value;
                OnPropertyChanged("LabelBack");
            }
        }

        private string _labelCancel;
        public string LabelCancel {
            get {
                return _labelCancel;
            }
            set {
                _labelCancel = value;
                OnPropertyChanged("LabelCancel");
            }
        }

        public bool IsEnabledFinish {
            get {
                return _isEnabledFinish;
            }
            set {
                _isEnabledFinish = value;
                OnPropertyChanged("IsEnabledFinish");
            }
        }
        public bool IsVisibleFinish {
            get {
                return _isVisibleFinish;
            }
            set {
                _isVisibleFinish = value;
                OnPropertyChanged("IsVisibleFinish");
            }
        }

        private string _labelNext;
        public string LabelNext {
            get {
                return _labelNext;
            }
            set {
                _labelNext = value;
                OnPropertyChanged("LabelNext");
            }
        }

        private string _labelFinish;
        public string LabelFinish {
            get {
                return _labelFinish;
            }
            set {
                _labelFinish = value;
                OnPropertyChanged("LabelFinish");
            }
        }

        public bool IsEnabledHelp {
            get {
                return _isEnabledHelp;
            }
            set {
                _isEnabledHelp = value;
                OnPropertyChanged("IsEnabledHelp");
            }
        }
        public bool IsVisibleHelp {
            get {
                return _isVisibleHelp;
            }
            set {
                _isVisibleHelp = value;
                OnPropertyChanged("IsVisibleHelp");
            }
        }

        private string _labelHelp;
        public string LabelHelp {
            get {
                return _labelHelp;
            }
            set {
                _labelHelp = value;
                OnPropertyChanged("LabelHelp");
            }
        }

        private string _labelHeader;
        public string LabelHeader {
            get {
                return _labelHeader;
            }
            set {
                _labelHeader = value;
                OnPropertyChanged("LabelHeader");
            }
        }

        private string _labelCustom1;
        public string LabelCustom1 {
            get {
                return _labelCustom1;
            }
            set {
                _labelCustom1 = value;
                OnPropertyChanged("LabelCustom1");
            }
        }

        private string _labelCustom2;
        public string LabelCustom2 {
            get {
                return _labelCustom2;
            }
            set {
                _labelCustom2 = value;
                OnPropertyChanged("LabelCustom2");
            }
        }

        private ImageSource _headerImage;
        public ImageSource HeaderImage {
            get {
                return _headerImage;
            }
            set {
                _headerImage = value;
                OnPropertyChanged("HeaderImage");
            }
        }

        /// <summary>
        /// Commands are created on first read and then cached. Their CanExecute is always true, so
        /// enablement is carried by IsEnabledBack and the related properties instead.
        /// </summary>
        private ICommand _backCommand;
        public ICommand BackCommand {
            get {
                return _backCommand ?? (_backCommand = new DelegateCommand(OnBack,
                    () => { return true; }));
            }
        }
        private ICommand _nextCommand;
        public ICommand NextCommand {
            get {
                return _nextCommand ?? (_nextCommand = new DelegateCommand(OnNext,
                    () => { return true; }));
            }
        }
        private ICommand _finishCommand;
        public ICommand FinishCommand {
            get {
                return _finishCommand ?? (_finishCommand = new DelegateCommand(OnWizardFinished,
                    () => { return true; }));
            }
        }
        private ICommand _cancelCommand;
        public ICommand CancelCommand {
            get {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnWizardCanceled,
                    () => { return true; }));
            }
        }
        private ICommand _custom1Command;
        public ICommand Custom1Command {
            get {
                return _custom1Command ?? (_custom1Command = new DelegateCommand(OnCustom1Clicked,
                    () => { return true; }));
            }
        }
        private ICommand _custom2Command;
        public ICommand Custom2Command {
            get {
                return _custom2Command ?? (_custom2Command = new DelegateCommand(OnCustom2Clicked,
                    () => { return true; }));
            }
        }
        private ICommand _toggleTreeVisibility;
        public ICommand ToggleTreeVisibility {
            get {
                return _toggleTreeVisibility ?? (_toggleTreeVisibility = new DelegateCommand(OnToggleTreeVisibility,
                    () => { return true; }));
            }
        }

        /// <summary>
        /// Assigned by InitPageTransition; while it is null, ShowView shows nothing.
        /// </summary>
        private TransitionCtrl _pageTransition;

        /// <summary>
        /// True only during ShowPage(int, move); the ActivePage setter reads it to choose which way
        /// to skip an unusable page, and ShowPage resets it afterwards.
        /// </summary>
        private bool _move;


        /// <summary>
        /// Decides whether Show and Hide raise MaximizeParentView and MinimizeParentView. It raises
        /// no notification.
        /// </summary>
        public bool IsParentMinimized {
            get {
                return _isParentMinimized;
            }
            set {
                _isParentMinimized = value;
            }
        }

        public bool IsVisibleTree {
            get {
                return _isVisibleTree;
            }
            set {
                _isVisibleTree = value;
                OnPropertyChanged("IsVisibleTree");
            }
        }

        private Cia402Status _cia402Status;
        public Cia402Status Cia402Status {
            get {
                return _cia402Status;
            }
            set {
                _cia402Status = value;
                OnPropertyChanged("Cia402Status");
            }
        }

        private CommunicationStatus _communicationStatus;
        public CommunicationStatus CommunicationStatus {
            get {
                return _communicationStatus;
            }
            set {
                _communicationStatus = value;
                OnPropertyChanged("CommunicationStatus");
            }
        }

        #endregion // WizardFinished

        #endregion // Fields

        /// <summary>
        /// Loads the default button labels from the shared resource dictionary.
        /// </summary>
        public WizardViewModelBase() {
            InitResources();
        }

        /// <summary>
        /// Returns to flat index 0 before raising WizardFinished. If page 0 is unselectable, the
        /// setter steps forward because the target index is 0, so handlers see the first usable
        /// page.
        /// </summary>
        protected virtual void OnWizardFinished() {
            ShowPage(0, true);
            EventHandler handler = WizardFinished;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnWizardCanceled() {
            EventHandler handler = WizardCanceled;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnCustom1Clicked() {
            EventHandler handler = Custom1Clicked;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnCustom2Clicked() {
            EventHandler handler = Custom2Clicked;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
        }

        #region Other methods

        /// <summary>
        /// The handler runs before ShowPreviousPage, so it sees the page being left as active.
        /// </summary>
        public void OnBack() {
            EventHandler handler = WizardBack;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
            ShowPreviousPage();
        }

        public void OnNext() {
            EventHandler handler = WizardNext;
            if (null != handler) {
                handler(this, EventArgs.Empty);
            }
            ShowNextPage();
        }

        /// <summary>
        /// Initializes pages in flat order and stops at the first page that returns false. The
        /// result stays false when there are no pages, and reading Pages may load them through
        /// GetPages.
        /// </summary>
        public virtual bool Initialize() {
            bool success = false;
            foreach (WizardPageViewModel page in Pages) {
                success = page.Initialize();
                if (!success) {
                    break;
                }
                foreach (WizardPageViewModel subPage in page.SubPages) {
                    success = subPage.Initialize();
                    if (!success) {
                        break;
                    }
                }
                if (!success) {
                    break;
                }
            }
            return success;
        }

        /// <summary>
        /// Releases pages in the same flat order with the same rules: it stops at the first false
        /// and returns false for an empty wizard.
        /// </summary>
        public virtual bool Release() {
            bool success = false;
            foreach (WizardPageViewModel page in Pages) {
                success = page.Release();
                if (!success) {
                    break;
                }
                foreach (WizardPageViewModel subPage in page.SubPages) {
                    success = subPage.Release();
                    if (!success) {
                        break;
                    }
                }
                if (!success) {
                    break;
                }
            }
            return success;
        }

        public virtual bool Show() {
            // Reading ActivePage may select page 0 first; that setter skips Show because IsVisible
            // is still false, so the page is shown exactly once here. IsVisible becomes true only
            // when a page exists, but the parent is maximized either way.
            if (!IsVisible) {
                if (null != ActivePage) {
                    ActivePage.Show();
                    IsVisible = true;
                }
                if (IsParentMinimized) {
                    DoMaximizeParentView();
                }
            }
            return true;
        }

        public virtual bool Hide() {
            if (IsVisible) {
                // Uses the field rather than the property, so hiding never selects a page as a
                // side effect.
                if (null != _activePage) {
                    _activePage.Hide();
                }
                if (IsParentMinimized) {
                    DoMinimizeParentView();
                }
                IsVisible = false;
            }
            return true;
        }

        private void InitResources() {
            _labelBack = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelBackKey];
            _labelCancel = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelCancelKey];
            _labelNext = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelNextKey];
            _labelFinish = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelFinishKey];
            _labelHelp = (string)ResourceDictionaries.ResourceDictionary[ResourceKeys.LabelHelpKey];
        }

        /// <summary>
        /// Looks up an element named PageTransition in the root's name scope. A missing or
        /// differently typed element leaves any earlier control in place.
        /// </summary>
        public void InitPageTransition(FrameworkElement rootElement) {
            if (null != rootElement) {
                TransitionCtrl transitionCtrl = rootElement.FindName("PageTransition") as TransitionCtrl;
                if (null != transitionCtrl) {
                    _pageTransition = transitionCtrl;
                }
            }
        }

        /// <summary>
        /// Clears the active page so the next read of ActivePage selects page 0 again; the page is
        /// hidden only while the wizard is visible.
        /// </summary>
        public void ResetActivePage() {
            if (null != _activePage) {
                if (IsVisible) {
                    _activePage.Hide();
                }
                _activePage.IsActivePage = false;
                _activePage = null;
            }
        }

        #region Helper methods

        /// <summary>
        /// Maps a flat index to a page. Example: pages A (sub-pages A1, A2) and B give A=0, A1=1,
        /// A2=2, B=3. An index outside the range gives null.
        /// </summary>
        private WizardPageViewModel GetPage(int index) {
            WizardPageViewModel result = null;
            int i = 0;
            foreach (WizardPageViewModel page in Pages) {
                if (i == index) {
                    result = page;
                    break;
                }
                i++;
                foreach (WizardPageViewModel subPage in page.SubPages) {
                    if (i == index) {
                        result = subPage;
                        break;
                    }
                    i++;
                }
                if (null != result) {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same flat order as GetPage, matched by GetHashCode, so pages with equal hash codes
        /// resolve to the first one. Null or not found gives -1.
        /// </summary>
        private int GetPageIndex(WizardPageViewModel wizardPage) {
            int result = -1;
            int i = 0;
            if (null != wizardPage) {
                foreach (WizardPageViewModel page in Pages) {
                    if (page.GetHashCode() == wizardPage.GetHashCode()) {
                        result = i;
                        break;
                    }
                    i++;
                    foreach (WizardPageViewModel subPage in page.SubPages) {
                        if (subPage.GetHashCode() == wizardPage.GetHashCode()) {
                            result = i;
                            break;
                        }
                        i++;
                    }
                    if (result != -1) {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks only IsSelectable and ignores IsVisible; -1 when no page is selectable.
        /// </summary>
        private int GetFirstSelectablePageIndex() {
            int result = -1;
            int i = 0;
            foreach (WizardPageViewModel page in Pages) {
                if (page.IsSelectable) {
                    result = i;
                    break;
                }
                i++;
                foreach (WizardPageViewModel subPage in page.SubPages) {
                    if (subPage.IsSelectable) {
                        result = i;
                        break;
                    }
                    i++;
                }
                if (result != -1) {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts only indexes inside the flat range. IsSelected is set on whatever page the
        /// setter landed on after any skip, not necessarily the page at index.
        /// </summary>
        private void ShowPage(int index, bool move) {
            if (PagesCount > index && 0 <= index) {
                _move = move;
                WizardPageViewModel viewModelPage = GetPage(index);
                ActivePage = viewModelPage;
                ActivePage.IsSelected = true;
                _move = false;
            }
        }

        /// <summary>
        /// Starts after the active page and passes over pages whose IsVisible is false. Example:
        /// active 1, page 2 hidden, page 3 visible gives 3. Running past the end yields PagesCount,
        /// which ShowPage ignores. With no active page it shows index 0.
        /// </summary>
        private void ShowNextPage() {
            if (PagesCount > 0) {
                int index = 0;
                if (null != _activePage) {
                    index = GetPageIndex(_activePage);
                    if (-1 != index) {
                        WizardPageViewModel wvm = GetPage(++index);
                        while ((null != wvm) && !wvm.IsVisible) {
                            wvm = GetPage(++index);
                        }
                    }
                }
                ShowPage(index, true);
            }
        }

        /// <summary>
        /// Mirror of ShowNextPage: with no active page it starts from the last flat index, and
        /// stepping below 0 yields -1, which ShowPage ignores. Unselectable pages are left to the
        /// setter's skip.
        /// </summary>
        private void ShowPreviousPage() {
            if (PagesCount > 0) {
                int index = PagesCount - 1;
                if (null != _activePage) {
                    index = GetPageIndex(_activePage);
                    if (-1 != index) {
                        WizardPageViewModel wvm = GetPage(--index);
                        while ((null != wvm) && (!wvm.IsVisible)) {
                            wvm = GetPage(--index);
                        }
                    }
                }
                ShowPage(index, true);
            }
        }

        /// <summary>
        /// A new view instance is created for every show. A type that is not a UserControl is
        /// skipped without error, and Activator.CreateInstance throws if the type has no public
        /// parameterless constructor. DataContext is set before the view reaches the transition
        /// control.
        /// </summary>
        private void ShowPage(WizardPageViewModel viewModel,
            TransitionType transitionType) {

            if (null != viewModel) {
                Type viewType = GetViewType(viewModel.GetType());
                if (null != viewType) {
                    UserControl page = Activator.CreateInstance(viewType) as UserControl;
                    if (null != page) {
                        page.DataContext = viewModel;
                        ShowView(page, transitionType);
                    }
                }
            }
        }

        /// <summary>
        /// Runs before _activePage is replaced, so a null active page means this is the first page
        /// shown and it appears without animation. Returns false when no transition control or view
        /// exists.
        /// </summary>
        private bool ShowView(UserControl view,
            TransitionType transitionType) {

            bool bRetVal = false;

            if ((null != _pageTransition) && (null != view)) {
                _pageTransition.TransitionType = (null == _activePage) ? TransitionType.None :
                    transitionType;
                _pageTransition.ShowPage(view);
                bRetVal = true;
            }
            
            return bRetVal;
        }

        /// <summary>
        /// Compares against the first selectable page, so Back is disabled on the first usable page
        /// even when unselectable pages precede it.
        /// </summary>
        private bool IsFirstPage() {
            int index = GetPageIndex(_activePage);
            return (index == GetFirstSelectablePageIndex());
        }

        /// <summary>
        /// Only the last flat index counts; the visibility and selectability of trailing pages are
        /// not checked.
        /// </summary>
        private bool IsLastPage() {
            int index = GetPageIndex(_activePage);
            return (index == PagesCount - 1);
        }

        private void UpdateButtonStates() {
            IsEnabledBack = !IsFirstPage();
            IsEnabledNext = !IsLastPage();
        }

        /// <summary>
        /// Moving to the same index, or having no active page or target, gives None.
        /// </summary>
        private TransitionType GetTransitionType(WizardPageViewModel viewModel) {
            TransitionType type = TransitionType.None;
            if (null == _activePage || null == viewModel) {
                type = TransitionType.None;
            }
            else {
                int nActiveIndex = GetPageIndex(_activePage);
                int nNewIndex = GetPageIndex(viewModel);
                if (nNewIndex > nActiveIndex) {
                    type = _navigateRightTransition;
                }
                else if (nNewIndex < nActiveIndex) {
                    type = _navigateLeftTransition;
                }
            }
            return type;
        }

        /// <summary>
        /// Derived classes must return the view type for each page view model.
        /// </summary>
        protected virtual Type GetViewType(Type viewModelType) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Derived classes must supply the pages, typically through AddPage.
        /// </summary>
        protected virtual void GetPages() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds a top-level page; its sub-pages come from its own SubPages. A null page makes
        /// PagesCount throw when it reads SubPages.
        /// </summary>
        public void AddPage(WizardPageViewModel pageViewModel) {
            _pages.Add(pageViewModel);
        }

        #endregion // Helper methods

        #endregion // Other methods

    }
    #endregion // WizardViewModelBase
}
