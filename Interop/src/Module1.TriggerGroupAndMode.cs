/*
 * Maps native handle cells to managed proxy and callback objects through GCHandles. Each cell is
 * memory from @new whose first pointer holds a GCHandle value. CreateManagedHandle allocates a
 * cell and stores the handle, FreeManagedHandle frees it, and the Release and Dispose methods free
 * the handle and then delete the cell. A CInteropManager keeps its proxy cell pointer at offset 0
 * and its callback cell pointer at offset 16. Init and Release methods that take only the manager
 * work on those two slots, while the *Handle variants work on any slot the caller passes. Each
 * Release*Proxy first resets the callback interface reached through the proxy cell, then frees the
 * cell.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using RalleTia.Managed.Interop;

internal partial class Module1
{
    /// <summary>
    /// Byte offset from the start of a CInteropManager to the slot holding the callback cell
    /// pointer. The proxy cell pointer sits at offset 0, which the Init*Proxy and Release*Proxy
    /// methods reach by casting the manager itself to void**.
    /// </summary>
    private const int CallbackSlotOffset = 16;
    /// <summary>
    /// Byte offset of the one pointer value that the Copy*Wrapper methods move from a source
    /// wrapper to a target wrapper.
    /// </summary>
    private const int WrappedProxyOffset = 4;
    private const uint HandleSize = 4u;

    #region Handle helpers

    /// <summary>
    /// Returns the address of the callback slot. For a manager at base address B the result is B +
    /// 16, used as a void* cell, so it does not overlap the proxy slot at B. A manager can
    /// therefore hold a proxy cell and a callback cell at the same time.
    /// </summary>
    private static unsafe void** CallbackSlot(CInteropManager* manager)
    {
        return (void**)((byte*)manager + CallbackSlotOffset);
    }

    /// <summary>
    /// Allocates a normal GCHandle, which keeps instance reachable for the collector until the
    /// handle is freed, and writes its value into the first pointer of the cell. Whatever the cell
    /// held before is overwritten without being freed, so callers must empty it through
    /// FreeManagedHandle first. handle must point to writable memory.
    /// </summary>
    private static unsafe void StoreManagedHandle(void* handle, object instance)
    {
        IntPtr gcHandle = (IntPtr)GCHandle.Alloc(instance);
        *(void**)handle = gcHandle.ToPointer();
    }

    /// <summary>
    /// Reverses StoreManagedHandle: it turns the stored pointer back into a GCHandle, frees it so
    /// the object can be collected, and nulls the cell so no stale value stays behind.
    /// </summary>
    private static unsafe void FreeManagedHandle(void* handle)
    {
        // When the cell already holds null, this conversion throws InvalidOperationException, so
        // each stored handle can be freed only once.
        GCHandle gcHandle = (GCHandle)new IntPtr(*(void**)handle);
        gcHandle.Free();
        *(void**)handle = null;
    }

    private static unsafe void* CreateManagedHandle(object instance)
    {
        void* handle = @new(HandleSize);
        void* result;
        bool constructed = false;
        try
        {
            // A null allocation skips the store, so no GCHandle is created and null goes back into
            // the caller's slot.
            if (handle != null)
            {
                StoreManagedHandle(handle, instance);
                result = handle;
            }
            else
            {
                result = null;
            }
            // Reached on both branches when nothing has thrown, which stops the finally block from
            // deleting a cell that is being returned.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(handle);
            }
        }
        return result;
    }

    /// <summary>
    /// Treats instance as a CallbackInitHandle, resolves it to an IInteropCallbackInit and has that
    /// object reset its callback interface. A null instance, or a cell that resolves to null, does
    /// nothing. The Release*Proxy and Reset*Callback methods rely on this.
    /// </summary>
    private static unsafe void ResetCallbackOf(void* instance)
    {
        IInteropCallbackInit callbackInit = null;
        if (instance != null)
        {
            callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
        }
        if (callbackInit != null)
        {
            callbackInit.ResetCallbackInterface();
        }
    }

    #endregion

    #region TriggerConfiguration / TriggerAttribute

    /// <summary>
    /// Empties the slot given by p_rpManagedInstance. An empty slot returns false and nothing
    /// changes. Otherwise the slot is set to null first, then the GCHandle is freed and the cell
    /// deleted, so the slot never points at deleted memory. manager is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerConfigCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ConfigurationCallbackHandle* handle = *(ConfigurationCallbackHandle**)p_rpManagedInstance;
        if (handle == null)
        {
            return false;
        }
        *p_rpManagedInstance = null;
        FreeTriggerConfigCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// A null instance pointer yields null. Any other pointer yields the TriggerAttributeProxy
    /// targeted by the GCHandle in that cell.
    /// </summary>
    internal static unsafe TriggerAttributeProxy GetTriggerAttributeFromInstance(CInteropManager* manager, void* p_pManagedInstance)
    {
        TriggerAttributeProxy attribute = null;
        if (p_pManagedInstance != null)
        {
            attribute = GetTriggerAttributeTarget((AttributeProxyHandle*)p_pManagedInstance);
        }
        return attribute;
    }

    /// <summary>
    /// Frees the GCHandle in the cell, then deletes the cell only when bit 0 of flags is set. With
    /// flags 1 both steps happen; with flags 0 the memory stays allocated for the caller. The same
    /// pointer value is returned either way. Every Dispose*Handle method below follows this
    /// pattern.
    /// </summary>
    internal static unsafe void* DisposeTriggerConfigHandle(ConfigurationProxyHandle* handle, uint flags)
    {
        FreeTriggerConfigHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    internal static unsafe void* DisposeTriggerConfigCallbackHandle(ConfigurationCallbackHandle* handle, uint flags)
    {
        FreeTriggerConfigCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    /// <summary>
    /// Stores a new GCHandle to proxy in a cell the caller already owns and returns that cell.
    /// FreeTriggerConfigHandle undoes this.
    /// </summary>
    internal static unsafe ConfigurationProxyHandle* SetTriggerConfigHandle(ConfigurationProxyHandle* handle, TriggerConfigurationProxy proxy)
    {
        StoreManagedHandle(handle, proxy);
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTriggerConfigHandle(ConfigurationProxyHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    internal static unsafe ConfigurationCallbackHandle* SetTriggerConfigCallbackHandle(ConfigurationCallbackHandle* handle, TriggerConfigurationProxyCallbackWrapper callback)
    {
        StoreManagedHandle(handle, callback);
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeTriggerConfigCallbackHandle(ConfigurationCallbackHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    /// <summary>
    /// Reads the GCHandle value from the cell and casts its target. A target of any other type
    /// throws InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TriggerAttributeProxy GetTriggerAttributeTarget(AttributeProxyHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(void**)handle);
        return (TriggerAttributeProxy)gcHandle.Target;
    }

    #endregion

    #region TriggerGroup

    internal static unsafe CITriggerGroupProxyCallback* CopyTriggerGroupCallbackTable(CITriggerGroupProxyCallback* target, CITriggerGroupProxyCallback* source)
    {
        return target;
    }

    /// <summary>
    /// Creates a TriggerGroupProxy cell in the manager's proxy slot at offset 0. Returns false, and
    /// leaves the slot alone, when the slot is already filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerGroupProxy(CInteropManager* manager)
    {
        return CreateTriggerGroupProxyHandle(manager, (void**)manager);
    }

    /// <summary>
    /// Creates a TriggerGroupProxyCallbackWrapper cell in the callback slot at offset 16. Returns
    /// false when that slot is already filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerGroupCallback(CInteropManager* manager)
    {
        return CreateTriggerGroupCallbackHandle(manager, CallbackSlot(manager));
    }

    /// <summary>
    /// Resets the callback interface reached through the proxy cell before that cell's GCHandle is
    /// freed, while the proxy is still reachable. An empty proxy slot returns false. Otherwise the
    /// slot is nulled, the GCHandle freed and the cell deleted, in that order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerGroupProxy(CInteropManager* manager)
    {
        ResetCallbackOf(*(void**)manager);
        TriggerGroupHandle* handle = *(TriggerGroupHandle**)manager;
        if (handle == null)
        {
            return false;
        }
        *(void**)manager = null;
        FreeTriggerGroupHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// Same release sequence as ReleaseTriggerGroupProxy, applied to the callback slot at offset 16
    /// and without the callback reset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerGroupCallback(CInteropManager* manager)
    {
        void** slot = CallbackSlot(manager);
        TriggerGroupCallbackHandle* handle = *(TriggerGroupCallbackHandle**)slot;
        if (handle == null)
        {
            return false;
        }
        *slot = null;
        FreeTriggerGroupCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// Returns false without allocating when the slot already holds a pointer, so an existing cell
    /// is never overwritten. Otherwise it creates a fresh TriggerGroupProxy and stores whatever
    /// CreateManagedHandle returns, which is null if allocation failed. A true result means only
    /// that the slot was empty on entry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerGroupProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        TriggerGroupProxy proxy = new TriggerGroupProxy();
        *p_rpManagedInstance = CreateManagedHandle(proxy);
        return true;
    }

    /// <summary>
    /// Same contract as CreateTriggerGroupProxyHandle, for a new TriggerGroupProxyCallbackWrapper.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerGroupCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        TriggerGroupProxyCallbackWrapper callback = new TriggerGroupProxyCallbackWrapper();
        *p_rpManagedInstance = CreateManagedHandle(callback);
        return true;
    }

    /// <summary>
    /// Resets the callback of the instance in the slot without releasing anything. An empty slot
    /// does nothing.
    /// </summary>
    internal static unsafe void ResetTriggerGroupCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ResetCallbackOf(*p_rpManagedInstance);
    }

    /// <summary>
    /// Slot-based form of ReleaseTriggerGroupProxy without the callback reset. It returns false for
    /// an empty slot; otherwise it nulls the slot, frees the GCHandle and deletes the cell.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerGroupProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        TriggerGroupHandle* handle = *(TriggerGroupHandle**)p_rpManagedInstance;
        if (handle == null)
        {
            return false;
        }
        *p_rpManagedInstance = null;
        FreeTriggerGroupHandle(handle);
        delete(handle);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerGroupCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        TriggerGroupCallbackHandle* handle = *(TriggerGroupCallbackHandle**)p_rpManagedInstance;
        if (handle == null)
        {
            return false;
        }
        *p_rpManagedInstance = null;
        FreeTriggerGroupCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// bit 0 of flags decides whether the cell memory is deleted after its GCHandle is freed.
    /// </summary>
    internal static unsafe void* DisposeTriggerGroupHandle(TriggerGroupHandle* handle, uint flags)
    {
        FreeTriggerGroupHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    internal static unsafe void* DisposeTriggerGroupCallbackHandle(TriggerGroupCallbackHandle* handle, uint flags)
    {
        FreeTriggerGroupCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    /// <summary>
    /// Overwrites the cell with a new GCHandle to proxy. Any handle stored there earlier must
    /// already have been freed with FreeTriggerGroupHandle.
    /// </summary>
    internal static unsafe TriggerGroupHandle* SetTriggerGroupHandle(TriggerGroupHandle* handle, TriggerGroupProxy proxy)
    {
        StoreManagedHandle(handle, proxy);
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeTriggerGroupHandle(TriggerGroupHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    internal static unsafe TriggerGroupCallbackHandle* SetTriggerGroupCallbackHandle(TriggerGroupCallbackHandle* handle, TriggerGroupProxyCallbackWrapper callback)
    {
        StoreManagedHandle(handle, callback);
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeTriggerGroupCallbackHandle(TriggerGroupCallbackHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    #endregion

    #region TriggerMode

    internal static unsafe CITriggerModeProxyCallback* CopyTriggerModeCallbackTable(CITriggerModeProxyCallback* target, CITriggerModeProxyCallback* source)
    {
        return target;
    }

    /// <summary>
    /// TriggerMode form of InitTriggerGroupProxy: it fills the proxy slot at offset 0 and returns
    /// false if the slot is filled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerModeProxy(CInteropManager* manager)
    {
        return CreateTriggerModeProxyHandle(manager, (void**)manager);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitTriggerModeCallback(CInteropManager* manager)
    {
        // Fills the callback slot at offset 16 with a TriggerModeProxyCallbackWrapper cell.
        return CreateTriggerModeCallbackHandle(manager, CallbackSlot(manager));
    }

    /// <summary>
    /// Resets the callback reached through the proxy cell, then nulls the proxy slot, frees its
    /// GCHandle and deletes the cell. Returns false when the slot is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerModeProxy(CInteropManager* manager)
    {
        ResetCallbackOf(*(void**)manager);
        TriggerModeHandle* handle = *(TriggerModeHandle**)manager;
        if (handle == null)
        {
            return false;
        }
        *(void**)manager = null;
        FreeTriggerModeHandle(handle);
        delete(handle);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerModeCallback(CInteropManager* manager)
    {
        void** slot = CallbackSlot(manager);
        TriggerModeCallbackHandle* handle = *(TriggerModeCallbackHandle**)slot;
        if (handle == null)
        {
            return false;
        }
        *slot = null;
        FreeTriggerModeCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// Creates a TriggerModeProxy only when the slot is empty. The steps and the meaning of the
    /// result match CreateTriggerGroupProxyHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerModeProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        TriggerModeProxy proxy = new TriggerModeProxy();
        *p_rpManagedInstance = CreateManagedHandle(proxy);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateTriggerModeCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        TriggerModeProxyCallbackWrapper callback = new TriggerModeProxyCallbackWrapper();
        *p_rpManagedInstance = CreateManagedHandle(callback);
        return true;
    }

    internal static unsafe void ResetTriggerModeCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ResetCallbackOf(*p_rpManagedInstance);
    }

    /// <summary>
    /// Returns false for an empty slot. Otherwise it nulls the slot before freeing the GCHandle and
    /// deleting the cell.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerModeProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        TriggerModeHandle* handle = *(TriggerModeHandle**)p_rpManagedInstance;
        if (handle == null)
        {
            return false;
        }
        *p_rpManagedInstance = null;
        FreeTriggerModeHandle(handle);
        delete(handle);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseTriggerModeCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        TriggerModeCallbackHandle* handle = *(TriggerModeCallbackHandle**)p_rpManagedInstance;
        if (handle == null)
        {
            return false;
        }
        *p_rpManagedInstance = null;
        FreeTriggerModeCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// The cell is deleted only when bit 0 of flags is set. The GCHandle is freed in every case.
    /// </summary>
    internal static unsafe void* DisposeTriggerModeHandle(TriggerModeHandle* handle, uint flags)
    {
        FreeTriggerModeHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    internal static unsafe void* DisposeTriggerModeCallbackHandle(TriggerModeCallbackHandle* handle, uint flags)
    {
        FreeTriggerModeCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    internal static unsafe TriggerModeHandle* SetTriggerModeHandle(TriggerModeHandle* handle, TriggerModeProxy proxy)
    {
        StoreManagedHandle(handle, proxy);
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeTriggerModeHandle(TriggerModeHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    internal static unsafe TriggerModeCallbackHandle* SetTriggerModeCallbackHandle(TriggerModeCallbackHandle* handle, TriggerModeProxyCallbackWrapper callback)
    {
        StoreManagedHandle(handle, callback);
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeTriggerModeCallbackHandle(TriggerModeCallbackHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    #endregion

    #region Connector

    internal static unsafe CIConnectorProxyCallback* CopyConnectorCallbackTable(CIConnectorProxyCallback* target, CIConnectorProxyCallback* source)
    {
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitConnectorProxy(CInteropManager* manager)
    {
        // Connector form of the proxy init: it fills offset 0 with a ConnectorProxy cell.
        return CreateConnectorProxyHandle(manager, (void**)manager);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitConnectorCallback(CInteropManager* manager)
    {
        return CreateConnectorCallbackHandle(manager, CallbackSlot(manager));
    }

    /// <summary>
    /// Resets the callback reached through the connector proxy cell, then clears, frees and deletes
    /// that cell. Returns false when offset 0 is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConnectorProxy(CInteropManager* manager)
    {
        ResetCallbackOf(*(void**)manager);
        ConnectorHandle* handle = *(ConnectorHandle**)manager;
        if (handle == null)
        {
            return false;
        }
        *(void**)manager = null;
        FreeConnectorHandle(handle);
        delete(handle);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConnectorCallback(CInteropManager* manager)
    {
        void** slot = CallbackSlot(manager);
        ConnectorCallbackHandle* handle = *(ConnectorCallbackHandle**)slot;
        if (handle == null)
        {
            return false;
        }
        *slot = null;
        FreeConnectorCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// Fails with false when the slot is filled. Otherwise it stores a cell for a new
    /// ConnectorProxy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateConnectorProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        ConnectorProxy proxy = new ConnectorProxy();
        *p_rpManagedInstance = CreateManagedHandle(proxy);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateConnectorCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        ConnectorProxyCallbackWrapper callback = new ConnectorProxyCallbackWrapper();
        *p_rpManagedInstance = CreateManagedHandle(callback);
        return true;
    }

    internal static unsafe void ResetConnectorCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ResetCallbackOf(*p_rpManagedInstance);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConnectorProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ConnectorHandle* handle = *(ConnectorHandle**)p_rpManagedInstance;
        if (handle == null)
        {
            return false;
        }
        *p_rpManagedInstance = null;
        FreeConnectorHandle(handle);
        delete(handle);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseConnectorCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ConnectorCallbackHandle* handle = *(ConnectorCallbackHandle**)p_rpManagedInstance;
        if (handle == null)
        {
            return false;
        }
        *p_rpManagedInstance = null;
        FreeConnectorCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// Frees the GCHandle, and deletes the cell as well when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DisposeConnectorHandle(ConnectorHandle* handle, uint flags)
    {
        FreeConnectorHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    internal static unsafe void* DisposeConnectorCallbackHandle(ConnectorCallbackHandle* handle, uint flags)
    {
        FreeConnectorCallbackHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete(handle);
        }
        return handle;
    }

    internal static unsafe ConnectorHandle* SetConnectorHandle(ConnectorHandle* handle, ConnectorProxy proxy)
    {
        StoreManagedHandle(handle, proxy);
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeConnectorHandle(ConnectorHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    internal static unsafe ConnectorCallbackHandle* SetConnectorCallbackHandle(ConnectorCallbackHandle* handle, ConnectorProxyCallbackWrapper callback)
    {
        StoreManagedHandle(handle, callback);
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeConnectorCallbackHandle(ConnectorCallbackHandle* handle)
    {
        FreeManagedHandle(handle);
    }

    #endregion

    #region InputsOutputs

    internal static unsafe CIInputsOutputsProxyCallback* CopyInputsOutputsCallbackTable(CIInputsOutputsProxyCallback* target, CIInputsOutputsProxyCallback* source)
    {
        return target;
    }

    /// <summary>
    /// Copies only the pointer value at byte offset 4 of source into the same offset of target and
    /// returns target. Nothing else in target changes, and both wrappers then hold the same
    /// pointer.
    /// </summary>
    internal static unsafe CDigitalInputProxyWrapper* CopyDigitalInputWrapper(CDigitalInputProxyWrapper* target, CDigitalInputProxyWrapper* source)
    {
        *(void**)((byte*)target + WrappedProxyOffset) = *(void**)((byte*)source + WrappedProxyOffset);
        return target;
    }

    /// <summary>
    /// Runs DestroyDigitalInputWrapper on the wrapper, then deletes it only when bit 0 of flags is
    /// set. The wrapper pointer is returned either way.
    /// </summary>
    internal static unsafe void* DisposeDigitalInputWrapper(CDigitalInputProxyWrapper* wrapper, uint flags)
    {
        DestroyDigitalInputWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    internal static unsafe CDigitalOutputProxyWrapper* CopyDigitalOutputWrapper(CDigitalOutputProxyWrapper* target, CDigitalOutputProxyWrapper* source)
    {
        *(void**)((byte*)target + WrappedProxyOffset) = *(void**)((byte*)source + WrappedProxyOffset);
        return target;
    }

    /// <summary>
    /// Same destroy-then-maybe-delete order as DisposeDigitalInputWrapper, using
    /// DestroyDigitalOutputWrapper.
    /// </summary>
    internal static unsafe void* DisposeDigitalOutputWrapper(CDigitalOutputProxyWrapper* wrapper, uint flags)
    {
        DestroyDigitalOutputWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    /// <summary>
    /// Moves only the pointer at offset 4, as the digital input and output copy methods do.
    /// </summary>
    internal static unsafe CInputsOutputsProxyWrapper* CopyInputsOutputsWrapper(CInputsOutputsProxyWrapper* target, CInputsOutputsProxyWrapper* source)
    {
        *(void**)((byte*)target + WrappedProxyOffset) = *(void**)((byte*)source + WrappedProxyOffset);
        return target;
    }

    internal static unsafe void* DisposeInputsOutputsWrapper(CInputsOutputsProxyWrapper* wrapper, uint flags)
    {
        DestroyInputsOutputsWrapper(wrapper);
        if ((flags & 1u) != 0u)
        {
            delete(wrapper);
        }
        return wrapper;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitInputsOutputsProxy(CInteropManager* manager)
    {
        // Fills the proxy slot at offset 0 with an InputsOutputsProxy cell. Returns false when the
        // slot is filled.
        return CreateInputsOutputsProxyHandle(manager, (void**)manager);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitInputsOutputsCallback(CInteropManager* manager)
    {
        return CreateInputsOutputsCallbackHandle(manager, CallbackSlot(manager));
    }

    /// <summary>
    /// Resets the callback through the proxy cell, then clears the slot, frees the GCHandle and
    /// deletes the cell. Returns false when the slot is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseInputsOutputsProxy(CInteropManager* manager)
    {
        ResetCallbackOf(*(void**)manager);
        InputsOutputsHandle* handle = *(InputsOutputsHandle**)manager;
        if (handle == null)
        {
            return false;
        }
        *(void**)manager = null;
        FreeInputsOutputsHandle(handle);
        delete(handle);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseInputsOutputsCallback(CInteropManager* manager)
    {
        void** slot = CallbackSlot(manager);
        InputsOutputsCallbackHandle* handle = *(InputsOutputsCallbackHandle**)slot;
        if (handle == null)
        {
            return false;
        }
        *slot = null;
        FreeInputsOutputsCallbackHandle(handle);
        delete(handle);
        return true;
    }

    /// <summary>
    /// Reads the proxy slot at offset 0. An empty slot yields null without calling
    /// ResolveInputsOutputsProxy.
    /// </summary>
    internal static unsafe InputsOutputsProxy GetInputsOutputsProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        InputsOutputsProxy proxy = null;
        if (instance != null)
        {
            proxy = ResolveInputsOutputsProxy((InputsOutputsHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Reads the same offset-0 slot as GetInputsOutputsProxy but treats it as a DigitalInputHandle.
    /// The result is null when the slot is empty.
    /// </summary>
    internal static unsafe DigitalInputProxy GetDigitalInputProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        DigitalInputProxy proxy = null;
        if (instance != null)
        {
            proxy = ResolveDigitalInputProxy((DigitalInputHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Also reads offset 0, here as a DigitalOutputHandle, so what it returns depends on which kind
    /// of cell the manager holds there.
    /// </summary>
    internal static unsafe DigitalOutputProxy GetDigitalOutputProxy(CInteropManager* manager)
    {
        void* instance = *(void**)manager;
        DigitalOutputProxy proxy = null;
        if (instance != null)
        {
            proxy = ResolveDigitalOutputProxy((DigitalOutputHandle*)instance);
        }
        return proxy;
    }

    /// <summary>
    /// Returns false when the slot is filled. Otherwise it stores a cell for a new
    /// InputsOutputsProxy, which may be null if allocation failed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateInputsOutputsProxyHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        InputsOutputsProxy proxy = new InputsOutputsProxy();
        *p_rpManagedInstance = CreateManagedHandle(proxy);
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateInputsOutputsCallbackHandle(CInteropManager* manager, void** p_rpManagedInstance)
    {
        if (*p_rpManagedInstance != null)
        {
            return false;
        }
        InputsOutputsProxyCallbackWrapper callback = new InputsOutputsProxyCallbackWrapper();
        *p_rpManagedInstance = CreateManagedHandle(callback);
        return true;
    }

    /// <summary>
    /// Resets the callback of the cell in the slot without freeing it. Does nothing for an empty
    /// slot.
    /// </summary>
    internal static unsafe void ResetInputsOutputsCallback(CInteropManager* manager, void** p_rpManagedInstance)
    {
        ResetCallbackOf(*p_rpManagedInstance);
    }

    #endregion
}
