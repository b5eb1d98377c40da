/*
 * Connects native interop-manager structures to managed proxy objects by storing GCHandle values,
 * cut to 32 bits, inside 4-byte natively allocated blocks. The view-connected parameter proxy, the
 * parameter view connection manager, the regulation tuning manager and the axis status manager
 * each get an Init/Allocate step, which creates the managed object and its handle block and writes
 * the block address into a slot, and a Release step, which clears the slot, frees the handle and
 * deletes the block. Slot 0 of a CInteropManager holds the manager block, and the fifth 32-bit
 * word (byte offset 16) holds the callback block. Resolve helpers turn a stored handle back into
 * its managed object. Further helpers read counts, remove values and move 32-bit node pointers for
 * native circular doubly linked lists.
 */
using CommonNetLib.InteropFramework.Interfaces;
using System;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;
using INT32 = System.Int32;
using UINT32 = System.UInt32;
using UINT8 = System.Byte;
using NPCSTR = System.IntPtr;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.RegulationTuningManager;

internal
unsafe
partial
class Module1
{
    /// <summary>
    /// Destructor-style helper. DestroyViewConnectedProxyWrapper tears down the wrapper's contents,
    /// and bit 0 of t then decides whether the wrapper's own memory is released. With t = 1 the
    /// block is deleted; with t = 0 only the contents are destroyed. The pointer is returned in
    /// both cases, so after a deleting call it must not be dereferenced.
    /// </summary>
    internal
    static
    void*
    DisposeViewConnectedProxyWrapper (CViewConnectedParameterProxyWrapper* s, UINT32 t)
    {
        DestroyViewConnectedProxyWrapper (s);
        if ((t & 1u) != 0u)
        {
            delete ((void*)s);
        }
        return ((void*)s);
    }

    /// <summary>
    /// Treats the manager pointer itself as the address of its first 32-bit slot and fills that
    /// slot with a new proxy handle block. Returns false when the slot already holds a nonzero
    /// value, because the allocator refuses to overwrite it.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitViewConnectedProxy (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocateViewConnectedProxyHandle (s, (void**)s)))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Same as InitViewConnectedProxy but aimed at the callback slot. (UINT32*)s + 4 advances four
    /// 32-bit words, so the slot sits at byte offset 16.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitViewConnectedCallback (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocateViewConnectedCallbackHandle (s, (void**)((UINT32*)s + 4))))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Tears down slot 0 in a fixed order: the managed object's callback interface is reset, the
    /// slot is cleared, the GCHandle is freed and the 4-byte block is deleted. Returns false only
    /// when the slot was already empty, and in that case nothing is reset or freed.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseViewConnectedProxy (CInteropManager* s)
    {
        ViewConnectedProxyHandle* rpCLRProxy;
        IInteropCallbackInit hpInit = null;
        // The slot content is read as a CallbackInitHandle so the managed object can be told to
        // drop its callback interface while its handle is still valid.
        void* pManaged = (*(void**)s);
        if (pManaged != null)
        {
            hpInit = ResolveCallbackInit ((CallbackInitHandle*)pManaged);
        }

        if (hpInit != null)
        {
            hpInit.ResetCallbackInterface();
        }

        bool rv = true;
        rpCLRProxy = (*(ViewConnectedProxyHandle**)s);
        // Nulling the slot before freeing means a second Release sees null and returns false
        // instead of freeing the same GCHandle twice.
        if (rpCLRProxy != null)
        {
            *(ViewConnectedProxyHandle**)s = null;
            if (rpCLRProxy != null)
            {
                // The handle must be freed before the block is deleted, because the handle value
                // lives inside the block; deleting first would lose it and keep the managed object
                // rooted.
                FreeViewConnectedProxyHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// Counterpart for the callback slot at byte offset 16. Unlike the proxy release, no
    /// ResetCallbackInterface call is made before freeing.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseViewConnectedCallback (CInteropManager* s)
    {
        ViewConnectedCallbackHandle* rpCLRProxy;
        bool rv = true;
        // The slot is read as a 32-bit integer and turned back into a pointer, matching how the
        // allocator stored the block address.
        rpCLRProxy = (ViewConnectedCallbackHandle*)(*((UINT32*)s + 4));
        if (rpCLRProxy != null)
        {
            *((UINT32*)s + 4) = 0;
            if (rpCLRProxy != null)
            {
                FreeViewConnectedCallbackHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// Returns null when slot 0 is empty. Otherwise the proxy is recovered from the GCHandle in the
    /// block, and it stays reachable through that handle until ReleaseViewConnectedProxy frees it.
    /// </summary>
    internal
    static
    ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy
    GetViewConnectedProxy (CInteropManager* s)
    {
        void* pManaged = (*(void**)s);
        ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy obj = null;
        if (pManaged != null)
        {
            obj = ResolveViewConnectedProxy ((ViewConnectedProxyHandle*)pManaged);
        }

        return (obj);
    }

    /// <summary>
    /// Creates the managed proxy, a 4-byte native block, and a GCHandle that keeps the proxy
    /// reachable while only native memory refers to it. The handle value goes into the block and
    /// the block address goes into *p_rpManagedInstance, both as 32-bit values. Returns false and
    /// writes nothing when the slot already holds a nonzero value; s is not read.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    AllocateViewConnectedProxyHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ViewConnectedProxyHandle* rpCLRProxy;
        ViewConnectedProxyHandle* rpResult;
        bool rv = false;
        if (*((UINT32*)p_rpManagedInstance) == 0)
        {
            ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy oInstance =
                new ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy();
            // Four bytes is exactly one 32-bit handle value, the whole content of the block.
            rpCLRProxy = (ViewConnectedProxyHandle*)@new (4u);
            rpResult = null;
            // bConstructed stays false only if GCHandle.Alloc or the store throws. The finally
            // block then deletes the block so it does not leak, and the exception propagates, so
            // the slot is never written.
            bool bConstructed = false;
            try
            {
                if (rpCLRProxy != null)
                {
                    IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)oInstance);
                    *((UINT32*)rpCLRProxy) = (UINT32)hpCurObjectHandle.ToPointer();
                    rpResult = rpCLRProxy;
                }
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    delete ((void*)rpCLRProxy);
                }
            }
            *((UINT32*)p_rpManagedInstance) = (UINT32)rpResult;
            rv = true;
        }
        return rv;
    }

    /// <summary>
    /// Same allocation pattern as AllocateViewConnectedProxyHandle, but the managed object is a
    /// ViewConnectedParameterProxyCallbackWrapper. InitViewConnectedCallback passes the slot at
    /// byte offset 16.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    AllocateViewConnectedCallbackHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ViewConnectedCallbackHandle* rpCLRProxy;
        ViewConnectedCallbackHandle* rpResult;
        bool rv = false;
        if (*((UINT32*)p_rpManagedInstance) == 0)
        {
            ViewConnectedParameterProxyCallbackWrapper oInstance =
                new ViewConnectedParameterProxyCallbackWrapper();
            rpCLRProxy = (ViewConnectedCallbackHandle*)@new (4u);
            rpResult = null;
            bool bConstructed = false;
            try
            {
                if (rpCLRProxy != null)
                {
                    IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)oInstance);
                    *((UINT32*)rpCLRProxy) = (UINT32)hpCurObjectHandle.ToPointer();
                    rpResult = rpCLRProxy;
                }
                // Reaching this line means the handle value is stored, so the rollback in the
                // finally block is skipped.
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    delete ((void*)rpCLRProxy);
                }
            }
            *((UINT32*)p_rpManagedInstance) = (UINT32)rpResult;
            rv = true;
        }
        return rv;
    }

    /// <summary>
    /// Asks the managed object behind *p_rpManagedInstance to reset its callback interface without
    /// freeing anything; the slot, block and handle stay in place. Does nothing when the slot is
    /// zero.
    /// </summary>
    internal
    static
     void ResetViewConnectedCallback (CInteropManager* s, void** p_rpManagedInstance)
    {
        void* pManaged = (void*)(*(UINT32*)p_rpManagedInstance);
        IInteropCallbackInit hpInit = null;
        if (pManaged != null)
        {
            hpInit = ResolveCallbackInit ((CallbackInitHandle*)pManaged);
        }

        if (hpInit != null)
        {
            hpInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Slot-address variant of ReleaseViewConnectedProxy. It frees whatever block
    /// *p_rpManagedInstance holds and zeroes the slot, but does not reset a callback interface
    /// first. Returns true when something was released and false for an empty slot.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseViewConnectedProxyHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ViewConnectedProxyHandle* rpCLRProxy;
        bool rv = false;
        rpCLRProxy = (ViewConnectedProxyHandle*)(*((UINT32*)p_rpManagedInstance));
        if (rpCLRProxy != null)
        {
            *((UINT32*)p_rpManagedInstance) = (UINT32)0;
            if (rpCLRProxy != null)
            {
                FreeViewConnectedProxyHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }

            rv = true;
        }

        return (rv);
    }

    /// <summary>
    /// Same as ReleaseViewConnectedProxyHandle, for callback blocks. The slot is read as a full
    /// pointer here but cleared as a 32-bit value; the two agree only while pointers are 32 bits
    /// wide.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseViewConnectedCallbackHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ViewConnectedCallbackHandle* rpCLRProxy;
        bool rv = false;
        rpCLRProxy = (*((ViewConnectedCallbackHandle**)p_rpManagedInstance));
        if (rpCLRProxy != null)
        {
            *((UINT32*)p_rpManagedInstance) = 0;
            if (rpCLRProxy != null)
            {
                FreeViewConnectedCallbackHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }

            rv = true;
        }

        return (rv);
    }

    /// <summary>
    /// Takes a block address directly instead of a slot. A null address gives a null result;
    /// otherwise the proxy is resolved from the handle in the block.
    /// </summary>
    internal
    static
    ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy
    GetViewConnectedProxyFromHandle (CInteropManager* s, void* p_pManagedInstance)
    {
        ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy obj = null;
        if (p_pManagedInstance != null)
        {
            obj = ResolveViewConnectedProxy ((ViewConnectedProxyHandle*)p_pManagedInstance);
        }
        return (obj);
    }

    /// <summary>
    /// Destructor-style entry for a handle block. The GCHandle is freed unconditionally, and the
    /// block itself is deleted only when bit 0 of t is set: t = 3 deletes it, t = 2 does not.
    /// </summary>
    internal
    static
    void*
    DisposeViewConnectedProxyHandle (ViewConnectedProxyHandle* s, UINT32 t)
    {
        FreeViewConnectedProxyHandle (s);
        if ((t & 1u) != 0u)
        {
            delete ((void*)s);
        }
        return ((void*)s);
    }

    /// <summary>
    /// Callback-block twin of DisposeViewConnectedProxyHandle, with the same meaning for bit 0 of
    /// t.
    /// </summary>
    internal
    static
    void*
    DisposeViewConnectedCallbackHandle (ViewConnectedCallbackHandle* s, UINT32 t)
    {
        FreeViewConnectedCallbackHandle (s);
        if ((t & 1u) != 0u)
        {
            delete ((void*)s);
        }
        return ((void*)s);
    }

    /// <summary>
    /// Stores a fresh GCHandle for p0 into an existing block and returns the block. Any handle
    /// already in the block is overwritten without being freed, so the block must be empty or
    /// already freed.
    /// </summary>
    internal
    static
    ViewConnectedProxyHandle*
    SetViewConnectedProxyHandle (ViewConnectedProxyHandle* s, ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy p0)
    {
        IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)p0);
        *((UINT32*)s) = (UINT32)hpCurObjectHandle.ToPointer();
        return (s);
    }

    /// <summary>
    /// Frees the handle so the managed object can be collected, then zeroes the stored value. The
    /// block memory itself stays with the caller.
    /// </summary>
    [ SecurityCritical ]
    [ DebuggerStepThrough ]
    internal
    static
     void FreeViewConnectedProxyHandle (ViewConnectedProxyHandle* s)
    {
        // Converting a zero IntPtr to GCHandle throws InvalidOperationException, so the block must
        // still hold a live handle when this runs.
        GCHandle handle = (GCHandle)(new IntPtr(*(INT32*)s));
        handle.Free();
        *(INT32*)s = 0;
    }

    /// <summary>
    /// Returns the handle's target cast to ViewConnectedParameterProxy. The cast throws
    /// InvalidCastException if the handle refers to an object of another type.
    /// </summary>
    [ SecuritySafeCritical ]
    internal
    static
    ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy
    ResolveViewConnectedProxy (ViewConnectedProxyHandle* s)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(INT32*)s));
        return ((ObdeVik.ManagedProxy.ParameterViewConnectionManager.Classes.ViewConnectedParameterProxy)(handle.Target));
    }

    /// <summary>
    /// Callback-wrapper twin of SetViewConnectedProxyHandle; an earlier handle in the block is
    /// overwritten, not freed.
    /// </summary>
    internal
    static
    ViewConnectedCallbackHandle*
    SetViewConnectedCallbackHandle (ViewConnectedCallbackHandle* s, ViewConnectedParameterProxyCallbackWrapper p0)
    {
        IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)p0);
        *((UINT32*)s) = (UINT32)hpCurObjectHandle.ToPointer();
        return (s);
    }

    /// <summary>
    /// Frees the callback wrapper's handle and zeroes the block's value, so the block reads as
    /// empty afterwards.
    /// </summary>
    [ SecurityCritical ]
    [ DebuggerStepThrough ]
    internal
    static
     void FreeViewConnectedCallbackHandle (ViewConnectedCallbackHandle* s)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(INT32*)s));
        handle.Free();
        *(INT32*)s = 0;
    }

    /// <summary>
    /// Returns s as given; p1 is not read.
    /// </summary>
    internal
    static
    CIParameterViewConnectionManagerProxyCallback*
    AsParameterViewConnectionCallback (CIParameterViewConnectionManagerProxyCallback* s, CIParameterViewConnectionManagerProxyCallback* p1)
    {
        return s;
    }

    /// <summary>
    /// Reads the 32-bit field at byte offset 12 (INT32 index 3) of the wrapper.
    /// </summary>
    internal
    static
    INT32
    GetParameterViewConnectionHandleA (CParameterViewConnectionManagerProxyWrapper* s)
    {
        return ((*((INT32*)s + 3)));
    }

    /// <summary>
    /// Reads the 32-bit field at byte offset 24 (INT32 index 6), twelve bytes after the field read
    /// by GetParameterViewConnectionHandleA.
    /// </summary>
    internal
    static
    INT32
    GetParameterViewConnectionHandleB (CParameterViewConnectionManagerProxyWrapper* s)
    {
        return ((*((INT32*)s + 6)));
    }

    /// <summary>
    /// Reads the 32-bit field at byte offset 36 (INT32 index 9), twelve bytes after the field read
    /// by GetParameterViewConnectionHandleB.
    /// </summary>
    internal
    static
    INT32
    GetParameterViewConnectionHandleC (CParameterViewConnectionManagerProxyWrapper* s)
    {
        return ((*((INT32*)s + 9)));
    }

    /// <summary>
    /// The list header keeps the head node address in its first word and the element count in its
    /// second (byte 4). This returns the count, which RemoveViewConnectedWrapper lowers by one per
    /// removed node.
    /// </summary>
    internal
    static
    UINT32
    GetViewConnectedListSize (std.SizeTraitsA* s)
    {
        return (*((UINT32*)s + 1));
    }

    /// <summary>
    /// Walks a circular doubly linked list that starts and ends at the head node whose address is
    /// the first word of s. Each node holds next at byte 0, prev at byte 4 and a wrapper pointer at
    /// byte 8. Every node whose value equals *_Val_arg is unlinked and deleted, so duplicates are
    /// all removed. An empty list, whose head links to itself, leaves the loop at once.
    /// </summary>
    internal
    static
    void
    RemoveViewConnectedWrapper (std.SizeTraitsA* s, CViewConnectedParameterProxyWrapper** _Val_arg)
    {
        std.ListNodeContainerA._Node* _Pprev;
        CViewConnectedParameterProxyWrapper* _Val = *_Val_arg;
        std.ListNodeContainerA._Node* _Saveroot = (std.ListNodeContainerA._Node*)(*((INT32*)s));
        std.ListNodeContainerA._Node* _Pnode = (std.ListNodeContainerA._Node*)(*((INT32*)_Saveroot));
        while (_Pnode != _Saveroot)
        {
            // Both sides are compared as unsigned 32-bit values, the form in which the node stores
            // the pointer.
            if ((UINT32)(*((INT32*)_Pnode + 2)) == (UINT32)_Val)
            {
                // Example: head H, then A (value X) and B (value Y), count 2. Removing X at A sets
                // _Pprev = H and _Pnode = B, links H.next = B and B.prev = H, deletes A and drops
                // the count to 1. The loop then checks B, moves to H and stops.
                _Pprev = (std.ListNodeContainerA._Node*)(*((INT32*)_Pnode + 1));
                // The current node is saved and _Pnode is advanced before the delete, so the loop
                // never reads a freed node.
                std.ListNodeContainerA._Node* _Pnodeptr = _Pnode;
                _Pnode = (std.ListNodeContainerA._Node*)(*((INT32*)_Pnode));
                *((INT32*)_Pprev) = (INT32)_Pnode;
                *((INT32*)_Pnode + 1) = (INT32)_Pprev;
                // Only the list node is deleted; the wrapper it pointed to is not touched.
                delete ((void*)_Pnodeptr);
                *((INT32*)s + 1) = *((INT32*)s + 1) - 1;
            }
            else
            {
                _Pnode = (std.ListNodeContainerA._Node*)(*((INT32*)_Pnode));
            }
        }
    }

    /// <summary>
    /// Element count at byte 4 of the list header, kept in step by
    /// RemoveParameterDictionaryWrapper.
    /// </summary>
    internal
    static
    UINT32
    GetParameterDictionarySize (std.ParameterDictionary2* s)
    {
        return (*((UINT32*)s + 1));
    }

    /// <summary>
    /// Same node layout and unlink-all-matches loop as RemoveViewConnectedWrapper, applied to lists
    /// of CParameterDictionaryProxyWrapper pointers. When no node matches, only the traversal
    /// happens and the count is unchanged.
    /// </summary>
    internal
    static
    void
    RemoveParameterDictionaryWrapper (std.ParameterDictionary2* s, CParameterDictionaryProxyWrapper** _Val_arg)
    {
        std.ListNodeContainerB._Node* _Pprev;
        CParameterDictionaryProxyWrapper* _Val = *_Val_arg;
        std.ListNodeContainerB._Node* _Saveroot = (std.ListNodeContainerB._Node*)(*((INT32*)s));
        std.ListNodeContainerB._Node* _Pnode = (std.ListNodeContainerB._Node*)(*((INT32*)_Saveroot));
        while (_Pnode != _Saveroot)
        {
            if ((UINT32)(*((INT32*)_Pnode + 2)) == (UINT32)_Val)
            {
                // The neighbours are relinked around the matching node before it is deleted,
                // keeping the ring closed through the head node.
                _Pprev = (std.ListNodeContainerB._Node*)(*((INT32*)_Pnode + 1));
                std.ListNodeContainerB._Node* _Pnodeptr = _Pnode;
                _Pnode = (std.ListNodeContainerB._Node*)(*((INT32*)_Pnode));
                *((INT32*)_Pprev) = (INT32)_Pnode;
                *((INT32*)_Pnode + 1) = (INT32)_Pprev;
                delete ((void*)_Pnodeptr);
                *((INT32*)s + 1) = *((INT32*)s + 1) - 1;
            }
            else
            {
                _Pnode = (std.ListNodeContainerB._Node*)(*((INT32*)_Pnode));
            }
        }
    }

    /// <summary>
    /// Returns the count stored at byte 4 of the header, which RemoveParameterEntryWrapper
    /// decrements.
    /// </summary>
    internal
    static
    UINT32
    GetParameterEntryListSize (std.EntryTreeHead* s)
    {
        return (*((UINT32*)s + 1));
    }

    /// <summary>
    /// Despite the node type name, this walks the structure exactly like the two list removers:
    /// next at byte 0, prev at byte 4, value at byte 8, with the head node ending the loop. All
    /// nodes holding *_Val_arg are removed.
    /// </summary>
    internal
    static
    void
    RemoveParameterEntryWrapper (std.EntryTreeHead* s, CParameterEntryProxyWrapper** _Val_arg)
    {
        std.EntryTree._Node* _Pprev;
        CParameterEntryProxyWrapper* _Val = *_Val_arg;
        std.EntryTree._Node* _Saveroot = (std.EntryTree._Node*)(*((INT32*)s));
        std.EntryTree._Node* _Pnode = (std.EntryTree._Node*)(*((INT32*)_Saveroot));
        while (_Pnode != _Saveroot)
        {
            if ((UINT32)(*((INT32*)_Pnode + 2)) == (UINT32)_Val)
            {
                // Unlinking follows the same order as the other removers: read prev, save the
                // node, advance, relink both neighbours, delete, decrement the count.
                _Pprev = (std.EntryTree._Node*)(*((INT32*)_Pnode + 1));
                std.EntryTree._Node* _Pnodeptr = _Pnode;
                _Pnode = (std.EntryTree._Node*)(*((INT32*)_Pnode));
                *((INT32*)_Pprev) = (INT32)_Pnode;
                *((INT32*)_Pnode + 1) = (INT32)_Pprev;
                delete ((void*)_Pnodeptr);
                *((INT32*)s + 1) = *((INT32*)s + 1) - 1;
            }
            else
            {
                _Pnode = (std.EntryTree._Node*)(*((INT32*)_Pnode));
            }
        }
    }

    /// <summary>
    /// The iterator's first word is a node address. Adding 8 bytes gives the node's value field,
    /// the same field the remove helpers compare.
    /// </summary>
    internal
    static
    CViewConnectedParameterProxyWrapper**
    GetViewConnectedWrapperStorage (std.ViewConnectedIterator* s)
    {
        // The addition is done on the 32-bit integer, so the 8 counts bytes, not wrapper pointers.
        return ((CViewConnectedParameterProxyWrapper**)(*((INT32*)s) + 8));
    }

    internal
    static
    CParameterDictionaryProxyWrapper**
    GetParameterDictionaryWrapperStorage (std.ParameterDictionaryIterator* s)
    {
        return ((CParameterDictionaryProxyWrapper**)(*((INT32*)s) + 8));
    }

    /// <summary>
    /// Copies the head node address from the list header into p1, so p1 ends up referring to the
    /// head node, and returns p1.
    /// </summary>
    internal
    static
    std.ViewConnectedIterator*
    CopyViewConnectedIterator (std.SizeTraitsA* s, std.ViewConnectedIterator* p1)
    {
        *(INT32*)p1 = *(INT32*)s;
        return p1;
    }

    /// <summary>
    /// Returns s unchanged.
    /// </summary>
    internal
    static
    std.NativeOperatorHelperSixteen*
    GetViewConnectedIteratorSelf (std.NativeOperatorHelperSixteen* s)
    {
        return (s);
    }

    /// <summary>
    /// Same as CopyViewConnectedIterator: p1 receives the head node address from the first word of
    /// the header.
    /// </summary>
    internal
    static
    std.ParameterDictionaryIterator*
    CopyParameterDictionaryIterator (std.ParameterDictionary2* s, std.ParameterDictionaryIterator* p1)
    {
        *(INT32*)p1 = *(INT32*)s;
        return p1;
    }

    /// <summary>
    /// Returns s unchanged.
    /// </summary>
    internal
    static
    std.NativeOperatorHelperSeventeen*
    GetParameterDictionaryIteratorSelf (std.NativeOperatorHelperSeventeen* s)
    {
        return (s);
    }

    /// <summary>
    /// Slot 0 receives a block holding a ParameterViewConnectionManagerProxy handle. Returns false
    /// when the slot is already taken.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitParameterViewConnectionManager (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocateParameterViewConnectionManagerHandle (s, (void**)s)))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Fills the callback slot at byte offset 16 with a
    /// ParameterViewConnectionManagerProxyCallbackWrapper block, or returns false if that slot is
    /// occupied.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitParameterViewConnectionCallback (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocateParameterViewConnectionCallbackHandle (s, (void**)((UINT32*)s + 4))))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Same order as ReleaseViewConnectedProxy: reset the callback interface, clear slot 0, free
    /// the handle, delete the block. An empty slot gives false and nothing is reset or freed.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseParameterViewConnectionManager (CInteropManager* s)
    {
        ParameterViewConnectionManagerHandle* rpCLRProxy;
        IInteropCallbackInit hpInit = null;
        void* pManaged = (*(void**)s);
        if (pManaged != null)
        {
            hpInit = ResolveCallbackInit ((CallbackInitHandle*)pManaged);
        }

        if (hpInit != null)
        {
            hpInit.ResetCallbackInterface();
        }

        bool rv = true;
        rpCLRProxy = (*(ParameterViewConnectionManagerHandle**)s);
        // The slot is nulled first, so any later release or Get call on this manager sees an empty
        // slot instead of the freed block.
        if (rpCLRProxy != null)
        {
            *(ParameterViewConnectionManagerHandle**)s = null;
            if (rpCLRProxy != null)
            {
                FreeParameterViewConnectionManagerHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// Frees the block in the callback slot at byte offset 16 without a prior
    /// ResetCallbackInterface call. Returns false when the slot is already zero.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseParameterViewConnectionCallback (CInteropManager* s)
    {
        ParameterViewConnectionCallbackHandle* rpCLRProxy;
        bool rv = true;
        rpCLRProxy = (ParameterViewConnectionCallbackHandle*)(*((UINT32*)s + 4));
        if (rpCLRProxy != null)
        {
            *((UINT32*)s + 4) = 0;
            if (rpCLRProxy != null)
            {
                FreeParameterViewConnectionCallbackHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// The managed object is a ParameterViewConnectionManagerProxy; the slot check, 4-byte block,
    /// GCHandle storage and rollback on exception match AllocateViewConnectedProxyHandle.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    AllocateParameterViewConnectionManagerHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ParameterViewConnectionManagerHandle* rpCLRProxy;
        ParameterViewConnectionManagerHandle* rpResult;
        bool rv = false;
        if (*((UINT32*)p_rpManagedInstance) == 0)
        {
            ObdeVik.ManagedProxy.ParameterViewConnectionManager.ParameterViewConnectionManagerProxy oInstance =
                new ObdeVik.ManagedProxy.ParameterViewConnectionManager.ParameterViewConnectionManagerProxy();
            rpCLRProxy = (ParameterViewConnectionManagerHandle*)@new (4u);
            rpResult = null;
            bool bConstructed = false;
            try
            {
                if (rpCLRProxy != null)
                {
                    IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)oInstance);
                    *((UINT32*)rpCLRProxy) = (UINT32)hpCurObjectHandle.ToPointer();
                    rpResult = rpCLRProxy;
                }
                bConstructed = true;
            }
            finally
            {
                // Runs only when an exception left the handle unstored. The block is deleted and
                // the slot is not written.
                if (!bConstructed)
                {
                    delete ((void*)rpCLRProxy);
                }
            }
            *((UINT32*)p_rpManagedInstance) = (UINT32)rpResult;
            rv = true;
        }
        return rv;
    }

    /// <summary>
    /// Allocates the callback wrapper for the parameter view connection manager with the same
    /// refuse-if-occupied rule and rollback.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    AllocateParameterViewConnectionCallbackHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ParameterViewConnectionCallbackHandle* rpCLRProxy;
        ParameterViewConnectionCallbackHandle* rpResult;
        bool rv = false;
        if (*((UINT32*)p_rpManagedInstance) == 0)
        {
            ParameterViewConnectionManagerProxyCallbackWrapper oInstance =
                new ParameterViewConnectionManagerProxyCallbackWrapper();
            rpCLRProxy = (ParameterViewConnectionCallbackHandle*)@new (4u);
            rpResult = null;
            bool bConstructed = false;
            try
            {
                if (rpCLRProxy != null)
                {
                    IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)oInstance);
                    *((UINT32*)rpCLRProxy) = (UINT32)hpCurObjectHandle.ToPointer();
                    rpResult = rpCLRProxy;
                }
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    delete ((void*)rpCLRProxy);
                }
            }
            *((UINT32*)p_rpManagedInstance) = (UINT32)rpResult;
            rv = true;
        }
        return rv;
    }

    /// <summary>
    /// Resets the callback interface of the object in *p_rpManagedInstance and leaves its handle
    /// and block alive. A zero slot is ignored.
    /// </summary>
    internal
    static
     void ResetParameterViewConnectionCallback (CInteropManager* s, void** p_rpManagedInstance)
    {
        void* pManaged = (void*)(*(UINT32*)p_rpManagedInstance);
        IInteropCallbackInit hpInit = null;
        if (pManaged != null)
        {
            hpInit = ResolveCallbackInit ((CallbackInitHandle*)pManaged);
        }

        if (hpInit != null)
        {
            hpInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Releases the manager block in *p_rpManagedInstance, clearing the slot first. True means a
    /// block was freed; false means the slot was empty.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseParameterViewConnectionManagerHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ParameterViewConnectionManagerHandle* rpCLRProxy;
        bool rv = false;
        rpCLRProxy = (ParameterViewConnectionManagerHandle*)(*((UINT32*)p_rpManagedInstance));
        if (rpCLRProxy != null)
        {
            *((UINT32*)p_rpManagedInstance) = (UINT32)0;
            if (rpCLRProxy != null)
            {
                FreeParameterViewConnectionManagerHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }

            rv = true;
        }

        return (rv);
    }

    /// <summary>
    /// Callback-block release for this manager. The slot is cleared before the handle is freed and
    /// the block deleted.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseParameterViewConnectionCallbackHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        ParameterViewConnectionCallbackHandle* rpCLRProxy;
        bool rv = false;
        rpCLRProxy = (*((ParameterViewConnectionCallbackHandle**)p_rpManagedInstance));
        if (rpCLRProxy != null)
        {
            *((UINT32*)p_rpManagedInstance) = 0;
            if (rpCLRProxy != null)
            {
                FreeParameterViewConnectionCallbackHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }

            rv = true;
        }

        return (rv);
    }

    /// <summary>
    /// Frees the manager handle and, when bit 0 of t is set, deletes the block too. The block
    /// address is returned in either case.
    /// </summary>
    internal
    static
    void*
    DisposeParameterViewConnectionManagerHandle (ParameterViewConnectionManagerHandle* s, UINT32 t)
    {
        FreeParameterViewConnectionManagerHandle (s);
        if ((t & 1u) != 0u)
        {
            delete ((void*)s);
        }
        return ((void*)s);
    }

    /// <summary>
    /// Callback counterpart of DisposeParameterViewConnectionManagerHandle, with bit 0 of t again
    /// choosing whether the block is deleted.
    /// </summary>
    internal
    static
    void*
    DisposeParameterViewConnectionCallbackHandle (ParameterViewConnectionCallbackHandle* s, UINT32 t)
    {
        FreeParameterViewConnectionCallbackHandle (s);
        if ((t & 1u) != 0u)
        {
            delete ((void*)s);
        }
        return ((void*)s);
    }

    /// <summary>
    /// Writes a new handle for p0 into the block without freeing any earlier one, so the block must
    /// not hold a live handle.
    /// </summary>
    internal
    static
    ParameterViewConnectionManagerHandle*
    SetParameterViewConnectionManagerHandle (ParameterViewConnectionManagerHandle* s, ObdeVik.ManagedProxy.ParameterViewConnectionManager.ParameterViewConnectionManagerProxy p0)
    {
        IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)p0);
        *((UINT32*)s) = (UINT32)hpCurObjectHandle.ToPointer();
        return (s);
    }

    /// <summary>
    /// Frees the manager's GCHandle and stores zero, leaving an empty block the caller still has to
    /// delete.
    /// </summary>
    [ SecurityCritical ]
    [ DebuggerStepThrough ]
    internal
    static
     void FreeParameterViewConnectionManagerHandle (ParameterViewConnectionManagerHandle* s)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(INT32*)s));
        handle.Free();
        *(INT32*)s = 0;
    }

    /// <summary>
    /// Stores a GCHandle for the callback wrapper p0 into block s and returns s.
    /// </summary>
    internal
    static
    ParameterViewConnectionCallbackHandle*
    SetParameterViewConnectionCallbackHandle (ParameterViewConnectionCallbackHandle* s, ParameterViewConnectionManagerProxyCallbackWrapper p0)
    {
        IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)p0);
        *((UINT32*)s) = (UINT32)hpCurObjectHandle.ToPointer();
        return (s);
    }

    /// <summary>
    /// Frees the callback wrapper's handle. The zero left behind lets later code see the block as
    /// empty.
    /// </summary>
    [ SecurityCritical ]
    [ DebuggerStepThrough ]
    internal
    static
     void FreeParameterViewConnectionCallbackHandle (ParameterViewConnectionCallbackHandle* s)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(INT32*)s));
        handle.Free();
        *(INT32*)s = 0;
    }

    /// <summary>
    /// Returns s as given; p1 is not read.
    /// </summary>
    internal
    static
    CIRegulationTuningManagerProxyCallback*
    AsRegulationTuningCallback (CIRegulationTuningManagerProxyCallback* s, CIRegulationTuningManagerProxyCallback* p1)
    {
        return s;
    }

    /// <summary>
    /// Slot 0 gets a RegulationTuningManagerProxy handle block. Returns false when the slot already
    /// holds a block.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitRegulationTuningManager (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocateRegulationTuningManagerHandle (s, (void**)s)))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Uses the slot at byte offset 16 for the regulation tuning callback wrapper. Returns false if
    /// that slot is nonzero.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitRegulationTuningCallback (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocateRegulationTuningCallbackHandle (s, (void**)((UINT32*)s + 4))))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Resets the managed object's callback interface, then clears slot 0, frees the handle and
    /// deletes the block. Returns false for an empty slot.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseRegulationTuningManager (CInteropManager* s)
    {
        RegulationTuningHandle* rpCLRProxy;
        IInteropCallbackInit hpInit = null;
        void* pManaged = (*(void**)s);
        if (pManaged != null)
        {
            hpInit = ResolveCallbackInit ((CallbackInitHandle*)pManaged);
        }

        if (hpInit != null)
        {
            hpInit.ResetCallbackInterface();
        }

        bool rv = true;
        rpCLRProxy = (*(RegulationTuningHandle**)s);
        // Clearing before freeing keeps a repeated call from freeing the same handle twice; the
        // second call returns false.
        if (rpCLRProxy != null)
        {
            *(RegulationTuningHandle**)s = null;
            if (rpCLRProxy != null)
            {
                FreeRegulationTuningManagerHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// Releases the callback block at byte offset 16 without a reset step. An empty slot returns
    /// false.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseRegulationTuningCallback (CInteropManager* s)
    {
        RegulationTuningCallbackHandle* rpCLRProxy;
        bool rv = true;
        rpCLRProxy = (RegulationTuningCallbackHandle*)(*((UINT32*)s + 4));
        if (rpCLRProxy != null)
        {
            *((UINT32*)s + 4) = 0;
            if (rpCLRProxy != null)
            {
                FreeRegulationTuningCallbackHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// Creates a RegulationTuningManagerProxy and stores its handle in a new 4-byte block, leaving
    /// an occupied slot untouched and returning false in that case.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    AllocateRegulationTuningManagerHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        RegulationTuningHandle* rpCLRProxy;
        RegulationTuningHandle* rpResult;
        bool rv = false;
        if (*((UINT32*)p_rpManagedInstance) == 0)
        {
            ObdeVik.ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy oInstance =
                new ObdeVik.ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy();
            rpCLRProxy = (RegulationTuningHandle*)@new (4u);
            rpResult = null;
            bool bConstructed = false;
            try
            {
                if (rpCLRProxy != null)
                {
                    IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)oInstance);
                    *((UINT32*)rpCLRProxy) = (UINT32)hpCurObjectHandle.ToPointer();
                    rpResult = rpCLRProxy;
                }
                // Marks success so the finally block keeps the block instead of deleting it.
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    delete ((void*)rpCLRProxy);
                }
            }
            *((UINT32*)p_rpManagedInstance) = (UINT32)rpResult;
            rv = true;
        }
        return rv;
    }

    /// <summary>
    /// Creates a RegulationTuningManagerProxyCallbackWrapper with the same block, handle and
    /// rollback steps as the other allocators.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    AllocateRegulationTuningCallbackHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        RegulationTuningCallbackHandle* rpCLRProxy;
        RegulationTuningCallbackHandle* rpResult;
        bool rv = false;
        if (*((UINT32*)p_rpManagedInstance) == 0)
        {
            RegulationTuningManagerProxyCallbackWrapper oInstance =
                new RegulationTuningManagerProxyCallbackWrapper();
            rpCLRProxy = (RegulationTuningCallbackHandle*)@new (4u);
            rpResult = null;
            bool bConstructed = false;
            try
            {
                if (rpCLRProxy != null)
                {
                    IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)oInstance);
                    *((UINT32*)rpCLRProxy) = (UINT32)hpCurObjectHandle.ToPointer();
                    rpResult = rpCLRProxy;
                }
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    delete ((void*)rpCLRProxy);
                }
            }
            *((UINT32*)p_rpManagedInstance) = (UINT32)rpResult;
            rv = true;
        }
        return rv;
    }

    /// <summary>
    /// Resets the callback interface of the object in *p_rpManagedInstance; nothing is freed and
    /// the slot keeps its value.
    /// </summary>
    internal
    static
    void
    ResetRegulationTuningCallback (CInteropManager* s, void** p_rpManagedInstance)
    {
        void* pManaged = (void*)(*(UINT32*)p_rpManagedInstance);
        IInteropCallbackInit hpInit = null;
        if (pManaged != null)
        {
            hpInit = ResolveCallbackInit ((CallbackInitHandle*)pManaged);
        }

        if (hpInit != null)
        {
            hpInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Releases the regulation tuning manager block held in *p_rpManagedInstance. True only when a
    /// block was present.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseRegulationTuningManagerHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        RegulationTuningHandle* rpCLRProxy;
        bool rv = false;
        rpCLRProxy = (RegulationTuningHandle*)(*((UINT32*)p_rpManagedInstance));
        if (rpCLRProxy != null)
        {
            *((UINT32*)p_rpManagedInstance) = (UINT32)0;
            if (rpCLRProxy != null)
            {
                FreeRegulationTuningManagerHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }

            rv = true;
        }

        return (rv);
    }

    /// <summary>
    /// Callback-block release: zeroes the slot, frees the handle, deletes the block, and returns
    /// false if the slot was empty.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseRegulationTuningCallbackHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        RegulationTuningCallbackHandle* rpCLRProxy;
        bool rv = false;
        rpCLRProxy = (*((RegulationTuningCallbackHandle**)p_rpManagedInstance));
        if (rpCLRProxy != null)
        {
            *((UINT32*)p_rpManagedInstance) = 0;
            if (rpCLRProxy != null)
            {
                FreeRegulationTuningCallbackHandle (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }

            rv = true;
        }

        return (rv);
    }

    /// <summary>
    /// Bit 0 of t decides whether the block is deleted after its handle is freed; the pointer is
    /// returned either way.
    /// </summary>
    internal
    static
    void*
    DisposeRegulationTuningManagerHandle (RegulationTuningHandle* s, UINT32 t)
    {
        FreeRegulationTuningManagerHandle (s);
        if ((t & 1u) != 0u)
        {
            delete ((void*)s);
        }
        return ((void*)s);
    }

    /// <summary>
    /// Same as DisposeRegulationTuningManagerHandle for callback blocks.
    /// </summary>
    internal
    static
    void*
    DisposeRegulationTuningCallbackHandle (RegulationTuningCallbackHandle* s, UINT32 t)
    {
        FreeRegulationTuningCallbackHandle (s);
        if ((t & 1u) != 0u)
        {
            delete ((void*)s);
        }
        return ((void*)s);
    }

    /// <summary>
    /// Stores a handle for p0 in block s. A handle already there is not freed, so s must be empty.
    /// </summary>
    internal
    static
    RegulationTuningHandle*
    SetRegulationTuningManagerHandle (RegulationTuningHandle* s, ObdeVik.ManagedProxy.RegulationTuningManager.RegulationTuningManagerProxy p0)
    {
        IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)p0);
        *((UINT32*)s) = (UINT32)hpCurObjectHandle.ToPointer();
        return (s);
    }

    /// <summary>
    /// Frees the manager handle and zeroes the value; a block that already holds zero would make
    /// the GCHandle conversion throw.
    /// </summary>
    [ SecurityCritical ]
    [ DebuggerStepThrough ]
    internal
    static
     void FreeRegulationTuningManagerHandle (RegulationTuningHandle* s)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(INT32*)s));
        handle.Free();
        *(INT32*)s = 0;
    }

    /// <summary>
    /// Stores a handle for the callback wrapper p0 in block s and returns s.
    /// </summary>
    internal
    static
    RegulationTuningCallbackHandle*
    SetRegulationTuningCallbackHandle (RegulationTuningCallbackHandle* s, RegulationTuningManagerProxyCallbackWrapper p0)
    {
        IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)p0);
        *((UINT32*)s) = (UINT32)hpCurObjectHandle.ToPointer();
        return (s);
    }

    /// <summary>
    /// Frees the callback wrapper's handle and zeroes the stored value.
    /// </summary>
    [ SecurityCritical ]
    [ DebuggerStepThrough ]
    internal
    static
     void FreeRegulationTuningCallbackHandle (RegulationTuningCallbackHandle* s)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(INT32*)s));
        handle.Free();
        *(INT32*)s = 0;
    }

    /// <summary>
    /// Returns s as given; p1 is not read.
    /// </summary>
    internal
    static
    CIAxisStatusManagerProxyCallback*
    AsAxisStatusCallback (CIAxisStatusManagerProxyCallback* s, CIAxisStatusManagerProxyCallback* p1)
    {
        return s;
    }

    /// <summary>
    /// Copies the first word, a node address, from s into p1 and returns p1.
    /// </summary>
    internal
    static
    std.AxisStatusIterator*
    CopyAxisStatusIterator (std.AxisStatusIteratorBase* s, std.AxisStatusIterator* p1)
    {
        *(INT32*)p1 = *(INT32*)s;
        return p1;
    }

    /// <summary>
    /// Node address plus 8 bytes gives the address of the node's value field.
    /// </summary>
    internal
    static
    INT32*
    GetAxisStatusIteratorStorage (std.AxisStatusIterator* s)
    {
        return ((INT32*)(*((INT32*)s) + 8));
    }

    /// <summary>
    /// Two positions differ when their first words, the node addresses, differ. The result is
    /// always the negation of IsAxisStatusListEqual.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    IsAxisStatusListNotEqual (std.AxisStatusList* s, std.AxisStatusList* _Right)
    {
        return (! ((*((INT32*)s)) == (*((INT32*)_Right))));
    }

    /// <summary>
    /// A node's first field is its next link at byte 0, so the node address is also the address of
    /// that link.
    /// </summary>
    internal
    static
    std.AxisStatusListNodes._Node**
    AsAxisStatusNodeLink (std.AxisStatusListNodes._Node* _Pnode)
    {
        return ((std.AxisStatusListNodes._Node**)_Pnode);
    }

    /// <summary>
    /// Stores the node address in the iterator's first word and returns the iterator; _Plist is not
    /// recorded.
    /// </summary>
    internal
    static
    std.AxisStatusIterator*
    InitAxisStatusIterator (std.AxisStatusIterator* s, std.AxisStatusListNodes._Node* _Pnode, std.AxisStatusListAllocator* _Plist)
    {
        (*((INT32*)s)) = (INT32)_Pnode;
        return s;
    }

    /// <summary>
    /// Same value-field lookup as GetAxisStatusIteratorStorage, reached through the node address in
    /// the first word of s.
    /// </summary>
    internal
    static
    INT32*
    GetAxisStatusListStorage (std.AxisStatusList* s)
    {
        return ((INT32*)(*((INT32*)s) + 8));
    }

    /// <summary>
    /// Equal exactly when both first words hold the same node address.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    IsAxisStatusListEqual (std.AxisStatusList* s, std.AxisStatusList* _Right)
    {
        return ((*((INT32*)s)) == (*((INT32*)_Right)));
    }

    /// <summary>
    /// Reads no memory; it adds 8 bytes to the node address to reach the value field.
    /// </summary>
    internal
    static
    INT32*
    GetAxisStatusNodeValue (std.AxisStatusListNodes._Node* _Pnode)
    {
        return ((INT32*)((byte*)_Pnode + 8));
    }

    /// <summary>
    /// Stores _Pnode as the first word of s and ignores _Plist.
    /// </summary>
    internal
    static
    std.AxisStatusList*
    InitAxisStatusList (std.AxisStatusList* s, std.AxisStatusListNodes._Node* _Pnode, std.AxisStatusListAllocator* _Plist)
    {
        (*((INT32*)s)) = (INT32)_Pnode;
        return s;
    }

    /// <summary>
    /// Stores _Pnode as the first word of s and ignores _Plist, like InitAxisStatusList.
    /// </summary>
    internal
    static
    std.AxisStatusListIterator*
    InitAxisStatusListIterator (std.AxisStatusListIterator* s, std.AxisStatusListNodes._Node* _Pnode, std.AxisStatusListAllocator* _Plist)
    {
        (*((INT32*)s)) = (INT32)_Pnode;
        return s;
    }

    /// <summary>
    /// Slot 0 gets an AxisStatusManagerProxy handle block. Returns false when the slot is already
    /// occupied.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitAxisStatusManager (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocateAxisStatusManagerHandle (s, (void**)s)))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Passes the slot at byte offset 16 to AllocAxisStatusCallbackHandle and returns false when
    /// that call reports failure.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    InitAxisStatusCallback (CInteropManager* s)
    {
        bool hr = true;
        if (! (AllocAxisStatusCallbackHandle (s, (void**)((UINT32*)s + 4))))
        {
            hr = false;
        }
        return (hr);
    }

    /// <summary>
    /// Resets the callback interface of the object in slot 0, then clears the slot and frees the
    /// proxy block through FreeAxisStatusProxy before deleting it. Returns false for an empty slot.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseAxisStatusManager (CInteropManager* s)
    {
        AxisStatusManagerHandle* rpCLRProxy;
        IInteropCallbackInit hpInit = null;
        void* pManaged = (*(void**)s);
        if (pManaged != null)
        {
            hpInit = ResolveCallbackInit ((CallbackInitHandle*)pManaged);
        }

        if (hpInit != null)
        {
            hpInit.ResetCallbackInterface();
        }

        bool rv = true;
        rpCLRProxy = (*(AxisStatusManagerHandle**)s);
        if (rpCLRProxy != null)
        {
            *(AxisStatusManagerHandle**)s = null;
            if (rpCLRProxy != null)
            {
                FreeAxisStatusProxy (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// Releases the axis status callback block at byte offset 16 through FreeAxisStatusCallback,
    /// clearing the slot first. Returns false when the slot is zero.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    ReleaseAxisStatusCallback (CInteropManager* s)
    {
        AxisStatusCallbackHandle* rpCLRProxy;
        bool rv = true;
        rpCLRProxy = (AxisStatusCallbackHandle*)(*((UINT32*)s + 4));
        if (rpCLRProxy != null)
        {
            *((UINT32*)s + 4) = 0;
            if (rpCLRProxy != null)
            {
                FreeAxisStatusCallback (rpCLRProxy);
                delete ((void*)rpCLRProxy);
            }
        }
        else
        {
            rv = false;
        }
        return (rv);
    }

    /// <summary>
    /// Creates an AxisStatusManagerProxy and stores its handle in a new 4-byte block, with the same
    /// refuse-if-occupied rule and exception rollback as the other allocators.
    /// </summary>
    [ return: MarshalAs (UnmanagedType.U1) ]
    internal
    static
    bool
    AllocateAxisStatusManagerHandle (CInteropManager* s, void** p_rpManagedInstance)
    {
        AxisStatusManagerHandle* rpCLRProxy;
        AxisStatusManagerHandle* rpResult;
        bool rv = false;
        if (*((UINT32*)p_rpManagedInstance) == 0)
        {
            ObdeVik.ManagedProxy.StatusManager.AxisStatusManagerProxy oInstance =
                new ObdeVik.ManagedProxy.StatusManager.AxisStatusManagerProxy();
            rpCLRProxy = (AxisStatusManagerHandle*)@new (4u);
            rpResult = null;
            bool bConstructed = false;
            try
            {
                if (rpCLRProxy != null)
                {
                    IntPtr hpCurObjectHandle = (IntPtr)GCHandle.Alloc((object)oInstance);
                    *((UINT32*)rpCLRProxy) = (UINT32)hpCurObjectHandle.ToPointer();
                    rpResult = rpCLRProxy;
                }
                bConstructed = true;
            }
            finally
            {
                // Runs only if storing the handle threw. The block is deleted and the slot is left
                // unwritten.
                if (!bConstructed)
                {
                    delete ((void*)rpCLRProxy);
                }
            }
            *((UINT32*)p_rpManagedInstance) = (UINT32)rpResult;
            rv = true;
        }
        return rv;
    }
}
