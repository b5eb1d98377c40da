using System;

namespace CommonNetLib.InteropFramework.Sample.Interfaces
{
    /// <summary>
    /// Callback interface from managed code to unmanaged code.
    /// The managed code uses this interface to send messages to the unmanaged code.
    /// 
    /// Sample interface to demonstrate how to use an interop for a managed dll.
    /// </summary>
    public interface ISampleCallback
    {
        /// <summary>
        /// Sample callback method to demonstrate how a callback interface is used.
        /// </summary>
        /// <param name="value">Passing an integer value.</param>
        /// <param name="text">Passing a text value.</param>
        /// <param name="returnValue">Passing a value back to the StgComponent.</param>
        /// <param name="returnText">Passing a text back to the StgComponent.</param>
        /// <returns>True, on success, false otherwise.</returns>
        bool CallbackMethod(Int32 value, string text, ref Int32 returnValue, ref string returnText);
    }
}
