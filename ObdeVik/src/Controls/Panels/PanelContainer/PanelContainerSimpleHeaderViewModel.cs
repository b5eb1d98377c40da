/*
 * A header view model that adds nothing to the base header except fixing its unique id to
 * SimpleHeader.
 */
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.PanelContainer.Classes;

namespace ObdeVik.Controls.Panels.PanelContainer
{
  public class PanelContainerSimpleHeaderViewModel : PanelContainerHeaderViewModelBase
  {
    public PanelContainerSimpleHeaderViewModel(UiElementViewModel parent)
      : base(parent, "SimpleHeader")
    {
    }
  }
}
