/*
 * Links native code to managed proxy objects for the inputs/outputs object, the digital inputs and
 * outputs, and the parameter dictionary and filter. Each link is a native handle block whose first
 * field holds a GCHandle, stored as a raw pointer. Create methods allocate a block and a proxy or
 * callback wrapper and write the block address into a caller slot. Resolve and Get methods turn a
 * block back into its managed object through GCHandle.FromIntPtr, and Release and Dispose methods
 * free the GCHandle and, when asked, the block. Ensure and ResetAndRelease helpers use two fixed
 * slots in a CInteropManager: the proxy handle at byte offset 0 and the callback handle at byte
 * offset 16.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using CommonNetLib.InteropFramework.Interfaces;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

internal partial class Module1
{
    /// <summary>
    /// Clears the caller's slot before freeing anything, so the slot never points at a deleted
    /// block. Returns true only when the slot held a handle, so a second call on the same slot
    /// returns false and frees nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseInputsOutputsHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        InputsOutputsHandle* local;
        var bVar3 = false;
        // A null here means the slot was never filled or was already released.
        var num = *(InputsOutputsHandle**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                // The GCHandle is freed before the block is deleted because
                // FreeInputsOutputsHandle reads the handle value from inside the block; reversing
                // the two would read deleted memory.
                FreeInputsOutputsHandle(local);
                delete(local);
            }
            bVar3 = true;
        }
        return bVar3;
    }

    /// <summary>
    /// Same release sequence as ReleaseInputsOutputsHandle, applied to a slot that holds a
    /// callback-wrapper handle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseInputsOutputsCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        InputsOutputsCallbackHandle* local;
        var bVar3 = false;
        var num = *(InputsOutputsCallbackHandle**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                FreeInputsOutputsCallbackHandle(local);
                delete(local);
            }
            bVar3 = true;
        }
        return bVar3;
    }

    /// <summary>
    /// Returns null for a null instance pointer instead of passing it on, since
    /// ResolveInputsOutputsProxy dereferences its argument unconditionally.
    /// </summary>
    internal unsafe static InputsOutputsProxy GetInputsOutputsProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        InputsOutputsProxy local = null;
        if (p_pManagedInstance != null)
        {
            local = ResolveInputsOutputsProxy((InputsOutputsHandle*)p_pManagedInstance);
        }
        return local;
    }

    /// <summary>
    /// A non-null pointer must address a DigitalInputHandle block whose GCHandle has not yet been
    /// freed.
    /// </summary>
    internal unsafe static DigitalInputProxy GetDigitalInputProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        DigitalInputProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = ResolveDigitalInputProxy((DigitalInputHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Null-tolerant front end to ResolveDigitalOutputProxy, with the same precondition on non-null
    /// pointers.
    /// </summary>
    internal unsafe static DigitalOutputProxy GetDigitalOutputProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        DigitalOutputProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = ResolveDigitalOutputProxy((DigitalOutputHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Always frees the GCHandle; bit 0 of t decides whether the block itself is deleted too. With
    /// t = 1 both are released, and with t = 0 only the handle is freed and the storage is left to
    /// the caller. s is returned even after deletion, so it must not be dereferenced when bit 0 was
    /// set.
    /// </summary>
    internal unsafe static void* DisposeInputsOutputsHandle(InputsOutputsHandle* s, uint t)
    {
        FreeInputsOutputsHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Callback-handle counterpart of DisposeInputsOutputsHandle, with the same meaning for bit 0
    /// of t.
    /// </summary>
    internal unsafe static void* DisposeInputsOutputsCallbackHandle(InputsOutputsCallbackHandle* s, uint t)
    {
        FreeInputsOutputsCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Stores a new GCHandle to t in the first pointer-sized field of s. The handle keeps t
    /// reachable until FreeInputsOutputsHandle runs, so the block should be empty or already freed
    /// beforehand.
    /// </summary>
    internal unsafe static InputsOutputsHandle* AllocateInputsOutputsHandle(InputsOutputsHandle* s, InputsOutputsProxy t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored pointer, frees it and nulls the field. The field must
    /// hold a live handle, because GCHandle.FromIntPtr throws InvalidOperationException for a zero
    /// value, so a second call on the same block throws.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeInputsOutputsHandle(InputsOutputsHandle* s)
    {
        GCHandle.FromIntPtr(new System.IntPtr(*(void**)s)).Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Returns the object the block's GCHandle keeps alive. The cast throws InvalidCastException if
    /// the handle targets another type, and the block must not have been freed.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static InputsOutputsProxy ResolveInputsOutputsProxy(InputsOutputsHandle* s)
    {
        var ptr = GCHandle.FromIntPtr(new System.IntPtr(*(void**)s));
        return (InputsOutputsProxy)ptr.Target;
    }

    /// <summary>
    /// Same storing rule as AllocateInputsOutputsHandle, but the handle targets a callback wrapper.
    /// </summary>
    internal unsafe static InputsOutputsCallbackHandle* AllocateInputsOutputsCallbackHandle(InputsOutputsCallbackHandle* s, InputsOutputsProxyCallbackWrapper t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    /// <summary>
    /// Pairs with AllocateInputsOutputsCallbackHandle; each stored handle must be freed once.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static void FreeInputsOutputsCallbackHandle(InputsOutputsCallbackHandle* s)
    {
        GCHandle.FromIntPtr(new System.IntPtr(*(void**)s)).Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Resolves a digital input block; the same cast and freed-handle rules apply as in
    /// ResolveInputsOutputsProxy.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static DigitalInputProxy ResolveDigitalInputProxy(DigitalInputHandle* s)
    {
        var ptr = GCHandle.FromIntPtr(new System.IntPtr(*(void**)s));
        return (DigitalInputProxy)ptr.Target;
    }

    /// <summary>
    /// Resolves a digital output block by the same GCHandle lookup and cast.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static DigitalOutputProxy ResolveDigitalOutputProxy(DigitalOutputHandle* s)
    {
        var ptr = GCHandle.FromIntPtr(new System.IntPtr(*(void**)s));
        return (DigitalOutputProxy)ptr.Target;
    }

    /// <summary>
    /// Returns s unchanged without reading t, so nothing is copied from t into s.
    /// </summary>
    internal unsafe static CIDigitalInputProxyCallback* AssignDigitalInputProxyCallback(CIDigitalInputProxyCallback* s, CIDigitalInputProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Passes the manager address itself as the slot, which is the field at byte offset 0. Returns
    /// false when that slot is already occupied, leaving the existing handle in place.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EnsureDigitalInputHandle(CInteropManager* s) => 
        (CreateDigitalInputHandle(s, (void**) s) ? 1 : 0) != 0;

    /// <summary>
    /// Targets the callback slot at byte offset 16 of the manager, the slot that
    /// ReleaseDigitalInputCallbackAtOffset later empties.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EnsureDigitalInputCallbackHandle(CInteropManager* s) => 
        (CreateDigitalInputCallbackHandle(s, (void**) ((byte*)s + 16)) ? 1 : 0) != 0;

    /// <summary>
    /// Tears down the proxy slot at offset 0 in two steps. First it resolves the slot as a
    /// callback-init handle and calls ResetCallbackInterface, then it frees the GCHandle and
    /// deletes the block. Returns false only when the slot was empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ResetAndReleaseDigitalInputHandle(CInteropManager* s)
    {
        DigitalInputHandle* local;
        IInteropCallbackInit init;
        var flag = true;
        var introduced4 = *(void**) s;
        init = null;
        void* pManagedInstance = introduced4;
        if (pManagedInstance != null)
        {
            // Uses the same stored pointer that FreeDigitalInputHandle frees below, so the reset
            // must happen first; after the free the handle value could no longer be resolved.
            init = ResolveCallbackInit((CallbackInitHandle*) pManagedInstance);
        }
        if (init != null)
        {
            init.ResetCallbackInterface();
        }
        // Re-reads the slot, which the reset step does not change, so the same block is released.
        var num2 = *(DigitalInputHandle**)s;
        if (num2 != null)
        {
            local = num2;
            *(void**)s = null;
            if (local != null)
            {
                FreeDigitalInputHandle(local);
                delete(local);
            }
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Empties the offset-16 callback slot filled by EnsureDigitalInputCallbackHandle. Unlike the
    /// offset-0 teardown, it makes no ResetCallbackInterface call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseDigitalInputCallbackAtOffset(CInteropManager* s)
    {
        DigitalInputCallbackHandle* local;
        var flag = true;
        var num = *(DigitalInputCallbackHandle**)((byte*)s + 16);
        if (num != null)
        {
            local = num;
            *(void**)((byte*)s + 16) = null;
            if (local != null)
            {
                FreeDigitalInputCallbackHandle(local);
                delete(local);
            }
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Fills only an empty slot. If *p_rpManagedInstance is already set it returns false and
    /// allocates nothing, so repeated Ensure calls keep the first proxy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CreateDigitalInputHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalInputHandle* local2;
        DigitalInputHandle* local3;
        var flag = false;
        if (*p_rpManagedInstance == null)
        {
            var local = new DigitalInputProxy();
            // Native block that holds only the GCHandle pointer.
            local2 = (DigitalInputHandle*) @new(4u);
            // disposing turns true once the block is either filled or known to be null. If
            // GCHandle.Alloc throws first, the finally clause deletes the raw block and the
            // exception propagates with the slot untouched.
            var disposing = false;
            try
            {
                if (local2 != null)
                {
                    *(void**)local2 = GCHandle.ToIntPtr(GCHandle.Alloc(local)).ToPointer();
                    local3 = local2;
                    disposing = true;
                }
                else
                {
                    // When @new yields null, the slot is still written with null and the method
                    // returns true.
                    local3 = null;
                    disposing = true;
                }
            }
            finally
            {
                if (!disposing)
                {
                    delete(local2);
                }
            }
            *p_rpManagedInstance = local3;
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Same creation steps as CreateDigitalInputHandle, but the GCHandle targets a fresh
    /// DigitalInputProxyCallbackWrapper.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CreateDigitalInputCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalInputCallbackHandle* local2;
        DigitalInputCallbackHandle* local3;
        var flag = false;
        if (*p_rpManagedInstance == null)
        {
            var callback = new DigitalInputProxyCallbackWrapper();
            local2 = (DigitalInputCallbackHandle*) @new(4u);
            var disposing = false;
            try
            {
                if (local2 != null)
                {
                    *(void**)local2 = GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToPointer();
                    local3 = local2;
                    disposing = true;
                }
                else
                {
                    local3 = null;
                    disposing = true;
                }
            }
            finally
            {
                if (!disposing)
                {
                    delete(local2);
                }
            }
            *p_rpManagedInstance = local3;
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Resets the callback interface of the object behind the slot but keeps the handle, so the
    /// block stays valid and still needs a Release call. An empty slot does nothing.
    /// </summary>
    internal unsafe static void ResetDigitalInputCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        var introduced4 = *p_rpManagedInstance;
        IInteropCallbackInit local2 = null;
        void* pManagedInstance = introduced4;
        if (pManagedInstance != null)
        {
            local2 = ResolveCallbackInit((CallbackInitHandle*) pManagedInstance);
        }
        if (local2 != null)
        {
            local2.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Release for a caller-supplied slot; false means the slot was already empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseDigitalInputHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalInputHandle* local;
        var flag = false;
        var num = *(DigitalInputHandle**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                FreeDigitalInputHandle(local);
                delete(local);
            }
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Releases a callback-wrapper slot by the same clear, free and delete order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseDigitalInputCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalInputCallbackHandle* local;
        var flag = false;
        var num = *(DigitalInputCallbackHandle**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                FreeDigitalInputCallbackHandle(local);
                delete(local);
            }
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Bit 0 of t selects whether the block is deleted after its GCHandle is freed.
    /// </summary>
    internal unsafe static void* DisposeDigitalInputHandle(DigitalInputHandle* s, uint t)
    {
        FreeDigitalInputHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Same handle-then-block order as DisposeDigitalInputHandle, for the callback-wrapper block.
    /// </summary>
    internal unsafe static void* DisposeDigitalInputCallbackHandle(DigitalInputCallbackHandle* s, uint t)
    {
        FreeDigitalInputCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Overwrites the block's first field with a new handle to t; free any earlier handle first.
    /// </summary>
    internal unsafe static DigitalInputHandle* AllocateDigitalInputHandle(DigitalInputHandle* s, DigitalInputProxy t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    /// <summary>
    /// Throws if the field is already null, since FromIntPtr rejects a zero value.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeDigitalInputHandle(DigitalInputHandle* s)
    {
        GCHandle.FromIntPtr(new System.IntPtr(*(void**)s)).Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Stores a GCHandle to the callback wrapper t, keeping it alive until
    /// FreeDigitalInputCallbackHandle.
    /// </summary>
    internal unsafe static DigitalInputCallbackHandle* AllocateDigitalInputCallbackHandle(DigitalInputCallbackHandle* s, DigitalInputProxyCallbackWrapper t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    /// <summary>
    /// Pairs with AllocateDigitalInputCallbackHandle and nulls the field so the block no longer
    /// refers to a freed handle.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static void FreeDigitalInputCallbackHandle(DigitalInputCallbackHandle* s)
    {
        GCHandle.FromIntPtr(new System.IntPtr(*(void**)s)).Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Like AssignDigitalInputProxyCallback, it returns s and reads nothing from t.
    /// </summary>
    internal unsafe static CIDigitalOutputProxyCallback* AssignDigitalOutputProxyCallback(CIDigitalOutputProxyCallback* s, CIDigitalOutputProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Creates the digital output proxy handle in the manager's offset-0 slot; false if that slot
    /// is taken.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EnsureDigitalOutputHandle(CInteropManager* s) => 
        (CreateDigitalOutputHandle(s, (void**) s) ? 1 : 0) != 0;

    /// <summary>
    /// Fills the offset-16 callback slot with a DigitalOutputProxyCallbackWrapper handle when it is
    /// empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EnsureDigitalOutputCallbackHandle(CInteropManager* s) => 
        (CreateDigitalOutputCallbackHandle(s, (void**) ((byte*)s + 16)) ? 1 : 0) != 0;

    /// <summary>
    /// Same reset-then-release teardown of the offset-0 slot as ResetAndReleaseDigitalInputHandle,
    /// for digital outputs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ResetAndReleaseDigitalOutputHandle(CInteropManager* s)
    {
        DigitalOutputHandle* local;
        IInteropCallbackInit init;
        var flag = true;
        var introduced4 = *(void**) s;
        init = null;
        void* pManagedInstance = introduced4;
        if (pManagedInstance != null)
        {
            init = ResolveCallbackInit((CallbackInitHandle*) pManagedInstance);
        }
        if (init != null)
        {
            init.ResetCallbackInterface();
        }
        var num2 = *(DigitalOutputHandle**)s;
        if (num2 != null)
        {
            local = num2;
            *(void**)s = null;
            if (local != null)
            {
                FreeDigitalOutputHandle(local);
                delete(local);
            }
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Clears byte offset 16 before freeing and returns false when it was already empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseDigitalOutputCallbackAtOffset(CInteropManager* s)
    {
        DigitalOutputCallbackHandle* local;
        var flag = true;
        var num = *(DigitalOutputCallbackHandle**)((byte*)s + 16);
        if (num != null)
        {
            local = num;
            *(void**)((byte*)s + 16) = null;
            if (local != null)
            {
                FreeDigitalOutputCallbackHandle(local);
                delete(local);
            }
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Creates a DigitalOutputProxy and its block only when the slot is empty; a throw from
    /// GCHandle.Alloc deletes the block in the finally clause.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CreateDigitalOutputHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalOutputHandle* local2;
        DigitalOutputHandle* local3;
        var flag = false;
        if (*p_rpManagedInstance == null)
        {
            var local = new DigitalOutputProxy();
            local2 = (DigitalOutputHandle*) @new(4u);
            var disposing = false;
            try
            {
                if (local2 != null)
                {
                    *(void**)local2 = GCHandle.ToIntPtr(GCHandle.Alloc(local)).ToPointer();
                    local3 = local2;
                    disposing = true;
                }
                else
                {
                    local3 = null;
                    disposing = true;
                }
            }
            finally
            {
                if (!disposing)
                {
                    delete(local2);
                }
            }
            *p_rpManagedInstance = local3;
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Callback-wrapper variant of CreateDigitalOutputHandle; a null block still yields true with a
    /// null slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CreateDigitalOutputCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalOutputCallbackHandle* local2;
        DigitalOutputCallbackHandle* local3;
        var flag = false;
        if (*p_rpManagedInstance == null)
        {
            var callback = new DigitalOutputProxyCallbackWrapper();
            local2 = (DigitalOutputCallbackHandle*) @new(4u);
            var disposing = false;
            try
            {
                if (local2 != null)
                {
                    *(void**)local2 = GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToPointer();
                    local3 = local2;
                    disposing = true;
                }
                else
                {
                    local3 = null;
                    disposing = true;
                }
            }
            finally
            {
                if (!disposing)
                {
                    delete(local2);
                }
            }
            *p_rpManagedInstance = local3;
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Calls ResetCallbackInterface only and leaves the slot and its block allocated.
    /// </summary>
    internal unsafe static void ResetDigitalOutputCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        var introduced4 = *p_rpManagedInstance;
        IInteropCallbackInit local2 = null;
        void* pManagedInstance = introduced4;
        if (pManagedInstance != null)
        {
            local2 = ResolveCallbackInit((CallbackInitHandle*) pManagedInstance);
        }
        if (local2 != null)
        {
            local2.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Returns true only if a handle was present and has now been freed and deleted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseDigitalOutputHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalOutputHandle* local;
        var flag = false;
        var num = *(DigitalOutputHandle**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                FreeDigitalOutputHandle(local);
                delete(local);
            }
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Releases the output callback slot using the clear, free and delete order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseDigitalOutputCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        DigitalOutputCallbackHandle* local;
        var flag = false;
        var num = *(DigitalOutputCallbackHandle**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                FreeDigitalOutputCallbackHandle(local);
                delete(local);
            }
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Handle freed unconditionally; the block is deleted only when bit 0 of t is set.
    /// </summary>
    internal unsafe static void* DisposeDigitalOutputHandle(DigitalOutputHandle* s, uint t)
    {
        FreeDigitalOutputHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Callback-block dispose; s is returned but is dangling when bit 0 of t was set.
    /// </summary>
    internal unsafe static void* DisposeDigitalOutputCallbackHandle(DigitalOutputCallbackHandle* s, uint t)
    {
        FreeDigitalOutputCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Writes a new GCHandle to t into the block's first field.
    /// </summary>
    internal unsafe static DigitalOutputHandle* AllocateDigitalOutputHandle(DigitalOutputHandle* s, DigitalOutputProxy t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    /// <summary>
    /// Frees the handle and nulls the field; a null field makes FromIntPtr throw.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeDigitalOutputHandle(DigitalOutputHandle* s)
    {
        GCHandle.FromIntPtr(new System.IntPtr(*(void**)s)).Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Stores the callback wrapper's GCHandle pointer in the block.
    /// </summary>
    internal unsafe static DigitalOutputCallbackHandle* AllocateDigitalOutputCallbackHandle(DigitalOutputCallbackHandle* s, DigitalOutputProxyCallbackWrapper t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    /// <summary>
    /// Frees the callback handle; each stored handle must be freed exactly once.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static void FreeDigitalOutputCallbackHandle(DigitalOutputCallbackHandle* s)
    {
        GCHandle.FromIntPtr(new System.IntPtr(*(void**)s)).Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Returns s and copies nothing from t.
    /// </summary>
    internal unsafe static CIParameterDictionaryProxyCallback* AssignParameterDictionaryProxyCallback(CIParameterDictionaryProxyCallback* s, CIParameterDictionaryProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Copies only the 32-bit value at byte offset 4 of t into s; every other byte of s keeps its
    /// contents. For example, if t holds 7 at offset 4, s holds 7 there afterwards. Returns s.
    /// </summary>
    internal unsafe static CParameterFilterProxyWrapper* CopyParameterFilterProxyState(CParameterFilterProxyWrapper* s, CParameterFilterProxyWrapper* t)
    {
        *(int*)((byte*)s + 4) = *(int*)((byte*)t + 4);
        return s;
    }

    /// <summary>
    /// Runs DestructParameterFilterProxyWrapper first, then deletes the block only when bit 0 of t
    /// is set.
    /// </summary>
    internal unsafe static void* DisposeParameterFilterProxyWrapper(CParameterFilterProxyWrapper* s, uint t)
    {
        DestructParameterFilterProxyWrapper(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Walks from the managed proxy to its native wrapper through its callback interface and the
    /// InteropCallbackWrapper that backs it. Returns null when the proxy is null, has no callback
    /// interface, or that interface is not an InteropCallbackWrapper.
    /// </summary>
    internal unsafe static CInteropWrapper* GetParameterFilterInteropWrapper(ParameterFilterProxy p_ManagedInstance)
    {
        InteropCallbackWrapper wrapper;
        IInteropCallback local;
        CInteropWrapper* local1 = null;
        if (p_ManagedInstance != null)
        {
            // This direct cast throws InvalidCastException if the proxy does not implement
            // IInteropCallbackInit, while the next step uses as and yields null instead.
            local = ((IInteropCallbackInit) p_ManagedInstance).GetCallbackInterface();
            if (local != null)
            {
                wrapper = local as InteropCallbackWrapper;
                if (wrapper != null)
                {
                    local1 = (CInteropWrapper*) wrapper.GetInteropWrapper();
                }
            }
        }
        return local1;
    }

    /// <summary>
    /// Reads the filter handle from the manager's offset-0 slot; null when the slot is empty.
    /// </summary>
    internal unsafe static ParameterFilterProxy ReadParameterFilterProxy(CInteropManager* s)
    {
        var introduced3 = *(void**)s;
        ParameterFilterProxy proxy = null;
        if (introduced3 != null)
        {
            proxy = ResolveParameterFilterProxy((FilterProxyHandle*) introduced3);
        }
        return proxy;
    }

    /// <summary>
    /// Null-tolerant lookup of a filter proxy from a caller-supplied block pointer.
    /// </summary>
    internal unsafe static ParameterFilterProxy GetParameterFilterProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        ParameterFilterProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = ResolveParameterFilterProxy((FilterProxyHandle*) p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Cast and freed-handle rules match the other Resolve methods.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ParameterFilterProxy ResolveParameterFilterProxy(FilterProxyHandle* s)
    {
        var ptr = GCHandle.FromIntPtr(new System.IntPtr(*(void**)s));
        return (ParameterFilterProxy)ptr.Target;
    }

    /// <summary>
    /// Fills the offset-0 slot with a ParameterDictionaryProxy handle only when empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EnsureParameterDictionaryHandle(CInteropManager* s) => 
        (CreateParameterDictionaryHandle(s, (void**) s) ? 1 : 0) != 0;

    /// <summary>
    /// The offset-16 callback slot holds an EntryHandleSlot block whose handle targets a
    /// ParameterDictionaryProxyCallbackWrapper.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EnsureParameterDictionaryCallbackHandle(CInteropManager* s) => 
        (CreateParameterDictionaryCallbackHandle(s, (void**) ((byte*)s + 16)) ? 1 : 0) != 0;

    /// <summary>
    /// Resets the callback interface and then releases the dictionary handle at offset 0; false
    /// when empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ResetAndReleaseParameterDictionaryHandle(CInteropManager* s)
    {
        ParameterDictionaryHandle* local;
        IInteropCallbackInit init;
        var flag = true;
        var introduced4 = *(void**) s;
        init = null;
        void* pManagedInstance = introduced4;
        if (pManagedInstance != null)
        {
            init = ResolveCallbackInit((CallbackInitHandle*) pManagedInstance);
        }
        if (init != null)
        {
            init.ResetCallbackInterface();
        }
        var num2 = *(ParameterDictionaryHandle**)s;
        if (num2 != null)
        {
            local = num2;
            *(void**)s = null;
            if (local != null)
            {
                FreeParameterDictionaryHandle(local);
                delete(local);
            }
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Empties the offset-16 slot through ReleaseEntryHandle, the freeing routine paired with
    /// EntryHandleSlot blocks, before deleting the block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseParameterDictionaryCallbackAtOffset(CInteropManager* s)
    {
        EntryHandleSlot* local;
        var flag = true;
        var num = *(EntryHandleSlot**)((byte*)s + 16);
        if (num != null)
        {
            local = num;
            *(void**)((byte*)s + 16) = null;
            if (local != null)
            {
                ReleaseEntryHandle(local);
                delete(local);
            }
        }
        else
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Resolves the offset-0 slot as a dictionary handle, or returns null if the slot is empty.
    /// </summary>
    internal unsafe static ParameterDictionaryProxy ReadParameterDictionaryProxy(CInteropManager* s)
    {
        var introduced3 = *(void**)s;
        ParameterDictionaryProxy proxy = null;
        if (introduced3 != null)
        {
            proxy = ResolveParameterDictionaryProxy((ParameterDictionaryHandle*) introduced3);
        }
        return proxy;
    }

    /// <summary>
    /// Reads the same offset-0 slot but interprets it as a ParameterEntryBaseHandle and resolves it
    /// with GetParameterEntryProxy.
    /// </summary>
    internal unsafe static ParameterEntryBaseProxy ReadParameterEntryBaseProxy(CInteropManager* s)
    {
        var introduced3 = *(void**)s;
        ParameterEntryBaseProxy proxy = null;
        if (introduced3 != null)
        {
            proxy = GetParameterEntryProxy((ParameterEntryBaseHandle*) introduced3);
        }
        return proxy;
    }

    /// <summary>
    /// Creates the dictionary proxy handle only in an empty slot; Alloc failure deletes the block
    /// via the finally clause.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CreateParameterDictionaryHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        ParameterDictionaryHandle* local2;
        ParameterDictionaryHandle* local3;
        var flag = false;
        if (*p_rpManagedInstance == null)
        {
            var local = new ParameterDictionaryProxy();
            local2 = (ParameterDictionaryHandle*) @new(4u);
            var disposing = false;
            try
            {
                if (local2 != null)
                {
                    *(void**)local2 = GCHandle.ToIntPtr(GCHandle.Alloc(local)).ToPointer();
                    local3 = local2;
                    disposing = true;
                }
                else
                {
                    local3 = null;
                    disposing = true;
                }
            }
            finally
            {
                if (!disposing)
                {
                    delete(local2);
                }
            }
            *p_rpManagedInstance = local3;
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Same pattern, but the block type is EntryHandleSlot and its handle targets a new callback
    /// wrapper.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CreateParameterDictionaryCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        EntryHandleSlot* local2;
        EntryHandleSlot* local3;
        var flag = false;
        if (*p_rpManagedInstance == null)
        {
            var callback = new ParameterDictionaryProxyCallbackWrapper();
            local2 = (EntryHandleSlot*) @new(4u);
            var disposing = false;
            try
            {
                if (local2 != null)
                {
                    *(void**)local2 = GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToPointer();
                    local3 = local2;
                    disposing = true;
                }
                else
                {
                    local3 = null;
                    disposing = true;
                }
            }
            finally
            {
                if (!disposing)
                {
                    delete(local2);
                }
            }
            *p_rpManagedInstance = local3;
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Only resets the callback interface; the handle remains allocated.
    /// </summary>
    internal unsafe static void ResetParameterDictionaryCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        var introduced4 = *p_rpManagedInstance;
        IInteropCallbackInit local2 = null;
        void* pManagedInstance = introduced4;
        if (pManagedInstance != null)
        {
            local2 = ResolveCallbackInit((CallbackInitHandle*) pManagedInstance);
        }
        if (local2 != null)
        {
            local2.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Returns true only when the slot held a handle that is now freed and deleted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseParameterDictionaryHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        ParameterDictionaryHandle* local;
        var flag = false;
        var num = *(ParameterDictionaryHandle**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                FreeParameterDictionaryHandle(local);
                delete(local);
            }
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// EntryHandleSlot blocks are released through ReleaseEntryHandle, then deleted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseParameterDictionaryCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        EntryHandleSlot* local;
        var flag = false;
        var num = *(EntryHandleSlot**)p_rpManagedInstance;
        if (num != null)
        {
            local = num;
            *p_rpManagedInstance = null;
            if (local != null)
            {
                ReleaseEntryHandle(local);
                delete(local);
            }
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Null pointer yields null; otherwise the block must hold a live handle.
    /// </summary>
    internal unsafe static ParameterDictionaryProxy GetParameterDictionaryProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        ParameterDictionaryProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = ResolveParameterDictionaryProxy((ParameterDictionaryHandle*) p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Resolves entry blocks through GetParameterEntryProxy rather than a Resolve method.
    /// </summary>
    internal unsafe static ParameterEntryBaseProxy GetParameterEntryBaseProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        ParameterEntryBaseProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetParameterEntryProxy((ParameterEntryBaseHandle*) p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Frees the dictionary handle and deletes the block when bit 0 of t is set.
    /// </summary>
    internal unsafe static void* DisposeParameterDictionaryHandle(ParameterDictionaryHandle* s, uint t)
    {
        FreeParameterDictionaryHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Uses ReleaseEntryHandle for the handle, then deletes the block when bit 0 of t is set.
    /// </summary>
    internal unsafe static void* DisposeParameterDictionaryCallbackHandle(EntryHandleSlot* s, uint t)
    {
        ReleaseEntryHandle(s);
        if ((t & 1) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Stores a GCHandle to t in the block, keeping the dictionary proxy alive until
    /// FreeParameterDictionaryHandle.
    /// </summary>
    internal unsafe static ParameterDictionaryHandle* AllocateParameterDictionaryHandle(ParameterDictionaryHandle* s, ParameterDictionaryProxy t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    /// <summary>
    /// Nulls the field after freeing, so the block no longer refers to a freed handle.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static void FreeParameterDictionaryHandle(ParameterDictionaryHandle* s)
    {
        GCHandle.FromIntPtr(new System.IntPtr(*(void**)s)).Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Throws InvalidCastException if the handle targets something other than a
    /// ParameterDictionaryProxy.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ParameterDictionaryProxy ResolveParameterDictionaryProxy(ParameterDictionaryHandle* s)
    {
        var ptr = GCHandle.FromIntPtr(new System.IntPtr(*(void**)s));
        return (ParameterDictionaryProxy)ptr.Target;
    }

    /// <summary>
    /// Writes the wrapper's GCHandle pointer into the EntryHandleSlot block and returns that block.
    /// </summary>
    internal unsafe static EntryHandleSlot* AllocateParameterDictionaryCallbackHandle(EntryHandleSlot* s, ParameterDictionaryProxyCallbackWrapper t)
    {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }
}
