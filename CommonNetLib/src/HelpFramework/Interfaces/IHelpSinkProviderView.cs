namespace CommonNetLib.HelpFramework.Interfaces
{
    /// <summary>
    /// Interface of HelpSinkProvider module - client side connection to the provider.
    /// </summary>
    public interface IHelpSinkProviderView
    {
        /// <summary>
        /// Method which is to be called in order that the HelpView can show help contents.
        /// </summary>
        /// <param name="helpId">Help id of the context sensitive help.</param>
        void ShowHelp(uint helpId);

        /// <summary>
        /// Method which is to be called in order that the HelpView can refresh the dynamic help.
        /// </summary>
        /// <param name="helpId">Help id of the context sensitive help.</param>
        void RefreshDynamicHelp(uint helpId);
    }
}
