using System;
using System.Collections.ObjectModel;
using CommonNetLib.Common;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.PanelContainer.Classes;

namespace ObdeVik.Controls.Panels.PanelContainer
{
  /// <summary>
  /// Header with a combo box (e.g. the parameter filters): a change of the selected item is
  /// reported with the item's text.
  /// </summary>
  public class PanelContainerComboHeaderViewModel : PanelContainerHeaderViewModelBase
  {
    private string _comboLabel;
    private ObservableCollection<string> _comboItems = new ObservableCollection<string>();
    private int _selectedComboIndex = -1;

    public PanelContainerComboHeaderViewModel(UiElementViewModel parent)
      : base(parent, "ComboHeader")
    {
    }

    /// <summary>
    /// Raised with the selected item when the selected index changes to a valid one.
    /// </summary>
    public event EventHandler<GenericEventArgs<string>> ComboSelectionChanged;

    public string ComboLabel
    {
      get { return _comboLabel; }
      set
      {
        _comboLabel = value;
        OnPropertyChanged("ComboLabel");
      }
    }

    public ObservableCollection<string> ComboItems
    {
      get { return _comboItems; }
      set
      {
        _comboItems = value;
        OnPropertyChanged("ComboItems");
      }
    }

    public int SelectedComboIndex
    {
      get { return _selectedComboIndex; }
      set
      {
        if (_selectedComboIndex != value)
        {
          _selectedComboIndex = value;
          OnPropertyChanged("SelectedComboIndex");
          if (_comboItems != null && value >= 0 && value < _comboItems.Count)
          {
            OnComboSelectionChanged(new GenericEventArgs<string>(_comboItems[value]));
          }
        }
      }
    }

    protected virtual void OnComboSelectionChanged(GenericEventArgs<string> e)
    {
      EventHandler<GenericEventArgs<string>> handler = ComboSelectionChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }
  }
}
