/*
 * Bridges native interop code to managed proxy objects. Each Create method builds a managed proxy
 * or callback wrapper and keeps it alive through a GCHandle stored as an int in a 4-byte native
 * block, then writes the block's address into a caller-supplied slot. The matching Destroy and
 * Release methods zero that slot, free the GCHandle and delete the block; the Dispose methods free
 * the handle and delete the block only when asked. A Create call needs a zero slot, and teardown
 * zeroes the slot before freeing, so a filled slot holds one handle. Get methods turn a block back
 * into its proxy through the stored handle. The rest of the file is raw-pointer helpers for native
 * list, set, map and multimap nodes, which hold two link words at byte offsets 0 and 4 and a
 * wrapper pointer at offset 8; an iterator is just a node address.
 */
using System;
using System.Runtime.InteropServices;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;
using ObdeVik.ManagedProxy.DownloadManager;
using RalleTia.Managed.Interop;


internal partial class Module1
{
    /// <summary>
    /// If the slot already holds a nonzero value, returns false and leaves the slot alone.
    /// Otherwise it returns true, even when the native allocation yields null. In that case the
    /// slot is set to null, no GCHandle is made, and the new proxy is left for the garbage
    /// collector.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDiagnosticsTestProxy(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        if (*(int*)(p_rpManagedInstance) == 0)
        {
            DiagnosticsTestProxy proxy = new DiagnosticsTestProxy();
            // The block only ever holds one int: the GCHandle value for the proxy.
            DiagnosticsTestProxyHandle* allocated = (DiagnosticsTestProxyHandle*)@new(4u);
            DiagnosticsTestProxyHandle* result;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    // GCHandle.Alloc without a type argument makes a normal handle, so the proxy
                    // stays reachable until FreeDiagnosticsTestProxyHandle frees the handle,
                    // however long that is.
                    GCHandle temp = GCHandle.Alloc((object)proxy);
                    (*(int*)(allocated)) = (int)(IntPtr)temp;
                    result = allocated;
                }
                else
                {
                    result = null;
                }

                // Set as the last step of the try, so the finally can tell a finished setup from
                // one that threw partway through.
                completed = true;
            }
            finally
            {
                // If anything in the try threw, the raw block is deleted here so it does not leak.
                // The exception then keeps propagating, and the slot below is never written.
                if (completed == false)
                {
                    delete((void*)(allocated));
                }
            }

            (*(DiagnosticsTestProxyHandle**)(p_rpManagedInstance)) = result;
            // Reached only after a zero slot was filled, so true means the slot now holds either
            // the new block or null.
            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Same rules as CreateDiagnosticsTestProxy, except the object kept alive is a new
    /// DiagnosticsTestProxyCallbackWrapper and the block is typed as a
    /// DiagnosticsTestCallbackHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDiagnosticsTestCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        if (*(int*)(p_rpManagedInstance) == 0)
        {
            DiagnosticsTestProxyCallbackWrapper wrapper = new DiagnosticsTestProxyCallbackWrapper();
            DiagnosticsTestCallbackHandle* allocated = (DiagnosticsTestCallbackHandle*)@new(4u);
            DiagnosticsTestCallbackHandle* result;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    GCHandle temp = GCHandle.Alloc((object)wrapper);
                    (*(int*)(allocated)) = (int)(IntPtr)temp;
                    result = allocated;
                }
                else
                {
                    result = null;
                }

                // Marks the setup as finished, so the cleanup below deletes the block only after
                // an exception.
                completed = true;
            }
            finally
            {
                if (completed == false)
                {
                    delete((void*)(allocated));
                }
            }

            (*(DiagnosticsTestCallbackHandle**)(p_rpManagedInstance)) = result;
            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Reads the slot as a block address. If it is nonzero, resolves it with ResolveCallbackInit
    /// and calls ResetCallbackInterface on any result. An empty slot or a null resolution makes
    /// this a no-op. Nothing is freed, and the slot keeps its value.
    /// </summary>
    internal static unsafe void ResetDiagnosticsTestCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        IInteropCallbackInit callback;
        void* tempPointer = (void*)(*(int*)(p_rpManagedInstance));
        callback = null;
        if (tempPointer != null)
        {
            callback = ResolveCallbackInit((CallbackInitHandle*)(tempPointer));
        }

        if (callback != null)
        {
            callback.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Returns false for an empty slot. Otherwise it zeroes the slot first, so the caller never
    /// keeps a pointer to a freed block, then frees the handle, deletes the block and returns true.
    /// A second call on the same slot finds zero and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyDiagnosticsTestProxy(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        uint tempPointer;
        DiagnosticsTestProxyHandle* handle;
        tempPointer = (uint)(*(int*)(p_rpManagedInstance));
        if (tempPointer != 0)
        {
            handle = (DiagnosticsTestProxyHandle*)(tempPointer);
            (*(int*)(p_rpManagedInstance)) = 0;
            if (handle != null)
            {
                // The handle is freed before the block is deleted because
                // FreeDiagnosticsTestProxyHandle reads the handle value out of the block.
                Module1.FreeDiagnosticsTestProxyHandle(handle);
                delete((void*)(handle));
            }

            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Mirrors DestroyDiagnosticsTestProxy for a callback block, including zeroing the slot before
    /// anything is freed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyDiagnosticsTestCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        uint tempPointer;
        DiagnosticsTestCallbackHandle* handle;
        tempPointer = (uint)(*(int*)(p_rpManagedInstance));
        if (tempPointer != 0)
        {
            handle = (DiagnosticsTestCallbackHandle*)(tempPointer);
            (*(int*)(p_rpManagedInstance)) = 0;
            if (handle != null)
            {
                Module1.FreeDiagnosticsTestCallbackHandle(handle);
                delete((void*)(handle));
            }

            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Frees the GCHandle in s and deletes the block only when bit 0 of t is set, then returns s.
    /// With t = 1 or t = 3 the block is released; with t = 0 or t = 2 only the handle is freed and
    /// the memory stays with the caller. Once the block is deleted, the returned pointer must not
    /// be read.
    /// </summary>
    internal static unsafe void* DisposeDiagnosticsTestProxyHandle(DiagnosticsTestProxyHandle* s, uint t)
    {
        Module1.FreeDiagnosticsTestProxyHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)(s));
        }

        return s;
    }

    /// <summary>
    /// Same flag rule as DisposeDiagnosticsTestProxyHandle, applied to a callback block.
    /// </summary>
    internal static unsafe void* DisposeDiagnosticsTestCallbackHandle(DiagnosticsTestCallbackHandle* s, uint t)
    {
        Module1.FreeDiagnosticsTestCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)(s));
        }

        return s;
    }

    /// <summary>
    /// Writes a new normal GCHandle for p_Object into the first word of an existing block s and
    /// returns s. Any handle value already in that word is overwritten without being freed, so s
    /// should be new or already cleared.
    /// </summary>
    internal static unsafe DiagnosticsTestProxyHandle* InitDiagnosticsTestProxyHandle(DiagnosticsTestProxyHandle* s, DiagnosticsTestProxy p_Object)
    {
        GCHandle temp = GCHandle.Alloc((object)p_Object);
        (*(int*)(s)) = (int)(IntPtr)temp;
        return s;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the int in the block, frees it and zeroes the word. The word must
    /// hold a live handle: converting a zero IntPtr to GCHandle throws InvalidOperationException,
    /// so a second call on the same block throws.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeDiagnosticsTestProxyHandle(DiagnosticsTestProxyHandle* s)
    {
        IntPtr pointer = new IntPtr(*(int*)(s));
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        (*(int*)(s)) = 0;
    }

    /// <summary>
    /// Same as InitDiagnosticsTestProxyHandle for a callback wrapper block.
    /// </summary>
    internal static unsafe DiagnosticsTestCallbackHandle* InitDiagnosticsTestCallbackHandle(DiagnosticsTestCallbackHandle* s, DiagnosticsTestProxyCallbackWrapper p_Object)
    {
        GCHandle temp = GCHandle.Alloc((object)p_Object);
        (*(int*)(s)) = (int)(IntPtr)temp;
        return s;
    }

    /// <summary>
    /// Same contract as FreeDiagnosticsTestProxyHandle: it takes one live handle and leaves a zero
    /// word.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeDiagnosticsTestCallbackHandle(DiagnosticsTestCallbackHandle* s)
    {
        IntPtr pointer = new IntPtr(*(int*)(s));
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        (*(int*)(s)) = 0;
    }

    /// <summary>
    /// Copies only the second 4-byte word of p_Source, at byte offset 4, into s. The first word of
    /// s keeps whatever it held. Returns s.
    /// </summary>
    internal static unsafe CDownloadManagerProxyWrapper* CopyDownloadManagerProxyWrapper(CDownloadManagerProxyWrapper* s, CDownloadManagerProxyWrapper* p_Source)
    {
        (*((int*)(s) + 1)) = (*((int*)(p_Source) + 1));
        return s;
    }

    /// <summary>
    /// Runs DestroyDownloadManagerProxyWrapper on s, deletes s only when bit 0 of t is set, and
    /// returns s.
    /// </summary>
    internal static unsafe void* DisposeDownloadManagerProxyWrapper(CDownloadManagerProxyWrapper* s, uint t)
    {
        DestroyDownloadManagerProxyWrapper(s);
        if ((t & 1) != 0)
        {
            delete((void*)(s));
        }

        return s;
    }

    /// <summary>
    /// Uses the first word of the CInteropManager itself as the proxy slot, so that word must be
    /// zero for this to succeed. Passes back the result of CreateDownloadManagerProxy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDownloadManagerProxyInstance(CInteropManager* s)
    {
        bool returnValue = true;
        if (!CreateDownloadManagerProxy(s, (void**)(s)))
        {
            returnValue = false;
        }

        return returnValue;
    }

    /// <summary>
    /// The callback slot sits 16 bytes into the CInteropManager, separate from the proxy slot at
    /// offset 0. ReleaseDownloadManagerCallbackInstance reads the same offset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDownloadManagerCallbackInstance(CInteropManager* s)
    {
        bool returnValue = true;
        if (!CreateDownloadManagerCallback(s, (void**)((IntPtr)(s) + 16)))
        {
            returnValue = false;
        }

        return returnValue;
    }

    /// <summary>
    /// Tears down the proxy held in the manager's first word in two steps. First, the object
    /// resolved from that block is told to ResetCallbackInterface. Then the slot is zeroed, the
    /// handle freed and the block deleted. The reset must come first, because after the delete the
    /// slot no longer leads to a block. Returns false only when the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDownloadManagerProxyInstance(CInteropManager* s)
    {
        bool returnValue = true;
        DownloadManagerProxyHandle* localValue;
        IInteropCallbackInit callback;
        int tempPointer;
        void* instance;
        instance = (void*)(*(int*)(s));
        callback = null;
        if (instance != null)
        {
            // The proxy block is handed to ResolveCallbackInit as a CallbackInitHandle; the reset
            // below runs only if that call returns an object.
            callback = ResolveCallbackInit((CallbackInitHandle*)(instance));
        }

        if (callback != null)
        {
            callback.ResetCallbackInterface();
        }

        tempPointer = *(int*)(s);
        if (tempPointer != 0)
        {
            localValue = (DownloadManagerProxyHandle*)(tempPointer);
            (*(int*)(s)) = 0;
            if (localValue != null)
            {
                FreeDownloadManagerProxyHandle(localValue);
                delete((void*)(localValue));
            }
        }
        else
        {
            // Here an empty slot yields false. The Create methods instead yield false when the
            // slot is already filled.
            returnValue = false;
        }

        return returnValue;
    }

    /// <summary>
    /// Frees the callback block at offset 16 of the manager, zeroing that slot before the handle is
    /// freed and the block deleted. Unlike ReleaseDownloadManagerProxyInstance, it calls no reset
    /// first. Returns false when the slot is already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDownloadManagerCallbackInstance(CInteropManager* s)
    {
        bool returnValue = true;
        DownloadManagerCallbackHandle* localValue;
        uint tempPointer;
        tempPointer = (uint)(*(int*)((IntPtr)(s) + 16));
        if (tempPointer != 0)
        {
            localValue = (DownloadManagerCallbackHandle*)(tempPointer);
            (*(int*)((IntPtr)(s) + 16)) = 0;
            if (localValue != null)
            {
                FreeDownloadManagerCallbackHandle(localValue);
                delete((void*)(localValue));
            }
        }
        else
        {
            returnValue = false;
        }

        return returnValue;
    }

    /// <summary>
    /// Reads the proxy slot at offset 0 of the manager and returns the live DownloadManagerProxy,
    /// or null when the slot is zero. A nonzero slot must still point to a block with a live
    /// handle, or GetDownloadManagerProxyTarget throws.
    /// </summary>
    internal static unsafe DownloadManagerProxy GetDownloadManagerProxyInstance(CInteropManager* s)
    {
        void* tempPointer = (void*)(*(int*)(s));
        DownloadManagerProxy returnValue = null;
        if (tempPointer != null)
        {
            returnValue = GetDownloadManagerProxyTarget((DownloadManagerProxyHandle*)(tempPointer));
        }

        return returnValue;
    }

    /// <summary>
    /// Same create rules as CreateDiagnosticsTestProxy, applied to a DownloadManagerProxy. It
    /// returns false when the slot is already set, and true after writing a new block or null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDownloadManagerProxy(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        if (*(int*)(p_rpManagedInstance) == 0)
        {
            DownloadManagerProxy proxy = new DownloadManagerProxy();
            DownloadManagerProxyHandle* allocated = (DownloadManagerProxyHandle*)@new(4u);
            DownloadManagerProxyHandle* result;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    // The stored int is the only link to the proxy. GetDownloadManagerProxyTarget
                    // and FreeDownloadManagerProxyHandle rebuild the GCHandle from this same
                    // value.
                    GCHandle temp = GCHandle.Alloc((object)proxy);
                    (*(int*)(allocated)) = (int)(IntPtr)temp;
                    result = allocated;
                }
                else
                {
                    result = null;
                }

                completed = true;
            }
            finally
            {
                // On an exception inside the try, the half-built block is deleted and the slot is
                // never written.
                if (completed == false)
                {
                    delete((void*)(allocated));
                }
            }

            (*(DownloadManagerProxyHandle**)(p_rpManagedInstance)) = result;
            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Same as CreateDownloadManagerProxy but keeps a DownloadManagerProxyCallbackWrapper alive.
    /// CreateDownloadManagerCallbackInstance calls it with the slot at offset 16 of the manager.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDownloadManagerCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        if (*(int*)(p_rpManagedInstance) == 0)
        {
            DownloadManagerProxyCallbackWrapper wrapper = new DownloadManagerProxyCallbackWrapper();
            DownloadManagerCallbackHandle* allocated = (DownloadManagerCallbackHandle*)@new(4u);
            DownloadManagerCallbackHandle* result;
            bool completed = false;
            try
            {
                if (allocated != null)
                {
                    GCHandle temp = GCHandle.Alloc((object)wrapper);
                    (*(int*)(allocated)) = (int)(IntPtr)temp;
                    result = allocated;
                }
                else
                {
                    result = null;
                }

                completed = true;
            }
            finally
            {
                if (completed == false)
                {
                    delete((void*)(allocated));
                }
            }

            (*(DownloadManagerCallbackHandle**)(p_rpManagedInstance)) = result;
            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Resets the callback interface of the object behind the slot when the slot is nonzero and
    /// ResolveCallbackInit returns an object. Frees nothing and leaves the slot as is.
    /// </summary>
    internal static unsafe void ResetDownloadManagerCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        IInteropCallbackInit callback;
        void* tempPointer = (void*)(*(int*)(p_rpManagedInstance));
        callback = null;
        if (tempPointer != null)
        {
            callback = ResolveCallbackInit((CallbackInitHandle*)(tempPointer));
        }

        if (callback != null)
        {
            callback.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Returns false on an empty slot. Otherwise it clears the slot, frees the handle, deletes the
    /// block and returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyDownloadManagerProxy(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        uint tempPointer;
        DownloadManagerProxyHandle* handle;
        tempPointer = (uint)(*(int*)(p_rpManagedInstance));
        if (tempPointer != 0)
        {
            handle = (DownloadManagerProxyHandle*)(tempPointer);
            (*(int*)(p_rpManagedInstance)) = 0;
            if (handle != null)
            {
                Module1.FreeDownloadManagerProxyHandle(handle);
                // The delete follows the free because the free still reads the handle word inside
                // this block.
                delete((void*)(handle));
            }

            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Callback counterpart of DestroyDownloadManagerProxy, with the same clear-the-slot-first
    /// order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyDownloadManagerCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool returnValue = false;
        uint tempPointer;
        DownloadManagerCallbackHandle* handle;
        tempPointer = (uint)(*(int*)(p_rpManagedInstance));
        if (tempPointer != 0)
        {
            handle = (DownloadManagerCallbackHandle*)(tempPointer);
            (*(int*)(p_rpManagedInstance)) = 0;
            if (handle != null)
            {
                Module1.FreeDownloadManagerCallbackHandle(handle);
                delete((void*)(handle));
            }

            returnValue = true;
        }

        return returnValue;
    }

    /// <summary>
    /// Unlike GetDownloadManagerProxyInstance, this takes the block address itself rather than a
    /// slot holding it. A null address gives null.
    /// </summary>
    internal static unsafe DownloadManagerProxy GetDownloadManagerProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        DownloadManagerProxy returnValue = null;
        if (p_pManagedInstance != null)
        {
            returnValue = GetDownloadManagerProxyTarget((DownloadManagerProxyHandle*)(p_pManagedInstance));
        }

        return returnValue;
    }

    /// <summary>
    /// Frees the proxy handle, deletes the block only when bit 0 of t is set, and returns s.
    /// </summary>
    internal static unsafe void* DisposeDownloadManagerProxyHandle(DownloadManagerProxyHandle* s, uint t)
    {
        Module1.FreeDownloadManagerProxyHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)(s));
        }

        return s;
    }

    /// <summary>
    /// Same flag handling for a callback block. Since only bit 0 is tested, t = 3 also deletes.
    /// </summary>
    internal static unsafe void* DisposeDownloadManagerCallbackHandle(DownloadManagerCallbackHandle* s, uint t)
    {
        Module1.FreeDownloadManagerCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)(s));
        }

        return s;
    }

    /// <summary>
    /// Overwrites the first word of s with a new handle for p_Object. Each call should be matched
    /// by exactly one FreeDownloadManagerProxyHandle.
    /// </summary>
    internal static unsafe DownloadManagerProxyHandle* InitDownloadManagerProxyHandle(DownloadManagerProxyHandle* s, DownloadManagerProxy p_Object)
    {
        GCHandle temp = GCHandle.Alloc((object)p_Object);
        (*(int*)(s)) = (int)(IntPtr)temp;
        return s;
    }

    /// <summary>
    /// Needs a live handle in s. It zeroes the word after freeing, so a later
    /// GetDownloadManagerProxyTarget on this block throws InvalidOperationException instead of
    /// reaching a freed handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeDownloadManagerProxyHandle(DownloadManagerProxyHandle* s)
    {
        IntPtr pointer = new IntPtr(*(int*)(s));
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        (*(int*)(s)) = 0;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the block's int and casts its Target. The cast throws
    /// InvalidCastException if the handle refers to another type, such as a
    /// DownloadManagerProxyCallbackWrapper.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DownloadManagerProxy GetDownloadManagerProxyTarget(DownloadManagerProxyHandle* s)
    {
        IntPtr temp = new IntPtr(*(int*)(s));
        GCHandle handle = (GCHandle)temp;
        return (DownloadManagerProxy)(handle.Target);
    }

    /// <summary>
    /// Same as InitDownloadManagerProxyHandle for a callback wrapper.
    /// </summary>
    internal static unsafe DownloadManagerCallbackHandle* InitDownloadManagerCallbackHandle(DownloadManagerCallbackHandle* s, DownloadManagerProxyCallbackWrapper p_Object)
    {
        GCHandle temp = GCHandle.Alloc((object)p_Object);
        (*(int*)(s)) = (int)(IntPtr)temp;
        return s;
    }

    /// <summary>
    /// Frees the callback wrapper handle and zeroes the word. A second call on the same block
    /// throws, as with FreeDownloadManagerProxyHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeDownloadManagerCallbackHandle(DownloadManagerCallbackHandle* s)
    {
        IntPtr pointer = new IntPtr(*(int*)(s));
        GCHandle handle = (GCHandle)pointer;
        handle.Free();
        (*(int*)(s)) = 0;
    }

    /// <summary>
    /// Returns s without reading p_Source.
    /// </summary>
    internal static unsafe CIDownloadManagerProxyCallback* CopyDownloadManagerProxyCallback(CIDownloadManagerProxyCallback* s, CIDownloadManagerProxyCallback* p_Source)
    {
        return s;
    }

    /// <summary>
    /// Runs DestroyDtmAxisProxyWrapper on s, deletes s only when bit 0 of t is set, and returns s.
    /// </summary>
    internal static unsafe void* DisposeDtmAxisProxyWrapper(CDtmAxisProxyWrapper* s, uint t)
    {
        DestroyDtmAxisProxyWrapper(s);
        if ((t & 1) != 0)
        {
            delete((void*)(s));
        }

        return s;
    }

    internal static unsafe CIDtmAxisProxyCallback* CopyDtmAxisProxyCallback(CIDtmAxisProxyCallback* s, CIDtmAxisProxyCallback* p_Source)
    {
        return s;
    }

    /// <summary>
    /// Copies the container's first word into the iterator, so the begin iterator holds whatever
    /// node address the container stores there. Returns the iterator.
    /// </summary>
    internal static unsafe std.ListIterator3* ListBeginIterator(std.ListBase* s, std.ListIterator3* iterator)
    {
        (*(int*)(iterator)) = (*(int*)(s));
        return iterator;
    }

    /// <summary>
    /// Deletes the node whose address is in the head's first word. The word itself is not cleared,
    /// so the head must not be used to reach that node again.
    /// </summary>
    internal static unsafe void FreeListHead(std.ListNodeHead* s)
    {
        delete((void*)(*(int*)(s)));
    }

    internal static unsafe std.NativeOperatorHelperTwelve* CopyListAllocator(std.NativeOperatorHelperTwelve* s, std.NativeOperatorHelperTwelve* source)
    {
        return s;
    }

    /// <summary>
    /// Same as ListBeginIterator for a set: the iterator takes the container's first word.
    /// </summary>
    internal static unsafe std.SetIterator* SetBeginIterator(std.SetBase* s, std.SetIterator* iterator)
    {
        (*(int*)(iterator)) = (*(int*)(s));
        return iterator;
    }

    /// <summary>
    /// Deletes the node addressed by the set head's first word without clearing that word.
    /// </summary>
    internal static unsafe void FreeSetHead(std.SetNodeHead* s)
    {
        delete((void*)(*(int*)(s)));
    }

    internal static unsafe std.NativeOperatorHelperThirteen* CopySetAllocator(std.NativeOperatorHelperThirteen* s, std.NativeOperatorHelperThirteen* source)
    {
        return s;
    }

    /// <summary>
    /// Map version of the begin helper: the container's first word becomes the iterator's node
    /// address.
    /// </summary>
    internal static unsafe std.MapIterator* MapBeginIterator(std.MapBase* s, std.MapIterator* iterator)
    {
        (*(int*)(iterator)) = (*(int*)(s));
        return iterator;
    }

    /// <summary>
    /// Deletes the node addressed by the map head's first word without clearing that word.
    /// </summary>
    internal static unsafe void FreeMapHead(std.MapNodeHead* s)
    {
        delete((void*)(*(int*)(s)));
    }

    internal static unsafe std.NativeOperatorHelperFourteen* CopyMapAllocator(std.NativeOperatorHelperFourteen* s, std.NativeOperatorHelperFourteen* source)
    {
        return s;
    }

    /// <summary>
    /// Multimap version of the begin helper: the container's first word becomes the iterator's node
    /// address.
    /// </summary>
    internal static unsafe std.MultimapIterator* MultimapBeginIterator(std.MultimapBase* s, std.MultimapIterator* iterator)
    {
        (*(int*)(iterator)) = (*(int*)(s));
        return iterator;
    }

    /// <summary>
    /// Deletes the node addressed by the multimap head's first word without clearing that word.
    /// </summary>
    internal static unsafe void FreeMultimapHead(std.MultimapNodeHead* s)
    {
        delete((void*)(*(int*)(s)));
    }

    internal static unsafe std.NativeOperatorHelperFifteen* CopyMultimapAllocator(std.NativeOperatorHelperFifteen* s, std.NativeOperatorHelperFifteen* source)
    {
        return s;
    }

    /// <summary>
    /// The next link is the node's first word, so the node address cast to a pointer-to-pointer
    /// already addresses it.
    /// </summary>
    internal static unsafe std.ListNode._Node** ListNodeNext(std.ListNode._Node* _Pnode)
    {
        return ((std.ListNode._Node**)(_Pnode));
    }

    /// <summary>
    /// The previous link is the second word, 4 bytes in. For example, a node at 0x1000 has its
    /// previous link at 0x1004.
    /// </summary>
    internal static unsafe std.ListNode._Node** ListNodePrevious(std.ListNode._Node* _Pnode)
    {
        return ((std.ListNode._Node**)((IntPtr)(_Pnode) + 4));
    }

    internal static unsafe std.ListNode* InitListNode(std.ListNode* s, std.NativeOperatorHelperTwelve* _Al)
    {
        return s;
    }

    /// <summary>
    /// Frees the node block with delete.
    /// </summary>
    internal static unsafe void DeallocateListNode(std.ListNodeAllocator2* s, std.ListNode._Node* _Ptr, uint count)
    {
        delete((void*)(_Ptr));
    }

    /// <summary>
    /// Delegates to AllocateListNodeStorage, passing _Count and null as its second argument.
    /// </summary>
    internal static unsafe std.ListNode._Node* AllocateListNode(std.ListNodeAllocator2* s, uint _Count)
    {
        return AllocateListNodeStorage(_Count, null);
    }

    /// <summary>
    /// Set nodes share the list layout: the next link at offset 0.
    /// </summary>
    internal static unsafe std.SetNode._Node** SetNodeNext(std.SetNode._Node* _Pnode)
    {
        return ((std.SetNode._Node**)(_Pnode));
    }

    /// <summary>
    /// The previous link is 4 bytes into the set node.
    /// </summary>
    internal static unsafe std.SetNode._Node** SetNodePrevious(std.SetNode._Node* _Pnode)
    {
        return ((std.SetNode._Node**)((IntPtr)(_Pnode) + 4));
    }

    internal static unsafe std.SetNode* InitSetNode(std.SetNode* s, std.NativeOperatorHelperThirteen* _Al)
    {
        return s;
    }

    internal static unsafe void DeallocateSetNode(std.SetNodeAllocator* s, std.SetNode._Node* _Ptr, uint count)
    {
        delete((void*)(_Ptr));
    }

    /// <summary>
    /// Delegates to AllocateSetNodeStorage, passing _Count and null.
    /// </summary>
    internal static unsafe std.SetNode._Node* AllocateSetNode(std.SetNodeAllocator* s, uint _Count)
    {
        return AllocateSetNodeStorage(_Count, null);
    }

    /// <summary>
    /// Map node next link at offset 0, the same layout as list nodes.
    /// </summary>
    internal static unsafe std.MapNode._Node** MapNodeNext(std.MapNode._Node* _Pnode)
    {
        return ((std.MapNode._Node**)(_Pnode));
    }

    internal static unsafe std.MapNode._Node** MapNodePrevious(std.MapNode._Node* _Pnode)
    {
        // The previous link is 4 bytes into the map node.
        return ((std.MapNode._Node**)((IntPtr)(_Pnode) + 4));
    }

    internal static unsafe std.MapNode* InitMapNode(std.MapNode* s, std.NativeOperatorHelperFourteen* _Al)
    {
        return s;
    }

    internal static unsafe void DeallocateMapNode(std.MapNodeAllocator* s, std.MapNode._Node* _Ptr, uint count)
    {
        delete((void*)(_Ptr));
    }

    internal static unsafe std.MapNode._Node* AllocateMapNode(std.MapNodeAllocator* s, uint _Count)
    {
        // Delegates to AllocateMapNodeStorage, passing _Count and null.
        return AllocateMapNodeStorage(_Count, null);
    }

    /// <summary>
    /// Multimap node next link at offset 0.
    /// </summary>
    internal static unsafe std.MultimapNode._Node** MultimapNodeNext(std.MultimapNode._Node* _Pnode)
    {
        return ((std.MultimapNode._Node**)(_Pnode));
    }

    internal static unsafe std.MultimapNode._Node** MultimapNodePrevious(std.MultimapNode._Node* _Pnode)
    {
        // The previous link is 4 bytes into the multimap node.
        return ((std.MultimapNode._Node**)((IntPtr)(_Pnode) + 4));
    }

    internal static unsafe std.MultimapNode* InitMultimapNode(std.MultimapNode* s, std.NativeOperatorHelperFifteen* _Al)
    {
        return s;
    }

    internal static unsafe void DeallocateMultimapNode(std.MultimapNodeAllocator* s, std.MultimapNode._Node* _Ptr, uint count)
    {
        delete((void*)(_Ptr));
    }

    internal static unsafe std.MultimapNode._Node* AllocateMultimapNode(std.MultimapNodeAllocator* s, uint _Count)
    {
        // Delegates to AllocateMultimapNodeStorage, passing _Count and null.
        return AllocateMultimapNodeStorage(_Count, null);
    }

    /// <summary>
    /// Stores the node address as the iterator's only word. This is why the Equals and NotEquals
    /// helpers below compare just that word.
    /// </summary>
    internal static unsafe std.ListNodeIteratorInit* InitListNodeIterator(std.ListNodeIteratorInit* s, std.ListNode._Node* _Pnode, std.ListNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    /// <summary>
    /// Same single-word setup for a list iterator.
    /// </summary>
    internal static unsafe std.ListIterator3* InitListIterator(std.ListIterator3* s, std.ListNode._Node* _Pnode, std.ListNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.SetNodeIteratorInit* InitSetNodeIterator(std.SetNodeIteratorInit* s, std.SetNode._Node* _Pnode, std.SetNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.SetIterator* InitSetIterator(std.SetIterator* s, std.SetNode._Node* _Pnode, std.SetNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.MapNodeIteratorInit* InitMapNodeIterator(std.MapNodeIteratorInit* s, std.MapNode._Node* _Pnode, std.MapNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.MapIterator* InitMapIterator(std.MapIterator* s, std.MapNode._Node* _Pnode, std.MapNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.MultimapNodeIteratorInit* InitMultimapNodeIterator(std.MultimapNodeIteratorInit* s, std.MultimapNode._Node* _Pnode, std.MultimapNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.MultimapIterator* InitMultimapIterator(std.MultimapIterator* s, std.MultimapNode._Node* _Pnode, std.MultimapNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    /// <summary>
    /// A node pointer is the same single word as an iterator. GetListNode reads it back.
    /// </summary>
    internal static unsafe std.ListNodePtr* InitListNodePtr(std.ListNodePtr* s, std.ListNode._Node* _Pnode, std.ListNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.SetNodePtr* InitSetNodePtr(std.SetNodePtr* s, std.SetNode._Node* _Pnode, std.SetNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.MapNodePtr* InitMapNodePtr(std.MapNodePtr* s, std.MapNode._Node* _Pnode, std.MapNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    internal static unsafe std.MultimapNodePtr* InitMultimapNodePtr(std.MultimapNodePtr* s, std.MultimapNode._Node* _Pnode, std.MultimapNodeHead* _Plist)
    {
        (*(int*)(s)) = (int)(_Pnode);
        return s;
    }

    /// <summary>
    /// The default forward_iterator_tag value carries no data. It only selects the forward-iterator
    /// overload of ListInsertRangeTagged.
    /// </summary>
    internal static unsafe void ListInsertRange(std.ListBase* s, std.ListIterator3 _Where, std.ListIterator3 _First, std.ListIterator3 _Last)
    {
        std.forward_iterator_tag category = default(std.forward_iterator_tag);
        ListInsertRangeTagged(s, _Where, _First, _Last, category);
    }

    /// <summary>
    /// Selects the input_iterator_tag overload of ListConstructRangeTagged.
    /// </summary>
    internal static unsafe void ListConstructRange(std.ListBase* s, std.ListIterator3 _First, std.ListIterator3 _Last)
    {
        std.input_iterator_tag category = default(std.input_iterator_tag);
        ListConstructRangeTagged(s, _First, _Last, category);
    }

    /// <summary>
    /// Selects the forward-iterator overload of SetInsertRangeTagged.
    /// </summary>
    internal static unsafe void SetInsertRange(std.SetBase* s, std.SetIterator _Where, std.SetIterator _First, std.SetIterator _Last)
    {
        std.forward_iterator_tag category = default(std.forward_iterator_tag);
        SetInsertRangeTagged(s, _Where, _First, _Last, category);
    }

    internal static unsafe void SetConstructRange(std.SetBase* s, std.SetIterator _First, std.SetIterator _Last)
    {
        std.input_iterator_tag category = default(std.input_iterator_tag);
        SetConstructRangeTagged(s, _First, _Last, category);
    }

    /// <summary>
    /// Selects the forward-iterator overload of MapInsertRangeTagged.
    /// </summary>
    internal static unsafe void MapInsertRange(std.MapBase* s, std.MapIterator _Where, std.MapIterator _First, std.MapIterator _Last)
    {
        std.forward_iterator_tag category = default(std.forward_iterator_tag);
        MapInsertRangeTagged(s, _Where, _First, _Last, category);
    }

    internal static unsafe void MapConstructRange(std.MapBase* s, std.MapIterator _First, std.MapIterator _Last)
    {
        std.input_iterator_tag category = default(std.input_iterator_tag);
        MapConstructRangeTagged(s, _First, _Last, category);
    }

    internal static unsafe void MultimapInsertRange(std.MultimapBase* s, std.MultimapIterator _Where, std.MultimapIterator _First, std.MultimapIterator _Last)
    {
        std.forward_iterator_tag category = default(std.forward_iterator_tag);
        MultimapInsertRangeTagged(s, _Where, _First, _Last, category);
    }

    /// <summary>
    /// Selects the input-iterator overload of MultimapConstructRangeTagged.
    /// </summary>
    internal static unsafe void MultimapConstructRange(std.MultimapBase* s, std.MultimapIterator _First, std.MultimapIterator _Last)
    {
        std.input_iterator_tag category = default(std.input_iterator_tag);
        MultimapConstructRangeTagged(s, _First, _Last, category);
    }

    internal static unsafe void DestroyListNodeAt(std.ListNodeAllocator2* _Alval, std.ListNode._Node* _Pdest)
    {
    }

    internal static unsafe std.ListNodeAllocator2* InitListNodeAllocator(std.ListNodeAllocator2* s, std.NativeOperatorHelperTwelve* source)
    {
        return s;
    }

    internal static unsafe void DestroySetNodeAt(std.SetNodeAllocator* _Alval, std.SetNode._Node* _Pdest)
    {
    }

    internal static unsafe std.SetNodeAllocator* InitSetNodeAllocator(std.SetNodeAllocator* s, std.NativeOperatorHelperThirteen* source)
    {
        return s;
    }

    internal static unsafe void DestroyMapNodeAt(std.MapNodeAllocator* _Alval, std.MapNode._Node* _Pdest)
    {
    }

    internal static unsafe std.MapNodeAllocator* InitMapNodeAllocator(std.MapNodeAllocator* s, std.NativeOperatorHelperFourteen* source)
    {
        return s;
    }

    internal static unsafe void DestroyMultimapNodeAt(std.MultimapNodeAllocator* _Alval, std.MultimapNode._Node* _Pdest)
    {
    }

    internal static unsafe std.MultimapNodeAllocator* InitMultimapNodeAllocator(std.MultimapNodeAllocator* s, std.NativeOperatorHelperFifteen* source)
    {
        return s;
    }

    internal static unsafe void DestroyListNode(std.ListNodeAllocator2* s, std.ListNode._Node* _Ptr)
    {
    }

    internal static unsafe void DestroySetNode(std.SetNodeAllocator* s, std.SetNode._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyMapNode(std.MapNodeAllocator* s, std.MapNode._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyMultimapNode(std.MultimapNodeAllocator* s, std.MultimapNode._Node* _Ptr)
    {
    }

    /// <summary>
    /// Returns the tag pointer s it was given.
    /// </summary>
    internal static unsafe std.bidirectional_iterator_tag* GetListIteratorCategory(std.bidirectional_iterator_tag* s, std.ListIterator3* iterator)
    {
        return s;
    }

    internal static unsafe std.bidirectional_iterator_tag* GetSetIteratorCategory(std.bidirectional_iterator_tag* s, std.SetIterator* iterator)
    {
        return s;
    }

    internal static unsafe std.bidirectional_iterator_tag* GetMapIteratorCategory(std.bidirectional_iterator_tag* s, std.MapIterator* iterator)
    {
        return s;
    }

    internal static unsafe std.bidirectional_iterator_tag* GetMultimapIteratorCategory(std.bidirectional_iterator_tag* s, std.MultimapIterator* iterator)
    {
        return s;
    }

    internal static unsafe void ReleaseListNode(std.ListNode._Node* _Ptr)
    {
    }

    internal static unsafe void ReleaseSetNode(std.SetNode._Node* _Ptr)
    {
    }

    internal static unsafe void ReleaseMapNode(std.MapNode._Node* _Ptr)
    {
    }

    internal static unsafe void ReleaseMultimapNode(std.MultimapNode._Node* _Ptr)
    {
    }

    /// <summary>
    /// Reads the node address from the iterator and adds 8 to reach the stored wrapper pointer,
    /// just past the two link words. A node at 0x2000 yields 0x2008; the addition is on the int
    /// value, so it means 8 bytes.
    /// </summary>
    internal static unsafe CDataRecorderProxyWrapper** ListIteratorValue(std.ListIterator3* s)
    {
        return (CDataRecorderProxyWrapper**)(*(int*)(s) + 8);
    }

    /// <summary>
    /// Two iterators differ exactly when they hold different node addresses; nothing else about
    /// them is compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListIteratorNotEquals(std.ListIterator3* s, std.ListIterator3* _Right)
    {
        return (*(int*)(s)) != (*(int*)(_Right));
    }

    /// <summary>
    /// Same offset-8 value lookup as ListIteratorValue, for a set node.
    /// </summary>
    internal static unsafe CInputsOutputsProxyWrapper** SetIteratorValue(std.SetIterator* s)
    {
        return (CInputsOutputsProxyWrapper**)(*(int*)(s) + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetIteratorNotEquals(std.SetIterator* s, std.SetIterator* _Right)
    {
        return (*(int*)(s)) != (*(int*)(_Right));
    }

    /// <summary>
    /// Same offset-8 value lookup, for a map node.
    /// </summary>
    internal static unsafe CConnectorsProxyWrapper** MapIteratorValue(std.MapIterator* s)
    {
        return (CConnectorsProxyWrapper**)(*(int*)(s) + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MapIteratorNotEquals(std.MapIterator* s, std.MapIterator* _Right)
    {
        return (*(int*)(s)) != (*(int*)(_Right));
    }

    /// <summary>
    /// Same offset-8 value lookup, for a multimap node.
    /// </summary>
    internal static unsafe CParameterUnitsProxyWrapper** MultimapIteratorValue(std.MultimapIterator* s)
    {
        return (CParameterUnitsProxyWrapper**)(*(int*)(s) + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MultimapIteratorNotEquals(std.MultimapIterator* s, std.MultimapIterator* _Right)
    {
        return (*(int*)(s)) != (*(int*)(_Right));
    }

    /// <summary>
    /// Same offset 8 as ListIteratorValue, but starting from a node instead of an iterator.
    /// </summary>
    internal static unsafe CDataRecorderProxyWrapper** ListNodeValue(std.ListNode._Node* _Pnode)
    {
        return (CDataRecorderProxyWrapper**)((IntPtr)(_Pnode) + 8);
    }

    internal static unsafe CInputsOutputsProxyWrapper** SetNodeValue(std.SetNode._Node* _Pnode)
    {
        return (CInputsOutputsProxyWrapper**)((IntPtr)(_Pnode) + 8);
    }

    internal static unsafe CConnectorsProxyWrapper** MapNodeValue(std.MapNode._Node* _Pnode)
    {
        return (CConnectorsProxyWrapper**)((IntPtr)(_Pnode) + 8);
    }

    internal static unsafe CParameterUnitsProxyWrapper** MultimapNodeValue(std.MultimapNode._Node* _Pnode)
    {
        return (CParameterUnitsProxyWrapper**)((IntPtr)(_Pnode) + 8);
    }

    /// <summary>
    /// The complement of ListIteratorNotEquals: iterators are equal when they hold the same node
    /// address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListIteratorEquals(std.ListIterator3* s, std.ListIterator3* _Right)
    {
        return (*(int*)(s)) == (*(int*)(_Right));
    }

    /// <summary>
    /// Returns the node address held in the node pointer's first word, the value InitListNodePtr
    /// wrote.
    /// </summary>
    internal static unsafe std.ListNode._Node* GetListNode(std.ListNodePtr* s)
    {
        return (std.ListNode._Node*)(*(int*)(s));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetIteratorEquals(std.SetIterator* s, std.SetIterator* _Right)
    {
        return (*(int*)(s)) == (*(int*)(_Right));
    }

    internal static unsafe std.SetNode._Node* GetSetNode(std.SetNodePtr* s)
    {
        return (std.SetNode._Node*)(*(int*)(s));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MapIteratorEquals(std.MapIterator* s, std.MapIterator* _Right)
    {
        return (*(int*)(s)) == (*(int*)(_Right));
    }

    internal static unsafe std.MapNode._Node* GetMapNode(std.MapNodePtr* s)
    {
        return (std.MapNode._Node*)(*(int*)(s));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MultimapIteratorEquals(std.MultimapIterator* s, std.MultimapIterator* _Right)
    {
        return (*(int*)(s)) == (*(int*)(_Right));
    }

    internal static unsafe std.MultimapNode._Node* GetMultimapNode(std.MultimapNodePtr* s)
    {
        return (std.MultimapNode._Node*)(*(int*)(s));
    }

    /// <summary>
    /// Always returns 1073741823, whatever list is passed. The set, map, multimap and allocator
    /// versions below return the same value.
    /// </summary>
    internal static unsafe uint ListMaxSize(std.ListBase* s)
    {
        return 1073741823;
    }

    internal static unsafe uint SetMaxSize(std.SetBase* s)
    {
        return 1073741823;
    }

    internal static unsafe uint MapMaxSize(std.MapBase* s)
    {
        return 1073741823;
    }

    internal static unsafe uint MultimapMaxSize(std.MultimapBase* s)
    {
        return 1073741823;
    }

    internal static unsafe uint ListAllocatorMaxSize(std.NativeOperatorHelperTwelve* s)
    {
        return 1073741823;
    }

    internal static unsafe uint SetAllocatorMaxSize(std.NativeOperatorHelperThirteen* s)
    {
        return 1073741823;
    }

    internal static unsafe uint MapAllocatorMaxSize(std.NativeOperatorHelperFourteen* s)
    {
        return 1073741823;
    }

    internal static unsafe uint MultimapAllocatorMaxSize(std.NativeOperatorHelperFifteen* s)
    {
        return 1073741823;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe CDataRecorderProxyWrapper** PassDataRecorderValue(CDataRecorderProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies the 4-byte pointer held in _Src into _Pdest, so both slots then refer to the same
    /// CDataRecorderProxyWrapper and no wrapper is duplicated. A null _Pdest skips the copy. If the
    /// copy throws, the finally calls the two-argument delete with _Pdest as both the target and
    /// the placement address.
    /// </summary>
    internal static unsafe void ConstructDataRecorderValue(std.NativeOperatorHelperTwelve* _Alval, CDataRecorderProxyWrapper** _Pdest, CDataRecorderProxyWrapper** _Src)
    {
        CDataRecorderProxyWrapper** destination;
        void* place = (void*)(_Pdest);
        destination = _Pdest;
        bool completed = false;
        try
        {
            if (_Pdest != null)
            {
                (*(int*)(_Pdest)) = (*(int*)(_Src));
            }

            completed = true;
        }
        finally
        {
            if (completed == false)
            {
                delete((void*)(destination), place);
            }
        }
    }

    internal static unsafe CInputsOutputsProxyWrapper** PassInputsOutputsValue(CInputsOutputsProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same pointer copy for an inputs/outputs wrapper. Afterwards two slots refer to one object,
    /// so freeing it through either copy leaves the other pointing at freed memory.
    /// </summary>
    internal static unsafe void ConstructInputsOutputsValue(std.NativeOperatorHelperThirteen* _Alval, CInputsOutputsProxyWrapper** _Pdest, CInputsOutputsProxyWrapper** _Src)
    {
        CInputsOutputsProxyWrapper** destination;
        void* place = (void*)(_Pdest);
        destination = _Pdest;
        bool completed = false;
        try
        {
            if (_Pdest != null)
            {
                (*(int*)(_Pdest)) = (*(int*)(_Src));
            }

            completed = true;
        }
        finally
        {
            if (completed == false)
            {
                delete((void*)(destination), place);
            }
        }
    }

    internal static unsafe CConnectorsProxyWrapper** PassConnectorsValue(CConnectorsProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same pointer copy for a connectors wrapper, with the same guard on a null _Pdest and the
    /// same cleanup on an exception.
    /// </summary>
    internal static unsafe void ConstructConnectorsValue(std.NativeOperatorHelperFourteen* _Alval, CConnectorsProxyWrapper** _Pdest, CConnectorsProxyWrapper** _Src)
    {
        CConnectorsProxyWrapper** destination;
        void* place = (void*)(_Pdest);
        destination = _Pdest;
        bool completed = false;
        try
        {
            if (_Pdest != null)
            {
                (*(int*)(_Pdest)) = (*(int*)(_Src));
            }

            completed = true;
        }
        finally
        {
            if (completed == false)
            {
                delete((void*)(destination), place);
            }
        }
    }

    internal static unsafe CParameterUnitsProxyWrapper** PassParameterUnitsValue(CParameterUnitsProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same pointer copy for a parameter-units wrapper. Only the 4-byte address moves; the wrapper
    /// it points to is shared, not copied.
    /// </summary>
    internal static unsafe void ConstructParameterUnitsValue(std.NativeOperatorHelperFifteen* _Alval, CParameterUnitsProxyWrapper** _Pdest, CParameterUnitsProxyWrapper** _Src)
    {
        CParameterUnitsProxyWrapper** destination;
        void* place = (void*)(_Pdest);
        destination = _Pdest;
        bool completed = false;
        try
        {
            if (_Pdest != null)
            {
                (*(int*)(_Pdest)) = (*(int*)(_Src));
            }

            completed = true;
        }
        finally
        {
            if (completed == false)
            {
                delete((void*)(destination), place);
            }
        }
    }
}
