namespace CommonNetLib.InteropFramework.Interfaces
{
    /// <summary>
    /// This interface is used by all clients to use the callback functionality of the InteropProvider.
    /// </summary>
    public interface IInteropCallbackInit
    {
        /// <summary>
        /// Init method where a Callback interface could be registered.
        /// Callback methods are from the view or viewmodel to the logic functionality (e.g. InteropProvider).
        /// </summary>
        /// <param name="callback">Callback interface to be used for callback messages.</param>
        /// <returns>True, if the interface has been successfully initialized. False, otherwise.</returns>
        bool InitCallbackInterface(IInteropCallback callback);
    
        /// <summary>
        /// Reset callback Interface.
        /// </summary>
        void ResetCallbackInterface();

        /// <summary>
        /// Get the callback Interface.
        /// </summary>
        /// <returns>Initialized IInteropCallback or null, if not initialized.</returns>
        IInteropCallback GetCallbackInterface();
    }
}
