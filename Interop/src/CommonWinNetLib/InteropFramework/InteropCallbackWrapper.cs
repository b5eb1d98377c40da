using System;
using System.Runtime.InteropServices;
using CommonNetLib.InteropFramework.Interfaces;

namespace CommonWinNetLib.InteropFramework
{
    /// <summary>
    /// Base of the callback wrappers: the managed face of the native object that answers for a
    /// callback interface. The native core hands its object in (SetInteropWrapper); the object begins
    /// with a pointer to its callback table, a CI...Callback struct of function pointers in interface
    /// order, each taking the native object first. Without a native object each member answers with
    /// its default (false, null, 0).
    /// </summary>
    public unsafe class InteropCallbackWrapper : IInteropCallback
    {
        #region Fields

        private void* _interopWrapper;

        #endregion

        #region Methods

        /// <summary>
        /// Gets the native object that answers for this callback, or null.
        /// </summary>
        public void* GetInteropWrapper()
        {
            return _interopWrapper;
        }

        /// <summary>
        /// Hands in the native object that answers for this callback.
        /// </summary>
        public void SetInteropWrapper(IntPtr p_pInteropWrapper)
        {
            _interopWrapper = p_pInteropWrapper.ToPointer();
        }

        /// <summary>
        /// The native object, passed first to each table function.
        /// </summary>
        protected IntPtr Self
        {
            get { return new IntPtr(_interopWrapper); }
        }

        /// <summary>
        /// Copy of the native object's callback table; every slot is zero without a native object.
        /// </summary>
        protected T Table<T>() where T : unmanaged
        {
            return _interopWrapper == null || *(T**)_interopWrapper == null ? default(T) : **(T**)_interopWrapper;
        }

        /// <summary>
        /// The function of a table slot, or null for an empty slot.
        /// </summary>
        protected static T Fn<T>(IntPtr p_pFn) where T : Delegate
        {
            return p_pFn == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer<T>(p_pFn);
        }

        /// <summary>
        /// The native object of a managed proxy, as the GetXInteropWrapper lookups of Module1 find it.
        /// </summary>
        protected static IntPtr NativeOf(object p_Proxy)
        {
            InteropCallbackWrapper wrapper = p_Proxy == null ? null : ((IInteropCallbackInit)p_Proxy).GetCallbackInterface() as InteropCallbackWrapper;
            return wrapper == null ? IntPtr.Zero : new IntPtr(wrapper.GetInteropWrapper());
        }

        /// <summary>
        /// Pins a managed object (a list or an array the native core fills) for the call.
        /// </summary>
        protected static IntPtr Pin(object p_Object)
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(p_Object));
        }

        /// <summary>
        /// Releases a handle made by Pin and returns its target, which the native core may have
        /// replaced.
        /// </summary>
        protected static object Unpin(IntPtr p_Handle)
        {
            GCHandle handle = GCHandle.FromIntPtr(p_Handle);
            object target = handle.Target;
            handle.Free();
            return target;
        }

        #endregion
    }
}
