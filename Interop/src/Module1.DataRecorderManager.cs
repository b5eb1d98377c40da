/*
 * Connects native wrapper code to managed proxy objects through 4-byte native handles, each
 * holding the 32-bit value of a GCHandle that keeps a managed proxy or callback wrapper alive. The
 * Create functions build the managed object and its handle and store the handle in a caller slot;
 * the Init functions point them at the manager's slots at offset 0 and 0x10. Get functions turn a
 * stored handle back into the managed object, and Release, Destroy and Dispose functions free the
 * GCHandle before deleting the native memory. The remaining functions work on native circular
 * doubly linked lists of wrapper pointers, whose nodes hold next at offset 0, prev at offset 4 and
 * the value at offset 8, and whose containers hold a head node at offset 0 and the element count
 * at offset 4. Pointers are stored and read as 32-bit ints throughout, so every offset here
 * assumes 4-byte pointers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Reads the handle pointer from the manager's first slot. A zero slot yields null without a
    /// dereference; otherwise GetTriggerAttributeProxyTarget recovers the managed object from the
    /// handle.
    /// </summary>
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerAttributeProxy GetTriggerAttributeProxy(CInteropManager* self)
    {
        var q = (ProxyHandle*)(*(int*)(self + 0));
        ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerAttributeProxy result = null;
        if (q != null) {
            result = GetTriggerAttributeProxyTarget(q);
        }
        return result;
    }
    /// <summary>
    /// Same lookup as GetTriggerAttributeProxy, but the caller passes the handle pointer itself
    /// instead of the manager; a null pointer gives null.
    /// </summary>
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerAttributeProxy GetTriggerAttributeProxyFromInstance(CInteropManager* self, void* p_pManagedInstance)
    {
        ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerAttributeProxy result = null;
        if (p_pManagedInstance != null) {
            result = GetTriggerAttributeProxyTarget((ProxyHandle*)(p_pManagedInstance));
        }
        return result;
    }
    /// <summary>
    /// Rebuilds the GCHandle from the int at the handle's offset 0 and casts its target. The handle
    /// must still be allocated, and the cast throws InvalidCastException if the handle was made for
    /// an object of an unrelated type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerAttributeProxy GetTriggerAttributeProxyTarget(ProxyHandle* self)
    {
        System.IntPtr p = new System.IntPtr(*(int*)(self + 0));
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle)p;
        return (ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerAttributeProxy)gch.Target;
    }
    /// <summary>
    /// Returns the raw 32-bit word at byte offset 12 of the wrapper, with no null check on self.
    /// </summary>
    internal static unsafe int GetTriggerProxyWrapperValue(CDataRecorderTriggerProxyWrapper* self)
    {
        return *(int*)((byte*)(self) + 12);
    }
    /// <summary>
    /// Element count kept at byte offset 4 of the list container; RemoveTriggerAttribute lowers the
    /// same field by one per removed node.
    /// </summary>
    internal static unsafe uint GetTriggerAttributeListSize(std.ListContainer* self)
    {
        return (uint)(*(int*)((byte*)(self) + 4));
    }
    /// <summary>
    /// Removes every node whose stored pointer equals the value in _Val_arg, not just the first
    /// match. For example, with elements A, B, A and value A, the first node is removed (count 3 to
    /// 2), B is kept, and the last A is removed (count 2 to 1). The walk then stops on reaching the
    /// head again. Only the list nodes are deleted; the wrappers they point to stay alive.
    /// </summary>
    internal static unsafe void RemoveTriggerAttribute(std.ListContainer* self, CDataRecorderTriggerAttributeProxyWrapper** _Val_arg)
    {
        // The value is copied out before the walk, so the comparisons stay valid even if _Val_arg
        // points into a node that this loop deletes.
        CDataRecorderTriggerAttributeProxyWrapper* _Val = (CDataRecorderTriggerAttributeProxyWrapper*)(*(int*)(_Val_arg));
        // The head node is a sentinel that carries no value; its next link is the first element.
        std.ListNodes._Node* _Oldnode = (std.ListNodes._Node*)(*(int*)(self + 0));
        std.ListNodes._Node* _Pnode = (std.ListNodes._Node*)(*(int*)(_Oldnode + 0));
        // When head's next is head itself the list is empty, and nothing is read or changed.
        if (_Pnode != _Oldnode)
        {
            do
            {
                // Compares the pointer stored at node offset 8 with the target, both as unsigned
                // 32-bit values.
                if ((uint)(*(int*)((byte*)_Pnode + 8)) == (uint)_Val)
                {
                    // The previous node is read before deletion so its link and the successor's
                    // back link can be joined around the removed node.
                    std.ListNodes._Node* _Pprev = (std.ListNodes._Node*)(*(int*)((byte*)_Pnode + 4));
                    std.ListNodes._Node* _Removed = _Pnode;
                    // Steps to the successor before the node is freed; the next two writes make
                    // prev and successor point at each other.
                    _Pnode = (std.ListNodes._Node*)(*(int*)(_Removed + 0));
                    *(int*)(_Pprev + 0) = (int)_Pnode;
                    *(int*)((byte*)_Pnode + 4) = (int)_Pprev;
                    // Only after the node is fully unlinked is it deleted and the count at offset
                    // 4 decremented.
                    delete(_Removed);
                    *(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) - 1;
                    // In a do-while, continue jumps to the loop test, so the successor reached
                    // above is checked against the head without taking a second step.
                    continue;
                }
                // No match here, so advance through the next link at offset 0.
                _Pnode = (std.ListNodes._Node*)(*(int*)(_Pnode + 0));
            }
            while (_Pnode != _Oldnode);
        }
    }
    /// <summary>
    /// Returns the address of the value slot, 8 bytes past the node held in the iterator's first
    /// word. The addition is done on an int, so the 8 counts bytes, not elements.
    /// </summary>
    internal static unsafe CDataRecorderTriggerAttributeProxyWrapper** GetTriggerAttributeValue(std.NativeListValue* self)
    {
        return (CDataRecorderTriggerAttributeProxyWrapper**)(*(int*)(self + 0) + 8);
    }
    /// <summary>
    /// Copies the container's head-node pointer into target and returns target so calls can be
    /// chained; the iterator therefore rests on the sentinel.
    /// </summary>
    internal static unsafe std.NativeListValue* CopyStdNodeHandle(std.ListContainer* self, std.NativeListValue* target)
    {
        *(int*)(target + 0) = *(int*)(self + 0);
        return target;
    }
    /// <summary>
    /// Does no work and returns self unchanged.
    /// </summary>
    internal static unsafe std.NativeOperatorHelperSeven* AssignStdNodeAllocator(std.NativeOperatorHelperSeven* self)
    {
        return self;
    }
    /// <summary>
    /// Creates the trigger proxy in the manager's slot at offset 0. Returns false when
    /// CreateTriggerProxy declines, which it does when that slot is already filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerProxy(CInteropManager* self)
    {
        bool result = true;
        if (!CreateTriggerProxy(self, (void**)(self)))
        {
            result = false;
        }
        return result;
    }
    /// <summary>
    /// Same as InitTriggerProxy, but for the callback wrapper slot at byte offset 0x10 of the
    /// manager.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerCallback(CInteropManager* self)
    {
        bool result = true;
        if (!CreateTriggerCallback(self, (void**)((byte*)self + 0x10)))
        {
            result = false;
        }
        return result;
    }
    /// <summary>
    /// Lets the managed object in slot 0 drop its callback interface, then frees its GCHandle and
    /// the 4-byte native handle. Returns false only when the slot was already zero; in that case
    /// the null test also skips the reset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerProxy(CInteropManager* self)
    {
        bool result = true;
        var managedInteropCallback = *(void**)(self + 0);
        CommonNetLib.InteropFramework.Interfaces.IInteropCallbackInit mic = null;
        if (managedInteropCallback != null) {
            // The slot's handle is resolved as a CallbackInitHandle so the object can be reached
            // through IInteropCallbackInit.
            mic = ResolveCallbackInit((CallbackInitHandle*)(managedInteropCallback));
        }
        if (mic != null) {
            mic.ResetCallbackInterface();
        }
        // The slot is cleared before the handle is freed, so a repeated call sees zero and returns
        // false rather than freeing twice.
        if (*(int*)(self + 0) != 0)
        {
            var pc = (TriggerProxyHandle*)(*(int*)(self + 0));
            *(int*)(self + 0) = 0;
            if (pc != null)
            {
                FreeTriggerProxyHandle(pc);
                delete(pc);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }
    /// <summary>
    /// Frees the callback wrapper handle held at offset 0x10 and zeroes the slot, returning false
    /// if it was already zero. Unlike ReleaseTriggerProxy, it makes no ResetCallbackInterface call
    /// first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerCallback(CInteropManager* self)
    {
        bool result = true;
        if (*(uint*)((byte*)self + 0x10) != (uint)(0))
        {
            var pc = (TriggerCallbackHandle*)(*(int*)((byte*)self + 0x10));
            *(int*)((byte*)self + 0x10) = 0;
            if (pc != null)
            {
                FreeTriggerCallbackHandle(pc);
                delete(pc);
            }
        }
        else
        {
            result = false;
        }
        return result;
    }
    /// <summary>
    /// Acts only when *p_rpManagedInstance is null, so an existing instance is never overwritten,
    /// and in that case it returns false. Otherwise it builds a DataRecorderTriggerProxy, allocates
    /// a 4-byte native handle, stores a normal GCHandle to the proxy in it, and writes the handle
    /// into the slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerProxy(CInteropManager* self, void** p_rpManagedInstance)
    {
        TriggerProxyHandle* result = default(TriggerProxyHandle*);
        bool success = false;
        if (*p_rpManagedInstance == null)
        {
            var dataRecorderTriggerProxy = new ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerProxy();
            // @new(4u) reserves exactly one 32-bit word, enough for the GCHandle value.
            var handle = (TriggerProxyHandle*)@new(4u);
            bool constructed = false;
            try 
            {
                if (handle != null)
                {
                    // The GCHandle keeps the proxy reachable from native code until
                    // FreeTriggerProxyHandle releases it.
                    System.IntPtr gch = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(dataRecorderTriggerProxy);
                    *(int*)(handle + 0) = (int)gch.ToPointer();
                    result = handle;
                }
                else
                {
                    // If the native allocation returned null, the slot receives null, yet the
                    // function still reports success.
                    result = (TriggerProxyHandle*)(0);
                }
                constructed = true;
            }
            finally 
            {
                // If GCHandle.Alloc throws, constructed stays false, so the native handle is
                // deleted here and the exception propagates with the slot left unchanged.
                if (!constructed)
                {
                    delete(handle);
                }
            }
            *p_rpManagedInstance = result;
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Same sequence as CreateTriggerProxy, but for a DataRecorderTriggerProxyCallbackWrapper, and
    /// with the same refusal when the slot is already filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerCallback(CInteropManager* self, void** p_rpManagedInstance)
    {
        TriggerCallbackHandle* result = default(TriggerCallbackHandle*);
        bool success = false;
        if (*p_rpManagedInstance == null)
        {
            var @object = new DataRecorderTriggerProxyCallbackWrapper();
            var handle = (TriggerCallbackHandle*)@new(4u);
            bool constructed = false;
            try 
            {
                if (handle != null)
                {
                    System.IntPtr gch = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(@object);
                    *(int*)(handle + 0) = (int)gch.ToPointer();
                    result = handle;
                }
                else
                {
                    result = (TriggerCallbackHandle*)(0);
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
            *p_rpManagedInstance = result;
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Resolves the instance in the given slot and asks it to reset its callback interface. A null
    /// slot or a null resolved interface makes this a no-op, and the slot and its handle stay
    /// allocated.
    /// </summary>
    internal static unsafe void ResetTriggerCallbackInterface(CInteropManager* self, void** p_rpManagedInstance)
    {
        var q = *p_rpManagedInstance;
        CommonNetLib.InteropFramework.Interfaces.IInteropCallbackInit mic = null;
        if (q != null) {
            mic = ResolveCallbackInit((CallbackInitHandle*)(q));
        }
        if (mic != null) {
            mic.ResetCallbackInterface();
        }
    }
    /// <summary>
    /// Works like ReleaseTriggerProxy on any slot the caller names, but without the callback reset.
    /// Returns true only when a non-zero handle was found, cleared from the slot and freed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyTriggerProxy(CInteropManager* self, void** p_rpManagedInstance)
    {
        bool success = false;
        if (*(uint*)(p_rpManagedInstance) != (uint)(0))
        {
            var pc = (TriggerProxyHandle*)(*(int*)(p_rpManagedInstance));
            *(int*)(p_rpManagedInstance) = 0;
            if (pc != null)
            {
                FreeTriggerProxyHandle(pc);
                delete(pc);
            }
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Callback counterpart of DestroyTriggerProxy: clears the slot first, then frees the GCHandle
    /// and the native memory.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyTriggerCallback(CInteropManager* self, void** p_rpManagedInstance)
    {
        bool success = false;
        if (*(uint*)(p_rpManagedInstance) != (uint)(0))
        {
            var pc = (TriggerCallbackHandle*)(*(int*)(p_rpManagedInstance));
            *(int*)(p_rpManagedInstance) = 0;
            if (pc != null)
            {
                FreeTriggerCallbackHandle(pc);
                delete(pc);
            }
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Frees the GCHandle, then deletes the handle's memory only when bit 0 of flags is set; with
    /// flags 0 the caller keeps the storage. Returns self either way, so the result must not be
    /// dereferenced after a call with bit 0 set.
    /// </summary>
    internal static unsafe void* DisposeTriggerProxyHandle(TriggerProxyHandle* self, uint flags)
    {
        FreeTriggerProxyHandle(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Same as DisposeTriggerProxyHandle, but for callback wrapper handles.
    /// </summary>
    internal static unsafe void* DisposeTriggerCallbackHandle(TriggerCallbackHandle* self, uint flags)
    {
        FreeTriggerCallbackHandle(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Places a fresh GCHandle for value into storage that already exists at self and returns self.
    /// Any handle already in that word is overwritten, not freed.
    /// </summary>
    internal static unsafe TriggerProxyHandle* ConstructTriggerProxyHandle(TriggerProxyHandle* self, ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Triggers.DataRecorderTriggerProxy value)
    {
        System.IntPtr hn = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(value);
        *(int*)(self + 0) = (int)hn.ToPointer();
        return self;
    }
    /// <summary>
    /// Frees the GCHandle whose value sits at offset 0 and zeroes the word. The word must hold a
    /// live handle, which is why callers test the slot for zero before calling.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTriggerProxyHandle(TriggerProxyHandle* self)
    {
        var hn = new System.IntPtr(*(int*)(self + 0));
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle)hn;
        gch.Free();
        *(int*)(self + 0) = 0;
    }
    /// <summary>
    /// Callback counterpart of ConstructTriggerProxyHandle, with the same overwrite-without-free
    /// behaviour.
    /// </summary>
    internal static unsafe TriggerCallbackHandle* ConstructTriggerCallbackHandle(TriggerCallbackHandle* self, DataRecorderTriggerProxyCallbackWrapper value)
    {
        System.IntPtr hn = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(value);
        *(int*)(self + 0) = (int)hn.ToPointer();
        return self;
    }
    /// <summary>
    /// Callback counterpart of FreeTriggerProxyHandle; it also needs a live handle in the word.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTriggerCallbackHandle(TriggerCallbackHandle* self)
    {
        var hn = new System.IntPtr(*(int*)(self + 0));
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle)hn;
        gch.Free();
        *(int*)(self + 0) = 0;
    }
    /// <summary>
    /// Copies only the word at byte offset 4 from other. The word at offset 0 of self keeps its
    /// value.
    /// </summary>
    internal static unsafe CDataRecorderChannelSamplesProxyWrapper* CopyChannelSamplesWrapper(CDataRecorderChannelSamplesProxyWrapper* self, CDataRecorderChannelSamplesProxyWrapper* other)
    {
        *(int*)((byte*)(self) + 4) = *(int*)((byte*)(other) + 4);
        return self;
    }
    /// <summary>
    /// Runs DestructDataRecorderChannelSamplesProxyWrapper, then deletes the memory only if bit 0
    /// of flags is set. Returns self in both cases.
    /// </summary>
    internal static unsafe void* DisposeChannelSamplesWrapper(CDataRecorderChannelSamplesProxyWrapper* self, uint flags)
    {
        DestructDataRecorderChannelSamplesProxyWrapper(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Nothing is copied from other; self is returned as it was.
    /// </summary>
    internal static unsafe CIDataRecorderManagerProxyCallback* AssignManagerProxyCallback(CIDataRecorderManagerProxyCallback* self, CIDataRecorderManagerProxyCallback* other)
    {
        return self;
    }
    /// <summary>
    /// Same flag rule as DisposeChannelSamplesWrapper, using
    /// DestructDataRecorderManagerProxyWrapper for the teardown.
    /// </summary>
    internal static unsafe void* DisposeManagerProxyWrapper(CDataRecorderManagerProxyWrapper* self, uint flags)
    {
        DestructDataRecorderManagerProxyWrapper(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Copies the list's first word, its head node, into target; the iterator ends on the same
    /// sentinel that RemoveConfiguration walks back to.
    /// </summary>
    internal static unsafe std.NativeIteratorIo* GetConfigurationListBegin(std.NativeIteratorList* self, std.NativeIteratorIo* target)
    {
        *(int*)(target + 0) = *(int*)(self + 0);
        return target;
    }
    /// <summary>
    /// Copies the first word of self into target and returns target.
    /// </summary>
    internal static unsafe std.NativeIteratorIq* GetChannelSamplesListBegin(std.NativeIteratorPairIp* self, std.NativeIteratorIq* target)
    {
        *(int*)(target + 0) = *(int*)(self + 0);
        return target;
    }
    /// <summary>
    /// Address of the value slot 8 bytes into the iterator's current node.
    /// </summary>
    internal static unsafe CDataRecorderChannelSamplesProxyWrapper** GetChannelSamplesValue(std.NativeIteratorIq* self)
    {
        return (CDataRecorderChannelSamplesProxyWrapper**)(*(int*)(self + 0) + 8);
    }
    /// <summary>
    /// True when the two iterators hold different node pointers; the nested conditionals reduce to
    /// a plain inequality test on their first words.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ChannelSamplesIteratorNotEqual(std.NativeIteratorIr* self, std.NativeIteratorIr* _Right)
    {
        return (byte)((*(int*)(self) == *(int*)(_Right) ? 1 : 0) == 0 ? 1 : 0) != 0;
    }
    /// <summary>
    /// Address of the value slot 8 bytes into the iterator's current node.
    /// </summary>
    internal static unsafe CDataRecorderConfigurationProxyWrapper** GetConfigurationValue(std.NativeIteratorIo* self)
    {
        return (CDataRecorderConfigurationProxyWrapper**)(*(int*)(self + 0) + 8);
    }
    /// <summary>
    /// Inequality of the node pointers, computed the same way as ChannelSamplesIteratorNotEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConfigurationIteratorNotEqual(std.NativeIteratorIl* self, std.NativeIteratorIl* _Right)
    {
        return (byte)((*(int*)(self) == *(int*)(_Right) ? 1 : 0) == 0 ? 1 : 0) != 0;
    }
    /// <summary>
    /// Overload of GetConfigurationListBegin that fills an Il iterator instead of an Io one, again
    /// with the head node.
    /// </summary>
    internal static unsafe std.NativeIteratorIl* GetConfigurationListBegin(std.NativeIteratorList* self, std.NativeIteratorIl* target)
    {
        *(int*)(target + 0) = *(int*)(self + 0);
        return target;
    }
    /// <summary>
    /// Deletes the node pointed to by the first word; the word itself is left holding the old
    /// address.
    /// </summary>
    internal static unsafe void DeleteNodeHandle(std.NativeNodeHandle* self)
    {
        delete(*(void**)(self));
    }
    /// <summary>
    /// Returns the node's own address as its next-link slot, since next is stored at offset 0.
    /// </summary>
    internal static unsafe std.NativeListIx._Node** GetConfigurationNextNode(std.NativeListIx._Node* _Pnode)
    {
        return (std.NativeListIx._Node**)(_Pnode);
    }
    /// <summary>
    /// Does no work and returns self.
    /// </summary>
    internal static unsafe std.NativeOperatorHelperEight* AssignConfigurationAllocator(std.NativeOperatorHelperEight* self)
    {
        return self;
    }
    /// <summary>
    /// Assignment form that copies nothing from other and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.NativeOperatorHelperEight* AssignConfigurationAllocator(std.NativeOperatorHelperEight* self, std.NativeOperatorHelperEight* other)
    {
        return self;
    }
    /// <summary>
    /// Next-link slot of a channel-samples node, which is the node address itself.
    /// </summary>
    internal static unsafe std.NativeListIz._Node** GetChannelSamplesNextNode(std.NativeListIz._Node* _Pnode)
    {
        return (std.NativeListIz._Node**)(_Pnode);
    }
    /// <summary>
    /// Stores only the node pointer; _Plist is accepted but not kept.
    /// </summary>
    internal static unsafe std.NativeIteratorIq* ConstructChannelSamplesIterator(std.NativeIteratorIq* self, std.NativeListIz._Node* _Pnode, std.NativeListPointerIy* _Plist)
    {
        *(std.NativeListIz._Node**)(self + 0) = _Pnode;
        return self;
    }
    /// <summary>
    /// Value slot at offset 8 of the current node.
    /// </summary>
    internal static unsafe CDataRecorderChannelSamplesProxyWrapper** GetChannelSamplesConstValue(std.NativeIteratorIr* self)
    {
        return (CDataRecorderChannelSamplesProxyWrapper**)(*(int*)(self + 0) + 8);
    }
    /// <summary>
    /// True when both iterators hold the same node pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ChannelSamplesIteratorEqual(std.NativeIteratorIr* self, std.NativeIteratorIr* _Right)
    {
        return (byte)(*(int*)(self) == *(int*)(_Right) ? 1 : 0) != 0;
    }
    /// <summary>
    /// Stores only the node pointer; _Plist is not kept.
    /// </summary>
    internal static unsafe std.NativeIteratorIo* ConstructConfigurationIterator(std.NativeIteratorIo* self, std.NativeListIx._Node* _Pnode, std.NativeNodeHandle* _Plist)
    {
        *(std.NativeListIx._Node**)(self + 0) = _Pnode;
        return self;
    }
    /// <summary>
    /// Value slot at offset 8 of the current node.
    /// </summary>
    internal static unsafe CDataRecorderConfigurationProxyWrapper** GetConfigurationConstValue(std.NativeIteratorIl* self)
    {
        return (CDataRecorderConfigurationProxyWrapper**)(*(int*)(self + 0) + 8);
    }
    /// <summary>
    /// Equality of the stored node pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConfigurationIteratorEqual(std.NativeIteratorIl* self, std.NativeIteratorIl* _Right)
    {
        return (byte)(*(int*)(self) == *(int*)(_Right) ? 1 : 0) != 0;
    }
    /// <summary>
    /// Prev-link slot at byte offset 4 of the node.
    /// </summary>
    internal static unsafe std.NativeListIx._Node** GetConfigurationPrevNode(std.NativeListIx._Node* _Pnode)
    {
        return (std.NativeListIx._Node**)((byte*)(_Pnode) + 4);
    }
    /// <summary>
    /// Value slot at byte offset 8 of the node.
    /// </summary>
    internal static unsafe CDataRecorderConfigurationProxyWrapper** GetConfigurationNodeValue(std.NativeListIx._Node* _Pnode)
    {
        return (CDataRecorderConfigurationProxyWrapper**)((byte*)(_Pnode) + 8);
    }
    /// <summary>
    /// Returns self without touching the list or _Al.
    /// </summary>
    internal static unsafe std.NativeListIx* ConstructConfigurationList(std.NativeListIx* self, std.NativeOperatorHelperEight* _Al)
    {
        return self;
    }
    /// <summary>
    /// Deletes one node; the count argument is ignored.
    /// </summary>
    internal static unsafe void DeallocateConfigurationNode(std.NativeAllocatorJa* self, std.NativeListIx._Node* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Passes the requested count to AllocateConfigurationListNodes with 0 as the second argument.
    /// </summary>
    internal static unsafe std.NativeListIx._Node* AllocateConfigurationNodes(std.NativeAllocatorJa* self, uint _Count)
    {
        return AllocateConfigurationListNodes(_Count, 0);
    }
    /// <summary>
    /// Value slot at byte offset 8 of a channel-samples node.
    /// </summary>
    internal static unsafe CDataRecorderChannelSamplesProxyWrapper** GetChannelSamplesNodeValue(std.NativeListIz._Node* _Pnode)
    {
        return (CDataRecorderChannelSamplesProxyWrapper**)((byte*)(_Pnode) + 8);
    }
    /// <summary>
    /// Stores only the node pointer.
    /// </summary>
    internal static unsafe std.NativeIteratorIr* ConstructChannelSamplesConstIterator(std.NativeIteratorIr* self, std.NativeListIz._Node* _Pnode, std.NativeListPointerIy* _Plist)
    {
        *(std.NativeListIz._Node**)(self + 0) = _Pnode;
        return self;
    }
    /// <summary>
    /// Stores only the node pointer.
    /// </summary>
    internal static unsafe std.NativeIteratorIl* ConstructConfigurationConstIterator(std.NativeIteratorIl* self, std.NativeListIx._Node* _Pnode, std.NativeNodeHandle* _Plist)
    {
        *(std.NativeListIx._Node**)(self + 0) = _Pnode;
        return self;
    }
    /// <summary>
    /// Writes the node pointer directly at self, without bounds or owner data.
    /// </summary>
    internal static unsafe std.NativeIteratorJb* ConstructChannelSamplesUncheckedIterator(std.NativeIteratorJb* self, std.NativeListIz._Node* _Pnode, std.NativeListPointerIy* _Plist)
    {
        *(std.NativeListIz._Node**)(self) = _Pnode;
        return self;
    }
    /// <summary>
    /// Writes the node pointer directly at self, without bounds or owner data.
    /// </summary>
    internal static unsafe std.NativeIteratorJc* ConstructConfigurationUncheckedIterator(std.NativeIteratorJc* self, std.NativeListIx._Node* _Pnode, std.NativeNodeHandle* _Plist)
    {
        *(std.NativeListIx._Node**)(self) = _Pnode;
        return self;
    }
    /// <summary>
    /// Reads the handle from the manager's first slot and returns null if it is zero; otherwise
    /// GetChannelSamplesProxyTarget resolves the managed object.
    /// </summary>
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy GetChannelSamplesProxy(CInteropManager* self)
    {
        var q = (ChannelSamplesHandle*)(*(int*)(self + 0));
        ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy result = null;
        if (q != null) {
            result = GetChannelSamplesProxyTarget(q);
        }
        return result;
    }
    /// <summary>
    /// Forwards to InsertConfigurationListRange with a forward-iterator tag, which selects that
    /// overload; the tag carries no data.
    /// </summary>
    internal static unsafe void InsertConfigurationRange(std.NativeIteratorList* self, std.NativeIteratorIl _Where, std.NativeIteratorIl _First, std.NativeIteratorIl _Last)
    {
        std.forward_iterator_tag _Cat = default(std.forward_iterator_tag);
        InsertConfigurationListRange(self, _Where, _First, _Last, _Cat);
    }
    /// <summary>
    /// Forwards to AppendConfigurationListRange with an input-iterator tag that only selects the
    /// overload.
    /// </summary>
    internal static unsafe void AssignConfigurationRange(std.NativeIteratorList* self, std.NativeIteratorIl _First, std.NativeIteratorIl _Last)
    {
        std.input_iterator_tag tag = default(std.input_iterator_tag);
        AppendConfigurationListRange(self, _First, _Last, tag);
    }
    /// <summary>
    /// Empty because the element is a raw wrapper pointer: destroying it needs no action and does
    /// not delete the wrapper.
    /// </summary>
    internal static unsafe void DestroyConfigurationNode(std.NativeAllocatorJa* _Alval, std.NativeListIx._Node* _Pdest)
    {
    }
    /// <summary>
    /// Copies nothing from other; returns self.
    /// </summary>
    internal static unsafe std.NativeAllocatorJa* ConstructConfigurationNodeAllocator(std.NativeAllocatorJa* self, std.NativeOperatorHelperEight* other)
    {
        return self;
    }
    /// <summary>
    /// Empty for the same reason as DestroyConfigurationNode.
    /// </summary>
    internal static unsafe void DestroyConfigurationNodePointer(std.NativeAllocatorJa* self, std.NativeListIx._Node* _Ptr)
    {
    }
    /// <summary>
    /// Resolves a caller-supplied handle; null gives null.
    /// </summary>
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy GetChannelSamplesProxyFromInstance(CInteropManager* self, void* p_pManagedInstance)
    {
        ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy result = null;
        if (p_pManagedInstance != null) {
            result = GetChannelSamplesProxyTarget((ChannelSamplesHandle*)(p_pManagedInstance));
        }
        return result;
    }
    /// <summary>
    /// Returns self; the tag has no state to take from other.
    /// </summary>
    internal static unsafe std.bidirectional_iterator_tag* ConstructIteratorCategory(std.bidirectional_iterator_tag* self, std.NativeIteratorIl* other)
    {
        return self;
    }
    /// <summary>
    /// Empty: the stored value is a plain pointer.
    /// </summary>
    internal static unsafe void DestroyConfigurationNodeValue(std.NativeListIx._Node* _Ptr)
    {
    }
    /// <summary>
    /// Rebuilds the GCHandle from offset 0 and casts its target; the handle must still be
    /// allocated.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy GetChannelSamplesProxyTarget(ChannelSamplesHandle* self)
    {
        System.IntPtr p = new System.IntPtr(*(int*)(self + 0));
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle)p;
        return (ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples.DataRecorderChannelSamplesProxy)gch.Target;
    }
    /// <summary>
    /// Returns the node pointer held in the iterator's first word.
    /// </summary>
    internal static unsafe std.NativeListIx._Node* GetConfigurationIteratorNode(std.NativeIteratorJc* self)
    {
        return *(std.NativeListIx._Node**)(self + 0);
    }
    /// <summary>
    /// Fixed cap of 1073741823 elements, regardless of what the list holds; it matches
    /// GetConfigurationAllocatorMaxSize.
    /// </summary>
    internal static unsafe uint GetConfigurationListMaxSize(std.NativeIteratorList* self)
    {
        return (uint)(1073741823);
    }
    /// <summary>
    /// Same fixed cap as GetConfigurationListMaxSize, so both size limits agree.
    /// </summary>
    internal static unsafe uint GetConfigurationAllocatorMaxSize(std.NativeOperatorHelperEight* self)
    {
        return (uint)(1073741823);
    }
    /// <summary>
    /// Returns its argument unchanged; nothing is copied or moved.
    /// </summary>
    internal static unsafe CDataRecorderConfigurationProxyWrapper** ForwardConfigurationValue(CDataRecorderConfigurationProxyWrapper** _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Copies the 32-bit pointer at _Src into _Pdest when _Pdest is non-null. The placement delete
    /// in finally runs only if the copy throws.
    /// </summary>
    internal static unsafe void ConstructConfigurationValue(std.NativeOperatorHelperEight* _Alval, CDataRecorderConfigurationProxyWrapper** _Pdest, CDataRecorderConfigurationProxyWrapper** _Src)
    {
        var destination = _Pdest;
        void* place = (void*)_Pdest;
        bool ok = false;
        try 
        {
            if (_Pdest != null)
            {
                *(int*)(_Pdest) = *(int*)(_Src);
            }
            ok = true;
        }
        finally 
        {
            if (!ok)
            {
                delete(destination, place);
            }
        }
    }
    /// <summary>
    /// Same guarded in-place copy as ConstructConfigurationValue, from _Val into _Ptr.
    /// </summary>
    internal static unsafe void ConstructConfigurationElement(std.NativeOperatorHelperEight* self, CDataRecorderConfigurationProxyWrapper** _Ptr, CDataRecorderConfigurationProxyWrapper** _Val)
    {
        var destination = _Ptr;
        void* place = (void*)_Ptr;
        bool ok = false;
        try 
        {
            if (_Ptr != null)
            {
                *(int*)(_Ptr) = *(int*)(_Val);
            }
            ok = true;
        }
        finally 
        {
            if (!ok)
            {
                delete(destination, place);
            }
        }
    }
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe CDataRecorderConfigurationProxyWrapper** MoveConfigurationValue(CDataRecorderConfigurationProxyWrapper** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Same guarded in-place pointer copy, with no allocator argument.
    /// </summary>
    internal static unsafe void ConstructConfigurationPointer(CDataRecorderConfigurationProxyWrapper** _Ptr, CDataRecorderConfigurationProxyWrapper** _Val)
    {
        var destination = _Ptr;
        void* place = (void*)_Ptr;
        bool ok = false;
        try 
        {
            if (_Ptr != null)
            {
                *(int*)(_Ptr) = *(int*)(_Val);
            }
            ok = true;
        }
        finally 
        {
            if (!ok)
            {
                delete(destination, place);
            }
        }
    }
    /// <summary>
    /// Raw 32-bit word at byte offset 12 of the manager wrapper.
    /// </summary>
    internal static unsafe int GetManagerProxyWrapperValue(CDataRecorderManagerProxyWrapper* self)
    {
        return *(int*)((byte*)(self) + 12);
    }
    /// <summary>
    /// Element count at byte offset 4, the field RemoveConfiguration lowers.
    /// </summary>
    internal static unsafe uint GetConfigurationListSize(std.NativeIteratorList* self)
    {
        return (uint)(*(int*)((byte*)(self) + 4));
    }
    /// <summary>
    /// Same removal walk as RemoveTriggerAttribute, run on the configuration list. Every node
    /// holding the pointer is unlinked and deleted, and the count drops once per removed node.
    /// </summary>
    internal static unsafe void RemoveConfiguration(std.NativeIteratorList* self, CDataRecorderConfigurationProxyWrapper** _Val_arg)
    {
        // The value is copied before the walk, so it survives if _Val_arg points into a deleted
        // node.
        CDataRecorderConfigurationProxyWrapper* _Val = (CDataRecorderConfigurationProxyWrapper*)(*(int*)(_Val_arg));
        std.NativeListIx._Node* _Oldnode = (std.NativeListIx._Node*)(*(int*)(self + 0));
        std.NativeListIx._Node* _Pnode = (std.NativeListIx._Node*)(*(int*)(_Oldnode + 0));
        if (_Pnode != _Oldnode)
        {
            do
            {
                if ((uint)(*(int*)((byte*)_Pnode + 8)) == (uint)_Val)
                {
                    std.NativeListIx._Node* _Pprev = (std.NativeListIx._Node*)(*(int*)((byte*)_Pnode + 4));
                    std.NativeListIx._Node* _Removed = _Pnode;
                    _Pnode = (std.NativeListIx._Node*)(*(int*)(_Removed + 0));
                    *(int*)(_Pprev + 0) = (int)_Pnode;
                    *(int*)((byte*)_Pnode + 4) = (int)_Pprev;
                    delete(_Removed);
                    *(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) - 1;
                    // Jumps to the loop test with the successor already loaded, so no node is
                    // skipped.
                    continue;
                }
                _Pnode = (std.NativeListIx._Node*)(*(int*)(_Pnode + 0));
            }
            while (_Pnode != _Oldnode);
        }
    }
    /// <summary>
    /// Creates the manager proxy in slot 0; returns false when that slot is already filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitManagerProxy(CInteropManager* self)
    {
        bool ok = true;
        if (!CreateManagerProxy(self, (void**)(self)))
        {
            ok = false;
        }
        return ok;
    }
    /// <summary>
    /// Creates the manager callback wrapper in the slot at 0x10; returns false when that slot is
    /// already filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitManagerCallback(CInteropManager* self)
    {
        bool ok = true;
        if (!CreateManagerCallback(self, (void**)((byte*)self + 0x10)))
        {
            ok = false;
        }
        return ok;
    }
    /// <summary>
    /// Resets the callback interface of the object in slot 0, then clears the slot and frees the
    /// handle. Returns false only if the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseManagerProxy(CInteropManager* self)
    {
        bool success = true;
        var managedInteropCallback = *(void**)(self + 0);
        CommonNetLib.InteropFramework.Interfaces.IInteropCallbackInit mic = null;
        if (managedInteropCallback != null) {
            mic = ResolveCallbackInit((CallbackInitHandle*)(managedInteropCallback));
        }
        if (mic != null) {
            mic.ResetCallbackInterface();
        }
        if (*(int*)(self + 0) != 0)
        {
            var pc = (ManagerProxyHandle*)(*(int*)(self + 0));
            *(int*)(self + 0) = 0;
            if (pc != null)
            {
                FreeManagerProxyHandle(pc);
                delete(pc);
            }
        }
        else
        {
            success = false;
        }
        return success;
    }
    /// <summary>
    /// Clears the slot at 0x10 and frees the handle there without any callback reset; returns false
    /// if the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseManagerCallback(CInteropManager* self)
    {
        bool success = true;
        if (*(uint*)((byte*)self + 0x10) != (uint)(0))
        {
            var pc = (ManagerCallbackHandle*)(*(int*)((byte*)self + 0x10));
            *(int*)((byte*)self + 0x10) = 0;
            if (pc != null)
            {
                FreeManagerCallbackHandle(pc);
                delete(pc);
            }
        }
        else
        {
            success = false;
        }
        return success;
    }
    /// <summary>
    /// Null when slot 0 is zero; otherwise resolves the DataRecorderManagerProxy through
    /// GetManagerProxyTarget.
    /// </summary>
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy GetManagerProxy(CInteropManager* self)
    {
        var q = (ManagerProxyHandle*)(*(int*)(self + 0));
        ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy result = null;
        if (q != null) {
            result = GetManagerProxyTarget(q);
        }
        return result;
    }
    /// <summary>
    /// Same create-if-empty sequence as CreateTriggerProxy for a DataRecorderManagerProxy. A null
    /// native allocation still stores null and returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateManagerProxy(CInteropManager* self, void** p_rpManagedInstance)
    {
        ManagerProxyHandle* result = default(ManagerProxyHandle*);
        bool success = false;
        if (*p_rpManagedInstance == null)
        {
            var dataRecorderManagerProxy = new ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy();
            var handle = (ManagerProxyHandle*)@new(4u);
            bool constructed = false;
            try 
            {
                if (handle != null)
                {
                    System.IntPtr gch = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(dataRecorderManagerProxy);
                    *(int*)(handle + 0) = (int)gch.ToPointer();
                    result = handle;
                }
                else
                {
                    result = (ManagerProxyHandle*)(0);
                }
                constructed = true;
            }
            finally 
            {
                if (!constructed)
                {
                    // Runs only when GCHandle.Alloc threw, so the native handle does not leak.
                    delete(handle);
                }
            }
            *p_rpManagedInstance = result;
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Create-if-empty sequence for a DataRecorderManagerProxyCallbackWrapper.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateManagerCallback(CInteropManager* self, void** p_rpManagedInstance)
    {
        ManagerCallbackHandle* result = default(ManagerCallbackHandle*);
        bool success = false;
        if (*p_rpManagedInstance == null)
        {
            var @object = new DataRecorderManagerProxyCallbackWrapper();
            var handle = (ManagerCallbackHandle*)@new(4u);
            bool constructed = false;
            try 
            {
                if (handle != null)
                {
                    System.IntPtr gch = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(@object);
                    *(int*)(handle + 0) = (int)gch.ToPointer();
                    result = handle;
                }
                else
                {
                    result = (ManagerCallbackHandle*)(0);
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
            *p_rpManagedInstance = result;
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Asks the instance in the slot to reset its callback interface; a null slot or a null
    /// resolved interface is a no-op.
    /// </summary>
    internal static unsafe void ResetManagerCallbackInterface(CInteropManager* self, void** p_rpManagedInstance)
    {
        var q = *p_rpManagedInstance;
        CommonNetLib.InteropFramework.Interfaces.IInteropCallbackInit mic = null;
        if (q != null) {
            mic = ResolveCallbackInit((CallbackInitHandle*)(q));
        }
        if (mic != null) {
            mic.ResetCallbackInterface();
        }
    }
    /// <summary>
    /// Clears the caller's slot, then frees the GCHandle and the native handle; returns true only
    /// if the slot was non-zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyManagerProxy(CInteropManager* self, void** p_rpManagedInstance)
    {
        bool success = false;
        if (*(uint*)(p_rpManagedInstance) != (uint)(0))
        {
            var pc = (ManagerProxyHandle*)(*(int*)(p_rpManagedInstance));
            *(int*)(p_rpManagedInstance) = 0;
            if (pc != null)
            {
                FreeManagerProxyHandle(pc);
                delete(pc);
            }
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Callback counterpart of DestroyManagerProxy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyManagerCallback(CInteropManager* self, void** p_rpManagedInstance)
    {
        bool success = false;
        if (*(uint*)(p_rpManagedInstance) != (uint)(0))
        {
            var pc = (ManagerCallbackHandle*)(*(int*)(p_rpManagedInstance));
            *(int*)(p_rpManagedInstance) = 0;
            if (pc != null)
            {
                FreeManagerCallbackHandle(pc);
                delete(pc);
            }
            success = true;
        }
        return success;
    }
    /// <summary>
    /// Resolves a caller-supplied manager handle; null gives null.
    /// </summary>
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy GetManagerProxyFromInstance(CInteropManager* self, void* p_pManagedInstance)
    {
        ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy result = null;
        if (p_pManagedInstance != null) {
            result = GetManagerProxyTarget((ManagerProxyHandle*)(p_pManagedInstance));
        }
        return result;
    }
    /// <summary>
    /// Frees the GCHandle and deletes the storage only when bit 0 of flags is set; returns self.
    /// </summary>
    internal static unsafe void* DisposeManagerProxyHandle(ManagerProxyHandle* self, uint flags)
    {
        FreeManagerProxyHandle(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Callback counterpart of DisposeManagerProxyHandle.
    /// </summary>
    internal static unsafe void* DisposeManagerCallbackHandle(ManagerCallbackHandle* self, uint flags)
    {
        FreeManagerCallbackHandle(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Writes a new GCHandle for value into the existing storage without freeing any earlier one.
    /// </summary>
    internal static unsafe ManagerProxyHandle* ConstructManagerProxyHandle(ManagerProxyHandle* self, ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy value)
    {
        System.IntPtr hn = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(value);
        *(int*)(self + 0) = (int)hn.ToPointer();
        return self;
    }
    /// <summary>
    /// Frees the live GCHandle at offset 0 and zeroes the word.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeManagerProxyHandle(ManagerProxyHandle* self)
    {
        var hn = new System.IntPtr(*(int*)(self + 0));
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle)hn;
        gch.Free();
        *(int*)(self + 0) = 0;
    }
    /// <summary>
    /// Casts the handle's target to DataRecorderManagerProxy; the handle must still be allocated.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy GetManagerProxyTarget(ManagerProxyHandle* self)
    {
        var hn = new System.IntPtr(*(int*)(self + 0));
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle)hn;
        return (ObdeVik.ManagedProxy.DataRecorderManager.DataRecorderManagerProxy)gch.Target;
    }
    /// <summary>
    /// Writes a new GCHandle for the callback wrapper into the existing storage.
    /// </summary>
    internal static unsafe ManagerCallbackHandle* ConstructManagerCallbackHandle(ManagerCallbackHandle* self, DataRecorderManagerProxyCallbackWrapper value)
    {
        System.IntPtr hn = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(value);
        *(int*)(self + 0) = (int)hn.ToPointer();
        return self;
    }
    /// <summary>
    /// Frees the live callback GCHandle at offset 0 and zeroes the word.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeManagerCallbackHandle(ManagerCallbackHandle* self)
    {
        var hn = new System.IntPtr(*(int*)(self + 0));
        System.Runtime.InteropServices.GCHandle gch = (System.Runtime.InteropServices.GCHandle)hn;
        gch.Free();
        *(int*)(self + 0) = 0;
    }
    /// <summary>
    /// Copies only the word at byte offset 4 from other into self.
    /// </summary>
    internal static unsafe CDataRecorderSampleProxyWrapper* CopySampleWrapper(CDataRecorderSampleProxyWrapper* self, CDataRecorderSampleProxyWrapper* other)
    {
        *(int*)((byte*)(self) + 4) = *(int*)((byte*)(other) + 4);
        return self;
    }
    /// <summary>
    /// Runs DestructDataRecorderSampleProxyWrapper, then deletes the memory only if bit 0 of flags
    /// is set.
    /// </summary>
    internal static unsafe void* DisposeSampleWrapper(CDataRecorderSampleProxyWrapper* self, uint flags)
    {
        DestructDataRecorderSampleProxyWrapper(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }
    /// <summary>
    /// Nothing is copied; self is returned unchanged.
    /// </summary>
    internal static unsafe CIDataRecorderChannelSamplesProxyCallback* AssignChannelSamplesCallback(CIDataRecorderChannelSamplesProxyCallback* self, CIDataRecorderChannelSamplesProxyCallback* other)
    {
        return self;
    }
    /// <summary>
    /// Copies the sample list's first word into target.
    /// </summary>
    internal static unsafe std.NativeIteratorJi* GetSampleListBegin(std.NativeSampleListJh* self, std.NativeIteratorJi* target)
    {
        *(int*)(target + 0) = *(int*)(self + 0);
        return target;
    }
    /// <summary>
    /// Value slot 8 bytes into the current sample node.
    /// </summary>
    internal static unsafe CDataRecorderSampleProxyWrapper** GetSampleValue(std.NativeIteratorJi* self)
    {
        return (CDataRecorderSampleProxyWrapper**)(*(int*)(self + 0) + 8);
    }
    /// <summary>
    /// True when the iterators hold different node pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SampleIteratorNotEqual(std.ListIteratorHandle* self, std.ListIteratorHandle* _Right)
    {
        return (byte)((*(int*)(self) == *(int*)(_Right) ? 1 : 0) == 0 ? 1 : 0) != 0;
    }
    /// <summary>
    /// Next-link slot at offset 0, which is the node address itself.
    /// </summary>
    internal static unsafe std.NativeSampleListJl._Node** GetSampleNextNode(std.NativeSampleListJl._Node* _Pnode)
    {
        return (std.NativeSampleListJl._Node**)(_Pnode);
    }
    /// <summary>
    /// Stores only the node pointer; _Plist is not kept.
    /// </summary>
    internal static unsafe std.NativeIteratorJi* ConstructSampleIterator(std.NativeIteratorJi* self, std.NativeSampleListJl._Node* _Pnode, std.ListAllocator* _Plist)
    {
        *(std.NativeSampleListJl._Node**)(self + 0) = _Pnode;
        return self;
    }
    /// <summary>
    /// Value slot 8 bytes into the current sample node.
    /// </summary>
    internal static unsafe CDataRecorderSampleProxyWrapper** GetSampleConstValue(std.ListIteratorHandle* self)
    {
        return (CDataRecorderSampleProxyWrapper**)(*(int*)(self + 0) + 8);
    }
    /// <summary>
    /// True when both iterators hold the same node pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SampleIteratorEqual(std.ListIteratorHandle* self, std.ListIteratorHandle* _Right)
    {
        return (byte)(*(int*)(self) == *(int*)(_Right) ? 1 : 0) != 0;
    }
    /// <summary>
    /// Value slot at byte offset 8 of a sample node.
    /// </summary>
    internal static unsafe CDataRecorderSampleProxyWrapper** GetSampleNodeValue(std.NativeSampleListJl._Node* _Pnode)
    {
        return (CDataRecorderSampleProxyWrapper**)((byte*)(_Pnode) + 8);
    }
}
