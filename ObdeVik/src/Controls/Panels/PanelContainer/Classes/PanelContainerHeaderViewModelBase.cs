/*
 * A header view model lets a dashboard panel navigate left or right, minimize and maximize. The
 * four commands run handlers that first change the header's own state and its parent's. Only then
 * do they report to an IDashboardPanelManager. That manager is supplied through InitPanelManager.
 * Until it is set, navigation does nothing, and minimize and maximize affect only the header and
 * its parent. Bindable flags expose whether left or right navigation and maximizing are allowed.
 */
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;

namespace ObdeVik.Controls.Panels.PanelContainer.Classes
{
  public class PanelContainerHeaderViewModelBase : UiElementViewModel
  {

    #region Members
    private bool _navigationLeft;
    private bool _navigationRight;
    /// <summary>
    /// Null until InitPanelManager is called, and every use checks for null, so calls made before
    /// that are dropped without error.
    /// </summary>
    private IDashboardPanelManager _dashboardPanelManager;

    private bool _isMaximizeAllowed = false;
    #endregion Members

    // *****************
    // *****************

    #region Constructor
    public PanelContainerHeaderViewModelBase(UiElementViewModel parent, string uniqueId)
      :base(parent, uniqueId, true)
    {
    }
    #endregion Constructor

    // *****************
    // *****************

    #region Public methods
    #region Commands

    private ICommand _navigateLeftCommand;
    /// <summary>
    /// Each command is created on its first get and then reused; its can-execute delegate always
    /// returns true, so the bound control is never disabled by the command.
    /// </summary>
    public ICommand NavigateLeftCommand
    {
      get { return _navigateLeftCommand ?? (_navigateLeftCommand = new DelegateCommand(OnNavigateLeft, () => true)); }
    }

    private ICommand _navigateRightCommand;
    public ICommand NavigateRightCommand
    {
      get { return _navigateRightCommand ?? (_navigateRightCommand = new DelegateCommand(OnNavigateRight, () => true)); }
    }

    private ICommand _minimizeCommand;
    public ICommand MinimizeCommand
    {
      get { return _minimizeCommand ?? (_minimizeCommand = new DelegateCommand(OnMinimizePanel, () => true)); }
    }

    private ICommand _maximizeCommand;
    public ICommand MaximizeCommand
    {
      get { return _maximizeCommand ?? (_maximizeCommand = new DelegateCommand(OnMaximizePanel, () => true)); }
    }
    #endregion Commands

    // New Navigation
    public bool NavigationLeft
    {
      get { return _navigationLeft; }
      set
      {
        _navigationLeft = value;
        // The setter raises the notification on every assignment, even when the value is
        // unchanged.
        OnPropertyChanged("NavigationLeft");
      }
    }

    public bool NavigationRight
    {
      get { return _navigationRight; }
      set
      {
        _navigationRight = value;
        OnPropertyChanged("NavigationRight");
      }
    }

    public bool IsMaximizeAllowed
    {
      get { return _isMaximizeAllowed; }
      set
      {
        _isMaximizeAllowed = value;
        OnPropertyChanged("IsMaximizeAllowed");
      }
    }

    public void InitPanelManager(IDashboardPanelManager dashboardPanelManager)
    {
      _dashboardPanelManager = dashboardPanelManager;
    }

    public void OnNavigateLeft()
    {
      if (_dashboardPanelManager != null)
      {
        _dashboardPanelManager.NavigateLeft(this);
      }
    }

    public void OnNavigateRight()
    {
      if (_dashboardPanelManager != null)
      {
        _dashboardPanelManager.NavigateRight(this);
      }
    }

    /// <summary>
    /// Minimize already calls MinimizePanel on the manager when it succeeds; this handler then also
    /// marks the panel as not selected, in that order.
    /// </summary>
    private void OnMinimizePanel()
    {
      if (Minimize())
      {
        if (_dashboardPanelManager != null)
        {
          _dashboardPanelManager.UpdateSelectedPanel(this, false);
        }
      }
    }

    private void OnMaximizePanel()
    {
      if (Maximize())
      {
        if (_dashboardPanelManager != null)
        {
          _dashboardPanelManager.UpdateSelectedPanel(this, true);
        }
      }
    }

    /// <summary>
    /// The header maximizes itself first. When it has a parent, the parent's result replaces that
    /// first result, so the parent decides what is returned and whether the manager is told.
    /// </summary>
    public bool Maximize()
    {
      bool ret = Maximize(this);

      if (Parent != null)
      {
        ret = Parent.Maximize(this);

        if (ret && _dashboardPanelManager != null)
        {
          _dashboardPanelManager.MaximizePanel(this);
        }
      }

      return ret;
    }

    /// <summary>
    /// Unlike Maximize, the parent is only asked when the header's own minimize succeeded. The
    /// manager is told only when both succeed; with no parent, the header's own result is returned.
    /// </summary>
    public bool Minimize()
    {
      bool ret = Minimize(this);

      if (ret && Parent != null)
      {
        ret = Parent.Minimize(this);

        if (ret && _dashboardPanelManager != null)
        {
          _dashboardPanelManager.MinimizePanel(this);
        }
      }

      return ret;
    }
    #endregion Public methods
  }
}
