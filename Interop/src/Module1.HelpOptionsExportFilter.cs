/*
 * Ties managed proxy and callback-wrapper objects to native containers so native code can hold
 * them, for the Dtm private parameter, help sink, options, parameter export/import and parameter
 * filter groups. For a group with Create and Ensure methods, Create passes a slot in a
 * CInteropManager to Ensure: the proxy slot at offset 0 or the callback slot at offset 16. Ensure
 * builds the managed object, takes a container from @new, lets Bind store a GCHandle for the
 * object in the container's first pointer slot, and writes the container into that slot. Release
 * and Dispose undo this: clear the slot, let Free release the GCHandle and zero it, then delete
 * the container. Each container must be freed exactly once, so release code clears the manager
 * slot first, and a later call sees null and reports false.
 */
using System;
using System.Runtime.InteropServices;

using CommonNetLib.InteropFramework.Interfaces;

#region Module1

internal unsafe partial class Module1
{
    /// <summary>
    /// Releases the DtmCallbackHandle in the slot p_rpManagedInstance points to. It returns true
    /// when a container was there and has been torn down, and false when the slot was already null;
    /// manager is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseManagedInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        // The slot is read once into a local so it can be cleared before any teardown starts.
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            // The slot is nulled before FreeDtmCallbackHandle and delete run, so a second call on
            // the same slot finds null and returns false instead of freeing the same GCHandle
            // twice.
            DtmCallbackHandle* lContainer = (DtmCallbackHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeDtmCallbackHandle(lContainer);
                delete(lContainer);
            }
            // True means a container was found and cleared, not that the slot was freshly filled.
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Releases the GCHandle held in a DtmPrivateParameterHandle and optionally deletes the
    /// container itself, chosen by bit 0 of flags.
    /// </summary>
    internal static unsafe void* DisposeDtmProxyHandle(DtmPrivateParameterHandle* container, uint flags)
    {
        FreeDtmProxyHandle(container);
        // Only bit 0 is tested: flags 1 or 3 free the handle and delete the container, while flags
        // 0 or 2 free the handle and keep the memory, for example when the container is embedded
        // in other storage.
        if (0 != (flags & 1))
        {
            delete(container);
        }
        // The same pointer comes back whether or not it was deleted, so with bit 0 set the caller
        // gets an address it must not dereference.
        return container;
    }

    /// <summary>
    /// Same flags rule as DisposeDtmProxyHandle, but for a DtmCallbackHandle: the GCHandle is
    /// always freed, and the container is deleted only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DisposeDtmCallbackHandle(DtmCallbackHandle* container, uint flags)
    {
        FreeDtmCallbackHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// GCHandle.Alloc creates a normal handle that keeps managedInstance from being collected until
    /// the handle is freed. The handle's IntPtr is written into the first pointer-sized field of
    /// the container, overwriting whatever was there.
    /// </summary>
    internal static unsafe DtmPrivateParameterHandle* BindDtmProxy(DtmPrivateParameterHandle* container, ObdeVik.ManagedProxy.DtmPrivateParameterManager.DtmPrivateParameterManagerProxy managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        // Returning the container lets a caller chain the bind onto the allocation, as the Ensure
        // methods do.
        return container;
    }

    /// <summary>
    /// Turns the pointer stored by BindDtmProxy back into a GCHandle, frees it and zeroes the
    /// field. It must be called once per bind.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeDtmProxyHandle(DtmPrivateParameterHandle* container)
    {
        // The explicit IntPtr-to-GCHandle conversion rebuilds the handle from the raw pointer
        // BindDtmProxy stored; this only works while that field still holds a live handle value.
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        // After Free the managed proxy no longer has a root from this container, and the field is
        // zeroed so the stale handle value cannot be reused.
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Pins nothing; it allocates a normal GCHandle for the callback wrapper and stores its IntPtr
    /// in the container's first field, so native code holds an opaque reference that keeps the
    /// wrapper alive.
    /// </summary>
    internal static unsafe DtmCallbackHandle* BindDtmCallback(DtmCallbackHandle* container, DtmPrivateParameterManagerProxyCallbackWrapper managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Counterpart of BindDtmCallback: it rebuilds the GCHandle from the container's first field,
    /// frees it and zeroes the field.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeDtmCallbackHandle(DtmCallbackHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Has the shape of an assignment operator but copies nothing: rhs is never read and _This is
    /// returned unchanged.
    /// </summary>
    internal static unsafe CIHelpSinkProviderProxyCallback* ReturnHelpSinkProviderCallback(CIHelpSinkProviderProxyCallback* _This, CIHelpSinkProviderProxyCallback* rhs)
    {
        return _This;
    }

    /// <summary>
    /// Fills the manager's proxy slot at offset 0 with a new help sink proxy container. It returns
    /// false when EnsureHelpSinkProviderProxy declines because the slot is already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateHelpSinkProviderProxy(CInteropManager* manager)
    {
        bool lResult = true;
        // The manager pointer itself is used as the slot address, so the first pointer-sized field
        // of CInteropManager is the proxy slot.
        if (!EnsureHelpSinkProviderProxy(manager, (void**)manager))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Fills the manager's callback slot with a new help sink callback wrapper container. It
    /// returns false if the slot already holds one.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateHelpSinkProviderCallback(CInteropManager* manager)
    {
        bool lResult = true;
        // Byte offset 16 from the manager start is the callback slot. For example, a manager at
        // address 0x1000 has its callback container pointer stored at 0x1010.
        if (!EnsureHelpSinkProviderCallback(manager, (void**)((byte*)manager + 16)))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Tears down the help sink proxy in slot 0. It first lets any callback-init interface reset
    /// itself, then clears the slot, frees the GCHandle and deletes the container; it returns false
    /// only when slot 0 was already null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseHelpSinkProviderProxy(CInteropManager* manager)
    {
        bool lResult = true;
        IInteropCallbackInit pCallbackInit = null;
        // The container in slot 0 is reinterpreted as a CallbackInitHandle so ResolveCallbackInit
        // can look for an IInteropCallbackInit behind it.
        void* pCallbackWrapper = *(void**)manager;
        if (null != pCallbackWrapper)
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCallbackWrapper);
        if (null != pCallbackInit)
        {
            // The reset happens while the container and its GCHandle are still valid; doing it
            // after FreeHelpSinkProxyHandle would resolve through a freed handle.
            pCallbackInit.ResetCallbackInterface();
        }
        // Slot 0 is read again here rather than reusing pCallbackWrapper, so the null test sees
        // the slot's current value after the reset call.
        if (null != *(void**)manager)
        {
            // The container is moved into a local and the slot nulled before teardown, so the
            // manager never points at a deleted container.
            HelpSinkHandle* pContainer = *(HelpSinkHandle**)manager;
            *(void**)manager = null;

            if (null != pContainer)
            {
                FreeHelpSinkProxyHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            // An empty slot means nothing was created or it was already released; this is reported
            // as false and no work is done.
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Releases the help sink callback container at offset 16. It returns true if one was present
    /// and torn down, and false if the slot was already empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseHelpSinkProviderCallback(CInteropManager* manager)
    {
        bool lResult = true;
        // pSlot addresses the callback field inside the manager, so writing through it clears the
        // manager's own pointer, not a copy.
        void** pSlot = (void**)((byte*)manager + 16);
        if (null != *pSlot)
        {
            HelpSinkCallbackHandle* pContainer = (HelpSinkCallbackHandle*)*pSlot;
            *pSlot = null;

            if (null != pContainer)
            {
                FreeHelpSinkCallbackHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            // A null callback slot gives false; a repeated release therefore does nothing and
            // reports false.
            lResult = false;
        }
        return lResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureHelpSinkProviderProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        // This test makes the method idempotent: a second call on a filled slot creates no new
        // proxy and leaks nothing.
        if (null == *p_rpManagedInstance)
        {
            // The managed proxy is built before the native container, so an exception from its
            // constructor leaves no native memory to reclaim.
            CommonNetLib.HelpFramework.HelpSinkProviderProxy lManaged = new CommonNetLib.HelpFramework.HelpSinkProviderProxy();

            // @new is asked for a 4-byte block that serves as the container; only its first
            // pointer-sized field is written, by BindHelpSinkProxy.
            HelpSinkHandle* lContainer = (HelpSinkHandle*)@new(4u);
            HelpSinkHandle* lResult;

            bool lSucceeded = false;
            // lSucceeded is set only on the last line of the try, so the finally block knows
            // whether the bind finished or threw.
            try
            {
                if (null != lContainer)
                {
                    lResult = BindHelpSinkProxy(lContainer, lManaged);
                }
                else
                {
                    // When @new returns null, no GCHandle is made and null is what lands in the
                    // slot, while the method still returns true.
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                // If BindHelpSinkProxy threw (for example, GCHandle.Alloc failing), the fresh
                // container is deleted here before the exception propagates, so the slot is never
                // written.
                if (!lSucceeded)
                {
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            // True is reached only after the slot write, on both the bound and the null-container
            // paths.
            lRetVal = true;
        }
        // False here means the slot was already filled on entry and nothing was created.
        return lRetVal;
    }

    /// <summary>
    /// Same flow as EnsureHelpSinkProviderProxy, but for a HelpSinkProviderProxyCallbackWrapper
    /// bound into a HelpSinkCallbackHandle. It acts only when the slot is null, deletes the
    /// container if binding throws, and returns false for an occupied slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureHelpSinkProviderCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        if (null == *p_rpManagedInstance)
        {
            HelpSinkProviderProxyCallbackWrapper lManaged = new HelpSinkProviderProxyCallbackWrapper();

            HelpSinkCallbackHandle* lContainer = (HelpSinkCallbackHandle*)@new(4u);
            HelpSinkCallbackHandle* lResult;

            bool lSucceeded = false;
            try
            {
                if (null != lContainer)
                {
                    lResult = BindHelpSinkCallback(lContainer, lManaged);
                }
                else
                {
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                if (!lSucceeded)
                {
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            lRetVal = true;
        }
        return lRetVal;
    }

    /// <summary>
    /// Resolves an IInteropCallbackInit from the container in the slot and calls
    /// ResetCallbackInterface on it. The slot and container are not changed, so this can run before
    /// a release; null slots and unresolved interfaces are skipped silently.
    /// </summary>
    internal static unsafe void ResetHelpSinkCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
    {
        void* lpManaged = *p_rpManagedInstance;
        IInteropCallbackInit lCallbackInit = null;
        if (null != lpManaged)
            lCallbackInit = ResolveCallbackInit((CallbackInitHandle*)lpManaged);
        if (null != lCallbackInit)
        {
            lCallbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Slot-parameter version of ReleaseHelpSinkProviderProxy without the callback reset. It clears
    /// *p_rpManagedInstance, frees the GCHandle and deletes the container, and returns false for an
    /// empty slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseHelpSinkProviderProxyInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            HelpSinkHandle* lContainer = (HelpSinkHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeHelpSinkProxyHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Releases a HelpSinkCallbackHandle from an arbitrary slot. The slot is nulled first, then the
    /// handle is freed and the container deleted; an empty slot yields false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseHelpSinkProviderCallbackInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            HelpSinkCallbackHandle* lContainer = (HelpSinkCallbackHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeHelpSinkCallbackHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Frees the help sink proxy's GCHandle and deletes the container only when bit 0 of flags is
    /// set, returning the pointer either way; flags 1 deletes, flags 0 keeps the memory.
    /// </summary>
    internal static unsafe void* DisposeHelpSinkProxyHandle(HelpSinkHandle* container, uint flags)
    {
        FreeHelpSinkProxyHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Same flags rule for a HelpSinkCallbackHandle: the handle is always freed, the block is
    /// deleted only when bit 0 is set.
    /// </summary>
    internal static unsafe void* DisposeHelpSinkCallbackHandle(HelpSinkCallbackHandle* container, uint flags)
    {
        FreeHelpSinkCallbackHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Stores a new normal GCHandle for the help sink proxy in the container's first field, making
    /// the container the proxy's root until FreeHelpSinkProxyHandle runs.
    /// </summary>
    internal static unsafe HelpSinkHandle* BindHelpSinkProxy(HelpSinkHandle* container, CommonNetLib.HelpFramework.HelpSinkProviderProxy managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the container's first field, frees it and zeroes the field; the
    /// container itself stays allocated.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHelpSinkProxyHandle(HelpSinkHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Allocates a GCHandle for the help sink callback wrapper and records it in the container,
    /// returning the container for chaining.
    /// </summary>
    internal static unsafe HelpSinkCallbackHandle* BindHelpSinkCallback(HelpSinkCallbackHandle* container, HelpSinkProviderProxyCallbackWrapper managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Frees the GCHandle recorded by BindHelpSinkCallback and zeroes the field; it must be called
    /// once per bind.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHelpSinkCallbackHandle(HelpSinkCallbackHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Assignment-shaped helper that returns _This without reading rhs or changing any field.
    /// </summary>
    internal static unsafe CIOptionsProviderProxyCallback* ReturnOptionsProviderProxyCallback(CIOptionsProviderProxyCallback* _This, CIOptionsProviderProxyCallback* rhs)
    {
        return _This;
    }

    /// <summary>
    /// Returns its argument unchanged; it performs no copy or allocation.
    /// </summary>
    internal static unsafe CInteropString* ReturnInteropString2(CInteropString* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// A null destination skips the copy. If CopyConstructInteropString throws, the finally block runs delete on the
    /// destination before the exception propagates, so the caller must not touch _Pdest afterwards.
    /// </summary>
    internal static unsafe void ConstructStringInPlace(AllocatorCc* _Alval, CInteropString* _Pdest, CInteropString* _Src)
    {
        // lTarget keeps the destination address so the finally block can still name it after the
        // try body has run.
        CInteropString* lTarget = _Pdest;
        bool lSucceeded = false;
        try
        {
            // With a null destination no copy is attempted and the method returns normally.
            if (null != _Pdest)
            {
                CopyConstructInteropString(_Pdest, _Src);
            }
            // Reached only when CopyConstructInteropString returned, so lSucceeded stays false
            // exactly when an exception is leaving the try.
            lSucceeded = true;
        }
        finally
        {
            if (!lSucceeded)
            {
                // The two-argument delete receives both the saved target and the destination
                // pointer, which here are the same address.
                delete(lTarget, _Pdest);
            }
        }
    }

    /// <summary>
    /// Same rule as ConstructStringInPlace. When CopyConstructInteropString throws, _Ptr is deleted, and it must not be
    /// used once the exception reaches the caller.
    /// </summary>
    internal static unsafe void AssignStringInPlace(AllocatorCc* _Alval, CInteropString* _Ptr, CInteropString* _Val)
    {
        // The target is saved before the try, in the same way as in ConstructStringInPlace, for
        // use in the cleanup path.
        CInteropString* lTarget = _Ptr;
        bool lSucceeded = false;
        try
        {
            if (null != _Ptr)
            {
                // Despite the assign-style name, this copy-constructs into _Ptr; any earlier
                // contents are not released first.
                CopyConstructInteropString(_Ptr, _Val);
            }
            lSucceeded = true;
        }
        finally
        {
            if (!lSucceeded)
            {
                // Runs only when the copy threw, deleting the storage at _Ptr before the exception
                // continues to the caller.
                delete(lTarget, _Ptr);
            }
        }
    }

    /// <summary>
    /// Fills slot 0 of the manager with an options provider proxy container through
    /// EnsureOptionsProviderProxy, returning false if the slot was already set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateOptionsProviderProxy(CInteropManager* manager)
    {
        bool lResult = true;
        if (!EnsureOptionsProviderProxy(manager, (void**)manager))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Fills the callback slot at offset 16 with an options callback wrapper container, returning
    /// false when that slot is already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateOptionsProviderCallback(CInteropManager* manager)
    {
        bool lResult = true;
        if (!EnsureOptionsProviderCallback(manager, (void**)((byte*)manager + 16)))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Resets any callback-init interface reachable from slot 0, then clears the slot, frees the
    /// options proxy's GCHandle and deletes its container; an empty slot gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseOptionsProviderProxy(CInteropManager* manager)
    {
        bool lResult = true;
        IInteropCallbackInit pCallbackInit = null;
        void* pCallbackWrapper = *(void**)manager;
        if (null != pCallbackWrapper)
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCallbackWrapper);
        if (null != pCallbackInit)
        {
            pCallbackInit.ResetCallbackInterface();
        }
        if (null != *(void**)manager)
        {
            OptionsProviderHandle* pContainer = *(OptionsProviderHandle**)manager;
            *(void**)manager = null;

            if (null != pContainer)
            {
                FreeOptionsProxyHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Releases the options callback container at offset 16; the slot is nulled before teardown,
    /// and an empty slot returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseOptionsProviderCallback(CInteropManager* manager)
    {
        bool lResult = true;
        void** pSlot = (void**)((byte*)manager + 16);
        if (null != *pSlot)
        {
            OptionsCallbackHandle* pContainer = (OptionsCallbackHandle*)*pSlot;
            *pSlot = null;

            if (null != pContainer)
            {
                FreeOptionsCallbackHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            lResult = false;
        }
        return lResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureOptionsProviderProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        if (null == *p_rpManagedInstance)
        {
            ObdeVik.ManagedProxy.OptionsManager.OptionsProviderProxy lManaged = new ObdeVik.ManagedProxy.OptionsManager.OptionsProviderProxy();

            // The 4-byte block from @new becomes the OptionsProviderHandle whose first field
            // receives the GCHandle.
            OptionsProviderHandle* lContainer = (OptionsProviderHandle*)@new(4u);
            OptionsProviderHandle* lResult;

            bool lSucceeded = false;
            try
            {
                if (null != lContainer)
                {
                    lResult = BindOptionsProxy(lContainer, lManaged);
                }
                else
                {
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                if (!lSucceeded)
                {
                    // Deletes the new container only if BindOptionsProxy threw, so a failed bind
                    // leaves neither native memory nor a slot value behind.
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            lRetVal = true;
        }
        return lRetVal;
    }

    /// <summary>
    /// Creates an OptionsProviderProxyCallbackWrapper and binds it into a new OptionsCallbackHandle
    /// when the slot is empty, with the same cleanup and return rules as
    /// EnsureOptionsProviderProxy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureOptionsProviderCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        if (null == *p_rpManagedInstance)
        {
            OptionsProviderProxyCallbackWrapper lManaged = new OptionsProviderProxyCallbackWrapper();

            OptionsCallbackHandle* lContainer = (OptionsCallbackHandle*)@new(4u);
            OptionsCallbackHandle* lResult;

            bool lSucceeded = false;
            try
            {
                if (null != lContainer)
                {
                    lResult = BindOptionsCallback(lContainer, lManaged);
                }
                else
                {
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                if (!lSucceeded)
                {
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            lRetVal = true;
        }
        return lRetVal;
    }

    /// <summary>
    /// Lets the options callback-init interface behind the slot reset itself without releasing
    /// anything; a null slot or unresolved interface makes it do nothing.
    /// </summary>
    internal static unsafe void ResetOptionsCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
    {
        void* lpManaged = *p_rpManagedInstance;
        IInteropCallbackInit lCallbackInit = null;
        if (null != lpManaged)
            lCallbackInit = ResolveCallbackInit((CallbackInitHandle*)lpManaged);
        if (null != lCallbackInit)
        {
            lCallbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Clears the given slot and destroys the OptionsProviderHandle it held, freeing the GCHandle
    /// before delete; it returns false when the slot was empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseOptionsProviderProxyInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            OptionsProviderHandle* lContainer = (OptionsProviderHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeOptionsProxyHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Clears the slot and destroys the OptionsCallbackHandle it held; a second call on the same
    /// slot returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseOptionsProviderCallbackInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            OptionsCallbackHandle* lContainer = (OptionsCallbackHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeOptionsCallbackHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Frees the options proxy's GCHandle and deletes the container only when bit 0 of flags is
    /// set; the pointer is returned either way.
    /// </summary>
    internal static unsafe void* DisposeOptionsProxyHandle(OptionsProviderHandle* container, uint flags)
    {
        FreeOptionsProxyHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Same as DisposeOptionsProxyHandle but for an OptionsCallbackHandle.
    /// </summary>
    internal static unsafe void* DisposeOptionsCallbackHandle(OptionsCallbackHandle* container, uint flags)
    {
        FreeOptionsCallbackHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Records a normal GCHandle for the options proxy in the container's first field, keeping the
    /// proxy alive until FreeOptionsProxyHandle.
    /// </summary>
    internal static unsafe OptionsProviderHandle* BindOptionsProxy(OptionsProviderHandle* container, ObdeVik.ManagedProxy.OptionsManager.OptionsProviderProxy managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Frees the GCHandle stored by BindOptionsProxy and zeroes the field; the container memory is
    /// left to the caller.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeOptionsProxyHandle(OptionsProviderHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Stores a GCHandle for the options callback wrapper in the container and returns the
    /// container.
    /// </summary>
    internal static unsafe OptionsCallbackHandle* BindOptionsCallback(OptionsCallbackHandle* container, OptionsProviderProxyCallbackWrapper managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Frees the options callback wrapper's GCHandle and zeroes the field.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeOptionsCallbackHandle(OptionsCallbackHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Assignment-shaped helper for the export/import callback type; it returns _This and ignores
    /// rhs.
    /// </summary>
    internal static unsafe CIParameterExportImportManagerProxyCallback* ReturnParameterExportImportCallback(CIParameterExportImportManagerProxyCallback* _This, CIParameterExportImportManagerProxyCallback* rhs)
    {
        return _This;
    }

    /// <summary>
    /// Creates the parameter export/import proxy container in slot 0 via
    /// EnsureParameterExportImportProxy; false means slot 0 was already filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateParameterExportImportProxy(CInteropManager* manager)
    {
        bool lResult = true;
        if (!EnsureParameterExportImportProxy(manager, (void**)manager))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Creates the export/import callback wrapper container in the slot at offset 16; false means
    /// it already existed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateParameterExportImportCallback(CInteropManager* manager)
    {
        bool lResult = true;
        if (!EnsureParameterExportImportCallback(manager, (void**)((byte*)manager + 16)))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Gives the callback-init interface behind slot 0 a chance to reset, then clears the slot,
    /// frees the proxy's GCHandle and deletes its container; an empty slot yields false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterExportImportProxy(CInteropManager* manager)
    {
        bool lResult = true;
        IInteropCallbackInit pCallbackInit = null;
        void* pCallbackWrapper = *(void**)manager;
        if (null != pCallbackWrapper)
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCallbackWrapper);
        if (null != pCallbackInit)
        {
            pCallbackInit.ResetCallbackInterface();
        }
        if (null != *(void**)manager)
        {
            ParameterExportHandle* pContainer = *(ParameterExportHandle**)manager;
            *(void**)manager = null;

            if (null != pContainer)
            {
                FreeParameterExportImportProxyHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Releases the export/import callback container at offset 16, nulling the slot first, and
    /// returns false if it was empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterExportImportCallback(CInteropManager* manager)
    {
        bool lResult = true;
        void** pSlot = (void**)((byte*)manager + 16);
        if (null != *pSlot)
        {
            ParameterExportImportCallbackHandle* pContainer = (ParameterExportImportCallbackHandle*)*pSlot;
            *pSlot = null;

            if (null != pContainer)
            {
                FreeParameterExportImportCallbackHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Creates a ParameterExportImportManagerProxy and binds it into a new ParameterExportHandle
    /// when the slot is null; the container is deleted if binding throws, and an occupied slot
    /// returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureParameterExportImportProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        if (null == *p_rpManagedInstance)
        {
            ObdeVik.ManagedProxy.ParameterExportImport.ParameterExportImportManagerProxy lManaged = new ObdeVik.ManagedProxy.ParameterExportImport.ParameterExportImportManagerProxy();

            ParameterExportHandle* lContainer = (ParameterExportHandle*)@new(4u);
            ParameterExportHandle* lResult;

            bool lSucceeded = false;
            try
            {
                if (null != lContainer)
                {
                    lResult = BindParameterExportImportProxy(lContainer, lManaged);
                }
                else
                {
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                if (!lSucceeded)
                {
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            lRetVal = true;
        }
        return lRetVal;
    }

    /// <summary>
    /// Same creation flow for the export/import callback wrapper and its
    /// ParameterExportImportCallbackHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureParameterExportImportCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        if (null == *p_rpManagedInstance)
        {
            ParameterExportImportManagerProxyCallbackWrapper lManaged = new ParameterExportImportManagerProxyCallbackWrapper();

            ParameterExportImportCallbackHandle* lContainer = (ParameterExportImportCallbackHandle*)@new(4u);
            ParameterExportImportCallbackHandle* lResult;

            bool lSucceeded = false;
            try
            {
                if (null != lContainer)
                {
                    lResult = BindParameterExportImportCallback(lContainer, lManaged);
                }
                else
                {
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                if (!lSucceeded)
                {
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            lRetVal = true;
        }
        return lRetVal;
    }

    /// <summary>
    /// Resets the export/import callback interface reachable from the slot, leaving the slot and
    /// container in place.
    /// </summary>
    internal static unsafe void ResetParameterExportImportCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
    {
        void* lpManaged = *p_rpManagedInstance;
        IInteropCallbackInit lCallbackInit = null;
        if (null != lpManaged)
            lCallbackInit = ResolveCallbackInit((CallbackInitHandle*)lpManaged);
        if (null != lCallbackInit)
        {
            lCallbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Clears the slot and tears down the ParameterExportHandle it referenced, returning false for
    /// an empty slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterExportImportProxyInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            ParameterExportHandle* lContainer = (ParameterExportHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeParameterExportImportProxyHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Clears the slot and tears down the ParameterExportImportCallbackHandle it referenced,
    /// returning false for an empty slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterExportImportCallbackInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            ParameterExportImportCallbackHandle* lContainer = (ParameterExportImportCallbackHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeParameterExportImportCallbackHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Frees the export/import proxy's GCHandle, deletes the container when bit 0 of flags is set,
    /// and returns the pointer either way.
    /// </summary>
    internal static unsafe void* DisposeParameterExportImportProxyHandle(ParameterExportHandle* container, uint flags)
    {
        FreeParameterExportImportProxyHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Frees the export/import callback's GCHandle and deletes the container only for flags with
    /// bit 0 set.
    /// </summary>
    internal static unsafe void* DisposeParameterExportImportCallbackHandle(ParameterExportImportCallbackHandle* container, uint flags)
    {
        FreeParameterExportImportCallbackHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Stores a normal GCHandle for the export/import proxy in the container's first field.
    /// </summary>
    internal static unsafe ParameterExportHandle* BindParameterExportImportProxy(ParameterExportHandle* container, ObdeVik.ManagedProxy.ParameterExportImport.ParameterExportImportManagerProxy managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Frees the GCHandle stored by BindParameterExportImportProxy and zeroes the field.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeParameterExportImportProxyHandle(ParameterExportHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Stores a GCHandle for the export/import callback wrapper in the container and returns it.
    /// </summary>
    internal static unsafe ParameterExportImportCallbackHandle* BindParameterExportImportCallback(ParameterExportImportCallbackHandle* container, ParameterExportImportManagerProxyCallbackWrapper managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Frees the export/import callback wrapper's GCHandle and zeroes the field.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeParameterExportImportCallbackHandle(ParameterExportImportCallbackHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Assignment-shaped helper for the filter callback type that returns _This unchanged.
    /// </summary>
    internal static unsafe CIParameterFilterManagerProxyCallback* ReturnParameterFilterCallback(CIParameterFilterManagerProxyCallback* _This, CIParameterFilterManagerProxyCallback* rhs)
    {
        return _This;
    }

    /// <summary>
    /// Creates the parameter filter proxy container in slot 0, returning false if the slot was
    /// already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateParameterFilterProxy(CInteropManager* manager)
    {
        bool lResult = true;
        if (!EnsureParameterFilterProxy(manager, (void**)manager))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Creates the parameter filter callback wrapper container at offset 16, returning false if one
    /// is already there.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateParameterFilterCallback(CInteropManager* manager)
    {
        bool lResult = true;
        if (!EnsureParameterFilterCallback(manager, (void**)((byte*)manager + 16)))
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Resets any callback-init interface behind slot 0, then releases the ParameterFilterHandle
    /// there; an empty slot returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterFilterProxy(CInteropManager* manager)
    {
        bool lResult = true;
        IInteropCallbackInit pCallbackInit = null;
        void* pCallbackWrapper = *(void**)manager;
        if (null != pCallbackWrapper)
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCallbackWrapper);
        if (null != pCallbackInit)
        {
            pCallbackInit.ResetCallbackInterface();
        }
        if (null != *(void**)manager)
        {
            ParameterFilterHandle* pContainer = *(ParameterFilterHandle**)manager;
            *(void**)manager = null;

            if (null != pContainer)
            {
                FreeParameterFilterProxyHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Releases the parameter filter callback container at offset 16, clearing the slot before
    /// freeing, and returns false if empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterFilterCallback(CInteropManager* manager)
    {
        bool lResult = true;
        void** pSlot = (void**)((byte*)manager + 16);
        if (null != *pSlot)
        {
            ParameterFilterCallbackHandle* pContainer = (ParameterFilterCallbackHandle*)*pSlot;
            *pSlot = null;

            if (null != pContainer)
            {
                FreeParameterFilterCallbackHandle(pContainer);
                delete(pContainer);
            }
        }
        else
        {
            lResult = false;
        }
        return lResult;
    }

    /// <summary>
    /// Builds a ParameterFilterManagerProxy and binds it into a new ParameterFilterHandle when the
    /// slot is null, deletes the container if the bind throws, and returns false for an occupied
    /// slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureParameterFilterProxy(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        if (null == *p_rpManagedInstance)
        {
            ObdeVik.ManagedProxy.ParameterFilterManager.ParameterFilterManagerProxy lManaged = new ObdeVik.ManagedProxy.ParameterFilterManager.ParameterFilterManagerProxy();

            ParameterFilterHandle* lContainer = (ParameterFilterHandle*)@new(4u);
            ParameterFilterHandle* lResult;

            bool lSucceeded = false;
            try
            {
                if (null != lContainer)
                {
                    lResult = BindParameterFilterProxy(lContainer, lManaged);
                }
                else
                {
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                if (!lSucceeded)
                {
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            lRetVal = true;
        }
        return lRetVal;
    }

    /// <summary>
    /// Same pattern for the ParameterFilterManagerProxyCallbackWrapper and its
    /// ParameterFilterCallbackHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureParameterFilterCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;

        if (null == *p_rpManagedInstance)
        {
            ParameterFilterManagerProxyCallbackWrapper lManaged = new ParameterFilterManagerProxyCallbackWrapper();

            ParameterFilterCallbackHandle* lContainer = (ParameterFilterCallbackHandle*)@new(4u);
            ParameterFilterCallbackHandle* lResult;

            bool lSucceeded = false;
            try
            {
                if (null != lContainer)
                {
                    lResult = BindParameterFilterCallback(lContainer, lManaged);
                }
                else
                {
                    lResult = null;
                }
                lSucceeded = true;
            }
            finally
            {
                if (!lSucceeded)
                {
                    delete(lContainer);
                }
            }
            *p_rpManagedInstance = lResult;
            lRetVal = true;
        }
        return lRetVal;
    }

    /// <summary>
    /// Resets the parameter filter callback interface found through the slot, if any, without
    /// releasing the container.
    /// </summary>
    internal static unsafe void ResetParameterFilterCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
    {
        void* lpManaged = *p_rpManagedInstance;
        IInteropCallbackInit lCallbackInit = null;
        if (null != lpManaged)
            lCallbackInit = ResolveCallbackInit((CallbackInitHandle*)lpManaged);
        if (null != lCallbackInit)
        {
            lCallbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Clears the slot and tears down the ParameterFilterHandle it held; it returns false when
    /// there was nothing to release.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterFilterProxyInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            ParameterFilterHandle* lContainer = (ParameterFilterHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeParameterFilterProxyHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Clears the slot and tears down the ParameterFilterCallbackHandle it held; a repeated call
    /// returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseParameterFilterCallbackInstance(CInteropManager* manager, void** p_rpManagedInstance)
    {
        bool lRetVal = false;
        void* lpManaged = *p_rpManagedInstance;
        if (null != lpManaged)
        {
            ParameterFilterCallbackHandle* lContainer = (ParameterFilterCallbackHandle*)lpManaged;
            *p_rpManagedInstance = null;

            if (null != lContainer)
            {
                FreeParameterFilterCallbackHandle(lContainer);
                delete(lContainer);
            }
            lRetVal = true;
        }

        return lRetVal;
    }

    /// <summary>
    /// Frees the filter proxy's GCHandle and deletes the container only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DisposeParameterFilterProxyHandle(ParameterFilterHandle* container, uint flags)
    {
        FreeParameterFilterProxyHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Frees the filter callback's GCHandle and deletes the container only when bit 0 of flags is
    /// set.
    /// </summary>
    internal static unsafe void* DisposeParameterFilterCallbackHandle(ParameterFilterCallbackHandle* container, uint flags)
    {
        FreeParameterFilterCallbackHandle(container);
        if (0 != (flags & 1))
        {
            delete(container);
        }
        return container;
    }

    /// <summary>
    /// Stores a normal GCHandle for the parameter filter proxy in the container's first field.
    /// </summary>
    internal static unsafe ParameterFilterHandle* BindParameterFilterProxy(ParameterFilterHandle* container, ObdeVik.ManagedProxy.ParameterFilterManager.ParameterFilterManagerProxy managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Frees the GCHandle stored by BindParameterFilterProxy and zeroes the field.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeParameterFilterProxyHandle(ParameterFilterHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Stores a GCHandle for the parameter filter callback wrapper and returns the container.
    /// </summary>
    internal static unsafe ParameterFilterCallbackHandle* BindParameterFilterCallback(ParameterFilterCallbackHandle* container, ParameterFilterManagerProxyCallbackWrapper managedInstance)
    {
        *(void**)container = ((IntPtr)GCHandle.Alloc(managedInstance)).ToPointer();
        return container;
    }

    /// <summary>
    /// Frees the parameter filter callback wrapper's GCHandle and zeroes the field.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeParameterFilterCallbackHandle(ParameterFilterCallbackHandle* container)
    {
        GCHandle handle = (GCHandle)(new IntPtr(*(void**)container));
        handle.Free();
        *(void**)container = null;
    }

    /// <summary>
    /// Assignment-shaped helper for the view-connected parameter callback; rhs is not read and
    /// _This is returned.
    /// </summary>
    internal static unsafe CIViewConnectedParameterProxyCallback* ReturnViewConnectedParameterCallback(CIViewConnectedParameterProxyCallback* _This, CIViewConnectedParameterProxyCallback* rhs)
    {
        return _This;
    }

    /// <summary>
    /// Copies only the 4-byte int at byte offset 4 from rhs into _This. For example, if rhs holds 7
    /// there, _This gets 7 there, while bytes 0 to 3 of _This are left as they were.
    /// </summary>
    internal static unsafe CViewConnectedParameterProxyWrapper* CopyViewConnectedParameterLink(CViewConnectedParameterProxyWrapper* _This, CViewConnectedParameterProxyWrapper* rhs)
    {
        *(int*)((byte*)_This + 4) = *(int*)((byte*)rhs + 4);
        // Returning _This lets the copy be chained like an assignment.
        return _This;
    }
}
#endregion
