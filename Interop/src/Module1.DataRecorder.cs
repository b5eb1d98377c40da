/*
 * Links native memory to managed proxy and callback-wrapper objects. A native handle block holds,
 * in its first 32-bit field, the value of a GCHandle that keeps the managed object alive, and the
 * Resolve helpers turn that value back into the object. The Create functions that take a manager
 * put a proxy block in the 32-bit slot at byte offset 0 and a callback block in the slot at offset
 * 16. The matching Release functions zero the slot, release the handle through a Free or Dispose
 * helper and then delete the block; the offset-0 release first resets the proxy's callback
 * interface. The remaining helpers treat list and tree nodes and iterators as raw memory, reading
 * or writing 32-bit fields at fixed offsets such as 4 and 8, while several allocator, construct
 * and destroy helpers return an argument unchanged or do nothing.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using CommonNetLib.InteropFramework;
using CommonNetLib.InteropFramework.Interfaces;
using CommonWinNetLib.InteropFramework;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;

internal unsafe partial class Module1
{
    #region Target: ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorderProxy

    /// <summary>
    /// Releases specified interop wrapper.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseDataRecorderPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        DataRecorderHandle* handle;
        uint address;
        bool hr = false;
        // The caller's slot is read as a 32-bit int. Zero means no handle block is attached, so
        // the method returns false without touching anything.
        address = (uint)*((int*)p_rpManagedInstance);
        if (address != 0)
        {
            // The caller's slot is zeroed before the handle is freed, so a second call on the same
            // slot reads 0 and returns false instead of freeing the same GCHandle twice.
            handle = (DataRecorderHandle*)address;
            (*(int*)p_rpManagedInstance) = 0;
            if ((void*)handle != null)
            {
                // The GCHandle is freed before the block is deleted because its value is stored
                // inside that block; after the delete it could no longer be read.
                FreeDataRecorderHandle(handle);
                delete((void*)handle);
            }

            // True means a block was found, its GCHandle was freed and its memory was deleted.
            hr = true;
        }
        return hr;
    }

    /// <summary>
    /// Releases specified interop wrapper.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseDataRecorderCallbackPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        DataRecorderCallbackHandle* handle;
        uint address;
        bool hr = false;
        // Same sequence as ReleaseDataRecorderPointer, but the block is treated as a
        // DataRecorderCallbackHandle, whose GCHandle targets a DataRecorderProxyCallbackWrapper
        // rather than a DataRecorderProxy.
        address = (uint)*((int*)p_rpManagedInstance);
        if (address != 0)
        {
            handle = (DataRecorderCallbackHandle*)address;
            (*(int*)p_rpManagedInstance) = 0;
            if ((void*)handle != null)
            {
                FreeDataRecorderCallbackHandle(handle);
                delete((void*)handle);
            }

            hr = true;
        }
        return hr;
    }

    /// <summary>
    /// Returns a managed equivalent of the proxy.
    /// </summary>
    internal static  DataRecorderProxy GetDataRecorderProxy(CInteropManager* manager, void* p_pManagedInstance)
    {
        DataRecorderProxy hr = null;
        // A null pointer yields null without any GCHandle conversion. A non-null pointer whose
        // first field is 0 still goes to ResolveDataRecorderProxy, where the zero handle makes the
        // conversion throw.
        if (p_pManagedInstance != null)
        {
            hr = ResolveDataRecorderProxy((DataRecorderHandle*)p_pManagedInstance);
        }
        return hr;
    }

    /// <summary>
    /// Returns a managed equivalent of the proxy.
    /// </summary>
    internal static  RecorderChannelProxy GetRecorderChannelProxy(CInteropManager* manager, void* p_pManagedInstance)
    {
        RecorderChannelProxy hr = null;
        if (p_pManagedInstance != null)
        {
            // The block must have been filled with a GCHandle to a RecorderChannelProxy; otherwise
            // the cast inside ResolveRecorderChannelProxy throws InvalidCastException.
            hr = ResolveRecorderChannelProxy((RecorderChannelHandle*)p_pManagedInstance);
        }
        return hr;
    }

    /// <summary>
    /// Returns a managed equivalent of the proxy.
    /// </summary>
    internal static  RecorderParametersProxy GetRecorderParametersProxy(CInteropManager* manager, void* p_pManagedInstance)
    {
        RecorderParametersProxy hr = null;
        if (p_pManagedInstance != null)
        {
            // Same null rule as the two methods above; a non-null pointer is resolved through its
            // stored GCHandle with no further checks.
            hr = ResolveRecorderParametersProxy((RecorderParametersHandle*)p_pManagedInstance);
        }
        return hr;
    }

    /// <summary>
    /// Bit 0 of _Flags decides whether the block's memory is deleted as well. For example, _Flags =
    /// 1 frees the GCHandle and deletes the block, while _Flags = 0 frees only the GCHandle and
    /// leaves the memory to the caller. In both cases the same pointer is returned.
    /// </summary>
    internal static  void* DestroyDataRecorderHandle(DataRecorderHandle* _This, uint _Flags)
    {
        FreeDataRecorderHandle(_This);
        if ((_Flags & 0x00000001) != 0) // Is deleting
        {
            delete((void*)_This);
        }
        return _This;
    }

    /// <summary>
    /// Same flag handling as DestroyDataRecorderHandle, applied to a callback block: the GCHandle
    /// is always freed, and the block is deleted only when bit 0 is set.
    /// </summary>
    internal static  void* DestroyDataRecorderCallbackHandle(DataRecorderCallbackHandle* _This, uint _Flags)
    {
        FreeDataRecorderCallbackHandle(_This);
        if ((_Flags & 0x00000001) != 0) // Is deleting
        {
            delete((void*)_This);
        }
        return _This;
    }

    /// <summary>Initializes the managed object pointed to by proxy pointer.</summary>
    internal static  DataRecorderHandle* CreateDataRecorderHandle(DataRecorderHandle* _This, DataRecorderProxy _Right)
    {
        // No native memory is allocated here. _This must point at a block of at least four
        // writable bytes supplied by the caller, and the same pointer is returned.
        DataRecorderHandle* hr = _This;
        IntPtr handle;
        // A normal GCHandle keeps _Right reachable until FreeDataRecorderHandle releases it. Its
        // value is written as a 32-bit int into the first four bytes of the block, which is the
        // only field these handle helpers read or write.
        handle = (IntPtr)GCHandle.Alloc(_Right);
        (*(int*)hr) = (int)handle.ToPointer();
        return hr;
    }

    /// <summary>
    /// Releases the captured reference to the managed object.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static  void FreeDataRecorderHandle(DataRecorderHandle* instance)
    {
        IntPtr handle;
        // The stored 32-bit value is turned back into an IntPtr. If the block already holds 0, for
        // example after an earlier free, the GCHandle conversion on the next line throws
        // InvalidOperationException.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        // After Free the proxy is no longer kept alive by this block. The slot is then zeroed, so
        // a later Resolve or Free on the same block throws instead of using a released handle.
        managedHandle.Free();
        (*(int*)instance) = 0;
    }

    /// <summary>
    /// Return the managed object pointed to by proxy pointer.
    /// </summary>
    [SecuritySafeCritical]
    internal static  DataRecorderProxy ResolveDataRecorderProxy(DataRecorderHandle* instance)
    {
        DataRecorderProxy hr;
        IntPtr handle;
        // The handle is only read here and is not freed, so repeated resolves return the same
        // proxy instance for as long as the block is live.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        // Target is cast directly, so a handle that refers to an object of another type throws
        // InvalidCastException rather than returning null.
        hr = (DataRecorderProxy)managedHandle.Target;
        return hr;
    }

    /// <summary>Initializes the managed object pointed to by proxy pointer.</summary>
    internal static  DataRecorderCallbackHandle* CreateDataRecorderCallbackHandle(DataRecorderCallbackHandle* _This, DataRecorderProxyCallbackWrapper _Right)
    {
        DataRecorderCallbackHandle* hr = _This;
        IntPtr handle;
        // Stores a normal GCHandle to the callback wrapper in caller-supplied memory, the same way
        // CreateDataRecorderHandle does for the proxy. FreeDataRecorderCallbackHandle must release
        // it later.
        handle = (IntPtr)GCHandle.Alloc(_Right);
        (*(int*)hr) = (int)handle.ToPointer();
        return hr;
    }

    /// <summary>
    /// Releases the captured reference to the managed object.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static  void FreeDataRecorderCallbackHandle(DataRecorderCallbackHandle* instance)
    {
        IntPtr handle;
        // The zero-check behaviour matches FreeDataRecorderHandle: a block whose first field is
        // already 0 makes the GCHandle conversion throw.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        managedHandle.Free();
        (*(int*)instance) = 0;
    }

    /// <summary>
    /// Return the managed object pointed to by proxy pointer.
    /// </summary>
    [SecuritySafeCritical]
    internal static  RecorderChannelProxy ResolveRecorderChannelProxy(RecorderChannelHandle* instance)
    {
        RecorderChannelProxy hr;
        IntPtr handle;
        // The first 32-bit field of the channel block is read as a GCHandle, and its target is
        // returned cast to RecorderChannelProxy.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        hr = (RecorderChannelProxy)managedHandle.Target;
        return hr;
    }

    /// <summary>
    /// Return the managed object pointed to by proxy pointer.
    /// </summary>
    [SecuritySafeCritical]
    internal static  RecorderParametersProxy ResolveRecorderParametersProxy(RecorderParametersHandle* instance)
    {
        RecorderParametersProxy hr;
        IntPtr handle;
        // Same lookup as ResolveRecorderChannelProxy, with the target cast to
        // RecorderParametersProxy.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        hr = (RecorderParametersProxy)managedHandle.Target;
        return hr;
    }


    /// <summary>
    /// Useless marshaling function cast in charge of normalizing the argument.
    /// </summary>
    internal static  CIRecorderConfigurationProxyCallback* PassRecorderConfigCallback(CIRecorderConfigurationProxyCallback* value, CIRecorderConfigurationProxyCallback* other)
    {
        // The first argument is returned unchanged and other is ignored, so the call only passes
        // value through at its declared type.
        return value;
    }



    /// <summary>
    /// Only the first 32-bit field of source is copied into target. Both objects are treated as
    /// holding a single node address at offset 0, and target is returned.
    /// </summary>
    internal static  std.StringListIterator* CopyPointerHandle(RawVectorBase* source, std.StringListIterator* target)
    {
        (*(int*)target) = *(int*)source;
        return target;
    }

    internal static  CInteropString* GetStringBuffer(std.StringListIterator* iterator)
    {
        int node;
        node = *(int*)iterator;
        // The node address stored in the iterator is offset by eight bytes. For example, a node at
        // 0x1000 yields a CInteropString pointer at 0x1008.
        return (CInteropString*)(node + 8);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool NotEqualHandles(std.StringListConstIterator* iterator, std.StringListConstIterator* right)
    {
        // The first 32-bit fields of the two iterators are compared. If both hold 0x2000, the
        // inner comparison gives 1, and 1 == 0 is false, so the iterators are reported as not
        // unequal.
        return (byte)(((*(int*)iterator) == (*(int*)right)) ? 1 : 0) == 0;
    }

    internal static  ListHeadP._Node** AsNodePointerPointer(ListHeadP._Node* _Pnode)
    {
        // The node pointer is reinterpreted as the address of its own first field, which is read
        // as another node pointer. No memory is read or written here.
        return ((ListHeadP._Node**)_Pnode);
    }

    /// <summary>Convert iterator _Pnode to iterator.</summary>
    internal static  std.StringListIterator* SetNodeHandle(std.StringListIterator* iterator, ListHeadP._Node* _Pnode, HeapBlockHolder* _Plist)
    {
        (*(int*)iterator) = (int)_Pnode;
        // Only the node address is stored, as a 32-bit int, in the iterator's first field. _Plist
        // is ignored.
        return iterator;
    }

    /// <summary>Returns a const pointer to wrapper instance from sent node pointer.</summary>
    internal static  CInteropString* GetStringBufferFromHandle(std.StringListConstIterator* iterator)
    {
        int node;
        node = *(int*)iterator;
        // Const-iterator form of GetStringBuffer, using the same eight-byte offset from the stored
        // node address.
        return (CInteropString*)(node + 8);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool EqualHandles(std.StringListConstIterator* iterator, std.StringListConstIterator* right)
    {
        // Counterpart of NotEqualHandles: true exactly when both iterators hold the same 32-bit
        // node address.
        return (byte)(((*(int*)iterator) == (*(int*)right)) ? 1 : 0) != 0;
    }

    internal static  void DeleteHandleBuffer(EntryList* list)
    {
        // The block whose address is stored in the list's first field is deleted, not the list
        // itself. That field is left holding the old address afterwards.
        delete((void*)*(int*)list);
    }

    internal static  NativeOperatorHelperTwo* GetAllocator(NativeOperatorHelperTwo* allocator)
    {
        // The allocator is returned as given; nothing is copied or initialised.
        return allocator;
    }

    /// <summary>Shorthand marshaler</summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static  NativeOperatorHelperTwo* AssignAllocator(NativeOperatorHelperTwo* allocator, NativeOperatorHelperTwo* other)
    {
        // The assignment has no effect: allocator is returned and other is ignored.
        return allocator;
    }

    /// <summary>Returns a wrapper instance from sent chunk pointer.</summary>
    internal static  CInteropString* GetNodeValuePointer(ListHeadP._Node* _Pnode)
    {
        // Same eight-byte offset as GetStringBuffer, applied directly to a node pointer. For
        // example, a node at 0x3000 gives 0x3008.
        return (CInteropString*)((byte*)_Pnode + 8);
    }

    internal static  std.StringListConstIterator* SetIteratorNode(std.StringListConstIterator* iterator, ListHeadP._Node* _Pnode, HeapBlockHolder* _Plist)
    {
        *((int*)iterator) = (int)_Pnode;
        // The node address is written into the const iterator's first field as a 32-bit int, and
        // _Plist is ignored.
        return iterator;
    }

    /// <summary>Retrieves the second link pointer of given node.</summary>
    internal static  EntryTree._Node** GetNodeLinkPointer(EntryTree._Node* _Pnode)
    {
        // The returned address is four bytes past the node start. For example, a node at 0x4000
        // yields a node-pointer slot at 0x4004.
        return (EntryTree._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>Initializes list with allocator.</summary>
    internal static  EntryTree* InitializeNodeAllocator(EntryTree* tree, NativeOperatorHelperTwo* _Al)
    {
        // The tree is returned without any change and _Al is not used, so nothing is initialised
        // here.
        return tree;
    }

    /// <summary>Frees all allocated dynamic memory.</summary>
    internal static  void DeallocateNodes(std.EntryNodeAllocator* allocator, EntryTree._Node* _Ptr, uint count)
    {
        // count is ignored. The whole block starting at _Ptr is released with one delete, whatever
        // the number of nodes.
        delete((void*)_Ptr);
    }

    /// <summary>Allocates an array.</summary>
    internal static  EntryTree._Node* AllocateNodes(std.EntryNodeAllocator* allocator, uint _Count)
    {
        // The requested count is passed to AllocateNodeBlock with 0 as its second argument, and
        // the allocator argument is not used.
        return AllocateNodeBlock(_Count, 0);
    }

    /// <summary>Returns the node pointer held by the iterator.</summary>
    internal static  EntryTree._Node* GetNodePointer(EntryReverseIterator* iterator)
    {
        // The iterator's first field is read as the node pointer it holds.
        return *((EntryTree._Node**)iterator);
    }

    /// <summary>Makes iterator from read pointer.</summary>
    internal static  NodeRefX* SetNodeIterator(NodeRefX* iterator, ListHeadP._Node* _Pnode, HeapBlockHolder* _Plist)
    {
        *((int*)iterator) = (int)_Pnode;
        // Same 32-bit store as SetNodeHandle, used for NodeRefX iterators; _Plist is ignored.
        return iterator;
    }

    /// <summary>Returns maximum number of elements the allocator can allocate.</summary>
    internal static  uint GetMaxNodeCount(EntryTreeHead* head)
    {
        // A fixed bound is returned whatever head points to.
        return  0x3FFFFFFF;
    }

    /// <summary>Returns maximum number of elements the allocator can allocate.</summary>
    internal static  uint GetMaxAllocatorSize(NativeOperatorHelperTwo* allocator)
    {
        // The same fixed bound as GetMaxNodeCount, independent of the allocator passed in.
        return  0x3FFFFFFF;
    }

    /// <summary>Returns a marshaling structure containing callback information.</summary>
    internal static  CInteropWrapper* GetParameterEntryCallbackWrapper(ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.ParameterEntryProxy p_ManagedInstance)
    {
        InteropCallbackWrapper wrapper;
        IInteropCallback callback;
        CInteropWrapper* hr = null;
        // A null instance yields a null wrapper pointer immediately.
        if ((object)p_ManagedInstance != null)
        {
            // This direct cast throws InvalidCastException if the instance does not implement
            // IInteropCallbackInit; only the later cast uses 'as' and yields null instead.
            callback = ((IInteropCallbackInit)p_ManagedInstance).GetCallbackInterface();
            if ((object)callback != null)
            {
                // A callback of another type leaves wrapper null, so the method returns null
                // rather than failing.
                wrapper = (object)callback as InteropCallbackWrapper;
                if ((object)wrapper != null)
                {
                    // The native wrapper pointer comes from GetInteropWrapper. A null at any
                    // earlier step leaves hr at null.
                    hr = (CInteropWrapper*)(wrapper.GetInteropWrapper());
                }
            }
        }
        return hr;
    }


    /// <summary>
    /// Has no body, so the node memory at _Pdest is left as it is.
    /// </summary>
    internal static  void ConstructNode(std.EntryNodeAllocator* allocator, EntryTree._Node* _Pdest)
    {

    }

    internal static  CParameterEntryProxyWrapper** GetEntryPointerAddress(CParameterEntryProxyWrapper** _Val)
    {
        // The address passed in is returned unchanged.
        return _Val;
    }

    /// <summary>Constructs a CParameterEntryProxyWrapper* object from another one.</summary>
    internal static  void ConstructEntryPointer(NativeOperatorHelperTwo* allocator, CParameterEntryProxyWrapper** _Pdest, CParameterEntryProxyWrapper** _Src)
    {
        CParameterEntryProxyWrapper** target;
        void* _Ptr;

        // target and _Ptr hold the same destination address; both are handed to the two-argument
        // delete if the try block is left by an exception.
        target = _Pdest;
        _Ptr = _Pdest;
        bool forceCatch = false;
        try
        {
            // A null destination is skipped without error. The flag below is still set, so nothing
            // is cleaned up in that case.
            if (_Pdest != null)
            {
                (*(int*)_Pdest) = (*(int*)_Src);
            }
            // Reaching this line means no exception occurred, which stops the finally block from
            // cleaning up.
            forceCatch = true;
        }
        finally
        {
            if (!forceCatch)
            {
                // The two-argument delete has an empty body, so on an exception nothing is freed
                // and the exception simply propagates.
                delete(target, _Ptr);
            }
        }
    }

    internal static  std.EntryNodeAllocator* GetAllocatorReference(std.EntryNodeAllocator* allocator, NativeOperatorHelperTwo* other)
    {
        // allocator is returned as given and other is ignored.
        return allocator;
    }

    /// <summary>constructs an instance of T at _Ptr with _Val.</summary>
    internal static  void ConstructEntryAtPointer(NativeOperatorHelperTwo* allocator, CParameterEntryProxyWrapper** _Ptr, CParameterEntryProxyWrapper** _Val)
    {
        CParameterEntryProxyWrapper** target;
        void* _Ptr_1;

        // Same copy-with-cleanup pattern as ConstructEntryPointer: the 32-bit value at _Val is
        // copied to _Ptr when _Ptr is not null.
        target = _Ptr;
        _Ptr_1 = _Ptr;
        bool forceCatch = false;
        try
        {
            // A null _Ptr skips the copy while the call still counts as successful.
            if (_Ptr != null)
            {
                (*(int*)_Ptr) = (*(int*)_Val);
            }
            forceCatch = true;
        }
        finally
        {
            if (!forceCatch)
            {
                // This runs only on an exception, and it reaches the empty placement delete, so no
                // memory changes.
                delete(target, _Ptr_1);
            }
        }
    }

    /// <summary>
    /// Has no body; the node at _Ptr is left untouched.
    /// </summary>
    internal static  void DestroyNode(std.EntryNodeAllocator* allocator, EntryTree._Node* _Ptr)
    {

    }

    internal static  CParameterEntryProxyWrapper** GetArgumentAddress(CParameterEntryProxyWrapper** _Arg)
    {
        // The argument address is returned unchanged.
        return _Arg;
    }

    /// <summary>Constructs an object in-place with a value.</summary>
    internal static  void ConstructEntryPointerValue(CParameterEntryProxyWrapper** _Ptr, CParameterEntryProxyWrapper** _Val)
    {
        CParameterEntryProxyWrapper** target;
        void* _Ptr_1;

        // The pattern matches the two construct helpers above, without the allocator argument:
        // copy when the destination is not null, and call the empty delete on an exception.
        target = _Ptr;
        _Ptr_1 = _Ptr;
        bool forceCatch = false;
        try
        {
            // For example, if *_Val holds 0x5000, *_Ptr becomes 0x5000; a null _Ptr leaves all
            // memory unchanged.
            if (_Ptr != null)
            {
                (*(int*)_Ptr) = (*(int*)_Val);
            }
            forceCatch = true;
        }
        finally
        {
            if (!forceCatch)
            {
                delete(target, _Ptr_1);
            }
        }
    }

    /// <summary>Destroys a list node.</summary>
    internal static  void DestroyNodeValue(EntryTree._Node* _Ptr)
    {

    }

    /// <summary>
    /// Empty body. It is the two-pointer counterpart of AllocateAt, so the construct helpers that
    /// call it on an exception release nothing.
    /// </summary>
    internal static  void delete(void* pointer, void* place)
    {

    }

    internal static  void* AllocateAt(uint size, void* _Where)
    {
        // size is ignored and no memory is obtained; the caller's _Where is returned as the
        // object's location.
        return _Where;
    }

    /// <summary>Copies the second member of sent object.</summary>
    internal static  CRecorderConfigurationProxyWrapper* CopyRecorderConfigFlags(CRecorderConfigurationProxyWrapper* target, CRecorderConfigurationProxyWrapper* source)
    {
        (*(int*)((byte*)target + 4)) = (*(int*)((byte*)source + 4));
        // Only the 32-bit field at byte offset 4 was copied; the first four bytes of target keep
        // their value. target is returned.
        return target;
    }

    /// <summary>
    /// Bit 0 of _Flags decides whether the wrapper memory is deleted after
    /// ReleaseRecorderConfigWrapper runs. For example, 1 releases and deletes, while 0 releases
    /// only.
    /// </summary>
    internal static  void* DisposeRecorderConfigWrapper(CRecorderConfigurationProxyWrapper* _This, uint _Flags)
    {
        ReleaseRecorderConfigWrapper(_This);
        if ((_Flags & 0x00000001) != 0) // Is deleting
        {

            delete((void*)_This);
        }
        return _This;
    }

    /// <summary>Initializes an object and its internal members from first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderConfigurationProxy(CInteropManager* manager)
    {
        bool hr = true;
        // The manager's own address is used as the slot, so the proxy block lands at byte offset
        // 0. The call reports false when that slot is already taken.
        if (CreateRecorderConfigurationProxyPointer(manager, (void**)manager) == false)
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Initializes an object and its internal members from first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderConfigurationCallback(CInteropManager* manager)
    {
        bool hr = true;
        // The callback block goes in the slot 16 bytes into the manager, which keeps it apart from
        // the proxy block at offset 0.
        if (CreateRecorderConfigurationCallbackPointer(manager, (void**)((byte*)manager + 16)) == false)
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Releases all internal members of an object and frees dynamically allocated memory from the first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderConfigurationHandle(CInteropManager* manager)
    {
        RecorderConfigurationHandle* handle;
        IInteropCallbackInit callbackInit;
        int address;
        uint proxyAddress;
        bool hr = true;
        // The same slot-0 address is used twice: first to look up the callback-init interface,
        // then as the configuration handle to free.
        proxyAddress = (uint)*((int*)manager);
        callbackInit = null;
        if (proxyAddress != 0)
        {
            // The lookup happens while the GCHandle in the block is still allocated, because the
            // free and delete below come later.
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)proxyAddress);
        }
        if ((object)callbackInit != null)
        {
            // The callback interface is reset before the proxy's handle is released; after the
            // Free the object could no longer be reached through this slot.
            callbackInit.ResetCallbackInterface();
        }
        // The slot is read again as a signed int for the release step. A zero slot skips both the
        // reset and the free.
        address = *((int*)manager);
        if (address != 0)
        {
            // The slot is zeroed before freeing, so a repeated call finds 0 and returns false.
            handle = (RecorderConfigurationHandle*)address;
            (*(int*)manager) = 0;
            if ((void*)handle != null)
            {
                FreeRecorderConfigurationHandle(handle);
                delete((void*)handle);
            }

        }
        else
        {
            // This method starts at true and turns false only when the slot was empty.
            // ReleaseRecorderConfigurationProxyPointer starts at false and turns true only after a
            // release.
            hr = false;
        }
        return hr;
    }

    /// <summary>Releases all internal members of an object and frees dynamically allocated memory from the first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderConfigurationCallbackHandle(CInteropManager* manager)
    {
        RecorderConfigurationCallbackHandle* handle;
        uint address;
        bool hr = true;
        // Reads the callback slot at byte offset 16, the same slot
        // CreateRecorderConfigurationCallback fills. The offset-0 proxy slot is not touched.
        address = (uint)*(int*)((byte*)manager + 16);
        if (address != 0)
        {
            handle = (RecorderConfigurationCallbackHandle*)address;
            (*(int*)((byte*)manager + 16)) = 0;
            if ((void*)handle != null)
            {
                FreeRecorderConfigurationCallbackHandle(handle);
                // The GCHandle is freed before the block is deleted, since its value is stored in
                // the block's first field.
                delete((void*)handle);
            }

        }
        else
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Initializes a managed object and the proxy pointing to it contained in specified marshaling wrapper.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderConfigurationProxyPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderConfigurationHandle* allocated, result;
        bool hr = false;
        // A block is created only when the slot holds 0. An occupied slot makes the method return
        // false without creating a proxy or allocating a block.
        if ((*(int*)p_rpManagedInstance) == 0)
        {
            RecorderConfigurationProxy instance;
            // The managed proxy is created before the native block, so it exists even if the
            // allocation below fails.
            instance = new RecorderConfigurationProxy();
            // Four bytes are allocated, enough for the single 32-bit GCHandle field the handle
            // helpers use.
            allocated = (RecorderConfigurationHandle*)@new(4);
            bool forceCatch = false;
            try
            {
                // If @new yields null, result becomes null, the slot below is written with 0, and
                // the method still returns true.
                if ((void*)allocated != null)
                {
                    System.IntPtr handle;
                    handle = (System.IntPtr)GCHandle.Alloc(instance);
                    (*(int*)allocated) = (int)handle.ToPointer();
                    result = allocated;
                }
                else
                {
                    result = null;
                }
                // Set only after the whole try block has run, so the finally block deletes the
                // block only when an exception escapes.
                forceCatch = true;
            }
            finally
            {
                if (!forceCatch)
                {
                    // On an exception the block is deleted. The slot assignment after the try is
                    // skipped, so the caller's slot keeps 0 and the exception propagates.
                    delete((void*)allocated);
                }
            }
            (*(int*)p_rpManagedInstance) = (int)result;
            // True means the slot was empty on entry and has now been written.
            hr = true;
        }
        return hr;
    }

    /// <summary>Initializes a callback wrapper and the proxy pointing to it contained in specified marshaling wrapper.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderConfigurationCallbackPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderConfigurationCallbackHandle* allocated, result;
        bool hr = false;
        // Same rule as the proxy variant: an occupied slot returns false and nothing is created.
        if ((*(int*)p_rpManagedInstance) == 0)
        {
            RecorderConfigurationProxyCallbackWrapper instance;
            instance = new RecorderConfigurationProxyCallbackWrapper();
            // The four-byte block receives a GCHandle to a new
            // RecorderConfigurationProxyCallbackWrapper rather than to a proxy.
            allocated = (RecorderConfigurationCallbackHandle*)@new(4);
            bool forceCatch = false;
            try
            {
                if ((void*)allocated != null)
                {
                    System.IntPtr handle;
                    handle = (System.IntPtr)GCHandle.Alloc(instance);
                    (*(int*)allocated) = (int)handle.ToPointer();
                    result = allocated;
                }
                else
                {
                    result = null;
                }
                forceCatch = true;
            }
            finally
            {
                if (!forceCatch)
                {
                    // On an exception the four-byte block is deleted and the caller's slot is left
                    // unwritten.
                    delete((void*)allocated);
                }
            }
            (*(int*)p_rpManagedInstance) = (int)result;
            hr = true;
        }
        return hr;
    }

    /// <summary>Resets the callback interface in the proxy pointed to by specified handle.</summary>
    internal static  void ResetRecorderConfigurationCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        IInteropCallbackInit callbackInit;
        uint address;
        // Only the callback interface is reset. The slot, the native block and its GCHandle stay
        // as they are, so the proxy can still be resolved and released later.
        address = (uint)*((int*)p_rpManagedInstance);
        callbackInit = null;
        if (address != 0)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)address);
        }
        if ((object)callbackInit != null)
        {
            // Skipped when the slot is 0 or when ResolveCallbackInit yields null.
            callbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>Releases a marshaled managed object and its underlying proxy from wrapper memory.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderConfigurationProxyPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderConfigurationHandle* handle;
        uint address;
        bool hr = false;
        // Unlike ReleaseRecorderConfigurationHandle, this does not reset the callback interface.
        // It only frees the GCHandle and deletes the block, returning true when a block was
        // present.
        address = (uint)*((int*)p_rpManagedInstance);
        if (address != 0)
        {
            handle = (RecorderConfigurationHandle*)address;
            (*(int*)p_rpManagedInstance) = 0;
            if ((void*)handle != null)
            {
                // The handle is freed before the block holding its value is deleted.
                FreeRecorderConfigurationHandle(handle);
                delete((void*)handle);
            }

            hr = true;
        }
        return hr;
    }

    /// <summary>Releases a marshaled managed object and its underlying proxy from wrapper memory.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderConfigurationCallbackPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderConfigurationCallbackHandle* handle;
        uint address;
        bool hr = false;
        // Release for the callback block through any caller-given slot: an empty slot returns
        // false, otherwise the slot is zeroed, the GCHandle freed and the block deleted.
        address = (uint)*((int*)p_rpManagedInstance);
        if (address != 0)
        {
            handle = (RecorderConfigurationCallbackHandle*)address;
            (*(int*)p_rpManagedInstance) = 0;
            if ((void*)handle != null)
            {
                FreeRecorderConfigurationCallbackHandle(handle);
                delete((void*)handle);
            }

            hr = true;
        }
        return hr;
    }

    internal static  void* DisposeRecorderConfigurationHandle(RecorderConfigurationHandle* _This, uint _Flags)
    {
        // The GCHandle is always freed; the block memory is deleted only when bit 0 of _Flags is
        // set. For example, flags 0 leave the memory allocated.
        FreeRecorderConfigurationHandle(_This);
        if ((_Flags & 0x00000001) != 0) // Is deleting
        {

            delete((void*)_This);
        }
        return _This;
    }

    internal static  void* DisposeRecorderConfigurationCallbackHandle(RecorderConfigurationCallbackHandle* _This, uint _Flags)
    {
        // Same flag rule as DisposeRecorderConfigurationHandle, applied to a callback block.
        FreeRecorderConfigurationCallbackHandle(_This);
        if ((_Flags & 0x00000001) != 0) // Is deleting
        {

            delete((void*)_This);
        }
        return _This;
    }

    /// <summary>Initializes the managed object pointed to by proxy pointer.</summary>
    internal static  RecorderConfigurationHandle* AllocateRecorderConfigurationHandle(RecorderConfigurationHandle* _This, RecorderConfigurationProxy _Right)
    {
        RecorderConfigurationHandle* hr = _This;
        IntPtr handle;
        // The GCHandle to _Right is written into caller-supplied memory, with no native
        // allocation, and _This is returned.
        handle = (IntPtr)GCHandle.Alloc(_Right);
        (*(int*)hr) = (int)handle.ToPointer();
        return hr;
    }

    /// <summary>
    /// Releases the captured reference to the managed object.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static  void FreeRecorderConfigurationHandle(RecorderConfigurationHandle* instance)
    {
        IntPtr handle;
        // A zero field, for example after an earlier free, makes the conversion on the next lines
        // throw InvalidOperationException.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        // Releasing the handle lets the configuration proxy be collected once nothing else refers
        // to it. The field is then zeroed so the stale value is not used again.
        managedHandle.Free();
        (*(int*)instance) = 0;
    }

    /// <summary>Initializes the managed object pointed to by proxy pointer.</summary>
    internal static  RecorderConfigurationCallbackHandle* AllocateRecorderConfigurationCallbackHandle(RecorderConfigurationCallbackHandle* _This, RecorderConfigurationProxyCallbackWrapper _Right)
    {
        RecorderConfigurationCallbackHandle* hr = _This;
        IntPtr handle;
        // Same as AllocateRecorderConfigurationHandle, but the GCHandle targets the callback
        // wrapper.
        handle = (IntPtr)GCHandle.Alloc(_Right);
        (*(int*)hr) = (int)handle.ToPointer();
        return hr;
    }

    /// <summary>
    /// Releases the captured reference to the managed object.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static  void FreeRecorderConfigurationCallbackHandle(RecorderConfigurationCallbackHandle* instance)
    {
        IntPtr handle;
        // The field must still hold a live handle; a zeroed field makes the conversion throw.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        managedHandle.Free();
        (*(int*)instance) = 0;
    }

    /// <summary>
    /// Useless marshaling function cast in charge of normalizing the argument.
    /// </summary>
    internal static  CIRecorderBufferProxyCallback* PassRecorderBufferCallback(CIRecorderBufferProxyCallback* value, CIRecorderBufferProxyCallback* other)
    {
        // Returns value unchanged; other is ignored.
        return value;
    }
    #endregion

    #region Target: ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.RecorderBufferProxy

    /// <summary>Initializes an object and its internal members from first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderBufferProxy(CInteropManager* manager)
    {
        bool hr = true;
        // Puts the buffer proxy block in the manager's offset-0 slot. The call reports false when
        // that slot is already occupied.
        if (CreateRecorderBufferProxyPointer(manager, (void**)manager) == false)
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Initializes an object and its internal members from first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderBufferCallback(CInteropManager* manager)
    {
        bool hr = true;
        // The buffer callback block goes in the slot at byte offset 16, alongside the proxy slot
        // at offset 0.
        if (CreateRecorderBufferCallbackPointer(manager, (void**)((byte*)manager + 16)) == false)
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Releases all internal members of an object and frees dynamically allocated memory from the first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderBufferHandle(CInteropManager* manager)
    {
        RecorderBufferHandle* handle;
        IInteropCallbackInit callbackInit;
        int address;
        uint proxyAddress;
        bool hr = true;
        // Slot 0 is first resolved as a callback-init object so its callback interface can be
        // reset before the buffer handle is freed below.
        proxyAddress = (uint)*((int*)manager);
        callbackInit = null;
        if (proxyAddress != 0)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)proxyAddress);
        }
        if ((object)callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
        // Read again as a signed int; zero means there is no buffer block, and the method returns
        // false.
        address = *((int*)manager);
        if (address != 0)
        {
            handle = (RecorderBufferHandle*)address;
            (*(int*)manager) = 0;
            if ((void*)handle != null)
            {
                // Frees the GCHandle stored in the block before the block's memory is deleted.
                FreeRecorderBufferHandle(handle);
                delete((void*)handle);
            }

        }
        else
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Releases all internal members of an object and frees dynamically allocated memory from the first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderBufferCallbackHandle(CInteropManager* manager)
    {
        RecorderBufferCallbackHandle* handle;
        uint address;
        bool hr = true;
        // Reads the offset-16 callback slot. An empty slot returns false, and the proxy slot at
        // offset 0 is not touched.
        address = (uint)*(int*)((byte*)manager + 16);
        if (address != 0)
        {
            handle = (RecorderBufferCallbackHandle*)address;
            (*(int*)((byte*)manager + 16)) = 0;
            if ((void*)handle != null)
            {
                FreeRecorderBufferCallbackHandle(handle);
                delete((void*)handle);
            }

        }
        else
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Initializes a managed object and the proxy pointing to it contained in specified marshaling wrapper.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderBufferProxyPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderBufferHandle* allocated, result;
        bool hr = false;
        // An occupied slot returns false without creating a RecorderBufferProxy or allocating
        // memory.
        if ((*(int*)p_rpManagedInstance) == 0)
        {
            RecorderBufferProxy instance;
            instance = new RecorderBufferProxy();
            // Four bytes hold the one 32-bit GCHandle field.
            allocated = (RecorderBufferHandle*)@new(4);
            bool forceCatch = false;
            try
            {
                if ((void*)allocated != null)
                {
                    System.IntPtr handle;
                    handle = (System.IntPtr)GCHandle.Alloc(instance);
                    (*(int*)allocated) = (int)handle.ToPointer();
                    result = allocated;
                }
                else
                {
                    result = null;
                }
                forceCatch = true;
            }
            finally
            {
                if (!forceCatch)
                {
                    // Deleted only when an exception leaves the try block; the caller's slot then
                    // stays 0.
                    delete((void*)allocated);
                }
            }
            (*(int*)p_rpManagedInstance) = (int)result;
            // Also reached when @new returned null, in which case the slot was written with 0.
            hr = true;
        }
        return hr;
    }

    /// <summary>Initializes a callback wrapper and the proxy pointing to it contained in specified marshaling wrapper.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderBufferCallbackPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderBufferCallbackHandle* allocated, result;
        bool hr = false;
        // Same create-if-empty rule for the buffer callback wrapper block.
        if ((*(int*)p_rpManagedInstance) == 0)
        {
            RecorderBufferProxyCallbackWrapper instance;
            instance = new RecorderBufferProxyCallbackWrapper();
            allocated = (RecorderBufferCallbackHandle*)@new(4);
            bool forceCatch = false;
            try
            {
                if ((void*)allocated != null)
                {
                    System.IntPtr handle;
                    handle = (System.IntPtr)GCHandle.Alloc(instance);
                    (*(int*)allocated) = (int)handle.ToPointer();
                    result = allocated;
                }
                else
                {
                    result = null;
                }
                forceCatch = true;
            }
            finally
            {
                if (!forceCatch)
                {
                    // On an exception the block is deleted and the exception propagates without
                    // the slot being written.
                    delete((void*)allocated);
                }
            }
            (*(int*)p_rpManagedInstance) = (int)result;
            hr = true;
        }
        return hr;
    }

    /// <summary>Resets the callback interface in the proxy pointed to by specified handle.</summary>
    internal static  void ResetRecorderBufferCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        IInteropCallbackInit callbackInit;
        uint address;
        // Only resets the buffer proxy's callback interface. The block and its GCHandle remain in
        // place.
        address = (uint)*((int*)p_rpManagedInstance);
        callbackInit = null;
        if (address != 0)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)address);
        }
        if ((object)callbackInit != null)
        {
            // Skipped when the slot is 0 or ResolveCallbackInit yields null.
            callbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>Releases a marshaled managed object and its underlying proxy from wrapper memory.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderBufferProxyPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderBufferHandle* handle;
        uint address;
        bool hr = false;
        // No callback reset happens here. An empty slot returns false; otherwise the slot is
        // zeroed, the GCHandle freed and the block deleted.
        address = (uint)*((int*)p_rpManagedInstance);
        if (address != 0)
        {
            handle = (RecorderBufferHandle*)address;
            (*(int*)p_rpManagedInstance) = 0;
            if ((void*)handle != null)
            {
                FreeRecorderBufferHandle(handle);
                delete((void*)handle);
            }

            hr = true;
        }
        return hr;
    }

    /// <summary>Releases a marshaled managed object and its underlying proxy from wrapper memory.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderBufferCallbackPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderBufferCallbackHandle* handle;
        uint address;
        bool hr = false;
        // Callback-block release through a caller-given slot, with the same zero-first ordering as
        // the proxy variant.
        address = (uint)*((int*)p_rpManagedInstance);
        if (address != 0)
        {
            handle = (RecorderBufferCallbackHandle*)address;
            (*(int*)p_rpManagedInstance) = 0;
            if ((void*)handle != null)
            {
                FreeRecorderBufferCallbackHandle(handle);
                delete((void*)handle);
            }

            hr = true;
        }
        return hr;
    }

    internal static  void* DisposeRecorderBufferHandle(RecorderBufferHandle* _This, uint _Flags)
    {
        // Bit 0 of _Flags decides whether the block is deleted after its GCHandle is freed.
        FreeRecorderBufferHandle(_This);
        if ((_Flags & 0x00000001) != 0) // Is deleting
        {

            delete((void*)_This);
        }
        return _This;
    }

    internal static  void* DisposeRecorderBufferCallbackHandle(RecorderBufferCallbackHandle* _This, uint _Flags)
    {
        // Same as DisposeRecorderBufferHandle, for the callback block.
        FreeRecorderBufferCallbackHandle(_This);
        if ((_Flags & 0x00000001) != 0) // Is deleting
        {

            delete((void*)_This);
        }
        return _This;
    }

    /// <summary>Initializes the managed object pointed to by proxy pointer.</summary>
    internal static  RecorderBufferHandle* AllocateRecorderBufferHandle(RecorderBufferHandle* _This, RecorderBufferProxy _Right)
    {
        RecorderBufferHandle* hr = _This;
        IntPtr handle;
        // Writes a GCHandle to _Right into memory the caller supplies; no native allocation
        // happens here.
        handle = (IntPtr)GCHandle.Alloc(_Right);
        (*(int*)hr) = (int)handle.ToPointer();
        return hr;
    }

    /// <summary>
    /// Releases the captured reference to the managed object.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static  void FreeRecorderBufferHandle(RecorderBufferHandle* instance)
    {
        IntPtr handle;
        // Throws if the field is already zero; after a successful free the field is zeroed.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        managedHandle.Free();
        (*(int*)instance) = 0;
    }

    /// <summary>Initializes the managed object pointed to by proxy pointer.</summary>
    internal static  RecorderBufferCallbackHandle* AllocateRecorderBufferCallbackHandle(RecorderBufferCallbackHandle* _This, RecorderBufferProxyCallbackWrapper _Right)
    {
        RecorderBufferCallbackHandle* hr = _This;
        IntPtr handle;
        // Same as AllocateRecorderBufferHandle, but for the callback wrapper.
        handle = (IntPtr)GCHandle.Alloc(_Right);
        (*(int*)hr) = (int)handle.ToPointer();
        return hr;
    }

    /// <summary>
    /// Releases the captured reference to the managed object.
    /// </summary>
    [SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static  void FreeRecorderBufferCallbackHandle(RecorderBufferCallbackHandle* instance)
    {
        IntPtr handle;
        // Frees the callback wrapper's GCHandle and zeroes the field, so the block cannot be
        // resolved again.
        handle = new System.IntPtr(*((int*)instance));
        GCHandle managedHandle;
        managedHandle = (GCHandle)handle;
        managedHandle.Free();
        (*(int*)instance) = 0;
    }

    /// <summary>
    /// Useless marshaling function cast in charge of normalizing the argument.
    /// </summary>
    internal static  CIRecorderChannelProxyCallback* PassRecorderChannelCallback(CIRecorderChannelProxyCallback* value, CIRecorderChannelProxyCallback* other)
    {
        // Returns value unchanged; other is ignored.
        return value;
    }
    #endregion

    #region Target: ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.RecorderChannelProxy

    /// <summary>Initializes an object and its internal members from first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderChannelProxy(CInteropManager* manager)
    {
        bool hr = true;
        // Puts the channel proxy block in the manager's offset-0 slot; false when that slot is
        // already occupied.
        if (CreateRecorderChannelProxyPointer(manager, (void**)manager) == false)
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Initializes an object and its internal members from first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderChannelCallback(CInteropManager* manager)
    {
        bool hr = true;
        // The channel callback block goes in the slot at byte offset 16.
        if (CreateRecorderChannelCallbackPointer(manager, (void**)((byte*)manager + 16)) == false)
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Releases all internal members of an object and frees dynamically allocated memory from the first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderChannelHandle(CInteropManager* manager)
    {
        RecorderChannelHandle* handle;
        IInteropCallbackInit callbackInit;
        int address;
        uint proxyAddress;
        bool hr = true;
        // As in the other offset-0 releases, the callback interface is reset before the handle is
        // released.
        proxyAddress = (uint)*((int*)manager);
        callbackInit = null;
        if (proxyAddress != 0)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)proxyAddress);
        }
        if ((object)callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
        address = *((int*)manager);
        if (address != 0)
        {
            handle = (RecorderChannelHandle*)address;
            (*(int*)manager) = 0;
            if ((void*)handle != null)
            {
                // Channel handles are released through DisposeChannelProxyHandle rather than a
                // Free helper, still before the block itself is deleted.
                DisposeChannelProxyHandle(handle);
                delete((void*)handle);
            }

        }
        else
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Releases all internal members of an object and frees dynamically allocated memory from the first to last member.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderChannelCallbackHandle(CInteropManager* manager)
    {
        ChannelCallbackHandle* handle;
        uint address;
        bool hr = true;
        // Reads the offset-16 callback slot; an empty slot makes the method return false.
        address = (uint)*(int*)((byte*)manager + 16);
        if (address != 0)
        {
            handle = (ChannelCallbackHandle*)address;
            (*(int*)((byte*)manager + 16)) = 0;
            if ((void*)handle != null)
            {
                // The channel callback block is released through DisposeChannelCallbackHandle
                // before its memory is deleted.
                DisposeChannelCallbackHandle(handle);
                delete((void*)handle);
            }

        }
        else
        {
            hr = false;
        }
        return hr;
    }

    /// <summary>Initializes a managed object and the proxy pointing to it contained in specified marshaling wrapper.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderChannelProxyPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderChannelHandle* allocated, result;
        bool hr = false;
        // Only an empty slot gets a new RecorderChannelProxy and block; otherwise the method
        // returns false.
        if ((*(int*)p_rpManagedInstance) == 0)
        {
            RecorderChannelProxy instance;
            instance = new RecorderChannelProxy();
            // Four bytes for the single 32-bit GCHandle field.
            allocated = (RecorderChannelHandle*)@new(4);
            bool forceCatch = false;
            try
            {
                if ((void*)allocated != null)
                {
                    System.IntPtr handle;
                    handle = (System.IntPtr)GCHandle.Alloc(instance);
                    (*(int*)allocated) = (int)handle.ToPointer();
                    result = allocated;
                }
                else
                {
                    result = null;
                }
                forceCatch = true;
            }
            finally
            {
                if (!forceCatch)
                {
                    delete((void*)allocated);
                }
            }
            (*(int*)p_rpManagedInstance) = (int)result;
            // True also when @new yielded null, in which case the slot now holds 0.
            hr = true;
        }
        return hr;
    }

    /// <summary>Initializes a callback wrapper and the proxy pointing to it contained in specified marshaling wrapper.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool CreateRecorderChannelCallbackPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ChannelCallbackHandle* allocated, result;
        bool hr = false;
        // Same create-if-empty rule for the channel callback wrapper, stored in a
        // ChannelCallbackHandle block.
        if ((*(int*)p_rpManagedInstance) == 0)
        {
            RecorderChannelProxyCallbackWrapper instance;
            instance = new RecorderChannelProxyCallbackWrapper();
            allocated = (ChannelCallbackHandle*)@new(4);
            bool forceCatch = false;
            try
            {
                if ((void*)allocated != null)
                {
                    System.IntPtr handle;
                    handle = (System.IntPtr)GCHandle.Alloc(instance);
                    (*(int*)allocated) = (int)handle.ToPointer();
                    result = allocated;
                }
                else
                {
                    result = null;
                }
                forceCatch = true;
            }
            finally
            {
                if (!forceCatch)
                {
                    delete((void*)allocated);
                }
            }
            (*(int*)p_rpManagedInstance) = (int)result;
            hr = true;
        }
        return hr;
    }

    /// <summary>Resets the callback interface in the proxy pointed to by specified handle.</summary>
    internal static  void ResetRecorderChannelCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        IInteropCallbackInit callbackInit;
        uint address;
        // Resets the channel proxy's callback interface without releasing its block or handle.
        address = (uint)*((int*)p_rpManagedInstance);
        callbackInit = null;
        if (address != 0)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)address);
        }
        if ((object)callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>Releases a marshaled managed object and its underlying proxy from wrapper memory.</summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static  bool ReleaseRecorderChannelProxyPointer(CInteropManager* manager, void** p_rpManagedInstance)
    {
        RecorderChannelHandle* handle;
        uint address;
        bool hr = false;
        // No callback reset here. An empty slot returns false; otherwise the slot is zeroed, and
        // the handle is released and its block deleted.
        address = (uint)*((int*)p_rpManagedInstance);
        if (address != 0)
        {
            handle = (RecorderChannelHandle*)address;
            (*(int*)p_rpManagedInstance) = 0;
            if ((void*)handle != null)
            {
                // Uses the same DisposeChannelProxyHandle release as ReleaseRecorderChannelHandle,
                // before the four-byte block is deleted.
                DisposeChannelProxyHandle(handle);
                delete((void*)handle);
            }

            hr = true;
        }
        return hr;
    }
    #endregion

}
