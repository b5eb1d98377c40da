/*
 * Calls that a controller view model makes back to its owner. They report label changes and a
 * switch of the active view, given as old and new function ids, and they toggle fullscreen. They
 * also let the owner decide whether a view, or a sibling view, may be shown for a given function
 * id.
 */
namespace ObdeVik.Controls.ControllerView.Interfaces
{
    public interface IControllerViewModelCallback
    {
        void OnLabelChanged(string label);

        void OnActiveViewChanged(int oldFunctionId, int newFunctionId);

        void OnToggleFullscreenMode();

        bool ValidateShowView(int functionId, bool showMsg);

        bool ShowSiblingView(int functionId);
    }
}
