/*
 * Connects native code to managed data-recorder proxies by keeping a GCHandle to each managed
 * object inside a 4-byte native block. The block's address is stored as a 32-bit integer in a
 * CInteropManager block, with the proxy handle at offset 0 and the callback-wrapper handle at byte
 * offset 16. Create methods fill an empty slot by building the managed object, allocating the
 * block and storing a GCHandle in it. Get methods turn a slot, or a raw block address, back into
 * the managed object through GCHandle.Target. Release methods clear the slot, free the GCHandle
 * and delete the block, and the manager-only forms for slot 0 first reset the object's callback
 * interface. The rest are small pointer helpers over a native list of trigger-attribute wrapper
 * pointers, each reading or writing 32-bit words at fixed offsets.
 */
using System.Runtime.InteropServices;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers;

internal partial class Module1
{
    #region Configuration proxy

    /// <summary>
    /// Tears down the configuration proxy held in slot 0 of the manager and returns false only when
    /// that slot already held zero. The callback interface is reset before the handle is freed,
    /// because the reset is resolved through the same slot value, and that value is gone once the
    /// GCHandle is freed and the slot is cleared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConfigurationCallback(CInteropManager* s)
    {
        bool result = true;
        // The manager's first 32-bit word is read as the address of the handle block. Zero means
        // nothing was created, or the handle was already released.
        void* managedInstance = (void*)*(int*)s;
        IInteropCallbackInit callbackInit = null;
        if (managedInstance != null)
        {
            // The same address is given to ResolveCallbackInit under a different handle type, so
            // the object is reached through its callback-init interface.
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
        // When this is zero the reset above was skipped for the same reason, and the method falls
        // through to the false result.
        int handleValue = *(int*)s;
        if (handleValue != 0)
        {
            // The slot is zeroed before the GCHandle and the block are freed, so the manager no
            // longer holds this address even if freeing throws.
            ConfigurationProxyHandle2* handle = (ConfigurationProxyHandle2*)handleValue;
            *(int*)s = 0;
            if (handle != null)
            {
                // The GCHandle is freed first so the proxy can be collected. The 4-byte native
                // block that held it is then deleted.
                FreeConfigurationHandle(handle);
                delete(handle);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Same release path for the callback-wrapper slot 16 bytes into the manager, but without a
    /// callback reset. It returns false when that slot is already zero, so a second call only
    /// reports false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConfigurationHandle(CInteropManager* s)
    {
        bool result = true;
        // Offset 16 is the slot that the Init...CallbackInstance methods pass to their Create
        // method.
        int handleValue = *(int*)((byte*)s + 16);
        if (handleValue != 0)
        {
            ConfigurationCallbackHandle2* handle = (ConfigurationCallbackHandle2*)handleValue;
            *(int*)((byte*)s + 16) = 0;
            if (handle != null)
            {
                FreeConfigurationCallbackHandle(handle);
                delete(handle);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Resolves the configuration proxy from the slot-0 handle and returns null when the slot is
    /// zero. The getters that follow differ only in handle type and target cast, so the caller must
    /// know which kind of object slot 0 holds; a different type makes the cast in the FromHandle
    /// method throw.
    /// </summary>
    internal static unsafe DataRecorderConfigurationProxy GetConfigurationProxy2(CInteropManager* s)
    {
        void* managedInstance = (void*)*(int*)s;
        DataRecorderConfigurationProxy proxy = null;
        if (managedInstance != null)
        {
            proxy = GetConfigurationProxyFromHandle((ConfigurationProxyHandle2*)managedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Reads the same slot 0 as GetConfigurationProxy2, this time treating the value as a sampling
    /// handle.
    /// </summary>
    internal static unsafe DataRecorderSamplingProxy GetSamplingProxy(CInteropManager* s)
    {
        void* managedInstance = (void*)*(int*)s;
        DataRecorderSamplingProxy proxy = null;
        if (managedInstance != null)
        {
            proxy = GetSamplingProxyFromHandle((SamplingProxyHandle*)managedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Slot 0 is read as a trigger proxy handle; zero gives null.
    /// </summary>
    internal static unsafe DataRecorderTriggerProxy GetTriggerProxy(CInteropManager* s)
    {
        void* managedInstance = (void*)*(int*)s;
        DataRecorderTriggerProxy proxy = null;
        if (managedInstance != null)
        {
            proxy = GetTriggerProxyFromHandle((TriggerProxyHandle*)managedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Slot 0 is read as a channel proxy handle; zero gives null.
    /// </summary>
    internal static unsafe DataRecorderChannelProxy GetChannelProxy(CInteropManager* s)
    {
        void* managedInstance = (void*)*(int*)s;
        DataRecorderChannelProxy proxy = null;
        if (managedInstance != null)
        {
            proxy = GetChannelProxyFromHandle((ChannelProxyHandle*)managedInstance);
        }
        return proxy;
    }

    #endregion

    #region List helpers

    /// <summary>
    /// Picks the tagged overload by the type of the forward-iterator tag argument. The tag is an
    /// empty object that carries no data.
    /// </summary>
    internal static unsafe void InsertRangeForward(ListContainer* s, ListIterator _Where, ListIterator _First, ListIterator _Last)
    {
        InsertRangeForwardTagged(s, _Where, _First, _Last, new std.forward_iterator_tag());
    }

    /// <summary>
    /// Input-iterator form of the range insert. Unlike the forward form, it takes no insertion
    /// position.
    /// </summary>
    internal static unsafe void InsertRangeInput(ListContainer* s, ListIterator _First, ListIterator _Last)
    {
        InsertRangeInputTagged(s, _First, _Last, new std.input_iterator_tag());
    }

    internal static unsafe void DeallocateNode(NodeAllocator* _Alval, ListNodes._Node* _Pdest)
    {
    }

    /// <summary>
    /// Returns s unchanged; t is not read.
    /// </summary>
    internal static unsafe NodeAllocator* ReturnAllocator(NodeAllocator* s, NativeOperatorHelperSeven* t)
    {
        return s;
    }

    internal static unsafe void DestroyNode(NodeAllocator* s, ListNodes._Node* _Ptr)
    {
    }

    #endregion

    #region Configuration handles

    /// <summary>
    /// Creates a configuration proxy and writes its handle address into *p_rpManagedInstance, but
    /// only when that slot holds zero. An occupied slot returns false and is left untouched, so a
    /// live handle is never overwritten. The handle is a 4-byte block whose single word holds the
    /// GCHandle value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateConfigurationHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool created = false;
        if (*(int*)p_rpManagedInstance == 0)
        {
            // The managed proxy is built before the native block. If a later step throws, no
            // GCHandle refers to the proxy yet, so it is simply left for the garbage collector.
            DataRecorderConfigurationProxy proxy = new DataRecorderConfigurationProxy();
            ConfigurationProxyHandle2* handle = (ConfigurationProxyHandle2*)@new(4u);
            ConfigurationProxyHandle2* result = null;
            // completed becomes true only after AllocConfigurationHandle returns, which lets the
            // finally block tell an exception from a normal exit without catching the exception.
            bool completed = false;
            try
            {
                if (handle != null)
                {
                    result = AllocConfigurationHandle(handle, proxy);
                }
                completed = true;
            }
            finally
            {
                // On an exception, for example from GCHandle.Alloc, the block is deleted and the
                // exception keeps propagating, so the slot is never written.
                if (!completed)
                {
                    delete(handle);
                }
            }
            *(int*)p_rpManagedInstance = (int)result;
            created = true;
        }
        return created;
    }

    /// <summary>
    /// Callback counterpart of CreateConfigurationHandle, wrapping a new
    /// DataRecorderConfigurationProxyCallbackWrapper. It follows the same empty-slot rule and the
    /// same delete-on-exception cleanup.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateConfigurationCallbackHandle2(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool created = false;
        if (*(int*)p_rpManagedInstance == 0)
        {
            DataRecorderConfigurationProxyCallbackWrapper wrapper = new DataRecorderConfigurationProxyCallbackWrapper();
            ConfigurationCallbackHandle2* handle = (ConfigurationCallbackHandle2*)@new(4u);
            ConfigurationCallbackHandle2* result = null;
            bool completed = false;
            try
            {
                if (handle != null)
                {
                    result = AllocConfigurationCallbackHandle(handle, wrapper);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete(handle);
                }
            }
            *(int*)p_rpManagedInstance = (int)result;
            created = true;
        }
        return created;
    }

    /// <summary>
    /// Resets the callback interface of the object whose handle address is in *p_rpManagedInstance,
    /// and does nothing for zero. It neither frees the handle nor clears the slot, so the object
    /// stays reachable afterwards.
    /// </summary>
    internal static unsafe void ResetConfigurationCallback2(CInteropManager* s, void** p_rpManagedInstance)
    {
        void* managedInstance = (void*)*(int*)p_rpManagedInstance;
        IInteropCallbackInit callbackInit = null;
        if (managedInstance != null)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Slot-pointer form of the configuration release, returning true only when something was
    /// released. It does not reset the callback interface, and ResetConfigurationCallback2 finds
    /// zero once this has run, so any reset must come before this call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConfigurationHandleFrom(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool released = false;
        int handleValue = *(int*)p_rpManagedInstance;
        if (handleValue != 0)
        {
            ConfigurationProxyHandle2* handle = (ConfigurationProxyHandle2*)handleValue;
            *(int*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeConfigurationHandle(handle);
                delete(handle);
            }
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Callback-wrapper form of ReleaseConfigurationHandleFrom. It returns false for an empty slot
    /// and zeroes the slot before freeing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConfigurationCallbackFrom(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool released = false;
        int handleValue = *(int*)p_rpManagedInstance;
        if (handleValue != 0)
        {
            ConfigurationCallbackHandle2* handle = (ConfigurationCallbackHandle2*)handleValue;
            *(int*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeConfigurationCallbackHandle(handle);
                delete(handle);
            }
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Same lookup as GetConfigurationProxy2, but the handle address is passed in directly instead
    /// of read from the manager; s is not used.
    /// </summary>
    internal static unsafe DataRecorderConfigurationProxy GetConfigurationProxyFromPointer2(CInteropManager* s, void* p_pManagedInstance)
    {
        DataRecorderConfigurationProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetConfigurationProxyFromHandle((ConfigurationProxyHandle2*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Direct-address sampling lookup; a null address gives null.
    /// </summary>
    internal static unsafe DataRecorderSamplingProxy GetSamplingProxyFromPointer(CInteropManager* s, void* p_pManagedInstance)
    {
        DataRecorderSamplingProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetSamplingProxyFromHandle((SamplingProxyHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Direct-address trigger lookup; a null address gives null.
    /// </summary>
    internal static unsafe DataRecorderTriggerProxy GetTriggerProxyFromPointer(CInteropManager* s, void* p_pManagedInstance)
    {
        DataRecorderTriggerProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetTriggerProxyFromHandle((TriggerProxyHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Direct-address channel lookup; a null address gives null.
    /// </summary>
    internal static unsafe DataRecorderChannelProxy GetChannelProxyFromPointer(CInteropManager* s, void* p_pManagedInstance)
    {
        DataRecorderChannelProxy proxy = null;
        if (p_pManagedInstance != null)
        {
            proxy = GetChannelProxyFromHandle((ChannelProxyHandle*)p_pManagedInstance);
        }
        return proxy;
    }

    /// <summary>
    /// Returns s; t is not read.
    /// </summary>
    internal static unsafe std.bidirectional_iterator_tag* ReturnIterator(std.bidirectional_iterator_tag* s, ListIterator* t)
    {
        return s;
    }

    internal static unsafe void DestroyListNode(ListNodes._Node* _Ptr)
    {
    }

    /// <summary>
    /// Frees the GCHandle, and deletes the native block too when bit 0 of t is set. With t = 1 both
    /// happen. With t = 0 the block's word is only zeroed and the block stays allocated. The return
    /// value is s either way, so after t = 1 it must not be dereferenced.
    /// </summary>
    internal static unsafe void* ReleaseConfigurationProxyHandleWithFree(ConfigurationProxyHandle2* s, uint t)
    {
        FreeConfigurationHandle(s);
        if ((t & 1u) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Same bit-0 rule for the configuration callback handle.
    /// </summary>
    internal static unsafe void* ReleaseConfigurationCallbackHandleWithFree(ConfigurationCallbackHandle2* s, uint t)
    {
        FreeConfigurationCallbackHandle(s);
        if ((t & 1u) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Treats the iterator's first word as a node address and returns that address plus 8, typed as
    /// a slot holding a wrapper pointer. For example, an iterator holding 0x1000 yields 0x1008.
    /// </summary>
    internal static unsafe CDataRecorderTriggerAttributeProxyWrapper** GetPointerToNext(ListIterator* s)
    {
        return (CDataRecorderTriggerAttributeProxyWrapper**)(*(int*)s + 8);
    }

    /// <summary>
    /// Two iterators differ exactly when their first 32-bit words, the node addresses, differ.
    /// Nothing else in the iterator is compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualIterators(ListIterator* s, ListIterator* _Right)
    {
        return *(int*)s != *(int*)_Right;
    }

    /// <summary>
    /// Allocates a normal, unpinned GCHandle that keeps the proxy alive until
    /// FreeConfigurationHandle runs. The handle's IntPtr value is stored as a 32-bit int in the
    /// block's only word, and s is returned as the address of the filled block.
    /// </summary>
    internal static unsafe ConfigurationProxyHandle2* AllocConfigurationHandle(ConfigurationProxyHandle2* s, DataRecorderConfigurationProxy t)
    {
        System.IntPtr gchGCHandle1 = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)s = (int)gchGCHandle1.ToPointer();
        return s;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored word, frees it and zeroes the word. Converting a zero
    /// IntPtr back to a GCHandle throws, so a second call on the same block fails instead of
    /// freeing twice.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeConfigurationHandle(ConfigurationProxyHandle2* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        g.Free();
        *(int*)s = 0;
    }

    /// <summary>
    /// Returns the stored GCHandle's Target cast to the configuration proxy type. The handle stays
    /// allocated, so the caller gets a reference without taking ownership.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DataRecorderConfigurationProxy GetConfigurationProxyFromHandle(ConfigurationProxyHandle2* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        return (DataRecorderConfigurationProxy)g.Target;
    }

    /// <summary>
    /// Same as AllocConfigurationHandle, but for the configuration callback wrapper.
    /// </summary>
    internal static unsafe ConfigurationCallbackHandle2* AllocConfigurationCallbackHandle(ConfigurationCallbackHandle2* s, DataRecorderConfigurationProxyCallbackWrapper t)
    {
        System.IntPtr gchGCHandle1 = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)s = (int)gchGCHandle1.ToPointer();
        return s;
    }

    /// <summary>
    /// Frees the callback wrapper's GCHandle and zeroes the word. A block already zeroed makes the
    /// conversion throw.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeConfigurationCallbackHandle(ConfigurationCallbackHandle2* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        g.Free();
        *(int*)s = 0;
    }

    /// <summary>
    /// Same lookup for sampling proxies, using blocks filled by AllocSamplingHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DataRecorderSamplingProxy GetSamplingProxyFromHandle(SamplingProxyHandle* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        return (DataRecorderSamplingProxy)g.Target;
    }

    /// <summary>
    /// Target is cast to DataRecorderTriggerProxy, so the handle must refer to that type.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DataRecorderTriggerProxy GetTriggerProxyFromHandle(TriggerProxyHandle* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        return (DataRecorderTriggerProxy)g.Target;
    }

    /// <summary>
    /// Target is cast to DataRecorderChannelProxy; the handle stays allocated.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe DataRecorderChannelProxy GetChannelProxyFromHandle(ChannelProxyHandle* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        return (DataRecorderChannelProxy)g.Target;
    }

    #endregion

    #region List node helpers

    /// <summary>
    /// Node-based form of GetPointerToNext: it returns the address 8 bytes past the node's start,
    /// typed as a wrapper-pointer slot.
    /// </summary>
    internal static unsafe CDataRecorderTriggerAttributeProxyWrapper** GetNodeNext(ListNodes._Node* _Pnode)
    {
        return (CDataRecorderTriggerAttributeProxyWrapper**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Equality compares only the first 32-bit word of each iterator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualIterators(ListIterator* s, ListIterator* _Right)
    {
        return *(int*)s == *(int*)_Right;
    }

    /// <summary>
    /// Returns the first word of s read as a node address.
    /// </summary>
    internal static unsafe ListNodes._Node* GetNodeHead(NodeHead* s)
    {
        return (ListNodes._Node*)*(int*)s;
    }

    /// <summary>
    /// Fixed limit that ignores s. 1073741823 equals 0xFFFFFFFF divided by 4, rounded down.
    /// </summary>
    internal static unsafe uint GetMaxSize(ListContainer* s)
    {
        return 1073741823u;
    }

    /// <summary>
    /// Returns the same fixed value as GetMaxSize, so the list and its allocator report one limit.
    /// </summary>
    internal static unsafe uint GetMaxAllocSize(NativeOperatorHelperSeven* s)
    {
        return 1073741823u;
    }

    internal static unsafe CDataRecorderTriggerAttributeProxyWrapper** ReturnPointer(CDataRecorderTriggerAttributeProxyWrapper** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Copies the 32-bit pointer value from *_Src into *_Pdest when _Pdest is non-null; a null
    /// destination is skipped without error. The two-argument delete in the finally block runs only
    /// if the copy did not complete.
    /// </summary>
    internal static unsafe void ConstructElement(NativeOperatorHelperSeven* _Alval, CDataRecorderTriggerAttributeProxyWrapper** _Pdest, CDataRecorderTriggerAttributeProxyWrapper** _Src)
    {
        void* _Pv1 = _Pdest;
        bool _Complete1 = false;
        try
        {
            if (_Pdest != null)
            {
                *(int*)(_Pdest) = *(int*)(_Src);
            }
            _Complete1 = true;
        }
        finally
        {
            if (!_Complete1)
            {
                delete(_Pdest, _Pv1);
            }
        }
    }

    /// <summary>
    /// Same guarded word copy as ConstructElement; the allocator argument s is not used.
    /// </summary>
    internal static unsafe void ConstructElementAt(NativeOperatorHelperSeven* s, CDataRecorderTriggerAttributeProxyWrapper** _Ptr, CDataRecorderTriggerAttributeProxyWrapper** _Val)
    {
        void* _Pv1 = _Ptr;
        bool _Complete1 = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)(_Ptr) = *(int*)(_Val);
            }
            _Complete1 = true;
        }
        finally
        {
            if (!_Complete1)
            {
                delete(_Ptr, _Pv1);
            }
        }
    }

    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe CDataRecorderTriggerAttributeProxyWrapper** ReturnArgument(CDataRecorderTriggerAttributeProxyWrapper** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Allocator-free form of the same guarded copy.
    /// </summary>
    internal static unsafe void ConstructPointerElement(CDataRecorderTriggerAttributeProxyWrapper** _Ptr, CDataRecorderTriggerAttributeProxyWrapper** _Val)
    {
        void* _Pv1 = _Ptr;
        bool _Complete1 = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)(_Ptr) = *(int*)(_Val);
            }
            _Complete1 = true;
        }
        finally
        {
            if (!_Complete1)
            {
                delete(_Ptr, _Pv1);
            }
        }
    }

    #endregion

    #region Callback wrappers

    /// <summary>
    /// Returns s; t is not read.
    /// </summary>
    internal static unsafe CIDataRecorderConfigurationProxyCallback* ReturnConfigurationCallbackPointer(CIDataRecorderConfigurationProxyCallback* s, CIDataRecorderConfigurationProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Returns s; t is not read.
    /// </summary>
    internal static unsafe CIDataRecorderSamplingProxyCallback* ReturnSamplingCallbackPointer(CIDataRecorderSamplingProxyCallback* s, CIDataRecorderSamplingProxyCallback* t)
    {
        return s;
    }

    #endregion

    #region Sampling handles

    /// <summary>
    /// Passes the manager's own address as the slot, so the handle lands in its first word. The
    /// handle created is a sampling proxy handle, and false means slot 0 was already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitConfigurationProxyInstance(CInteropManager* s)
    {
        bool result = true;
        if (!CreateSamplingHandle(s, (void**)s))
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Creates a sampling callback-wrapper handle in the slot at byte offset 16; false means that
    /// slot was already in use.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitConfigurationCallbackInstance(CInteropManager* s)
    {
        bool result = true;
        if (!CreateSamplingCallbackHandle(s, (void**)((byte*)s + 16)))
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Sampling form of ReleaseConfigurationCallback. It resets the callback interface through slot
    /// 0, then clears the slot, frees the GCHandle and deletes the block, and returns false when
    /// slot 0 was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSamplingHandle(CInteropManager* s)
    {
        bool result = true;
        void* managedInstance = (void*)*(int*)s;
        IInteropCallbackInit callbackInit = null;
        if (managedInstance != null)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
        int handleValue = *(int*)s;
        if (handleValue != 0)
        {
            SamplingProxyHandle* handle = (SamplingProxyHandle*)handleValue;
            *(int*)s = 0;
            if (handle != null)
            {
                FreeSamplingHandle(handle);
                delete(handle);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Releases the sampling callback handle at offset 16 without a reset, and returns false for an
    /// empty slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSamplingCallbackHandle(CInteropManager* s)
    {
        bool result = true;
        int handleValue = *(int*)((byte*)s + 16);
        if (handleValue != 0)
        {
            SamplingCallbackHandle* handle = (SamplingCallbackHandle*)handleValue;
            *(int*)((byte*)s + 16) = 0;
            if (handle != null)
            {
                FreeSamplingCallbackHandle(handle);
                delete(handle);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Creates a sampling proxy in an empty slot using the same allocate, wrap and cleanup pattern
    /// as CreateConfigurationHandle. An occupied slot returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateSamplingHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool created = false;
        if (*(int*)p_rpManagedInstance == 0)
        {
            DataRecorderSamplingProxy proxy = new DataRecorderSamplingProxy();
            SamplingProxyHandle* handle = (SamplingProxyHandle*)@new(4u);
            SamplingProxyHandle* result = null;
            bool completed = false;
            try
            {
                if (handle != null)
                {
                    result = AllocSamplingHandle(handle, proxy);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete(handle);
                }
            }
            *(int*)p_rpManagedInstance = (int)result;
            created = true;
        }
        return created;
    }

    /// <summary>
    /// Creates a sampling callback wrapper handle in an empty slot and deletes the block if
    /// wrapping throws.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateSamplingCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool created = false;
        if (*(int*)p_rpManagedInstance == 0)
        {
            DataRecorderSamplingProxyCallbackWrapper wrapper = new DataRecorderSamplingProxyCallbackWrapper();
            SamplingCallbackHandle* handle = (SamplingCallbackHandle*)@new(4u);
            SamplingCallbackHandle* result = null;
            bool completed = false;
            try
            {
                if (handle != null)
                {
                    result = AllocSamplingCallbackHandle(handle, wrapper);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete(handle);
                }
            }
            *(int*)p_rpManagedInstance = (int)result;
            created = true;
        }
        return created;
    }

    /// <summary>
    /// Resets the sampling object's callback interface through the slot; zero does nothing and the
    /// handle is kept.
    /// </summary>
    internal static unsafe void ResetSamplingCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        void* managedInstance = (void*)*(int*)p_rpManagedInstance;
        IInteropCallbackInit callbackInit = null;
        if (managedInstance != null)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Releases a sampling proxy handle through the slot pointer; true only when the slot was
    /// non-zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSamplingHandleFrom(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool released = false;
        int handleValue = *(int*)p_rpManagedInstance;
        if (handleValue != 0)
        {
            SamplingProxyHandle* handle = (SamplingProxyHandle*)handleValue;
            *(int*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSamplingHandle(handle);
                delete(handle);
            }
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Releases a sampling callback handle through the slot pointer, zeroing the slot first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSamplingCallbackFrom(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool released = false;
        int handleValue = *(int*)p_rpManagedInstance;
        if (handleValue != 0)
        {
            SamplingCallbackHandle* handle = (SamplingCallbackHandle*)handleValue;
            *(int*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSamplingCallbackHandle(handle);
                delete(handle);
            }
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Always frees the sampling GCHandle; bit 0 of t decides whether the block is also deleted.
    /// </summary>
    internal static unsafe void* ReleaseSamplingHandleWithFree(SamplingProxyHandle* s, uint t)
    {
        FreeSamplingHandle(s);
        if ((t & 1u) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Same bit-0 rule for the sampling callback handle.
    /// </summary>
    internal static unsafe void* ReleaseSamplingCallbackWithFree(SamplingCallbackHandle* s, uint t)
    {
        FreeSamplingCallbackHandle(s);
        if ((t & 1u) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Stores an unpinned GCHandle to the sampling proxy as the block's single 32-bit word.
    /// </summary>
    internal static unsafe SamplingProxyHandle* AllocSamplingHandle(SamplingProxyHandle* s, DataRecorderSamplingProxy t)
    {
        System.IntPtr gchGCHandle1 = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)s = (int)gchGCHandle1.ToPointer();
        return s;
    }

    /// <summary>
    /// Frees the sampling GCHandle and zeroes the word; a zero word makes the conversion throw.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeSamplingHandle(SamplingProxyHandle* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        g.Free();
        *(int*)s = 0;
    }

    /// <summary>
    /// Stores a GCHandle to the sampling callback wrapper in the block.
    /// </summary>
    internal static unsafe SamplingCallbackHandle* AllocSamplingCallbackHandle(SamplingCallbackHandle* s, DataRecorderSamplingProxyCallbackWrapper t)
    {
        System.IntPtr gchGCHandle1 = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)s = (int)gchGCHandle1.ToPointer();
        return s;
    }

    /// <summary>
    /// Frees the sampling callback GCHandle, then zeroes the word.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeSamplingCallbackHandle(SamplingCallbackHandle* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        g.Free();
        *(int*)s = 0;
    }

    /// <summary>
    /// Returns s; t is not read.
    /// </summary>
    internal static unsafe CIDataRecorderTriggerAttributeProxyCallback* ReturnTriggerCallbackPointer(CIDataRecorderTriggerAttributeProxyCallback* s, CIDataRecorderTriggerAttributeProxyCallback* t)
    {
        return s;
    }

    #endregion

    #region Trigger attribute handles

    /// <summary>
    /// Copies only the 32-bit word at byte offset 4 from t into s, leaving the other bytes of s
    /// untouched. Returning s allows chained assignment.
    /// </summary>
    internal static unsafe CDataRecorderTriggerAttributeProxyWrapper* AssignNodeValue(CDataRecorderTriggerAttributeProxyWrapper* s, CDataRecorderTriggerAttributeProxyWrapper* t)
    {
        *(int*)((byte*)s + 4) = *(int*)((byte*)t + 4);
        return s;
    }

    /// <summary>
    /// Runs DestroyTriggerAttributeWrapper on s, then deletes s only when bit 0 of t is set. s is
    /// returned either way.
    /// </summary>
    internal static unsafe void* DestroyNodeWithFree(CDataRecorderTriggerAttributeProxyWrapper* s, uint t)
    {
        DestroyTriggerAttributeWrapper(s);
        if ((t & 1u) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Creates a trigger-attribute proxy handle in slot 0; false means the slot was occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerProxyInstance(CInteropManager* s)
    {
        bool result = true;
        if (!CreateTriggerHandle(s, (void**)s))
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Creates a trigger-attribute callback wrapper handle at offset 16; false means that slot was
    /// in use.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerCallbackInstance(CInteropManager* s)
    {
        bool result = true;
        if (!CreateTriggerCallbackHandle(s, (void**)((byte*)s + 16)))
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Trigger form of the slot-0 release: reset through slot 0, then clear the slot, free the
    /// GCHandle and delete the block. It returns false when slot 0 was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerHandle(CInteropManager* s)
    {
        bool result = true;
        void* managedInstance = (void*)*(int*)s;
        IInteropCallbackInit callbackInit = null;
        if (managedInstance != null)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
        int handleValue = *(int*)s;
        if (handleValue != 0)
        {
            ProxyHandle* handle = (ProxyHandle*)handleValue;
            *(int*)s = 0;
            if (handle != null)
            {
                FreeTriggerHandle(handle);
                delete(handle);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Releases the trigger callback handle at offset 16 without a reset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerCallbackHandle(CInteropManager* s)
    {
        bool result = true;
        int handleValue = *(int*)((byte*)s + 16);
        if (handleValue != 0)
        {
            TriggerAttributeCallbackHandle* handle = (TriggerAttributeCallbackHandle*)handleValue;
            *(int*)((byte*)s + 16) = 0;
            if (handle != null)
            {
                FreeTriggerCallbackHandle(handle);
                delete(handle);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Here the block type is ProxyHandle and the object a DataRecorderTriggerAttributeProxy. The
    /// same empty-slot rule and delete-on-exception cleanup apply.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool created = false;
        if (*(int*)p_rpManagedInstance == 0)
        {
            DataRecorderTriggerAttributeProxy proxy = new DataRecorderTriggerAttributeProxy();
            ProxyHandle* handle = (ProxyHandle*)@new(4u);
            ProxyHandle* result = null;
            bool completed = false;
            try
            {
                if (handle != null)
                {
                    result = AllocTriggerHandle(handle, proxy);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete(handle);
                }
            }
            *(int*)p_rpManagedInstance = (int)result;
            created = true;
        }
        return created;
    }

    /// <summary>
    /// Creates a trigger-attribute callback wrapper handle under the same rules.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool created = false;
        if (*(int*)p_rpManagedInstance == 0)
        {
            DataRecorderTriggerAttributeProxyCallbackWrapper wrapper = new DataRecorderTriggerAttributeProxyCallbackWrapper();
            TriggerAttributeCallbackHandle* handle = (TriggerAttributeCallbackHandle*)@new(4u);
            TriggerAttributeCallbackHandle* result = null;
            bool completed = false;
            try
            {
                if (handle != null)
                {
                    result = AllocTriggerCallbackHandle(handle, wrapper);
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete(handle);
                }
            }
            *(int*)p_rpManagedInstance = (int)result;
            created = true;
        }
        return created;
    }

    /// <summary>
    /// Resets the trigger object's callback interface through the slot, without freeing anything.
    /// </summary>
    internal static unsafe void ResetTriggerCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        void* managedInstance = (void*)*(int*)p_rpManagedInstance;
        IInteropCallbackInit callbackInit = null;
        if (managedInstance != null)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Releases the trigger proxy handle through the slot pointer; true only if the slot was
    /// non-zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerHandleFrom(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool released = false;
        int handleValue = *(int*)p_rpManagedInstance;
        if (handleValue != 0)
        {
            ProxyHandle* handle = (ProxyHandle*)handleValue;
            *(int*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeTriggerHandle(handle);
                delete(handle);
            }
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Releases the trigger callback handle through the slot pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerCallbackFrom(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool released = false;
        int handleValue = *(int*)p_rpManagedInstance;
        if (handleValue != 0)
        {
            TriggerAttributeCallbackHandle* handle = (TriggerAttributeCallbackHandle*)handleValue;
            *(int*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeTriggerCallbackHandle(handle);
                delete(handle);
            }
            released = true;
        }
        return released;
    }

    /// <summary>
    /// Always frees the trigger GCHandle; the block is deleted only when bit 0 of t is set.
    /// </summary>
    internal static unsafe void* ReleaseTriggerHandleWithFree(ProxyHandle* s, uint t)
    {
        FreeTriggerHandle(s);
        if ((t & 1u) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Same bit-0 rule for the trigger callback handle.
    /// </summary>
    internal static unsafe void* ReleaseTriggerCallbackWithFree(TriggerAttributeCallbackHandle* s, uint t)
    {
        FreeTriggerCallbackHandle(s);
        if ((t & 1u) != 0)
        {
            delete(s);
        }
        return s;
    }

    /// <summary>
    /// Stores an unpinned GCHandle to the trigger-attribute proxy in the ProxyHandle block.
    /// </summary>
    internal static unsafe ProxyHandle* AllocTriggerHandle(ProxyHandle* s, DataRecorderTriggerAttributeProxy t)
    {
        System.IntPtr gchGCHandle1 = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)s = (int)gchGCHandle1.ToPointer();
        return s;
    }

    /// <summary>
    /// Frees the trigger GCHandle and zeroes the word, so a repeated call throws on conversion.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeTriggerHandle(ProxyHandle* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        g.Free();
        *(int*)s = 0;
    }

    /// <summary>
    /// Stores a GCHandle to the trigger-attribute callback wrapper in the block.
    /// </summary>
    internal static unsafe TriggerAttributeCallbackHandle* AllocTriggerCallbackHandle(TriggerAttributeCallbackHandle* s, DataRecorderTriggerAttributeProxyCallbackWrapper t)
    {
        System.IntPtr gchGCHandle1 = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)s = (int)gchGCHandle1.ToPointer();
        return s;
    }

    /// <summary>
    /// Frees the trigger callback GCHandle, then zeroes the word.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeTriggerCallbackHandle(TriggerAttributeCallbackHandle* s)
    {
        System.IntPtr pHandle1 = new System.IntPtr(*(int*)s);
        GCHandle g = (GCHandle)pHandle1;
        g.Free();
        *(int*)s = 0;
    }

    #endregion

    #region CIDataRecorderTriggerProxyCallback implementations

    /// <summary>
    /// Returns s; t is not read.
    /// </summary>
    internal static unsafe CIDataRecorderTriggerProxyCallback* ReturnTriggerProxyCallbackPointer(CIDataRecorderTriggerProxyCallback* s, CIDataRecorderTriggerProxyCallback* t)
    {
        return s;
    }

    #endregion
}
