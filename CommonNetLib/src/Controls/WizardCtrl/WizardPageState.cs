/*
 * Four states a wizard page can be in: normal, valid, waiting or error.
 */
namespace CommonNetLib.Controls.WizardCtrl
{
    public enum WizardPageState
    {
        Normal,
        Valid,
        Waiting,
        Error
    }
}
