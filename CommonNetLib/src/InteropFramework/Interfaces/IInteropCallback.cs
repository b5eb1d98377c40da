namespace CommonNetLib.InteropFramework.Interfaces
{
    /// <summary>
    /// Marker interface of every callback interface which the InteropProvider hands to a client
    /// through IInteropCallbackInit.InitCallbackInterface.
    /// </summary>
    public interface IInteropCallback
    {
    }
}
