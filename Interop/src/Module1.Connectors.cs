/*
 * Links native wrapper blocks to managed proxies for the connectors, parameter dictionary, trigger
 * and data recorder objects. A native handle block holds a GCHandle value in its first pointer. A
 * TryAllocate function creates the managed object, allocates the block and stores the handle in a
 * slot the caller names. The Get and Target functions read the object back through
 * GCHandle.FromIntPtr and a cast, and the Free, Release and Dispose functions free the handle,
 * zero it and delete the block. A CInteropManager keeps the proxy handle at offset 0 and the
 * callback handle at offset 16, so release has to follow create on the same slot. The
 * Assign…Wrapper functions copy the int at offset 4, the Destroy functions run a destructor and
 * free on flag bit 0, and the entry iterator helpers treat an iterator as one node pointer.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

using CommonNetLib.InteropFramework.Interfaces;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;

internal unsafe partial class Module1
{
    /// <summary>
    /// Frees the GC handle stored at the start of a native handle block and zeroes it there; the
    /// block itself stays allocated, and deleting it is left to the caller.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseManagedHandle(ManagedHandle* handle)
    {
        // FromIntPtr throws on a zero value, so freeing a handle that was already released and
        // cleared raises an exception instead of freeing some other object.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        // Free drops the reference that kept the managed object reachable; after this the object
        // can be collected once no managed code holds it.
        gcHandle.Free();
        *(void**)handle = null;
    }

    /// <summary>
    /// Copy assignment that takes only the 32-bit field at byte offset 4 from source; every other
    /// byte of destination, including its first four, keeps its value. Returns destination so
    /// assignments can be chained.
    /// </summary>
    internal static CParameterDictionaryProxyWrapper* AssignParameterDictionaryWrapper(CParameterDictionaryProxyWrapper* destination, CParameterDictionaryProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Runs the destructor through DestructParameterDictionaryWrapper and returns the same address.
    /// Example: flags 1 or 3 destroy and free the block; flags 0 or 2 only destroy it and leave the
    /// memory to the caller.
    /// </summary>
    internal static void* DestroyParameterDictionaryWrapper(CParameterDictionaryProxyWrapper* wrapper, uint flags)
    {
        DestructParameterDictionaryWrapper(wrapper);
        // Bit 0 of flags decides whether the memory is freed after destruction; with it clear,
        // only the destructor runs. When it is set, the returned pointer refers to freed memory
        // and must not be dereferenced.
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Returns destination as it is; source is never read, so the destination callback keeps its
    /// contents.
    /// </summary>
    internal static CIConnectorsProxyCallback* AssignConnectorsCallback(CIConnectorsProxyCallback* destination, CIConnectorsProxyCallback* source)
    {
        return destination;
    }

    /// <summary>
    /// Finds the native object behind a managed proxy. The proxy's callback interface, when it is
    /// an InteropCallbackWrapper, carries the pointer given to SetInteropWrapper, and that pointer
    /// is returned without any lookup in the manager slots.
    /// </summary>
    internal static CInteropWrapper* GetParameterDictionaryInteropWrapper(ParameterDictionaryProxy p_ManagedInstance)
    {
        CInteropWrapper* wrapper = null;
        // A null proxy gives null here and never reaches the hard cast below.
        if (p_ManagedInstance != null)
        {
            // This is a hard cast, so an instance that does not implement IInteropCallbackInit
            // throws instead of returning null.
            IInteropCallback callback = ((IInteropCallbackInit)p_ManagedInstance).GetCallbackInterface();
            if (callback != null)
            {
                // A null result means there is no instance, no callback, or a callback of another
                // type.
                InteropCallbackWrapper callbackWrapper = callback as InteropCallbackWrapper;
                if (callbackWrapper != null)
                {
                    // This can still be null when SetInteropWrapper was never called on the
                    // wrapper, because its field starts out null.
                    wrapper = (CInteropWrapper*)callbackWrapper.GetInteropWrapper();
                }
            }
        }
        return wrapper;
    }

    /// <summary>
    /// Same copy rule as AssignParameterDictionaryWrapper: only the int at offset 4 is taken from
    /// source, and destination is returned.
    /// </summary>
    internal static CConnectorProxyWrapper* AssignConnectorWrapper(CConnectorProxyWrapper* destination, CConnectorProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Destructs through DestructConnectorWrapper and frees only when bit 0 of flags is set; the
    /// returned address is the argument itself.
    /// </summary>
    internal static void* DestroyConnectorWrapper(CConnectorProxyWrapper* wrapper, uint flags)
    {
        DestructConnectorWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Takes only the int at offset 4 from source; the rest of destination is left unchanged.
    /// </summary>
    internal static CConnectorsProxyWrapper* AssignConnectorsWrapper(CConnectorsProxyWrapper* destination, CConnectorsProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Example: flags 1 destructs and deletes the block; flags 0 destructs it and keeps the memory.
    /// </summary>
    internal static void* DestroyConnectorsWrapper(CConnectorsProxyWrapper* wrapper, uint flags)
    {
        DestructConnectorsWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Gives false without allocating anything when slot 0 already holds a handle. Gives true once
    /// a new ConnectorsProxy has been stored there.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryCreateConnectorsProxy(CInteropManager* manager)
    {
        // The proxy handle lives in the manager's first slot, the same slot that
        // GetConnectorsProxy and ReleaseConnectorsProxy read.
        return TryAllocateConnectorsProxy(manager, (void**)manager);
    }

    /// <summary>
    /// Creates a ConnectorsProxyCallbackWrapper in the callback slot. An occupied slot yields false
    /// and no new object, as on the proxy path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryCreateConnectorsCallback(CInteropManager* manager)
    {
        // The callback handle lives in the slot 16 bytes into the manager, while the proxy handle
        // uses the slot at offset 0.
        return TryAllocateConnectorsCallback(manager, (void**)((byte*)manager + 16));
    }

    /// <summary>
    /// Resets the callback interface of the object in slot 0, then frees its GC handle, deletes the
    /// native block and clears the slot. A second call finds the slot empty and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReleaseConnectorsProxy(CInteropManager* manager)
    {
        bool result = true;
        // The callback interface is reset before the handle is freed, because resolving the
        // instance needs the handle to still point at a live object.
        void* instance = *(void**)manager;
        IInteropCallbackInit callbackInit = null;
        if (instance != null)
        {
            // The value in slot 0 is read as a callback-init handle here and as a proxy handle
            // below; both readings depend on the same stored GC handle.
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
        // Slot 0 is read again after the reset and is cleared before the handle is freed, so the
        // manager no longer points at the block even if freeing throws.
        ConnectorsProxyHandle* handle = *(ConnectorsProxyHandle**)manager;
        if (handle != null)
        {
            *(void**)manager = null;
            // The GC handle value is read from the block, so it has to be freed before delete
            // releases the block.
            FreeConnectorsProxyHandle(handle);
            delete(handle);
        }
        else
        {
            // False tells the caller that slot 0 held nothing to release; the reset step above is
            // also skipped in that case.
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Unlike ReleaseConnectorsProxy, this resets no callback interface. It only frees the handle
    /// stored in the callback slot and deletes its block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReleaseConnectorsCallback(CInteropManager* manager)
    {
        bool result = true;
        // The callback handle is the one kept at offset 16 of the manager.
        void** slot = (void**)((byte*)manager + 16);
        ConnectorsCallbackHandle* handle = (ConnectorsCallbackHandle*)*slot;
        if (handle != null)
        {
            *slot = null;
            // The slot was cleared just before this, so a later ReleaseConnectorsCallback returns
            // false instead of freeing again.
            FreeConnectorsCallbackHandle(handle);
            delete(handle);
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Reads the proxy back without taking ownership. The manager keeps the handle, and the GC
    /// handle keeps the returned object alive until it is freed.
    /// </summary>
    internal static ConnectorsProxy GetConnectorsProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        ConnectorsProxy proxy = null;
        if (instance != null)
        {
            // Returns null only when the slot is empty; a non-null slot must hold a live handle to
            // a ConnectorsProxy.
            proxy = GetConnectorsProxyTarget((ConnectorsProxyHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Null for an empty slot; otherwise whatever GetConnectorProxyTarget resolves from the same
    /// slot that GetConnectorsProxy reads.
    /// </summary>
    internal static ConnectorProxy GetConnectorProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        ConnectorProxy proxy = null;
        if (instance != null)
        {
            // This reads the same slot 0 as GetConnectorsProxy, so the stored handle must refer to
            // a ConnectorProxy for this cast to succeed.
            proxy = GetConnectorProxyTarget((ConnectorHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// The manager argument is not used; the new handle goes into whichever slot the caller names.
    /// An empty slot is the precondition for allocating anything.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAllocateConnectorsProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool result = false;
        // An occupied slot is left untouched and false is returned, so calling this twice never
        // replaces or leaks an existing instance.
        if (*p_rpManagedInstance == null)
        {
            // The managed proxy is created before the native block, and from here on the GC handle
            // is what keeps it alive.
            ConnectorsProxy proxy = new ConnectorsProxy();
            // The four-byte native block holds nothing but the GCHandle value that refers to the
            // new proxy.
            ConnectorsProxyHandle* handle = (ConnectorsProxyHandle*)@new(4u);
            // If GCHandle.Alloc throws, the flag stays false and the finally block frees the
            // native block before the exception leaves this method.
            bool constructed = false;
            try
            {
                if (handle != null)
                {
                    *(void**)handle = GCHandle.ToIntPtr(GCHandle.Alloc(proxy)).ToPointer();
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(handle);
                }
            }
            *p_rpManagedInstance = handle;
            // True means a new handle now sits in the slot. It stays there until
            // TryReleaseConnectorsProxy or ReleaseConnectorsProxy frees it.
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Works like TryAllocateConnectorsProxy for the callback wrapper, with the same empty-slot
    /// precondition, the same false result on an occupied slot, and an unused manager argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAllocateConnectorsCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool result = false;
        if (*p_rpManagedInstance == null)
        {
            ConnectorsProxyCallbackWrapper callback = new ConnectorsProxyCallbackWrapper();
            ConnectorsCallbackHandle* handle = (ConnectorsCallbackHandle*)@new(4u);
            // Same cleanup rule as the proxy path: the native block is deleted only when storing
            // the handle did not finish.
            bool constructed = false;
            try
            {
                if (handle != null)
                {
                    *(void**)handle = GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToPointer();
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(handle);
                }
            }
            *p_rpManagedInstance = handle;
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Works on any slot the caller passes, not only slot 0. An empty slot does nothing, and an
    /// instance without a callback-init object is skipped as well.
    /// </summary>
    internal static void ResetConnectorsCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        void* instance = *p_rpManagedInstance;
        IInteropCallbackInit callbackInit = null;
        if (instance != null)
        {
            // This only resets the callback interface; the handle and the slot stay allocated.
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Clears the caller's slot, frees the GC handle and deletes the block. No callback interface
    /// is reset, unlike ReleaseConnectorsProxy, and an empty slot returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryReleaseConnectorsProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool result = false;
        ConnectorsProxyHandle* handle = (ConnectorsProxyHandle*)*p_rpManagedInstance;
        if (handle != null)
        {
            *p_rpManagedInstance = null;
            FreeConnectorsProxyHandle(handle);
            delete(handle);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Mirrors TryReleaseConnectorsProxy for a callback handle. True only when a handle was present
    /// and has been freed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryReleaseConnectorsCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool result = false;
        ConnectorsCallbackHandle* handle = (ConnectorsCallbackHandle*)*p_rpManagedInstance;
        if (handle != null)
        {
            *p_rpManagedInstance = null;
            FreeConnectorsCallbackHandle(handle);
            delete(handle);
            result = true;
        }
        return result;
    }

    internal static ConnectorsProxy GetConnectorsProxyFromPointer(CInteropManager* manager, void* p_pManagedInstance)
    {
        ConnectorsProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            // Unlike GetConnectorsProxy, the handle comes from the caller rather than from the
            // manager's slot; a null pointer yields null.
            proxy = GetConnectorsProxyTarget((ConnectorsProxyHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Same as GetConnectorsProxyFromPointer, except that the target is cast to ConnectorProxy, so
    /// a handle to any other type throws in the cast.
    /// </summary>
    internal static ConnectorProxy GetConnectorProxyFromPointer(CInteropManager* manager, void* p_pManagedInstance)
    {
        ConnectorProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetConnectorProxyTarget((ConnectorHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Example: flags 1 frees the GC handle and deletes the block. Flags 0 frees the handle and
    /// leaves a block holding zero, so freeing it again would throw in FromIntPtr.
    /// </summary>
    internal static void* DisposeConnectorsProxyHandle(ConnectorsProxyHandle* handle, uint flags)
    {
        // The GC handle is always freed here; bit 0 of flags only controls whether the native
        // block itself is deleted too.
        FreeConnectorsProxyHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    /// <summary>
    /// Same split as DisposeConnectorsProxyHandle, applied to a callback block; the handle is freed
    /// whatever flags holds.
    /// </summary>
    internal static void* DisposeConnectorsCallbackHandle(ConnectorsCallbackHandle* handle, uint flags)
    {
        FreeConnectorsCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    /// <summary>
    /// Allocates a new GC handle for proxy and overwrites the value in the block. A handle already
    /// stored there is not freed first, so the block should hold zero or a handle that was already
    /// freed.
    /// </summary>
    internal static ConnectorsProxyHandle* SetConnectorsProxyHandle(ConnectorsProxyHandle* handle, ConnectorsProxy proxy)
    {
        *(void**)handle = GCHandle.ToIntPtr(GCHandle.Alloc(proxy)).ToPointer();
        return handle;
    }

    /// <summary>
    /// Leaves the block allocated. Callers pair this call with delete, or use
    /// DisposeConnectorsProxyHandle with bit 0 set.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeConnectorsProxyHandle(ConnectorsProxyHandle* handle)
    {
        // This follows the same free-then-clear rule as ReleaseManagedHandle; a cleared handle
        // cannot be freed twice without throwing.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        gcHandle.Free();
        *(void**)handle = null;
    }

    /// <summary>
    /// Reads the target without changing ownership; the handle stays allocated and the block keeps
    /// its value.
    /// </summary>
    [SecuritySafeCritical]
    internal static ConnectorsProxy GetConnectorsProxyTarget(ConnectorsProxyHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        // The cast throws InvalidCastException if the handle refers to an object of another type;
        // a freed or zero handle value throws before that.
        return (ConnectorsProxy)gcHandle.Target;
    }

    /// <summary>
    /// Same precondition as SetConnectorsProxyHandle: any handle value already in the block is
    /// overwritten, not freed.
    /// </summary>
    internal static ConnectorsCallbackHandle* SetConnectorsCallbackHandle(ConnectorsCallbackHandle* handle, ConnectorsProxyCallbackWrapper callback)
    {
        *(void**)handle = GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToPointer();
        return handle;
    }

    /// <summary>
    /// Same free-then-zero order as FreeConnectorsProxyHandle, applied to a callback block; the
    /// block itself is not deleted.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeConnectorsCallbackHandle(ConnectorsCallbackHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        gcHandle.Free();
        *(void**)handle = null;
    }

    /// <summary>
    /// A zero handle value throws in FromIntPtr, and a handle to an object of another type throws
    /// in the cast.
    /// </summary>
    [SecuritySafeCritical]
    internal static ConnectorProxy GetConnectorProxyTarget(ConnectorHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        return (ConnectorProxy)gcHandle.Target;
    }

    /// <summary>
    /// Like AssignConnectorsCallback, this returns destination without reading anything from
    /// source.
    /// </summary>
    internal static CIDataRecorderProxyCallback* AssignDataRecorderCallback(CIDataRecorderProxyCallback* destination, CIDataRecorderProxyCallback* source)
    {
        return destination;
    }

    /// <summary>
    /// Copies the int at offset 4 from source and returns destination; the other fields are left
    /// unchanged.
    /// </summary>
    internal static CParameterEntryBaseProxyWrapper* AssignParameterEntryBaseWrapper(CParameterEntryBaseProxyWrapper* destination, CParameterEntryBaseProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Destructs through DestructParameterEntryBaseWrapper and deletes only when bit 0 of flags is
    /// set.
    /// </summary>
    internal static void* DestroyParameterEntryBaseWrapper(CParameterEntryBaseProxyWrapper* wrapper, uint flags)
    {
        DestructParameterEntryBaseWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Copies only the int at offset 4 from source into destination.
    /// </summary>
    internal static CParameterEntryProxyWrapper* AssignParameterEntryWrapper(CParameterEntryProxyWrapper* destination, CParameterEntryProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Example: flags 1 destructs and frees the entry wrapper; flags 0 destructs it and keeps the
    /// memory.
    /// </summary>
    internal static void* DestroyParameterEntryWrapper(CParameterEntryProxyWrapper* wrapper, uint flags)
    {
        DestructParameterEntryWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Copies only the int at offset 4 and returns destination for chaining.
    /// </summary>
    internal static CTriggerGroupProxyWrapper* AssignTriggerGroupWrapper(CTriggerGroupProxyWrapper* destination, CTriggerGroupProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Destructs through DestructTriggerGroupWrapper; the memory is freed only when bit 0 of flags
    /// is set.
    /// </summary>
    internal static void* DestroyTriggerGroupWrapper(CTriggerGroupProxyWrapper* wrapper, uint flags)
    {
        DestructTriggerGroupWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Copies only the int at offset 4 from source.
    /// </summary>
    internal static CTriggerBaseProxyWrapper* AssignTriggerBaseWrapper(CTriggerBaseProxyWrapper* destination, CTriggerBaseProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Same destroy rule as the other wrappers: destruct first, then free when bit 0 is set.
    /// </summary>
    internal static void* DestroyTriggerBaseWrapper(CTriggerBaseProxyWrapper* wrapper, uint flags)
    {
        DestructTriggerBaseWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Copies only the int at offset 4 from source and returns destination.
    /// </summary>
    internal static CTriggerModeProxyWrapper* AssignTriggerModeWrapper(CTriggerModeProxyWrapper* destination, CTriggerModeProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Destructs through DestructTriggerModeWrapper and frees only when bit 0 of flags is set.
    /// </summary>
    internal static void* DestroyTriggerModeWrapper(CTriggerModeProxyWrapper* wrapper, uint flags)
    {
        DestructTriggerModeWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Only the iterator's first pointer is written, and it receives the head's first pointer, so
    /// the iterator ends up on the node the head stores first.
    /// </summary>
    internal static EntryIterator* AssignEntryIterator(EntryTreeHead* head, EntryIterator* iterator)
    {
        *(void**)iterator = *(void**)head;
        return iterator;
    }

    /// <summary>
    /// Returns the address of the value, not the value, so callers can read or replace the entry
    /// wrapper in place. Example: an iterator on the node at 0x1000 yields 0x1008.
    /// </summary>
    internal static CParameterEntryProxyWrapper** GetEntryHeadLink(EntryIterator* iterator)
    {
        // The entry value sits 8 bytes into the node that the iterator points at.
        return (CParameterEntryProxyWrapper**)((byte*)*(void**)iterator + 8);
    }

    /// <summary>
    /// Only the two node pointers are compared; no other iterator state takes part.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EntryIteratorEquals(EntryConstIterator* iterator, EntryConstIterator* _Right)
    {
        return *(void**)iterator == *(void**)_Right;
    }

    internal static EntryTree._Node** GetTreeNodeLink(EntryTree._Node* _Pnode)
    {
        // The node's first field is itself a node link, so the node address doubles as the address
        // of that link.
        return (EntryTree._Node**)_Pnode;
    }

    /// <summary>
    /// Stores the node pointer and ignores the list argument, so the iterator carries no reference
    /// to its container.
    /// </summary>
    internal static EntryIterator* ConstructEntryIterator(EntryIterator* iterator, EntryTree._Node* _Pnode, EntryList* _Plist)
    {
        *(EntryTree._Node**)iterator = _Pnode;
        return iterator;
    }

    /// <summary>
    /// Same value address as GetEntryHeadLink, 8 bytes past the node, reached through a const
    /// iterator.
    /// </summary>
    internal static CParameterEntryProxyWrapper** GetEntryConstIteratorLink(EntryConstIterator* iterator)
    {
        return (CParameterEntryProxyWrapper**)((byte*)*(void**)iterator + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EntryConstIteratorEquals(EntryConstIterator* iterator, EntryConstIterator* _Right)
    {
        // Two iterators match exactly when they refer to the same node address.
        return *(void**)iterator == *(void**)_Right;
    }

    internal static CParameterEntryProxyWrapper** GetTreeNodeValueLink(EntryTree._Node* _Pnode)
    {
        // Same offset as the iterator accessors: the value sits 8 bytes into the node.
        return (CParameterEntryProxyWrapper**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Like ConstructEntryIterator, this stores only the node pointer and ignores the list.
    /// </summary>
    internal static EntryConstIterator* ConstructEntryConstIterator(EntryConstIterator* iterator, EntryTree._Node* _Pnode, EntryList* _Plist)
    {
        *(EntryTree._Node**)iterator = _Pnode;
        return iterator;
    }

    /// <summary>
    /// The reverse iterator also holds nothing but the node pointer, and the list argument is
    /// ignored.
    /// </summary>
    internal static EntryReverseIterator* ConstructEntryReverseIterator(EntryReverseIterator* iterator, EntryTree._Node* _Pnode, EntryList* _Plist)
    {
        *(EntryTree._Node**)iterator = _Pnode;
        return iterator;
    }

    /// <summary>
    /// Reads slot 0 as an entry proxy handle; null only when the slot is empty.
    /// </summary>
    internal static ParameterEntryProxy GetParameterEntryProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        ParameterEntryProxy proxy = null;
        if (instance != null)
        {
            proxy = GetParameterEntryProxyTarget((EntryProxyHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Reads slot 0 as a trigger group handle, so the stored handle must refer to a
    /// TriggerGroupProxy.
    /// </summary>
    internal static TriggerGroupProxy GetTriggerGroupProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        TriggerGroupProxy proxy = null;
        if (instance != null)
        {
            proxy = GetTriggerGroupProxyTarget((TriggerGroupHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Reads slot 0 as a trigger base handle; an empty slot gives null.
    /// </summary>
    internal static TriggerBaseProxy GetTriggerBaseProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        TriggerBaseProxy proxy = null;
        if (instance != null)
        {
            proxy = GetTriggerBaseProxyTarget((BaseProxyHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Reads slot 0 as a trigger mode handle; a handle to another type throws in the cast inside
    /// GetTriggerModeProxyTarget.
    /// </summary>
    internal static TriggerModeProxy GetTriggerModeProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        TriggerModeProxy proxy = null;
        if (instance != null)
        {
            proxy = GetTriggerModeProxyTarget((TriggerModeHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Same lookup as GetParameterDictionaryInteropWrapper. The hard cast throws for a proxy
    /// without IInteropCallbackInit, and a missing or foreign callback gives null.
    /// </summary>
    internal static CInteropWrapper* GetTriggerGroupInteropWrapper(TriggerGroupProxy p_ManagedInstance)
    {
        CInteropWrapper* wrapper = null;
        if (p_ManagedInstance != null)
        {
            IInteropCallback callback = ((IInteropCallbackInit)p_ManagedInstance).GetCallbackInterface();
            if (callback != null)
            {
                InteropCallbackWrapper callbackWrapper = callback as InteropCallbackWrapper;
                if (callbackWrapper != null)
                {
                    wrapper = (CInteropWrapper*)callbackWrapper.GetInteropWrapper();
                }
            }
        }
        return wrapper;
    }

    /// <summary>
    /// Same lookup as GetParameterDictionaryInteropWrapper, applied to a trigger base proxy.
    /// </summary>
    internal static CInteropWrapper* GetTriggerBaseInteropWrapper(TriggerBaseProxy p_ManagedInstance)
    {
        CInteropWrapper* wrapper = null;
        if (p_ManagedInstance != null)
        {
            IInteropCallback callback = ((IInteropCallbackInit)p_ManagedInstance).GetCallbackInterface();
            if (callback != null)
            {
                InteropCallbackWrapper callbackWrapper = callback as InteropCallbackWrapper;
                if (callbackWrapper != null)
                {
                    wrapper = (CInteropWrapper*)callbackWrapper.GetInteropWrapper();
                }
            }
        }
        return wrapper;
    }

    /// <summary>
    /// Same lookup as GetParameterDictionaryInteropWrapper, applied to a trigger mode proxy.
    /// </summary>
    internal static CInteropWrapper* GetTriggerModeInteropWrapper(TriggerModeProxy p_ManagedInstance)
    {
        CInteropWrapper* wrapper = null;
        if (p_ManagedInstance != null)
        {
            IInteropCallback callback = ((IInteropCallbackInit)p_ManagedInstance).GetCallbackInterface();
            if (callback != null)
            {
                InteropCallbackWrapper callbackWrapper = callback as InteropCallbackWrapper;
                if (callbackWrapper != null)
                {
                    wrapper = (CInteropWrapper*)callbackWrapper.GetInteropWrapper();
                }
            }
        }
        return wrapper;
    }

    /// <summary>
    /// The handle comes from the caller rather than from a manager slot; a null pointer gives null.
    /// </summary>
    internal static ParameterEntryProxy GetParameterEntryProxyFromPointer(CInteropManager* manager, void* p_pManagedInstance)
    {
        ParameterEntryProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetParameterEntryProxyTarget((EntryProxyHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Resolves a caller-supplied trigger group handle; null pointer in, null out.
    /// </summary>
    internal static TriggerGroupProxy GetTriggerGroupProxyFromPointer(CInteropManager* manager, void* p_pManagedInstance)
    {
        TriggerGroupProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetTriggerGroupProxyTarget((TriggerGroupHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Resolves a caller-supplied trigger base handle; null pointer in, null out.
    /// </summary>
    internal static TriggerBaseProxy GetTriggerBaseProxyFromPointer(CInteropManager* manager, void* p_pManagedInstance)
    {
        TriggerBaseProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetTriggerBaseProxyTarget((BaseProxyHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Resolves a caller-supplied trigger mode handle; null pointer in, null out.
    /// </summary>
    internal static TriggerModeProxy GetTriggerModeProxyFromPointer(CInteropManager* manager, void* p_pManagedInstance)
    {
        TriggerModeProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetTriggerModeProxyTarget((TriggerModeHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    [SecuritySafeCritical]
    internal static ParameterEntryProxy GetParameterEntryProxyTarget(EntryProxyHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        // The cast throws InvalidCastException if the handle refers to an object of another type.
        return (ParameterEntryProxy)gcHandle.Target;
    }

    /// <summary>
    /// A zero handle value throws in FromIntPtr, and a target of another type throws in the cast.
    /// </summary>
    [SecuritySafeCritical]
    internal static TriggerGroupProxy GetTriggerGroupProxyTarget(TriggerGroupHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        return (TriggerGroupProxy)gcHandle.Target;
    }

    /// <summary>
    /// Reads the target without taking ownership; the handle stays allocated.
    /// </summary>
    [SecuritySafeCritical]
    internal static TriggerBaseProxy GetTriggerBaseProxyTarget(BaseProxyHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        return (TriggerBaseProxy)gcHandle.Target;
    }

    /// <summary>
    /// Same rules as the other Target functions: throws on a zero value or on a target of another
    /// type.
    /// </summary>
    [SecuritySafeCritical]
    internal static TriggerModeProxy GetTriggerModeProxyTarget(TriggerModeHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
        return (TriggerModeProxy)gcHandle.Target;
    }

    /// <summary>
    /// Leaves both the iterator and the container untouched.
    /// </summary>
    internal static void InitIteratorBase(std._Iterator_base0* iterator, void* container)
    {
    }

    /// <summary>
    /// Copies only the int at offset 4 from source and returns destination.
    /// </summary>
    internal static CRecorderChannelProxyWrapper* AssignRecorderChannelWrapper(CRecorderChannelProxyWrapper* destination, CRecorderChannelProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Destructs through DestructRecorderChannelWrapper and frees only when bit 0 of flags is set.
    /// </summary>
    internal static void* DestroyRecorderChannelWrapper(CRecorderChannelProxyWrapper* wrapper, uint flags)
    {
        DestructRecorderChannelWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Copies only the int at offset 4 from source.
    /// </summary>
    internal static CRecorderParametersProxyWrapper* AssignRecorderParametersWrapper(CRecorderParametersProxyWrapper* destination, CRecorderParametersProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Example: flags 1 destructs and frees the parameters wrapper; flags 0 only destructs it.
    /// </summary>
    internal static void* DestroyRecorderParametersWrapper(CRecorderParametersProxyWrapper* wrapper, uint flags)
    {
        DestructRecorderParametersWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Copies only the int at offset 4 from source and returns destination.
    /// </summary>
    internal static CRecorderBufferProxyWrapper* AssignRecorderBufferWrapper(CRecorderBufferProxyWrapper* destination, CRecorderBufferProxyWrapper* source)
    {
        *(int*)((byte*)destination + 4) = *(int*)((byte*)source + 4);
        return destination;
    }

    /// <summary>
    /// Destructs through DestructRecorderBufferWrapper and frees the memory when bit 0 of flags is
    /// set.
    /// </summary>
    internal static void* DestroyRecorderBufferWrapper(CRecorderBufferProxyWrapper* wrapper, uint flags)
    {
        DestructRecorderBufferWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Allocates a DataRecorderProxy into slot 0; false when that slot is already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryCreateDataRecorderProxy(CInteropManager* manager)
    {
        return TryAllocateDataRecorderProxy(manager, (void**)manager);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryCreateDataRecorderCallback(CInteropManager* manager)
    {
        // Offset 16 is the callback slot; offset 0 holds the recorder proxy handle.
        return TryAllocateDataRecorderCallback(manager, (void**)((byte*)manager + 16));
    }

    /// <summary>
    /// Same sequence as ReleaseConnectorsProxy: reset the callback interface, clear slot 0, free
    /// the GC handle and delete the block. False when the slot is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReleaseDataRecorderProxy(CInteropManager* manager)
    {
        bool result = true;
        void* instance = *(void**)manager;
        IInteropCallbackInit callbackInit = null;
        if (instance != null)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
        }
        if (callbackInit != null)
        {
            // Reset comes before the free because resolving the instance needs a live handle.
            callbackInit.ResetCallbackInterface();
        }
        // Slot 0 is read again after the reset, and it is cleared before FreeDataRecorderHandle
        // runs.
        DataRecorderHandle* handle = *(DataRecorderHandle**)manager;
        if (handle != null)
        {
            *(void**)manager = null;
            FreeDataRecorderHandle(handle);
            delete(handle);
        }
        else
        {
            result = false;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReleaseDataRecorderCallback(CInteropManager* manager)
    {
        bool result = true;
        // The data-recorder callback handle is at offset 16, matching
        // TryCreateDataRecorderCallback.
        void** slot = (void**)((byte*)manager + 16);
        DataRecorderCallbackHandle* handle = (DataRecorderCallbackHandle*)*slot;
        if (handle != null)
        {
            *slot = null;
            FreeDataRecorderCallbackHandle(handle);
            delete(handle);
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Null only for an empty slot; otherwise the object comes from ResolveDataRecorderProxy, and
    /// the manager keeps the handle.
    /// </summary>
    internal static DataRecorderProxy GetDataRecorderProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        DataRecorderProxy proxy = null;
        if (instance != null)
        {
            proxy = ResolveDataRecorderProxy((DataRecorderHandle*)instance);
        }
        return proxy;
    }

    internal static RecorderChannelProxy GetRecorderChannelProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        RecorderChannelProxy proxy = null;
        if (instance != null)
        {
            // Slot 0 is read as a recorder-channel handle; it must hold a handle to that type.
            proxy = ResolveRecorderChannelProxy((RecorderChannelHandle*)instance);
        }
        return proxy;
    }

    internal static RecorderParametersProxy GetRecorderParametersProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        RecorderParametersProxy proxy = null;
        if (instance != null)
        {
            // Slot 0 is read as a recorder-parameters handle here.
            proxy = ResolveRecorderParametersProxy((RecorderParametersHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// The manager argument is not used; the handle goes into the slot the caller names.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAllocateDataRecorderProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool result = false;
        // An occupied slot returns false and the existing recorder instance is kept.
        if (*p_rpManagedInstance == null)
        {
            DataRecorderProxy proxy = new DataRecorderProxy();
            DataRecorderHandle* handle = (DataRecorderHandle*)@new(4u);
            // On a failed GCHandle.Alloc the finally block deletes the native block and the slot
            // stays null.
            bool constructed = false;
            try
            {
                if (handle != null)
                {
                    *(void**)handle = GCHandle.ToIntPtr(GCHandle.Alloc(proxy)).ToPointer();
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(handle);
                }
            }
            *p_rpManagedInstance = handle;
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Works like TryAllocateDataRecorderProxy for a DataRecorderProxyCallbackWrapper: false on an
    /// occupied slot, and the block is deleted if storing the handle does not finish.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAllocateDataRecorderCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool result = false;
        if (*p_rpManagedInstance == null)
        {
            DataRecorderProxyCallbackWrapper callback = new DataRecorderProxyCallbackWrapper();
            DataRecorderCallbackHandle* handle = (DataRecorderCallbackHandle*)@new(4u);
            bool constructed = false;
            try
            {
                if (handle != null)
                {
                    *(void**)handle = GCHandle.ToIntPtr(GCHandle.Alloc(callback)).ToPointer();
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(handle);
                }
            }
            *p_rpManagedInstance = handle;
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Works on any slot the caller passes; an empty slot or an instance without a callback-init
    /// object does nothing.
    /// </summary>
    internal static void ResetDataRecorderCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        void* instance = *p_rpManagedInstance;
        IInteropCallbackInit callbackInit = null;
        if (instance != null)
        {
            // Only the callback interface is reset; freeing is left to ReleaseDataRecorderProxy.
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
    }
}
