/*
 * Sets whether a UI element starts minimized (0) or maximized (1).
 */
namespace ObdeVik.Controls.Classes.UiElement
{
    public enum UiElementInitializeMode
    {
        Minimized,
        Maximized
    }
}
