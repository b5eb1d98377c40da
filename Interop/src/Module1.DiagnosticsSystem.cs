/*
 * Bridges native wrapper structures to managed diagnostics proxies. Each managed object is reached
 * through a GCHandle whose value is kept in a 4-byte native cell, so native code holds a plain
 * integer that later resolves back to the object. For the Set, SystemConfiguration and SystemUnit
 * families, the TryInit methods call an Alloc method that fills an empty slot in a
 * CInteropManager; the Test family's init and release go through CreateDiagnosticsTestProxy,
 * CreateDiagnosticsTestCallback and the FreeDiagnosticsTest handle methods. Get and Resolve
 * methods turn a cell back into its target, while the TryRelease, Clear and Destroy methods free
 * the handle and the cell. In a CInteropManager the proxy cell pointer sits at offset 0 and the
 * callback wrapper cell pointer at offset 16, and a zero there marks the slot empty. Pointers and
 * handle values pass through 32-bit integers, so these layouts rely on 4-byte pointers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;

internal partial class Module1
{
    /// <summary>
    /// Frees the GCHandle stored in the 4-byte cell s and then writes 0 to the cell; the cell
    /// memory itself is not released. The cell must hold a live handle value. A zero cell gives
    /// IntPtr.Zero, and converting that to GCHandle throws InvalidOperationException, so a second
    /// call on the same cell throws instead of freeing twice.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void ReleaseGenericHandle(FailureSetProxyHandle* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Allocates a normal GCHandle for t, which keeps the wrapper reachable for the collector until
    /// the handle is freed, and writes the handle's 32-bit value into cell s. A value already in
    /// the cell is overwritten without being freed, so the cell is expected to be empty.
    /// ReleaseFailureSetCallbackHandle is the matching release, and returning s lets the call be
    /// chained.
    /// </summary>
    internal unsafe static FailureSetCallbackHandleSlot* StoreFailureSetCallbackHandle(FailureSetCallbackHandleSlot* s, DiagnosticsFailureSetProxyCallbackWrapper t)
    {
        IntPtr iPtr = (IntPtr)GCHandle.Alloc(t);
        *(Int32*)s = iPtr.ToInt32();
        return s;
    }

    /// <summary>
    /// Counterpart of StoreFailureSetCallbackHandle: it frees the handle and zeroes the cell, so
    /// the wrapper can be collected once nothing else refers to it. As with ReleaseGenericHandle,
    /// the cell must not already be zero.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void ReleaseFailureSetCallbackHandle(FailureSetCallbackHandleSlot* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Returns s unchanged and never reads t, so nothing moves from t into s.
    /// </summary>
    internal unsafe static CIDiagnosticsSetProxyCallback* PassThroughSetProxyCallback(CIDiagnosticsSetProxyCallback* s, CIDiagnosticsSetProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Bit 0 of t decides whether s is deleted after DestructDiagnosticsTestProxyWrapper runs. The pointer is returned either way
    /// and must not be dereferenced once deleted.
    /// </summary>
    internal unsafe static void* DestroyTestProxyWrapper(CDiagnosticsTestProxyWrapper* s, uint t)
    {
        // The destructor runs before any deletion, so it still sees valid memory. Example: t = 3
        // has bit 0 set, so s is also freed; t = 2 leaves the memory allocated.
        DestructDiagnosticsTestProxyWrapper(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Reads the proxy slot at offset 0 of the manager and, when it is non-zero, treats it as a
    /// pointer to a handle cell and returns the DiagnosticsTestProxy that the handle refers to. An
    /// empty slot gives null rather than an exception, so callers must check the result.
    /// </summary>
    internal unsafe static DiagnosticsTestProxy GetTestProxy(CInteropManager* s)
    {
        void* managedInstance = (void*)*(Int32*)s;
        DiagnosticsTestProxy _DiagnosticsTestProxy = null;
        if (managedInstance != null)
        {
            _DiagnosticsTestProxy = GetTestProxyTarget((DiagnosticsTestProxyHandle*)managedInstance);
        }
        return _DiagnosticsTestProxy;
    }

    /// <summary>
    /// Same lookup as GetTestProxy, but on a cell pointer the caller supplies; the manager s is
    /// never read. A null p_pManagedInstance gives null.
    /// </summary>
    internal unsafe static DiagnosticsTestProxy ResolveTestProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        DiagnosticsTestProxy _DiagnosticsTestProxy = null;
        if (p_pManagedInstance != null)
        {
            _DiagnosticsTestProxy = GetTestProxyTarget((DiagnosticsTestProxyHandle*)p_pManagedInstance);
        }
        return _DiagnosticsTestProxy;
    }

    /// <summary>
    /// Converts the cell value back into a GCHandle and casts its Target to DiagnosticsTestProxy.
    /// The cast throws InvalidCastException if the handle refers to another type. A zero value
    /// inside the cell throws InvalidOperationException during the conversion; the callers guard
    /// only against a null cell pointer, not against a zero value in the cell.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static DiagnosticsTestProxy GetTestProxyTarget(DiagnosticsTestProxyHandle* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        return (DiagnosticsTestProxy)gcHandle1.Target;
    }

    /// <summary>
    /// Returns the 32-bit field at byte offset 12 of the set proxy wrapper.
    /// GetSystemConfigProxyStatus and GetTestProxyStatus read the same offset in their own wrapper
    /// types.
    /// </summary>
    internal unsafe static int GetSetProxyStatus(CDiagnosticsSetProxyWrapper* s)
    {
        return *(Int32*)((Int32)s + 12);
    }

    /// <summary>
    /// Returns the element count kept at offset 4 of the list container, just after the sentinel
    /// head pointer at offset 0; RemoveTestProxyNodes decrements this same field.
    /// </summary>
    internal unsafe static uint GetTestProxyListCount(std.SecondListContainer* s)
    {
        return (UInt32)(*(Int32*)((Int32)s + 4));
    }

    /// <summary>
    /// Removes every node whose stored wrapper pointer equals *valueArg. The value is copied before
    /// the walk starts, so matching still works when valueArg points into a node that gets deleted.
    /// Example: with head -&gt; A(x) -&gt; B(y) -&gt; C(x) -&gt; head and count 3, removing x
    /// deletes A and C and leaves head -&gt; B -&gt; head with count 1. An empty list, whose head's
    /// next is the head itself, returns at once.
    /// </summary>
    internal unsafe static void RemoveTestProxyNodes(std.SecondListContainer* s, CDiagnosticsTestProxyWrapper** valueArg)
    {
        Int32 wrapperValue = *(Int32*)valueArg;
        std.TestProxyNodes._Node* head = (std.TestProxyNodes._Node*)*(Int32*)s;
        // The walk starts at the first real node, the sentinel's next, and stops on returning to
        // the sentinel, so the sentinel is never compared or deleted.
        std.TestProxyNodes._Node* node = (std.TestProxyNodes._Node*)*(Int32*)head;
        while ((Int32)node != (Int32)head)
        {
            if (*(Int32*)((Int32)node + 8) == wrapperValue)
            {
                // Offset 4 holds the previous node and offset 0 the next. The successor is read
                // into node before the removed node is deleted, so the loop continues without
                // touching freed memory, and the two link writes close the gap in the ring.
                std.TestProxyNodes._Node* previous = (std.TestProxyNodes._Node*)*(Int32*)((Int32)node + 4);
                std.TestProxyNodes._Node* removed = node;
                node = (std.TestProxyNodes._Node*)*(Int32*)node;
                *(Int32*)previous = (Int32)node;
                *(Int32*)((Int32)node + 4) = (Int32)previous;
                // Only the node is freed; the wrapper it points to is not destroyed here. The
                // count at offset 4 of the container drops by one for each removed node.
                delete((void*)removed);
                *(Int32*)((Int32)s + 4) = *(Int32*)((Int32)s + 4) - 1;
            }
            else
            {
                // No match, so step to the next node through the pointer at offset 0.
                node = (std.TestProxyNodes._Node*)*(Int32*)node;
            }
        }
        return;
    }

    /// <summary>
    /// The iterator's first field is a node pointer; adding 8 gives the address of that node's
    /// value, the same offset RemoveTestProxyNodes compares. The result points into the node and is
    /// valid only while the node stays in the list.
    /// </summary>
    internal unsafe static CDiagnosticsTestProxyWrapper** GetTestProxySlotValue(std.SecondListIteratorFactory* s)
    {
        return (CDiagnosticsTestProxyWrapper**)(*(Int32*)s + 8);
    }

    /// <summary>
    /// Stores the container's sentinel head pointer into iterator t and returns t. An iterator set
    /// this way sits on the sentinel, the node at which RemoveTestProxyNodes stops, so
    /// GetTestProxySlotValue on it would address the sentinel's value field rather than a real
    /// element.
    /// </summary>
    internal unsafe static std.SecondListIteratorFactory* CopyTestProxyListHead(std.SecondListContainer* s, std.SecondListIteratorFactory* t)
    {
        *(Int32*)t = *(Int32*)s;
        return t;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal unsafe static std.NativeOperatorHelperTen* PassThroughTestProxyIterator(std.NativeOperatorHelperTen* s)
    {
        return s;
    }

    /// <summary>
    /// Fills the proxy slot at offset 0 through AllocSetProxyHandle. It returns false when the slot
    /// already held a value, so a second call leaves the first proxy in place and reports false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitSetProxy(CInteropManager* s)
    {
        if (!AllocSetProxyHandle(s, (void**)s))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same as TryInitSetProxy, but for the callback wrapper slot, whose address is s plus 16.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitSetCallbackWrapper(CInteropManager* s)
    {
        if (!AllocSetCallbackWrapperHandle(s, (void**)((Int32)s + 16)))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tears down the set proxy in the slot at offset 0. It first has the managed object reset its
    /// callback interface through IInteropCallbackInit, then clears the slot and frees the handle
    /// and its 4-byte cell. The reset comes first because the object can no longer be reached from
    /// this slot once the handle is freed. Returns true only when the slot was non-zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseSetProxy(CInteropManager* s)
    {
        SetProxyHandle* handle;
        IInteropCallbackInit _IInteropCallbackInit;
        Int32 handleValue;
        void* managedInstance;
        Boolean released = true;
        managedInstance = (void*)*(Int32*)s;
        _IInteropCallbackInit = null;
        if (managedInstance != null)
        {
            // ResolveCallbackInit is handed the same cell, now typed as a CallbackInitHandle. When
            // it yields null, the reset is skipped and the release still goes ahead.
            _IInteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (_IInteropCallbackInit != null)
        {
            _IInteropCallbackInit.ResetCallbackInterface();
        }
        handleValue = *(Int32*)s;
        if (handleValue != 0)
        {
            // The slot is zeroed before the handle is freed, so any later call sees an empty slot
            // and returns false instead of freeing the same handle again.
            handle = (SetProxyHandle*)handleValue;
            *(Int32*)s = 0;
            if (handle != null)
            {
                FreeSetProxyHandle(handle);
                // The cell came from @new(4) in AllocSetProxyHandle and is returned with delete
                // only after its handle is freed; the proxy becomes collectable once nothing else
                // refers to it.
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseSetCallbackWrapper(CInteropManager* s)
    {
        SetCallbackHandleSlot* handle;
        UInt32 handleValue;
        Boolean released = true;
        handleValue = (UInt32)(*(Int32*)((Int32)s + 16));
        if (handleValue != 0)
        {
            handle = (SetCallbackHandleSlot*)handleValue;
            *(Int32*)((Int32)s + 16) = 0;
            if (handle != null)
            {
                FreeSetCallbackHandle(handle);
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AllocSetProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SetProxyHandle* handle;
        SetProxyHandle* managedInstance;
        Boolean allocated = false;
        if (*(Int32*)p_rpManagedInstance == 0)
        {
            // The managed proxy is built before the native cell is allocated, so if its
            // constructor throws, nothing native has been allocated yet.
            DiagnosticsSetProxy _DiagnosticsSetProxy = new DiagnosticsSetProxy();
            handle = (SetProxyHandle*)@new(4);
            // completed turns true only after the handle has been stored. The finally block
            // therefore deletes the cell exactly when GCHandle.Alloc or the store threw, and the
            // exception then reaches the caller with the slot still zero.
            Boolean completed = false;
            try
            {
                if (handle != null)
                {
                    IntPtr iPtr = (IntPtr)GCHandle.Alloc(_DiagnosticsSetProxy);
                    *(Int32*)handle = iPtr.ToInt32();
                    managedInstance = handle;
                }
                else
                {
                    managedInstance = null;
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete((void*)handle);
                }
            }
            *(Int32*)p_rpManagedInstance = (Int32)managedInstance;
            allocated = true;
        }
        return allocated;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AllocSetCallbackWrapperHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SetCallbackHandleSlot* handle;
        SetCallbackHandleSlot* managedInstance;
        Boolean allocated = false;
        if (*(Int32*)p_rpManagedInstance == 0)
        {
            DiagnosticsSetProxyCallbackWrapper _DiagnosticsSetProxyCallbackWrapper = new DiagnosticsSetProxyCallbackWrapper();
            handle = (SetCallbackHandleSlot*)@new(4);
            Boolean completed = false;
            try
            {
                if (handle != null)
                {
                    IntPtr iPtr = (IntPtr)GCHandle.Alloc(_DiagnosticsSetProxyCallbackWrapper);
                    *(Int32*)handle = iPtr.ToInt32();
                    managedInstance = handle;
                }
                else
                {
                    managedInstance = null;
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete((void*)handle);
                }
            }
            *(Int32*)p_rpManagedInstance = (Int32)managedInstance;
            allocated = true;
        }
        return allocated;
    }

    /// <summary>
    /// Performs only the reset step of TryReleaseSetProxy on the cell held in *p_rpManagedInstance.
    /// The handle, the cell and the slot value all stay as they are, so the proxy can still be
    /// released afterwards. An empty slot does nothing.
    /// </summary>
    internal unsafe static void ResetSetCallbackInterface(CInteropManager* s, void** p_rpManagedInstance)
    {
        IInteropCallbackInit _IInteropCallbackInit;
        void* managedInstance = (void*)*(Int32*)p_rpManagedInstance;
        _IInteropCallbackInit = null;
        if (managedInstance != null)
        {
            _IInteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (_IInteropCallbackInit != null)
        {
            _IInteropCallbackInit.ResetCallbackInterface();
        }
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ClearSetProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SetProxyHandle* handle;
        UInt32 handleValue;
        Boolean cleared = false;
        handleValue = (UInt32)(*(Int32*)p_rpManagedInstance);
        if (handleValue != 0)
        {
            handle = (SetProxyHandle*)handleValue;
            *(Int32*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSetProxyHandle(handle);
                delete((void*)handle);
            }
            cleared = true;
        }
        return cleared;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ClearSetCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SetCallbackHandleSlot* handle;
        UInt32 handleValue;
        Boolean cleared = false;
        handleValue = (UInt32)(*(Int32*)p_rpManagedInstance);
        if (handleValue != 0)
        {
            handle = (SetCallbackHandleSlot*)handleValue;
            *(Int32*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSetCallbackHandle(handle);
                delete((void*)handle);
            }
            cleared = true;
        }
        return cleared;
    }

    /// <summary>
    /// Frees the handle inside cell s and zeroes it, then deletes the cell only when bit 0 of t is
    /// set. The returned pointer is freed memory whenever bit 0 was set and must not be read. With
    /// bit 0 clear, the cell survives holding 0, so a second call on it would hit the zero-handle
    /// exception in FreeSetProxyHandle.
    /// </summary>
    internal unsafe static void* DestroySetProxyWrapper(SetProxyHandle* s, uint t)
    {
        FreeSetProxyHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Same as DestroySetProxyWrapper, for a callback wrapper cell, through FreeSetCallbackHandle.
    /// </summary>
    internal unsafe static void* DestroySetCallbackWrapper(SetCallbackHandleSlot* s, uint t)
    {
        FreeSetCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Makes a normal, unpinned GCHandle for t, which keeps the proxy alive without fixing its
    /// address, and writes the handle value into cell s. AllocSetProxyHandle performs the same
    /// store inline for the proxy it creates.
    /// </summary>
    internal unsafe static SetProxyHandle* StoreSetProxyHandle(SetProxyHandle* s, DiagnosticsSetProxy t)
    {
        IntPtr iPtr = (IntPtr)GCHandle.Alloc(t);
        *(Int32*)s = iPtr.ToInt32();
        return s;
    }

    /// <summary>
    /// Frees the handle in cell s and zeroes the cell, leaving the cell's memory to the caller.
    /// TryReleaseSetProxy, ClearSetProxyHandle and DestroySetProxyWrapper all go through here
    /// before deleting the cell.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeSetProxyHandle(SetProxyHandle* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Callback wrapper version of StoreSetProxyHandle; any previous value in the cell is
    /// overwritten, not freed.
    /// </summary>
    internal unsafe static SetCallbackHandleSlot* StoreSetCallbackHandle(SetCallbackHandleSlot* s, DiagnosticsSetProxyCallbackWrapper t)
    {
        IntPtr iPtr = (IntPtr)GCHandle.Alloc(t);
        *(Int32*)s = iPtr.ToInt32();
        return s;
    }

    /// <summary>
    /// Releases the handle stored by StoreSetCallbackHandle or AllocSetCallbackWrapperHandle and
    /// zeroes the cell; a zero cell makes the conversion throw InvalidOperationException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeSetCallbackHandle(SetCallbackHandleSlot* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Returns s without reading t, like PassThroughSetProxyCallback.
    /// </summary>
    internal unsafe static CIDiagnosticsSystemConfigurationProxyCallback* PassThroughSystemConfigCallback(CIDiagnosticsSystemConfigurationProxyCallback* s, CIDiagnosticsSystemConfigurationProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Copies only the 32-bit field at offset 4 from t into s and returns s; no other field of s
    /// changes.
    /// </summary>
    internal unsafe static CDiagnosticsSystemUnitProxyWrapper* CopySystemUnitProxyState(CDiagnosticsSystemUnitProxyWrapper* s, CDiagnosticsSystemUnitProxyWrapper* t)
    {
        *(Int32*)((Int32)s + 4) = *(Int32*)((Int32)t + 4);
        return s;
    }

    /// <summary>
    /// Bit 0 of t decides whether s is deleted after DestructDiagnosticsSystemUnitProxyWrapper runs.
    /// </summary>
    internal unsafe static void* DestroySystemUnitProxyWrapper(CDiagnosticsSystemUnitProxyWrapper* s, uint t)
    {
        // The returned s is freed memory when bit 0 was set and must not be dereferenced in that
        // case.
        DestructDiagnosticsSystemUnitProxyWrapper(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Reads the slot at offset 0 of the manager and returns the DiagnosticsSystemUnitProxy its
    /// cell refers to, or null when the slot is zero. The Set, SystemConfiguration and Test
    /// families use the same slot, so on a manager whose slot holds another proxy type, the cast in
    /// GetSystemUnitProxyTarget throws.
    /// </summary>
    internal unsafe static DiagnosticsSystemUnitProxy GetSystemUnitProxy(CInteropManager* s)
    {
        void* managedInstance = (void*)*(Int32*)s;
        DiagnosticsSystemUnitProxy _DiagnosticsSystemUnitProxy = null;
        if (managedInstance != null)
        {
            _DiagnosticsSystemUnitProxy = GetSystemUnitProxyTarget((SystemUnitProxyHandle*)managedInstance);
        }
        return _DiagnosticsSystemUnitProxy;
    }

    /// <summary>
    /// Looks up the cell passed in p_pManagedInstance and ignores the manager; null in gives null
    /// out.
    /// </summary>
    internal unsafe static DiagnosticsSystemUnitProxy ResolveSystemUnitProxy(CInteropManager* s, void* p_pManagedInstance)
    {
        DiagnosticsSystemUnitProxy _DiagnosticsSystemUnitProxy = null;
        if (p_pManagedInstance != null)
        {
            _DiagnosticsSystemUnitProxy = GetSystemUnitProxyTarget((SystemUnitProxyHandle*)p_pManagedInstance);
        }
        return _DiagnosticsSystemUnitProxy;
    }

    /// <summary>
    /// Turns the cell's handle value back into a GCHandle and returns its Target cast to
    /// DiagnosticsSystemUnitProxy. The result is a reference to the same object the handle keeps
    /// alive.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static DiagnosticsSystemUnitProxy GetSystemUnitProxyTarget(SystemUnitProxyHandle* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        return (DiagnosticsSystemUnitProxy)gcHandle1.Target;
    }

    /// <summary>
    /// Reads the 32-bit value at offset 12 of the configuration wrapper, the same position
    /// GetSetProxyStatus uses.
    /// </summary>
    internal unsafe static int GetSystemConfigProxyStatus(CDiagnosticsSystemConfigurationProxyWrapper* s)
    {
        return *(Int32*)((Int32)s + 12);
    }

    /// <summary>
    /// Count field at offset 4 of the list container; RemoveSystemUnitProxyNodes decrements it as
    /// it deletes nodes.
    /// </summary>
    internal unsafe static uint GetSystemUnitListCount(std.ListContainer2* s)
    {
        return (UInt32)(*(Int32*)((Int32)s + 4));
    }

    /// <summary>
    /// Same removal as RemoveTestProxyNodes, for the system unit list. Every node whose value at
    /// offset 8 equals the wrapper pointer copied from *valueArg is unlinked, deleted and
    /// subtracted from the count. Example: with two matching nodes among five, the count goes from
    /// 5 to 3 and the three others keep their order.
    /// </summary>
    internal unsafe static void RemoveSystemUnitProxyNodes(std.ListContainer2* s, CDiagnosticsSystemUnitProxyWrapper** valueArg)
    {
        Int32 wrapperValue = *(Int32*)valueArg;
        std.SystemUnitProxyNodes._Node* head = (std.SystemUnitProxyNodes._Node*)*(Int32*)s;
        std.SystemUnitProxyNodes._Node* node = (std.SystemUnitProxyNodes._Node*)*(Int32*)head;
        while ((Int32)node != (Int32)head)
        {
            if (*(Int32*)((Int32)node + 8) == wrapperValue)
            {
                // previous is read before node moves on. After the two link writes, the neighbours
                // point at each other, so the removed node is out of the ring before it is
                // deleted.
                std.SystemUnitProxyNodes._Node* previous = (std.SystemUnitProxyNodes._Node*)*(Int32*)((Int32)node + 4);
                std.SystemUnitProxyNodes._Node* removed = node;
                node = (std.SystemUnitProxyNodes._Node*)*(Int32*)node;
                *(Int32*)previous = (Int32)node;
                *(Int32*)((Int32)node + 4) = (Int32)previous;
                delete((void*)removed);
                *(Int32*)((Int32)s + 4) = *(Int32*)((Int32)s + 4) - 1;
            }
            else
            {
                node = (std.SystemUnitProxyNodes._Node*)*(Int32*)node;
            }
        }
        return;
    }

    /// <summary>
    /// Returns the address of the value field at offset 8 of the node the iterator refers to;
    /// writing through it changes the element stored in the list.
    /// </summary>
    internal unsafe static CDiagnosticsSystemUnitProxyWrapper** GetSystemUnitSlotValue(std.ListIteratorFactory* s)
    {
        return (CDiagnosticsSystemUnitProxyWrapper**)(*(Int32*)s + 8);
    }

    /// <summary>
    /// Places the container's sentinel head pointer into iterator t, as CopyTestProxyListHead does
    /// for the test list.
    /// </summary>
    internal unsafe static std.ListIteratorFactory* CopySystemUnitListHead(std.ListContainer2* s, std.ListIteratorFactory* t)
    {
        *(Int32*)t = *(Int32*)s;
        return t;
    }

    /// <summary>
    /// Returns s unchanged.
    /// </summary>
    internal unsafe static std.NativeOperatorHelperNine* PassThroughSystemUnitIterator(std.NativeOperatorHelperNine* s)
    {
        return s;
    }

    /// <summary>
    /// Allocates a DiagnosticsSystemConfigurationProxy into the slot at offset 0 through
    /// AllocSystemConfigProxyHandle; false means that slot was already in use.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitSystemConfigProxy(CInteropManager* s)
    {
        if (!AllocSystemConfigProxyHandle(s, (void**)s))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fills the slot at offset 16 through AllocSystemConfigCallbackHandle; false means that slot
    /// was already in use.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitSystemConfigCallbackWrapper(CInteropManager* s)
    {
        if (!AllocSystemConfigCallbackHandle(s, (void**)((Int32)s + 16)))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same order as TryReleaseSetProxy: reset the callback interface of the object in the slot at
    /// offset 0, zero the slot, free the handle, then delete the cell. When the slot is zero,
    /// nothing is reset or freed and false is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseSystemConfigProxy(CInteropManager* s)
    {
        SystemConfigProxyHandleSlot* handle;
        IInteropCallbackInit _IInteropCallbackInit;
        Int32 handleValue;
        void* managedInstance;
        Boolean released = true;
        managedInstance = (void*)*(Int32*)s;
        _IInteropCallbackInit = null;
        if (managedInstance != null)
        {
            _IInteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (_IInteropCallbackInit != null)
        {
            _IInteropCallbackInit.ResetCallbackInterface();
        }
        handleValue = *(Int32*)s;
        if (handleValue != 0)
        {
            handle = (SystemConfigProxyHandleSlot*)handleValue;
            *(Int32*)s = 0;
            if (handle != null)
            {
                FreeSystemConfigProxyHandle(handle);
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseSystemConfigCallbackWrapper(CInteropManager* s)
    {
        SystemConfigCallbackHandleSlot* handle;
        UInt32 handleValue;
        Boolean released = true;
        handleValue = (UInt32)(*(Int32*)((Int32)s + 16));
        if (handleValue != 0)
        {
            handle = (SystemConfigCallbackHandleSlot*)handleValue;
            *(Int32*)((Int32)s + 16) = 0;
            if (handle != null)
            {
                FreeSystemConfigCallbackHandle(handle);
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AllocSystemConfigProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemConfigProxyHandleSlot* handle;
        SystemConfigProxyHandleSlot* managedInstance;
        Boolean allocated = false;
        if (*(Int32*)p_rpManagedInstance == 0)
        {
            // A new proxy object is created on every call that finds the slot empty; no existing
            // instance is reused.
            DiagnosticsSystemConfigurationProxy _DiagnosticsSystemConfigurationProxy = new DiagnosticsSystemConfigurationProxy();
            handle = (SystemConfigProxyHandleSlot*)@new(4);
            Boolean completed = false;
            try
            {
                if (handle != null)
                {
                    IntPtr iPtr = (IntPtr)GCHandle.Alloc(_DiagnosticsSystemConfigurationProxy);
                    *(Int32*)handle = iPtr.ToInt32();
                    managedInstance = handle;
                }
                else
                {
                    managedInstance = null;
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete((void*)handle);
                }
            }
            *(Int32*)p_rpManagedInstance = (Int32)managedInstance;
            allocated = true;
        }
        return allocated;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AllocSystemConfigCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemConfigCallbackHandleSlot* handle;
        SystemConfigCallbackHandleSlot* managedInstance;
        Boolean allocated = false;
        if (*(Int32*)p_rpManagedInstance == 0)
        {
            DiagnosticsSystemConfigurationProxyCallbackWrapper _DiagnosticsSystemConfigurationProxyCallbackWrapper = new DiagnosticsSystemConfigurationProxyCallbackWrapper();
            handle = (SystemConfigCallbackHandleSlot*)@new(4);
            Boolean completed = false;
            try
            {
                if (handle != null)
                {
                    IntPtr iPtr = (IntPtr)GCHandle.Alloc(_DiagnosticsSystemConfigurationProxyCallbackWrapper);
                    *(Int32*)handle = iPtr.ToInt32();
                    managedInstance = handle;
                }
                else
                {
                    managedInstance = null;
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete((void*)handle);
                }
            }
            *(Int32*)p_rpManagedInstance = (Int32)managedInstance;
            allocated = true;
        }
        return allocated;
    }

    /// <summary>
    /// Runs ResetCallbackInterface on the object in the given slot without releasing it; the slot,
    /// cell and handle are unchanged.
    /// </summary>
    internal unsafe static void ResetSystemConfigCallbackInterface(CInteropManager* s, void** p_rpManagedInstance)
    {
        IInteropCallbackInit _IInteropCallbackInit;
        void* managedInstance = (void*)*(Int32*)p_rpManagedInstance;
        _IInteropCallbackInit = null;
        if (managedInstance != null)
        {
            _IInteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (_IInteropCallbackInit != null)
        {
            _IInteropCallbackInit.ResetCallbackInterface();
        }
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ClearSystemConfigProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemConfigProxyHandleSlot* handle;
        UInt32 handleValue;
        Boolean cleared = false;
        handleValue = (UInt32)(*(Int32*)p_rpManagedInstance);
        if (handleValue != 0)
        {
            handle = (SystemConfigProxyHandleSlot*)handleValue;
            *(Int32*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSystemConfigProxyHandle(handle);
                delete((void*)handle);
            }
            cleared = true;
        }
        return cleared;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ClearSystemConfigCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemConfigCallbackHandleSlot* handle;
        UInt32 handleValue;
        Boolean cleared = false;
        handleValue = (UInt32)(*(Int32*)p_rpManagedInstance);
        if (handleValue != 0)
        {
            handle = (SystemConfigCallbackHandleSlot*)handleValue;
            *(Int32*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSystemConfigCallbackHandle(handle);
                delete((void*)handle);
            }
            cleared = true;
        }
        return cleared;
    }

    /// <summary>
    /// Frees the handle in s, then deletes s when bit 0 of t is set; for t = 0 the cell stays
    /// allocated and holds 0.
    /// </summary>
    internal unsafe static void* DestroySystemConfigProxyWrapper(SystemConfigProxyHandleSlot* s, uint t)
    {
        FreeSystemConfigProxyHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Same as DestroySystemConfigProxyWrapper, for a configuration callback wrapper cell, through
    /// FreeSystemConfigCallbackHandle.
    /// </summary>
    internal unsafe static void* DestroySystemConfigCallbackWrapper(SystemConfigCallbackHandleSlot* s, uint t)
    {
        FreeSystemConfigCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Writes a new normal GCHandle for t into cell s; t stays alive until
    /// FreeSystemConfigProxyHandle frees that handle.
    /// </summary>
    internal unsafe static SystemConfigProxyHandleSlot* StoreSystemConfigProxyHandle(SystemConfigProxyHandleSlot* s, DiagnosticsSystemConfigurationProxy t)
    {
        IntPtr iPtr = (IntPtr)GCHandle.Alloc(t);
        *(Int32*)s = iPtr.ToInt32();
        return s;
    }

    /// <summary>
    /// Frees the handle and zeroes the cell; the cell memory is left for the caller to delete or
    /// reuse.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeSystemConfigProxyHandle(SystemConfigProxyHandleSlot* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Callback wrapper version of StoreSystemConfigProxyHandle; any previous value in the cell is
    /// overwritten without being freed.
    /// </summary>
    internal unsafe static SystemConfigCallbackHandleSlot* StoreSystemConfigCallbackHandle(SystemConfigCallbackHandleSlot* s, DiagnosticsSystemConfigurationProxyCallbackWrapper t)
    {
        IntPtr iPtr = (IntPtr)GCHandle.Alloc(t);
        *(Int32*)s = iPtr.ToInt32();
        return s;
    }

    /// <summary>
    /// Frees the configuration callback wrapper handle and zeroes the cell; a cell that is already
    /// zero throws InvalidOperationException on conversion.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeSystemConfigCallbackHandle(SystemConfigCallbackHandleSlot* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Returns s; t is not read.
    /// </summary>
    internal unsafe static CIDiagnosticsSystemUnitProxyCallback* PassThroughSystemUnitCallback(CIDiagnosticsSystemUnitProxyCallback* s, CIDiagnosticsSystemUnitProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Creates a DiagnosticsSystemUnitProxy for the slot at offset 0 through
    /// AllocSystemUnitProxyHandle; after a true result, GetSystemUnitProxy on the same manager
    /// returns it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitSystemUnitProxy(CInteropManager* s)
    {
        if (!AllocSystemUnitProxyHandle(s, (void**)s))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fills the callback wrapper slot at offset 16 through AllocSystemUnitCallbackHandle; false
    /// means that slot was already in use.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitSystemUnitCallbackWrapper(CInteropManager* s)
    {
        if (!AllocSystemUnitCallbackHandle(s, (void**)((Int32)s + 16)))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Resets the callback interface of the system unit proxy in the slot at offset 0, then clears
    /// the slot, frees the handle through FreeSystemUnitProxyHandle and deletes the cell. After it
    /// returns, GetSystemUnitProxy on the same manager yields null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseSystemUnitProxy(CInteropManager* s)
    {
        SystemUnitProxyHandle* handle;
        IInteropCallbackInit _IInteropCallbackInit;
        Int32 handleValue;
        void* managedInstance;
        Boolean released = true;
        managedInstance = (void*)*(Int32*)s;
        _IInteropCallbackInit = null;
        if (managedInstance != null)
        {
            _IInteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (_IInteropCallbackInit != null)
        {
            _IInteropCallbackInit.ResetCallbackInterface();
        }
        handleValue = *(Int32*)s;
        if (handleValue != 0)
        {
            handle = (SystemUnitProxyHandle*)handleValue;
            *(Int32*)s = 0;
            if (handle != null)
            {
                FreeSystemUnitProxyHandle(handle);
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseSystemUnitCallbackWrapper(CInteropManager* s)
    {
        SystemUnitCallbackHandleSlot* handle;
        UInt32 handleValue;
        Boolean released = true;
        handleValue = (UInt32)(*(Int32*)((Int32)s + 16));
        if (handleValue != 0)
        {
            handle = (SystemUnitCallbackHandleSlot*)handleValue;
            *(Int32*)((Int32)s + 16) = 0;
            if (handle != null)
            {
                FreeSystemUnitCallbackHandle(handle);
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AllocSystemUnitProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemUnitProxyHandle* handle;
        SystemUnitProxyHandle* managedInstance;
        Boolean allocated = false;
        if (*(Int32*)p_rpManagedInstance == 0)
        {
            DiagnosticsSystemUnitProxy _DiagnosticsSystemUnitProxy = new DiagnosticsSystemUnitProxy();
            handle = (SystemUnitProxyHandle*)@new(4);
            // The finally block runs on success too; completed keeps it from deleting the cell
            // that is about to be placed in the slot.
            Boolean completed = false;
            try
            {
                if (handle != null)
                {
                    IntPtr iPtr = (IntPtr)GCHandle.Alloc(_DiagnosticsSystemUnitProxy);
                    *(Int32*)handle = iPtr.ToInt32();
                    managedInstance = handle;
                }
                else
                {
                    managedInstance = null;
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete((void*)handle);
                }
            }
            *(Int32*)p_rpManagedInstance = (Int32)managedInstance;
            allocated = true;
        }
        return allocated;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AllocSystemUnitCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemUnitCallbackHandleSlot* handle;
        SystemUnitCallbackHandleSlot* managedInstance;
        Boolean allocated = false;
        if (*(Int32*)p_rpManagedInstance == 0)
        {
            DiagnosticsSystemUnitProxyCallbackWrapper _DiagnosticsSystemUnitProxyCallbackWrapper = new DiagnosticsSystemUnitProxyCallbackWrapper();
            handle = (SystemUnitCallbackHandleSlot*)@new(4);
            Boolean completed = false;
            try
            {
                if (handle != null)
                {
                    IntPtr iPtr = (IntPtr)GCHandle.Alloc(_DiagnosticsSystemUnitProxyCallbackWrapper);
                    *(Int32*)handle = iPtr.ToInt32();
                    managedInstance = handle;
                }
                else
                {
                    managedInstance = null;
                }
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    delete((void*)handle);
                }
            }
            *(Int32*)p_rpManagedInstance = (Int32)managedInstance;
            allocated = true;
        }
        return allocated;
    }

    /// <summary>
    /// Only resets the callback interface of the object in the given slot; nothing is freed and the
    /// slot keeps its value.
    /// </summary>
    internal unsafe static void ResetSystemUnitCallbackInterface(CInteropManager* s, void** p_rpManagedInstance)
    {
        IInteropCallbackInit _IInteropCallbackInit;
        void* managedInstance = (void*)*(Int32*)p_rpManagedInstance;
        _IInteropCallbackInit = null;
        if (managedInstance != null)
        {
            _IInteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (_IInteropCallbackInit != null)
        {
            _IInteropCallbackInit.ResetCallbackInterface();
        }
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ClearSystemUnitProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemUnitProxyHandle* handle;
        UInt32 handleValue;
        Boolean cleared = false;
        handleValue = (UInt32)(*(Int32*)p_rpManagedInstance);
        if (handleValue != 0)
        {
            handle = (SystemUnitProxyHandle*)handleValue;
            *(Int32*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSystemUnitProxyHandle(handle);
                delete((void*)handle);
            }
            cleared = true;
        }
        return cleared;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ClearSystemUnitCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        SystemUnitCallbackHandleSlot* handle;
        UInt32 handleValue;
        Boolean cleared = false;
        handleValue = (UInt32)(*(Int32*)p_rpManagedInstance);
        if (handleValue != 0)
        {
            handle = (SystemUnitCallbackHandleSlot*)handleValue;
            *(Int32*)p_rpManagedInstance = 0;
            if (handle != null)
            {
                FreeSystemUnitCallbackHandle(handle);
                delete((void*)handle);
            }
            cleared = true;
        }
        return cleared;
    }

    /// <summary>
    /// Frees the handle in cell s and deletes the cell when bit 0 of t is set. It works on the
    /// 4-byte handle cell, unlike DestroySystemUnitProxyWrapper, which runs the destructor of a
    /// CDiagnosticsSystemUnitProxyWrapper.
    /// </summary>
    internal unsafe static void* DestroySystemUnitProxyObject(SystemUnitProxyHandle* s, uint t)
    {
        FreeSystemUnitProxyHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Same as DestroySystemUnitProxyObject, for a system unit callback wrapper cell.
    /// </summary>
    internal unsafe static void* DestroySystemUnitCallbackWrapper(SystemUnitCallbackHandleSlot* s, uint t)
    {
        FreeSystemUnitCallbackHandle(s);
        if ((t & 1) != 0)
        {
            delete((void*)s);
        }
        return s;
    }

    /// <summary>
    /// Writes a new normal GCHandle for t into cell s, overwriting any previous value without
    /// freeing it.
    /// </summary>
    internal unsafe static SystemUnitProxyHandle* StoreSystemUnitProxyHandle(SystemUnitProxyHandle* s, DiagnosticsSystemUnitProxy t)
    {
        IntPtr iPtr = (IntPtr)GCHandle.Alloc(t);
        *(Int32*)s = iPtr.ToInt32();
        return s;
    }

    /// <summary>
    /// Frees the system unit proxy handle and zeroes the cell; the cell must not already be zero.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeSystemUnitProxyHandle(SystemUnitProxyHandle* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Callback wrapper version of StoreSystemUnitProxyHandle.
    /// </summary>
    internal unsafe static SystemUnitCallbackHandleSlot* StoreSystemUnitCallbackHandle(SystemUnitCallbackHandleSlot* s, DiagnosticsSystemUnitProxyCallbackWrapper t)
    {
        IntPtr iPtr = (IntPtr)GCHandle.Alloc(t);
        *(Int32*)s = iPtr.ToInt32();
        return s;
    }

    /// <summary>
    /// Frees the system unit callback wrapper handle and zeroes the cell, leaving the cell memory
    /// to the caller.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeSystemUnitCallbackHandle(SystemUnitCallbackHandleSlot* s)
    {
        IntPtr iPtr = new IntPtr(*(Int32*)s);
        GCHandle gcHandle1 = (GCHandle)iPtr;
        gcHandle1.Free();
        *(Int32*)s = 0;
        return;
    }

    /// <summary>
    /// Returns s without reading t.
    /// </summary>
    internal unsafe static CIDiagnosticsTestProxyCallback* PassThroughTestCallback(CIDiagnosticsTestProxyCallback* s, CIDiagnosticsTestProxyCallback* t)
    {
        return s;
    }

    /// <summary>
    /// Reads offset 12 of the test proxy wrapper, matching the status offset of the set and
    /// configuration wrappers.
    /// </summary>
    internal unsafe static int GetTestProxyStatus(CDiagnosticsTestProxyWrapper* s)
    {
        return *(Int32*)((Int32)s + 12);
    }

    /// <summary>
    /// The proxy slot at offset 0 is passed to CreateDiagnosticsTestProxy, and its result is
    /// returned as is.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitTestProxy(CInteropManager* s)
    {
        if (!CreateDiagnosticsTestProxy(s, (void**)s))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Passes the address of the slot at offset 16 to CreateDiagnosticsTestCallback and returns
    /// false exactly when that call does.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryInitTestCallbackWrapper(CInteropManager* s)
    {
        if (!CreateDiagnosticsTestCallback(s, (void**)((Int32)s + 16)))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same order as the other proxy releases: reset the callback interface, zero the slot at
    /// offset 0, then call FreeDiagnosticsTestProxyHandle and delete the cell. Returns false for an
    /// empty slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseTestProxy(CInteropManager* s)
    {
        DiagnosticsTestProxyHandle* handle;
        IInteropCallbackInit _IInteropCallbackInit;
        Int32 handleValue;
        void* managedInstance;
        Boolean released = true;
        managedInstance = (void*)*(Int32*)s;
        _IInteropCallbackInit = null;
        if (managedInstance != null)
        {
            // The test proxy cell is read as a CallbackInitHandle for the reset while its handle
            // is still live, before the slot is cleared.
            _IInteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
        }
        if (_IInteropCallbackInit != null)
        {
            _IInteropCallbackInit.ResetCallbackInterface();
        }
        handleValue = *(Int32*)s;
        if (handleValue != 0)
        {
            handle = (DiagnosticsTestProxyHandle*)handleValue;
            *(Int32*)s = 0;
            if (handle != null)
            {
                FreeDiagnosticsTestProxyHandle(handle);
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }

    /// <summary>
    /// Zeroes the slot at offset 16 before FreeDiagnosticsTestCallbackHandle runs and the cell is
    /// deleted; returns false when the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TryReleaseTestCallbackWrapper(CInteropManager* s)
    {
        DiagnosticsTestCallbackHandle* handle;
        UInt32 handleValue;
        Boolean released = true;
        // The slot is read as unsigned; only zero versus non-zero decides the outcome.
        handleValue = (UInt32)(*(Int32*)((Int32)s + 16));
        if (handleValue != 0)
        {
            handle = (DiagnosticsTestCallbackHandle*)handleValue;
            *(Int32*)((Int32)s + 16) = 0;
            if (handle != null)
            {
                FreeDiagnosticsTestCallbackHandle(handle);
                delete((void*)handle);
            }
        }
        else
        {
            released = false;
        }
        return released;
    }
}
