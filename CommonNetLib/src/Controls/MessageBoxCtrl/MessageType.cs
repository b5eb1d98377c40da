/*
 * Message kinds: error, warning, info and question, plus action-independent variants.
 */
namespace CommonNetLib.Controls.MessageBoxCtrl
{
    public enum MessageType
    {
        Error,
        Warning,
        ActionIndependentWarning,
        Info,
        Question,
        ActionIndependentQuestion
    }
}
