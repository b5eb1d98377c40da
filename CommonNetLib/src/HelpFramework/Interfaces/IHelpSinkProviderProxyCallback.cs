namespace CommonNetLib.HelpFramework.Interfaces
{
    /// <summary>
    /// Callback Interface for the HelpSinkProvider. This interface has to be implemented, when this
    /// stand alone component (HelpFramework.dll) should be integrated in a customized
    /// HMI.
    /// </summary>
    public interface IHelpSinkProviderProxyCallback
    {
        /// <summary>
        /// Method which is to be called in order that the HelpView can show help contents.
        /// </summary>
        /// <param name="helpId">Help id of the context sensitive help.</param>
        /// <returns>True, if help could be shown (no number for help id). False, if
        /// help could not be shown.</returns>
        bool ShowHelp(uint helpId);

        /// <summary>
        /// Method which is to be called in order that the HelpView can refresh the dynamic help.
        /// </summary>
        /// <param name="helpId">Help id of the context sensitive help.</param>
        /// <returns>True, if help could be refreshed (no number for help id). False, if
        /// help could not be refreshed.</returns>
        bool RefreshDynamicHelp(uint helpId);
    }
}
