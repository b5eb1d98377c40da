/*
 * Links native diagnostics structures to managed proxy objects for three layers: manager, failure
 * and failure set. Each CInteropManager keeps a proxy handle pointer at byte offset 0 and a
 * callback handle pointer at CallbackInstanceOffset. The Create functions fill a slot through an
 * Alloc function, which wraps a new managed object in a GCHandle stored inside a small native
 * block. The Get and Resolve functions turn a block back into its managed object, and the Release,
 * Free and Destroy functions undo this in the reverse order. An Alloc on a filled slot returns
 * false without allocating, and a Release on an empty slot returns false, so the expected order is
 * Create, then use, then Release once. The file also holds small pointer helpers and a removal
 * routine for a circular linked list.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using CommonNetLib.InteropFramework.Interfaces;

using ObdeVik.ManagedProxy.DiagnosticsManager;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure;

internal partial class Module1
{
    // Offset of the callback wrapper handle slot inside an interop manager.
    private const int CallbackInstanceOffset = 16;

    /// <summary>
    /// Returns the constant 1073741823 whatever container is passed, including null, because the
    /// body never dereferences it.
    /// </summary>
    internal static unsafe uint MaxCountForJu(SecondListContainer* container)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Gives the same constant as MaxCountForJu, whatever the container argument is.
    /// </summary>
    internal static unsafe uint MaxCountForJv(ThirdListContainer* container)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Gives the same constant for any helper pointer, null included.
    /// </summary>
    internal static unsafe uint MaxCountForJw(NativeOperatorHelperNine* helper)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Gives the same constant as the other MaxCountFor functions, independent of helper.
    /// </summary>
    internal static unsafe uint MaxCountForJz(NativeOperatorHelperTen* helper)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Gives the same constant as the other MaxCountFor functions, independent of helper.
    /// </summary>
    internal static unsafe uint MaxCountForKc(NativeOperatorHelperEleven* helper)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Hands _Val back untouched with no dereference, so a null pointer comes back as null.
    /// </summary>
    internal static unsafe CDiagnosticsSystemUnitProxyWrapper** IdentitySystemUnitPointer(CDiagnosticsSystemUnitProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies the wrapper pointer held at _Src into the slot at _Pdest. A null destination turns
    /// the call into a no-op, but whenever _Pdest is non-null, _Src is dereferenced and must point
    /// at a readable slot.
    /// </summary>
    internal static unsafe void AssignSystemUnitPointer(NativeOperatorHelperNine* _Alval, CDiagnosticsSystemUnitProxyWrapper** _Pdest, CDiagnosticsSystemUnitProxyWrapper** _Src)
    {
        if (_Pdest != null)
        {
            *_Pdest = *_Src;
        }
    }

    /// <summary>
    /// Returns the slot pointer unchanged, with no read through it.
    /// </summary>
    internal static unsafe CDiagnosticsTestProxyWrapper** IdentityTestPointer(CDiagnosticsTestProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same guarded copy as AssignSystemUnitPointer, but for test wrapper slots: nothing happens
    /// when _Pdest is null.
    /// </summary>
    internal static unsafe void AssignTestPointer(NativeOperatorHelperTen* _Alval, CDiagnosticsTestProxyWrapper** _Pdest, CDiagnosticsTestProxyWrapper** _Src)
    {
        if (_Pdest != null)
        {
            *_Pdest = *_Src;
        }
    }

    /// <summary>
    /// Returns the failure slot pointer unchanged.
    /// </summary>
    internal static unsafe CDiagnosticsFailureProxyWrapper** IdentityFailurePointer(CDiagnosticsFailureProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Guarded copy of one failure wrapper pointer: *_Src goes to *_Pdest only when _Pdest is
    /// non-null.
    /// </summary>
    internal static unsafe void AssignFailurePointer(NativeOperatorHelperEleven* _Alval, CDiagnosticsFailureProxyWrapper** _Pdest, CDiagnosticsFailureProxyWrapper** _Src)
    {
        if (_Pdest != null)
        {
            *_Pdest = *_Src;
        }
    }

    /// <summary>
    /// Writes *_Val into the slot at _Ptr unless _Ptr is null. It has the same effect as
    /// AssignSystemUnitPointer, with the helper argument in first position.
    /// </summary>
    internal static unsafe void InitSystemUnitPointer(NativeOperatorHelperNine* helper, CDiagnosticsSystemUnitProxyWrapper** _Ptr, CDiagnosticsSystemUnitProxyWrapper** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /// <summary>
    /// Guarded slot copy for test wrappers; _Val must be valid whenever _Ptr is non-null.
    /// </summary>
    internal static unsafe void InitTestPointer(NativeOperatorHelperTen* helper, CDiagnosticsTestProxyWrapper** _Ptr, CDiagnosticsTestProxyWrapper** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /// <summary>
    /// Guarded slot copy for failure wrappers; with a null _Ptr nothing is read or written.
    /// </summary>
    internal static unsafe void InitFailurePointer(NativeOperatorHelperEleven* helper, CDiagnosticsFailureProxyWrapper** _Ptr, CDiagnosticsFailureProxyWrapper** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /// <summary>
    /// Pass-through of the argument pointer, with no dereference.
    /// </summary>
    internal static unsafe CDiagnosticsSystemUnitProxyWrapper** IdentitySystemUnitArg(CDiagnosticsSystemUnitProxyWrapper** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Pass-through of the test wrapper slot pointer.
    /// </summary>
    internal static unsafe CDiagnosticsTestProxyWrapper** IdentityTestArg(CDiagnosticsTestProxyWrapper** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Pass-through of the failure wrapper slot pointer.
    /// </summary>
    internal static unsafe CDiagnosticsFailureProxyWrapper** IdentityFailureArg(CDiagnosticsFailureProxyWrapper** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same guarded copy as InitSystemUnitPointer, without the helper parameter.
    /// </summary>
    internal static unsafe void SetSystemUnitPointer(CDiagnosticsSystemUnitProxyWrapper** _Ptr, CDiagnosticsSystemUnitProxyWrapper** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /// <summary>
    /// Guarded copy of a test wrapper pointer into _Ptr.
    /// </summary>
    internal static unsafe void SetTestPointer(CDiagnosticsTestProxyWrapper** _Ptr, CDiagnosticsTestProxyWrapper** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /// <summary>
    /// Guarded copy of a failure wrapper pointer into _Ptr.
    /// </summary>
    internal static unsafe void SetFailurePointer(CDiagnosticsFailureProxyWrapper** _Ptr, CDiagnosticsFailureProxyWrapper** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /********** DiagnosticsManagerProxy **********/

    internal static unsafe CDiagnosticsManagerProxyWrapper* CopyManagerProxyFlags(CDiagnosticsManagerProxyWrapper* target, CDiagnosticsManagerProxyWrapper* source)
    {
        *(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);

        // Copies only the 4-byte int at byte offset 4 from source into target and leaves every
        // other byte of target as it was. Returning target lets the call sit inside an assignment
        // expression.
        return target;
    }

    /// <summary>
    /// Runs DestructManagerProxy, then frees the memory only when bit 0 of flags is set. For
    /// example, flags 1 or 3 delete the memory, while 0 or 2 leave it for the caller. The same
    /// pointer is returned either way and must not be dereferenced once it has been deleted.
    /// </summary>
    internal static unsafe void* DestroyManagerProxy(CDiagnosticsManagerProxyWrapper* proxy, uint flags)
    {
        // Destruction comes first so the object's contents are torn down while its memory is still
        // valid.
        DestructManagerProxy(proxy);
        if ((flags & 1u) != 0u)
        {
            delete((void*)proxy);
        }
        return (void*)proxy;
    }

    /// <summary>
    /// Bool results throughout are marshalled as a single byte (U1) for the native caller.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateManagerInstance(CInteropManager* manager)
    {
        // Starts true and turns false only when AllocManagerProxyHandle refuses, which happens
        // when slot 0 of manager already holds a handle. A second call therefore keeps the first
        // handle in place.
        bool bRetValue = true;

        if (!AllocManagerProxyHandle(manager, (void**)manager))
            bRetValue = false;

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateManagerCallbackInstance(CInteropManager* manager)
    {
        bool bRetValue = true;

        // Targets the callback slot at byte offset 16 rather than slot 0, so the proxy handle and
        // the callback handle live side by side in one manager.
        if (!AllocManagerCallbackHandle(manager, (void**)((byte*)manager + CallbackInstanceOffset)))
            bRetValue = false;

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseManagerCallbackInit(CInteropManager* manager)
    {
        // Calls ResetCallbackInterface on the object behind slot 0 first, then frees that slot's
        // handle. Resetting comes first because the managed object can only be reached through the
        // handle.
        bool bRetValue = true;

        void* pManagedInstance = *(void**)manager;
        IInteropCallbackInit managed_callback_object = null;
        if (pManagedInstance != null)
        {
            // The same slot 0 pointer is read here as a CallbackInitHandle and below as a
            // DiagnosticsManagerProxyHandle.
            managed_callback_object = ResolveCallbackInit((CallbackInitHandle*)pManagedInstance);
        }
        // The (object) cast makes this a plain reference test against null.
        if ((object)managed_callback_object != null)
        {
            managed_callback_object.ResetCallbackInterface();
        }

        DiagnosticsManagerProxyHandle* rpManagedInstance = *(DiagnosticsManagerProxyHandle**)manager;
        if (rpManagedInstance != null)
        {
            *(void**)manager = null;
            // The slot was nulled on the line above before freeing, so the manager never keeps a
            // pointer to a released block.
            FreeDiagnosticsManagerProxyHandle(rpManagedInstance);
            // The GCHandle is freed before delete because its IntPtr is stored inside the block
            // that delete releases.
            delete((void*)rpManagedInstance);
        }
        else
        {
            // An empty slot frees nothing, skips the reset as well, and yields false.
            bRetValue = false;
        }

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseManagerProxyHandle(CInteropManager* manager)
    {
        // Works on the callback slot at CallbackInstanceOffset, not on slot 0. It clears the slot,
        // frees the GCHandle, then deletes the block, and returns false when the slot was already
        // empty.
        bool bRetValue = true;

        void** slot = (void**)((byte*)manager + CallbackInstanceOffset);
        DiagnosticsManagerCallbackHandle* rpManagedInstance = (DiagnosticsManagerCallbackHandle*)*slot;
        if (rpManagedInstance != null)
        {
            *slot = null;
            FreeDiagnosticsManagerCallbackHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
        }
        else
        {
            bRetValue = false;
        }

        return bRetValue;
    }

    /// <summary>
    /// Looks up the managed proxy through slot 0 and returns null when no handle has been created,
    /// so callers must check for null.
    /// </summary>
    internal static unsafe DiagnosticsManagerProxy GetDiagnosticsManagerProxy(CInteropManager* manager)
    {
        void* pManagedInstance = *(void**)manager;
        DiagnosticsManagerProxy pManaged = null;
        if (pManagedInstance != null)
        {
            pManaged = ResolveManagerProxy((DiagnosticsManagerProxyHandle*)pManagedInstance);
        }
        return pManaged;
    }

    /// <summary>
    /// Only when *p_rpManagedInstance is null does it create a DiagnosticsManagerProxy and a 4-byte
    /// native block. It stores a GCHandle to the object in that block and publishes the block into
    /// the slot. The default GCHandle keeps the object alive until it is freed. A filled slot
    /// returns false and allocates nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocManagerProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool bReturnValue = false;

        if (*p_rpManagedInstance == null)
        {
            // The managed object is created before any native memory, so an exception here leaves
            // nothing native to clean up.
            DiagnosticsManagerProxy managed_object = new DiagnosticsManagerProxy();

            DiagnosticsManagerProxyHandle* handle = (DiagnosticsManagerProxyHandle*)@new(4u);
            try
            {
                // The handle is written only when @new returned a block.
                if (handle != null)
                {
                    *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(managed_object);
                }
            }
            catch
            {
                // If GCHandle.Alloc throws, the block is deleted before the exception is rethrown.
                // The slot is still null at that point, so it never points at freed memory.
                delete((void*)handle);
                throw;
            }

            *p_rpManagedInstance = handle;
            // Reached only after the slot has received the new block.
            bReturnValue = true;
        }

        return bReturnValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocManagerCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Mirror of AllocManagerProxyHandle for the callback side: a
        // DiagnosticsManagerProxyCallbackWrapper is wrapped in a GCHandle inside a 4-byte block.
        bool bReturnValue = false;

        if (*p_rpManagedInstance == null)
        {
            DiagnosticsManagerProxyCallbackWrapper managed_static_function = new DiagnosticsManagerProxyCallbackWrapper();

            DiagnosticsManagerCallbackHandle* handle = (DiagnosticsManagerCallbackHandle*)@new(4u);
            try
            {
                if (handle != null)
                {
                    *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(managed_static_function);
                }
            }
            catch
            {
                // Same cleanup rule: the block is released before rethrowing, and the slot stays
                // untouched.
                delete((void*)handle);
                throw;
            }

            *p_rpManagedInstance = handle;
            bReturnValue = true;
        }

        return bReturnValue;
    }

    /// <summary>
    /// Resets the callback interface of the object behind the given slot without freeing anything.
    /// An empty slot makes the call a no-op.
    /// </summary>
    internal static unsafe void ResetDiagnosticsManagerCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
    {
        IInteropCallbackInit managed_callback_object = null;
        void* pManagedInstance = *p_rpManagedInstance;
        if (pManagedInstance != null)
        {
            managed_callback_object = ResolveCallbackInit((CallbackInitHandle*)pManagedInstance);
        }
        if ((object)managed_callback_object != null)
        {
            managed_callback_object.ResetCallbackInterface();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseManagerProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Like ReleaseManagerCallbackInit, but on a slot chosen by the caller and with no reset
        // step. It returns true only when a handle was actually freed.
        bool bReturnValue = false;

        DiagnosticsManagerProxyHandle* rpManagedInstance = (DiagnosticsManagerProxyHandle*)*p_rpManagedInstance;
        if (rpManagedInstance != null)
        {
            *p_rpManagedInstance = null;
            // The slot was cleared just before, so a second release on the same slot finds null
            // and returns false instead of freeing twice.
            FreeDiagnosticsManagerProxyHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
            bReturnValue = true;
        }

        return bReturnValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseManagerCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Callback-side counterpart of ReleaseManagerProxy: it nulls the slot, frees the handle,
        // deletes the block, and returns true only when a handle was freed.
        bool bReturnValue = false;

        DiagnosticsManagerCallbackHandle* rpManagedInstance = (DiagnosticsManagerCallbackHandle*)*p_rpManagedInstance;
        if (rpManagedInstance != null)
        {
            *p_rpManagedInstance = null;
            FreeDiagnosticsManagerCallbackHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
            bReturnValue = true;
        }

        return bReturnValue;
    }

    /// <summary>
    /// Takes the handle block itself rather than the manager slot, and returns null for a null
    /// block.
    /// </summary>
    internal static unsafe DiagnosticsManagerProxy GetDiagnosticsManagerProxyFromInstance(CInteropManager* manager, void* p_pManagedInstance)
    {
        DiagnosticsManagerProxy managed_object = null;
        if (p_pManagedInstance != null)
        {
            managed_object = ResolveManagerProxy((DiagnosticsManagerProxyHandle*)p_pManagedInstance);
        }
        return managed_object;
    }

    /// <summary>
    /// Frees the GCHandle stored in the block, and deletes the block only when bit 0 of flags is
    /// set.
    /// </summary>
    internal static unsafe void* DestroyManagerProxyHandle(DiagnosticsManagerProxyHandle* handle, uint flags)
    {
        FreeDiagnosticsManagerProxyHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete((void*)handle);
        }
        return (void*)handle;
    }

    /// <summary>
    /// Same flag rule for callback handle blocks: the handle is always freed, and the memory is
    /// deleted only when bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyManagerCallbackHandle(DiagnosticsManagerCallbackHandle* handle, uint flags)
    {
        FreeDiagnosticsManagerCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete((void*)handle);
        }
        return (void*)handle;
    }

    /// <summary>
    /// Stores a new GCHandle for proxy in the block and returns the block. Any handle already
    /// stored there is overwritten, so the block should be empty or already freed, and it must not
    /// be null.
    /// </summary>
    internal static unsafe DiagnosticsManagerProxyHandle* SetManagerProxyHandle(DiagnosticsManagerProxyHandle* handle, DiagnosticsManagerProxy proxy)
    {
        *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(proxy);
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeDiagnosticsManagerProxyHandle(DiagnosticsManagerProxyHandle* handle)
    {
        // Turns the stored IntPtr back into a GCHandle and frees it, then the next line zeroes the
        // slot. Converting IntPtr.Zero to a GCHandle throws InvalidOperationException, so each
        // block must be freed only once.
        GCHandle pInterface = (GCHandle)(*(IntPtr*)handle);
        pInterface.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    /// <summary>
    /// Handle must hold an allocated GCHandle; the cast throws InvalidCastException if the target
    /// is not a DiagnosticsManagerProxy.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe DiagnosticsManagerProxy ResolveManagerProxy(DiagnosticsManagerProxyHandle* handle)
    {
        GCHandle pInterface = (GCHandle)(*(IntPtr*)handle);
        return (DiagnosticsManagerProxy)pInterface.Target;
    }

    /// <summary>
    /// Stores a GCHandle for the callback wrapper, overwriting whatever the block held.
    /// </summary>
    internal static unsafe DiagnosticsManagerCallbackHandle* SetManagerCallbackHandle(DiagnosticsManagerCallbackHandle* handle, DiagnosticsManagerProxyCallbackWrapper callback)
    {
        *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(callback);
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeDiagnosticsManagerCallbackHandle(DiagnosticsManagerCallbackHandle* handle)
    {
        // Frees the callback GCHandle, then zeroes the block's field, with the same free-once rule
        // as the proxy side.
        GCHandle pInterface = (GCHandle)(*(IntPtr*)handle);
        pInterface.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    /********** DiagnosticsFailureProxy **********/

    internal static unsafe CIDiagnosticsFailureProxyCallback* IdentityFailureCallback(CIDiagnosticsFailureProxyCallback* target, CIDiagnosticsFailureProxyCallback* source)
    {
        // Returns target unchanged; source is neither read nor written.
        return target;
    }

    internal static unsafe CDiagnosticsFailureProxyWrapper* CopyFailureProxyFlags(CDiagnosticsFailureProxyWrapper* target, CDiagnosticsFailureProxyWrapper* source)
    {
        *(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);

        // Copies only the int at byte offset 4 from source into target, as CopyManagerProxyFlags
        // does for manager wrappers.
        return target;
    }

    /// <summary>
    /// Calls DestructFailureProxy, then deletes the memory only when bit 0 of flags is set. It
    /// returns the pointer in both cases.
    /// </summary>
    internal static unsafe void* DestroyFailureProxy(CDiagnosticsFailureProxyWrapper* proxy, uint flags)
    {
        DestructFailureProxy(proxy);
        if ((flags & 1u) != 0u)
        {
            delete((void*)proxy);
        }
        return (void*)proxy;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateFailureManagerInstance(CInteropManager* manager)
    {
        // Fills slot 0 with a failure proxy handle and reports false when the slot was already
        // occupied.
        bool bRetValue = true;

        if (!AllocFailureProxyHandle(manager, (void**)manager))
            bRetValue = false;

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateFailureCallbackInstance(CInteropManager* manager)
    {
        bool bRetValue = true;

        // Fills the callback slot at offset 16 with a failure callback handle.
        if (!AllocFailureCallbackHandle(manager, (void**)((byte*)manager + CallbackInstanceOffset)))
            bRetValue = false;

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureManagerCallbackInit(CInteropManager* manager)
    {
        // Same sequence as ReleaseManagerCallbackInit, for failure proxies: reset the callback
        // interface, clear slot 0, free the GCHandle, delete the block. The result is false when
        // the slot was empty.
        bool bRetValue = true;

        void* pManagedInstance = *(void**)manager;
        IInteropCallbackInit managed_callback_object = null;
        if (pManagedInstance != null)
        {
            managed_callback_object = ResolveCallbackInit((CallbackInitHandle*)pManagedInstance);
        }
        if ((object)managed_callback_object != null)
        {
            managed_callback_object.ResetCallbackInterface();
        }

        FailureProxyHandle* rpManagedInstance = *(FailureProxyHandle**)manager;
        if (rpManagedInstance != null)
        {
            *(void**)manager = null;
            // Freed after the slot is cleared and before delete, since the handle lives inside the
            // block.
            FreeFailureProxyHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
        }
        else
        {
            bRetValue = false;
        }

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureCallbackHandle(CInteropManager* manager)
    {
        // Releases the failure callback handle at CallbackInstanceOffset, and returns false when
        // nothing is stored there.
        bool bRetValue = true;

        void** slot = (void**)((byte*)manager + CallbackInstanceOffset);
        FailureCallbackHandle* rpManagedInstance = (FailureCallbackHandle*)*slot;
        if (rpManagedInstance != null)
        {
            *slot = null;
            FreeFailureCallbackHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
        }
        else
        {
            bRetValue = false;
        }

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocFailureProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Creates a DiagnosticsFailureProxy and its 4-byte handle block only when the slot is
        // empty. If GCHandle allocation throws, the block is deleted and the slot is left null.
        bool bReturnValue = false;

        if (*p_rpManagedInstance == null)
        {
            DiagnosticsFailureProxy managed_object = new DiagnosticsFailureProxy();

            FailureProxyHandle* handle = (FailureProxyHandle*)@new(4u);
            try
            {
                if (handle != null)
                {
                    *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(managed_object);
                }
            }
            catch
            {
                delete((void*)handle);
                throw;
            }

            *p_rpManagedInstance = handle;
            bReturnValue = true;
        }

        return bReturnValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocFailureCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Same rule for a DiagnosticsFailureProxyCallbackWrapper: it allocates only into an empty
        // slot and returns true after publishing.
        bool bReturnValue = false;

        if (*p_rpManagedInstance == null)
        {
            DiagnosticsFailureProxyCallbackWrapper managed_static_function = new DiagnosticsFailureProxyCallbackWrapper();

            FailureCallbackHandle* handle = (FailureCallbackHandle*)@new(4u);
            try
            {
                if (handle != null)
                {
                    *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(managed_static_function);
                }
            }
            catch
            {
                delete((void*)handle);
                throw;
            }

            *p_rpManagedInstance = handle;
            bReturnValue = true;
        }

        return bReturnValue;
    }

    /// <summary>
    /// Resets the callback interface behind the slot and frees nothing; an empty slot makes it a
    /// no-op.
    /// </summary>
    internal static unsafe void ResetFailureCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
    {
        IInteropCallbackInit managed_callback_object = null;
        void* pManagedInstance = *p_rpManagedInstance;
        if (pManagedInstance != null)
        {
            managed_callback_object = ResolveCallbackInit((CallbackInitHandle*)pManagedInstance);
        }
        if ((object)managed_callback_object != null)
        {
            managed_callback_object.ResetCallbackInterface();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Clears the caller's slot, then frees and deletes the failure proxy handle. It returns
        // true only when there was one to release.
        bool bReturnValue = false;

        FailureProxyHandle* rpManagedInstance = (FailureProxyHandle*)*p_rpManagedInstance;
        if (rpManagedInstance != null)
        {
            *p_rpManagedInstance = null;
            FreeFailureProxyHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
            bReturnValue = true;
        }

        return bReturnValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureCallbackProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Clears the slot, frees the callback GCHandle and deletes the block, returning false when
        // the slot was empty.
        bool bReturnValue = false;

        FailureCallbackHandle* rpManagedInstance = (FailureCallbackHandle*)*p_rpManagedInstance;
        if (rpManagedInstance != null)
        {
            *p_rpManagedInstance = null;
            FreeFailureCallbackHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
            bReturnValue = true;
        }

        return bReturnValue;
    }

    /// <summary>
    /// Always frees the GCHandle; the block memory is deleted only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DestroyFailureManagerHandle(FailureProxyHandle* handle, uint flags)
    {
        FreeFailureProxyHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete((void*)handle);
        }
        return (void*)handle;
    }

    /// <summary>
    /// Same flag rule for failure callback handle blocks.
    /// </summary>
    internal static unsafe void* DestroyFailureCallbackHandle(FailureCallbackHandle* handle, uint flags)
    {
        FreeFailureCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete((void*)handle);
        }
        return (void*)handle;
    }

    /// <summary>
    /// Overwrites the block's stored handle with a new GCHandle for proxy, so the block must not
    /// still hold a live handle.
    /// </summary>
    internal static unsafe FailureProxyHandle* SetFailureProxyHandle(FailureProxyHandle* handle, DiagnosticsFailureProxy proxy)
    {
        *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(proxy);
        return handle;
    }

    /// <summary>
    /// Same free-then-zero rule as FreeDiagnosticsManagerProxyHandle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeFailureProxyHandle(FailureProxyHandle* handle)
    {
        GCHandle pInterface = (GCHandle)(*(IntPtr*)handle);
        pInterface.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    /// <summary>
    /// Stores a new GCHandle for the failure callback wrapper in the block.
    /// </summary>
    internal static unsafe FailureCallbackHandle* SetFailureCallbackHandle(FailureCallbackHandle* handle, DiagnosticsFailureProxyCallbackWrapper callback)
    {
        *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(callback);
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeFailureCallbackHandle(FailureCallbackHandle* handle)
    {
        // Frees the stored GCHandle, then zeroes the field; a second free of the same block would
        // throw on the zero conversion.
        GCHandle pInterface = (GCHandle)(*(IntPtr*)handle);
        pInterface.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    /// <summary>
    /// Returns target unchanged without reading source.
    /// </summary>
    internal static unsafe CIDiagnosticsFailureSetProxyCallback* IdentityFailureSetCallback(CIDiagnosticsFailureSetProxyCallback* target, CIDiagnosticsFailureSetProxyCallback* source)
    {
        return target;
    }

    /// <summary>
    /// Resolves the failure proxy through slot 0 of manager, or returns null when that slot is
    /// empty.
    /// </summary>
    internal static unsafe DiagnosticsFailureProxy GetFailureProxy(CInteropManager* manager)
    {
        void* pManagedInstance = *(void**)manager;
        DiagnosticsFailureProxy pManaged = null;
        if (pManagedInstance != null)
        {
            pManaged = ResolveFailureProxy((FailureProxyHandle*)pManagedInstance);
        }
        return pManaged;
    }

    /// <summary>
    /// Resolves from a handle block passed in directly, with a null block giving null.
    /// </summary>
    internal static unsafe DiagnosticsFailureProxy GetFailureProxyFromInstance(CInteropManager* manager, void* p_pManagedInstance)
    {
        DiagnosticsFailureProxy managed_object = null;
        if (p_pManagedInstance != null)
        {
            managed_object = ResolveFailureProxy((FailureProxyHandle*)p_pManagedInstance);
        }
        return managed_object;
    }

    [SecuritySafeCritical]
    internal static unsafe DiagnosticsFailureProxy ResolveFailureProxy(FailureProxyHandle* handle)
    {
        // Throws InvalidCastException when the stored target is not a DiagnosticsFailureProxy; the
        // block must hold an allocated handle.
        GCHandle pInterface = (GCHandle)(*(IntPtr*)handle);
        return (DiagnosticsFailureProxy)pInterface.Target;
    }

    /********** DiagnosticsFailureSetProxy **********/

    internal static unsafe int GetFailureSetCount(CDiagnosticsFailureSetProxyWrapper* failureSet)
    {
        // Reads the int at byte offset 12 of the failure-set wrapper.
        return *(int*)((byte*)failureSet + 12);
    }

    internal static unsafe uint GetJvSize(ThirdListContainer* list)
    {
        // The element count sits at byte offset 4 of the list, next to the head pointer at offset
        // 0, and is returned as uint.
        return (uint)*(int*)((byte*)list + 4);
    }

    internal static unsafe void RemoveFailureSetNode(ThirdListContainer* list, CDiagnosticsFailureProxyWrapper** _Val_arg)
    {
        // The value is copied once before the walk, so matching stays correct even if _Val_arg
        // points into a node deleted during the loop.
        CDiagnosticsFailureProxyWrapper* value = *_Val_arg;
        FailureList._Node* head = *(FailureList._Node**)list;
        // Head is a sentinel node. The walk starts at head's next pointer (offset 0) and stops on
        // returning to head, so an empty list, whose head points to itself, runs no iterations.
        // Each node keeps its previous pointer at offset 4 and its value at offset 8.
        FailureList._Node* node = *(FailureList._Node**)head;

        while (node != head)
        {
            // Values are matched by pointer equality, and every match is removed, not just the
            // first. For example, the values A, B, A with a count of 3 become just B with a count
            // of 1.
            if (*(CDiagnosticsFailureProxyWrapper**)((byte*)node + 8) == value)
            {
                FailureList._Node* previous = *(FailureList._Node**)((byte*)node + 4);
                FailureList._Node* removed = node;
                // Advances to the successor before unlinking, so the walk resumes there and never
                // reads the node about to be deleted.
                node = *(FailureList._Node**)node;
                *(FailureList._Node**)previous = node;
                *(FailureList._Node**)((byte*)node + 4) = previous;
                // Deleted only after both neighbours point past it; the count at offset 4 then
                // drops by one for each removal.
                delete((void*)removed);
                *(int*)((byte*)list + 4) = *(int*)((byte*)list + 4) - 1;
            }
            else
            {
                // No match: move on through the next pointer.
                node = *(FailureList._Node**)node;
            }
        }
    }

    internal static unsafe CDiagnosticsFailureProxyWrapper** GetFailureSetHead(ThirdListIteratorFactory* iterator)
    {
        // Treats the iterator's first field as a node pointer and returns the address of that
        // node's value field at offset 8.
        return (CDiagnosticsFailureProxyWrapper**)(*(byte**)iterator + 8);
    }

    internal static unsafe ThirdListIteratorFactory* CopyJvToKj(ThirdListContainer* list, ThirdListIteratorFactory* iterator)
    {
        *(void**)iterator = *(void**)list;
        return iterator;
    }

    internal static unsafe NativeOperatorHelperEleven* IdentityKc(NativeOperatorHelperEleven* helper)
    {
        // Returns the helper pointer unchanged.
        return helper;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateFailureSetManagerInstance(CInteropManager* manager)
    {
        bool bRetValue = true;

        // Fills slot 0 with a failure-set proxy handle, and returns false if that slot was already
        // taken.
        if (!AllocFailureSetProxyHandle(manager, (void**)manager))
            bRetValue = false;

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateFailureSetCallbackInstance(CInteropManager* manager)
    {
        bool bRetValue = true;

        // Fills the callback slot at CallbackInstanceOffset with a failure-set callback handle.
        if (!AllocFailureSetCallbackHandle(manager, (void**)((byte*)manager + CallbackInstanceOffset)))
            bRetValue = false;

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureSetManagerCallbackInit(CInteropManager* manager)
    {
        // Resets the callback interface first, then clears slot 0 and releases the block through
        // ReleaseGenericHandle before deleting it. It returns false when the slot held nothing.
        bool bRetValue = true;

        void* pManagedInstance = *(void**)manager;
        IInteropCallbackInit managed_callback_object = null;
        if (pManagedInstance != null)
        {
            managed_callback_object = ResolveCallbackInit((CallbackInitHandle*)pManagedInstance);
        }
        if ((object)managed_callback_object != null)
        {
            managed_callback_object.ResetCallbackInterface();
        }

        FailureSetProxyHandle* rpManagedInstance = *(FailureSetProxyHandle**)manager;
        if (rpManagedInstance != null)
        {
            *(void**)manager = null;
            ReleaseGenericHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
        }
        else
        {
            bRetValue = false;
        }

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureSetCallbackHandle(CInteropManager* manager)
    {
        // Releases the failure-set callback block stored at CallbackInstanceOffset. The slot is
        // cleared before the release call and the delete.
        bool bRetValue = true;

        void** slot = (void**)((byte*)manager + CallbackInstanceOffset);
        FailureSetCallbackHandleSlot* rpManagedInstance = (FailureSetCallbackHandleSlot*)*slot;
        if (rpManagedInstance != null)
        {
            *slot = null;
            // The call with a FailureSetCallbackHandleSlot* argument goes to a different overload
            // than the enclosing function, which takes the manager.
            ReleaseFailureSetCallbackHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
        }
        else
        {
            bRetValue = false;
        }

        return bRetValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocFailureSetProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Creates a DiagnosticsFailureSetProxy and a 4-byte block holding its GCHandle, but only
        // when the slot is empty. The block is deleted if the allocation throws.
        bool bReturnValue = false;

        if (*p_rpManagedInstance == null)
        {
            DiagnosticsFailureSetProxy managed_object = new DiagnosticsFailureSetProxy();

            FailureSetProxyHandle* handle = (FailureSetProxyHandle*)@new(4u);
            try
            {
                if (handle != null)
                {
                    *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(managed_object);
                }
            }
            catch
            {
                delete((void*)handle);
                throw;
            }

            *p_rpManagedInstance = handle;
            bReturnValue = true;
        }

        return bReturnValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocFailureSetCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Same allocate-into-empty-slot rule for the failure-set callback wrapper.
        bool bReturnValue = false;

        if (*p_rpManagedInstance == null)
        {
            DiagnosticsFailureSetProxyCallbackWrapper managed_static_function = new DiagnosticsFailureSetProxyCallbackWrapper();

            FailureSetCallbackHandleSlot* handle = (FailureSetCallbackHandleSlot*)@new(4u);
            try
            {
                if (handle != null)
                {
                    *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(managed_static_function);
                }
            }
            catch
            {
                delete((void*)handle);
                throw;
            }

            *p_rpManagedInstance = handle;
            bReturnValue = true;
        }

        return bReturnValue;
    }

    /// <summary>
    /// Resets the callback interface behind the given slot and releases nothing; it is a no-op when
    /// the slot is empty.
    /// </summary>
    internal static unsafe void ResetFailureSetCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
    {
        IInteropCallbackInit managed_callback_object = null;
        void* pManagedInstance = *p_rpManagedInstance;
        if (pManagedInstance != null)
        {
            managed_callback_object = ResolveCallbackInit((CallbackInitHandle*)pManagedInstance);
        }
        if ((object)managed_callback_object != null)
        {
            managed_callback_object.ResetCallbackInterface();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureSetProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Clears the slot, releases the block through ReleaseGenericHandle, then deletes it. It
        // returns true only when a block was present.
        bool bReturnValue = false;

        FailureSetProxyHandle* rpManagedInstance = (FailureSetProxyHandle*)*p_rpManagedInstance;
        if (rpManagedInstance != null)
        {
            *p_rpManagedInstance = null;
            ReleaseGenericHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
            bReturnValue = true;
        }

        return bReturnValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFailureSetCallbackProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        // Clears the slot, releases and deletes the callback block, and returns false for an empty
        // slot.
        bool bReturnValue = false;

        FailureSetCallbackHandleSlot* rpManagedInstance = (FailureSetCallbackHandleSlot*)*p_rpManagedInstance;
        if (rpManagedInstance != null)
        {
            *p_rpManagedInstance = null;
            ReleaseFailureSetCallbackHandle(rpManagedInstance);
            delete((void*)rpManagedInstance);
            bReturnValue = true;
        }

        return bReturnValue;
    }

    /// <summary>
    /// Releases the handle via ReleaseGenericHandle, and deletes the block only when bit 0 of flags
    /// is set.
    /// </summary>
    internal static unsafe void* DestroyFailureSetManagerHandle(FailureSetProxyHandle* handle, uint flags)
    {
        ReleaseGenericHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete((void*)handle);
        }
        return (void*)handle;
    }

    /// <summary>
    /// Releases the failure-set callback block, and deletes the memory only when bit 0 of flags is
    /// set.
    /// </summary>
    internal static unsafe void* DestroyFailureSetCallbackHandle(FailureSetCallbackHandleSlot* handle, uint flags)
    {
        ReleaseFailureSetCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete((void*)handle);
        }
        return (void*)handle;
    }

    /// <summary>
    /// Overwrites the block's field with a new GCHandle for proxy, so the block must not still hold
    /// a live handle.
    /// </summary>
    internal static unsafe FailureSetProxyHandle* SetFailureSetProxyHandle(FailureSetProxyHandle* handle, DiagnosticsFailureSetProxy proxy)
    {
        *(IntPtr*)handle = (IntPtr)GCHandle.Alloc(proxy);
        return handle;
    }
}
