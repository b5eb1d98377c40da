/*
 * Connects native interop structures to managed proxy objects. Each handle is a four-byte native
 * block whose first word holds a GCHandle to a managed proxy or callback wrapper. Create methods
 * build a proxy, keep it alive through GCHandle.Alloc and store the block in a CInteropManager
 * slot, but only while that slot is zero. Get and To methods read a slot or handle back and cast
 * the GCHandle Target. Release, Dispose and Free methods clear the slot, free the GCHandle and
 * delete the block. The manager's offset-0 word holds the proxy handle and its offset-16 word the
 * callback handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security;
using CommonNetLib.HelpFramework;
using ObdeVik.ManagedProxy.ParameterFilterManager;
using ObdeVik.ManagedProxy.OptionsManager;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.UserLevelManager;
using ObdeVik.ManagedProxy.RegulationTuningManager;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.ParameterExportImport;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using std;


internal partial class Module1 
{
    internal static unsafe RegulationTuningManagerProxy GetRegulationTuningProxy(
        CInteropManager* @this, 
        void* p_pManagedInstance)
    {
        RegulationTuningManagerProxy proxy = null;
        if ((p_pManagedInstance != null))
        {
            // The cast only picks the lookup. A pointer to any other handle type would hand a
            // different GCHandle's Target to the RegulationTuningManagerProxy cast, and that cast
            // throws if the types differ.
            proxy = GetRegulationTuningProxyFromHandle(((RegulationTuningHandle*)(p_pManagedInstance)));
        }

        return proxy;
    }
    
    /// <summary>
    /// Same null-guarded pattern as GetRegulationTuningProxy, resolved through
    /// GetTargetSequenceProxyFromHandle; the manager argument is unused.
    /// </summary>
    internal static unsafe TargetSequenceManagerProxy GetTargetSequenceProxy(
        CInteropManager* @this, 
        void* p_pManagedInstance)
    {
        TargetSequenceManagerProxy proxy = null;
        if ((p_pManagedInstance != null))
        {
            proxy = GetTargetSequenceProxyFromHandle(((TargetSequenceHandle*)(p_pManagedInstance)));
        }

        return proxy;
    }
    
    /// <summary>
    /// Returns the tag pointer unchanged. The iterator argument is never read and only selects this
    /// overload, as in the two methods that follow.
    /// </summary>
    internal static unsafe bidirectional_iterator_tag* AsIteratorTagFromNb(
        bidirectional_iterator_tag* _Ptr, 
        NodeIteratorA* _Dummy)
    {
        return _Ptr;
    }
    
    internal static unsafe bidirectional_iterator_tag* AsIteratorTagFromNc(
        bidirectional_iterator_tag* _Ptr, 
        NodeIteratorB* _Dummy)
    {
        return _Ptr;
    }
    
    internal static unsafe bidirectional_iterator_tag* AsIteratorTagFromDr(
        bidirectional_iterator_tag* _Ptr, 
        EntryConstIterator* _Dummy)
    {
        return _Ptr;
    }
    
    /// <summary>
    /// Has an empty body, so calling it leaves both the node and its memory untouched.
    /// </summary>
    internal static unsafe void DestroyListNodeA(ListNodeContainerA._Node* _Ptr)
    {
    }
    
    /// <summary>
    /// Also empty, like DestroyListNodeA.
    /// </summary>
    internal static unsafe void DestroyListNodeB(ListNodeContainerB._Node* _Ptr)
    {
    }
    
    /// <summary>
    /// Destructor with a flags argument. FreeProxyHandle always releases the GCHandle, and the
    /// native block is deleted only when bit 0 of __flags is set. With flags 1 the handle is freed
    /// and the block deleted; with 0 or 2 only the GCHandle is freed. The pointer is returned in
    /// either case, so it must not be dereferenced after a deleting call.
    /// </summary>
    internal static unsafe void* ReleaseProxyHandle(
        ProxyHandle2* @this, 
        uint __flags)
    {
        FreeProxyHandle(@this);
        if ((__flags & 1u) != 0)
        {
            delete(@this);
        }

        return @this;
    }
    
    /// <summary>
    /// Same flag rule as ReleaseProxyHandle, applied to a CallbackHandle through
    /// FreeCallbackHandle.
    /// </summary>
    internal static unsafe void* ReleaseCallbackHandle(
        CallbackHandle* @this, 
        uint __flags)
    {
        FreeCallbackHandle(@this);
        if ((__flags & 1u) != 0)
        {
            delete(@this);
        }

        return @this;
    }
    
    /// <summary>
    /// An iterator's first 32-bit word is its node address, and the stored wrapper pointer sits 8
    /// bytes into the node. An iterator on a node at 0x1000 yields slot 0x1008, the same address
    /// GetConnectedSlotFromNode computes from the node itself.
    /// </summary>
    internal static unsafe CViewConnectedParameterProxyWrapper** GetConnectedParameterSlot(
        NodeIteratorA* _Iter)
    {
        return ((CViewConnectedParameterProxyWrapper**)(*((System.Int32*)(_Iter)) + 8));
    }
    
    /// <summary>
    /// Compares only the node addresses held in the first word of each iterator. The node contents
    /// are never compared, so two nodes holding the same wrapper still count as different.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDifferentNb(
        NodeIteratorA* @this, 
        NodeIteratorA* _Right)
    {
        return *((System.Int32*)(@this)) != *((System.Int32*)(_Right));
    }
    
    /// <summary>
    /// Same node-plus-8 rule as GetConnectedParameterSlot, for the parameter-dictionary list.
    /// </summary>
    internal static unsafe CParameterDictionaryProxyWrapper** GetParameterDictionarySlot(
        NodeIteratorB* _Iter)
    {
        return ((CParameterDictionaryProxyWrapper**)(*((System.Int32*)(_Iter)) + 8));
    }
    
    /// <summary>
    /// Address comparison as in IsDifferentNb; IsEqualNc is its exact negation.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDifferentNc(
        NodeIteratorB* @this, 
        NodeIteratorB* _Right)
    {
        return *((System.Int32*)(@this)) != *((System.Int32*)(_Right));
    }
    
    /// <summary>
    /// Allocates a new GCHandle for the axis proxy and writes its value into the handle's first
    /// word. A value already in that word is overwritten, not freed, so call this on an empty
    /// handle and pair each call with one FreeProxyHandle.
    /// </summary>
    internal static unsafe ProxyHandle2* SetProxyHandle(
        ProxyHandle2* @this, 
        DtmAxisProxy __usercallback)
    {
        IntPtr gwUserCallback = (IntPtr)GCHandle.Alloc(__usercallback);
        *((System.IntPtr*)(@this)) = ((IntPtr)(gwUserCallback.ToPointer()));
        return @this;
    }
    
    /// <summary>
    /// Turns the stored word back into a GCHandle, frees it and zeroes the word. A second call
    /// would pass the zeroed value to the GCHandle conversion, which rejects it, so this must run
    /// once per SetProxyHandle.
    /// </summary>
    [DebuggerStepThrough()]
    [SecurityCritical()]
    internal static unsafe void FreeProxyHandle(ProxyHandle2* @this)
    {
        var gwUserCallback = new IntPtr(*((System.Int32*)(@this)));
        var gcHandle = ((GCHandle)(gwUserCallback));
        gcHandle.Free();
        *((System.IntPtr*)(@this)) = ((IntPtr)(0));
    }
    
    /// <summary>
    /// Reads the GCHandle out of the first word and casts its Target. The handle must still be
    /// allocated, and the cast throws InvalidCastException if the GCHandle refers to a different
    /// type.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe DtmAxisProxy GetDtmAxisProxy(ProxyHandle2* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((DtmAxisProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// Same allocation rule as SetProxyHandle, storing a callback wrapper instead of an axis proxy.
    /// </summary>
    internal static unsafe CallbackHandle* SetDtmAxisCallbackHandle(
        CallbackHandle* @this, 
        DtmAxisProxyCallbackWrapper __usercallback)
    {
        IntPtr gwUserCallback = (IntPtr)GCHandle.Alloc(__usercallback);
        *((System.IntPtr*)(@this)) = ((IntPtr)(gwUserCallback.ToPointer()));
        return @this;
    }
    
    /// <summary>
    /// Counterpart of SetDtmAxisCallbackHandle; frees once and zeroes the word, like
    /// FreeProxyHandle.
    /// </summary>
    [DebuggerStepThrough()]
    [SecurityCritical()]
    internal static unsafe void FreeCallbackHandle(CallbackHandle* @this)
    {
        var gwUserCallback = new IntPtr(*((System.Int32*)(@this)));
        var gcHandle = ((GCHandle)(gwUserCallback));
        gcHandle.Free();
        *((System.IntPtr*)(@this)) = ((IntPtr)(0));
    }
    
    /// <summary>
    /// Same one-word GCHandle lookup as GetDtmAxisProxy. The handle's type only decides which proxy
    /// type the Target is cast to; the layout is identical.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe ParameterViewConnectionManagerProxy GetParameterViewConnectionProxy(ParameterViewConnectionManagerHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((ParameterViewConnectionManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// One-word GCHandle lookup, cast to ParameterExportImportManagerProxy.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe ParameterExportImportManagerProxy GetParameterExportImportProxy(ParameterExportHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((ParameterExportImportManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// One-word GCHandle lookup, cast to DtmPrivateParameterManagerProxy; this is the type
    /// CreateDtmPrivateParameterProxy stores.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe DtmPrivateParameterManagerProxy GetDtmPrivateParameterProxy(DtmPrivateParameterHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((DtmPrivateParameterManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// One-word GCHandle lookup, cast to ParameterFilterManagerProxy.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe ParameterFilterManagerProxy GetParameterFilterProxy(ParameterFilterHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((ParameterFilterManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// One-word GCHandle lookup, cast to OptionsProviderProxy.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe OptionsProviderProxy GetOptionsProviderProxy(OptionsProviderHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((OptionsProviderProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// One-word GCHandle lookup, cast to AxisStatusManagerProxy.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe AxisStatusManagerProxy GetAxisStatusProxy(AxisStatusManagerHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((AxisStatusManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// One-word GCHandle lookup, cast to AxisUserLevelManagerProxy.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe AxisUserLevelManagerProxy GetAxisUserLevelProxy(AxisUserLevelProxyHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((AxisUserLevelManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// Used by GetRegulationTuningProxy after its null check. It performs no null check of its own,
    /// so a null handle pointer faults here.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe RegulationTuningManagerProxy GetRegulationTuningProxyFromHandle(RegulationTuningHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((RegulationTuningManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// Used by GetTargetSequenceProxy after its null check; likewise performs no null check of its
    /// own.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe TargetSequenceManagerProxy GetTargetSequenceProxyFromHandle(TargetSequenceHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((TargetSequenceManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// The node address plus 8 is the slot that holds the wrapper pointer. This must stay in step
    /// with the iterator form in GetConnectedParameterSlot.
    /// </summary>
    internal static unsafe CViewConnectedParameterProxyWrapper** GetConnectedSlotFromNode(
        ListNodeContainerA._Node* _Pnode)
    {
        return ((CViewConnectedParameterProxyWrapper**)(((int)(_Pnode) + 8)));
    }
    
    /// <summary>
    /// Node-plus-8 slot for the parameter-dictionary list, matching GetParameterDictionarySlot.
    /// </summary>
    internal static unsafe CParameterDictionaryProxyWrapper** GetParameterDictionarySlotFromNode(
        ListNodeContainerB._Node* _Pnode)
    {
        return ((CParameterDictionaryProxyWrapper**)(((int)(_Pnode) + 8)));
    }
    
    /// <summary>
    /// True exactly when IsDifferentNb is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualNb(
        NodeIteratorA* @this, 
        NodeIteratorA* _Right)
    {
        return *((System.Int32*)(@this)) == *((System.Int32*)(_Right));
    }
    
    /// <summary>
    /// A NodeHandle's first word is read as the node pointer and returned without a null check.
    /// </summary>
    internal static unsafe ListNodeContainerA._Node* GetNodeHead(NodeHandle* this_)
    {
        return ((ListNodeContainerA._Node*)(*((System.Int32*)(this_))));
    }
    
    /// <summary>
    /// True exactly when IsDifferentNc is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualNc(
        NodeIteratorB* @this, 
        NodeIteratorB* _Right)
    {
        return *((System.Int32*)(@this)) == *((System.Int32*)(_Right));
    }
    
    /// <summary>
    /// Same first-word read as GetNodeHead, typed for the second list.
    /// </summary>
    internal static unsafe ListNodeContainerB._Node* GetNodeHeadB(NodeHandleB* this_)
    {
        return ((ListNodeContainerB._Node*)(*((System.Int32*)(this_))));
    }
    
    /// <summary>
    /// Returns the constant 1073741823 (2^30 - 1) whatever the instance; the pointer is not read.
    /// The three methods that follow return the same value.
    /// </summary>
    internal static unsafe uint GetMaxSizeNd(SizeTraitsA* @this)
    {
        return 1073741823u;
    }
    
    internal static unsafe uint GetMaxSizeNe(ParameterDictionary2* @this)
    {
        return 1073741823u;
    }
    
    internal static unsafe uint GetMaxSizeNf(NativeOperatorHelperSixteen* @this)
    {
        return 1073741823u;
    }
    
    internal static unsafe uint GetMaxSizeNi(NativeOperatorHelperSeventeen* @this)
    {
        return 1073741823u;
    }
    
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe CViewConnectedParameterProxyWrapper** IdentityConnectedSlot(CViewConnectedParameterProxyWrapper** _Val)
    {
        return _Val;
    }
    
    /// <summary>
    /// Copies the 32-bit wrapper pointer from _Src into _Pdest; a null _Pdest silently skips the
    /// copy. completed is set only after the copy, so the finally block deletes _Ptr only when the
    /// copy threw, and then propagates the exception. The allocator argument _Alval is not read.
    /// </summary>
    internal static unsafe void CopyConnectedSlotChecked(
        NativeOperatorHelperSixteen* _Alval, 
        CViewConnectedParameterProxyWrapper** _Pdest, 
        CViewConnectedParameterProxyWrapper** _Src)
    {
        CViewConnectedParameterProxyWrapper** _Ptr = _Pdest;
        var completed = false;
        try 
        {
            if ((_Pdest != null))
            {
                *((System.Int32*)(_Pdest)) = *((System.Int32*)(_Src));
            }

            completed = true;
        }
        finally
        {
            if ((!completed))
            {
                delete(_Ptr, _Ptr);
            }

        }
    }
    
    internal static unsafe CParameterDictionaryProxyWrapper** IdentityParameterDictSlot(CParameterDictionaryProxyWrapper** _Val)
    {
        return _Val;
    }
    
    /// <summary>
    /// Same guarded 32-bit copy as CopyConnectedSlotChecked, for parameter-dictionary wrapper
    /// pointers.
    /// </summary>
    internal static unsafe void CopyParameterDictSlotChecked(
        NativeOperatorHelperSeventeen* _Alval, 
        CParameterDictionaryProxyWrapper** _Pdest, 
        CParameterDictionaryProxyWrapper** _Src)
    {
        CParameterDictionaryProxyWrapper** _Ptr = _Pdest;
        var completed = false;
        try 
        {
            if ((_Pdest != null))
            {
                *((System.Int32*)(_Pdest)) = *((System.Int32*)(_Src));
            }

            completed = true;
        }
        finally
        {
            if ((!completed))
            {
                delete(_Ptr, _Ptr);
            }

        }
    }
    
    /// <summary>
    /// Same behaviour as CopyConnectedSlotChecked, reached through an allocator instance. _Ptr_
    /// keeps the original destination for the cleanup in finally.
    /// </summary>
    internal static unsafe void CopyConnectedSlotAllocated(
        NativeOperatorHelperSixteen* @this, 
        CViewConnectedParameterProxyWrapper** _Ptr, 
        CViewConnectedParameterProxyWrapper** _Val)
    {
        CViewConnectedParameterProxyWrapper** _Ptr_ = _Ptr;
        var completed = false;
        try 
        {
            if ((_Ptr != null))
            {
                *((System.Int32*)(_Ptr)) = *((System.Int32*)(_Val));
            }

            completed = true;
        }
        finally
        {
            if ((!completed))
            {
                delete(_Ptr_, _Ptr_);
            }

        }
    }
    
    /// <summary>
    /// Parameter-dictionary counterpart of CopyConnectedSlotAllocated, with the same null skip and
    /// cleanup on failure.
    /// </summary>
    internal static unsafe void CopyParameterDictSlotAllocated(
        NativeOperatorHelperSeventeen* @this, 
        CParameterDictionaryProxyWrapper** _Ptr, 
        CParameterDictionaryProxyWrapper** _Val)
    {
        CParameterDictionaryProxyWrapper** _Ptr_ = _Ptr;
        var completed = false;
        try 
        {
            if ((_Ptr != null))
            {
                *((System.Int32*)(_Ptr)) = *((System.Int32*)(_Val));
            }

            completed = true;
        }
        finally
        {
            if ((!completed))
            {
                delete(_Ptr_, _Ptr_);
            }

        }
    }
    
    /// <summary>
    /// Returns its argument unchanged, like IdentityConnectedSlot.
    /// </summary>
    internal static unsafe CViewConnectedParameterProxyWrapper** IdentityConnectedArg(CViewConnectedParameterProxyWrapper** _Arg)
    {
        return _Arg;
    }
    
    internal static unsafe CParameterDictionaryProxyWrapper** IdentityParameterDictArg(CParameterDictionaryProxyWrapper** _Arg)
    {
        return _Arg;
    }
    
    /// <summary>
    /// Copy with no allocator argument. A null _Ptr skips the write, and a throwing copy deletes
    /// _Ptr_ in finally before the exception propagates.
    /// </summary>
    internal static unsafe void AssignConnectedSlot(
        CViewConnectedParameterProxyWrapper** _Ptr, 
        CViewConnectedParameterProxyWrapper** _Val)
    {
        CViewConnectedParameterProxyWrapper** _Ptr_ = _Ptr;
        var completed = false;
        try 
        {
            if ((_Ptr != null))
            {
                *((System.Int32*)(_Ptr)) = *((System.Int32*)(_Val));
            }

            completed = true;
        }
        finally
        {
            if ((!completed))
            {
                delete(_Ptr_, _Ptr_);
            }

        }
    }
    
    /// <summary>
    /// Parameter-dictionary form of AssignConnectedSlot, with the same rules.
    /// </summary>
    internal static unsafe void AssignParameterDictSlot(
        CParameterDictionaryProxyWrapper** _Ptr, 
        CParameterDictionaryProxyWrapper** _Val)
    {
        CParameterDictionaryProxyWrapper** _Ptr_ = _Ptr;
        var completed = false;
        try 
        {
            if ((_Ptr != null))
            {
                *((System.Int32*)(_Ptr)) = *((System.Int32*)(_Val));
            }

            completed = true;
        }
        finally
        {
            if ((!completed))
            {
                delete(_Ptr_, _Ptr_);
            }

        }
    }
    
    internal static unsafe CIDtmControllerProxyCallback* IdentityDtmControllerCallback(
        CIDtmControllerProxyCallback* @this, 
        CIDtmControllerProxyCallback* param1)
    {
        return @this;
    }
    
    /// <summary>
    /// Walks wrapper, then manager, then the manager's first word, then the ProxyHandle2 it points
    /// to, then the managed target. It returns null when any of the wrapper, its manager or that
    /// first word is null. A manager whose first word is zero yields null without touching any
    /// GCHandle.
    /// </summary>
    internal static unsafe DtmAxisProxy GetDtmAxisFromWrapper(CInteropWrapper* p_pWrapper)
    {
        if ((p_pWrapper != null))
        {
            CInteropManager* pManager = GetWrapperManager(p_pWrapper);
            if ((pManager != null))
            {
                void* pUserCallback = ((void*)(*((System.Int32*)(pManager))));
                DtmAxisProxy proxy = null;
                if ((pUserCallback != null))
                {
                    proxy = GetDtmAxisProxy(((ProxyHandle2*)(pUserCallback)));
                }

                return proxy;
            }

        }

        return null;
    }
    
    internal static unsafe CHelpSinkProviderProxyWrapper* AssignHelpSinkProvider(
        CHelpSinkProviderProxyWrapper* @this, 
        CHelpSinkProviderProxyWrapper* param1)
    {
        *((System.Int32*)(((int)(@this) + 4))) = *((System.Int32*)(((int)(param1) + 4)));
        return @this;
    }
    
    /// <summary>
    /// Destructor with flags: DestructHelpSinkProviderWrapper always runs, and the memory is
    /// deleted only when bit 0 of __flags is set.
    /// </summary>
    internal static unsafe void* DestroyHelpSinkProvider(
        CHelpSinkProviderProxyWrapper* @this, 
        uint __flags)
    {
        DestructHelpSinkProviderWrapper(@this);
        if ((__flags & 1u) != 0)
        {
            delete(@this);
        }

        return @this;
    }
    
    /// <summary>
    /// Copies the offset-4 field only, as in AssignHelpSinkProvider.
    /// </summary>
    internal static unsafe CControllerStatusManagerProxyWrapper* AssignControllerStatus(
        CControllerStatusManagerProxyWrapper* @this, 
        CControllerStatusManagerProxyWrapper* param1)
    {
        *((System.Int32*)(((int)(@this) + 4))) = *((System.Int32*)(((int)(param1) + 4)));
        return @this;
    }
    
    /// <summary>
    /// Same flags rule as DestroyHelpSinkProvider, using DestructControllerStatusWrapper.
    /// </summary>
    internal static unsafe void* DestroyControllerStatus(
        CControllerStatusManagerProxyWrapper* @this, 
        uint __flags)
    {
        DestructControllerStatusWrapper(@this);
        if ((__flags & 1u) != 0)
        {
            delete(@this);
        }

        return @this;
    }
    
    /// <summary>
    /// Copies the offset-4 field only, as in AssignHelpSinkProvider.
    /// </summary>
    internal static unsafe CControllerUserLevelManagerProxyWrapper* AssignControllerUserLevel(
        CControllerUserLevelManagerProxyWrapper* @this, 
        CControllerUserLevelManagerProxyWrapper* param1)
    {
        *((System.Int32*)(((int)(@this) + 4))) = *((System.Int32*)(((int)(param1) + 4)));
        return @this;
    }
    
    /// <summary>
    /// Same flags rule, using DestructControllerUserLevelWrapper.
    /// </summary>
    internal static unsafe void* DestroyControllerUserLevel(
        CControllerUserLevelManagerProxyWrapper* @this, 
        uint __flags)
    {
        DestructControllerUserLevelWrapper(@this);
        if ((__flags & 1u) != 0)
        {
            delete(@this);
        }

        return @this;
    }
    
    /// <summary>
    /// Creates the controller proxy in the manager's offset-0 slot. CreateDtmControllerProxy
    /// declines only when that slot is already non-zero, so a second call returns false and keeps
    /// the existing proxy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureDtmControllerProxy(CInteropManager* this_)
    {
        var result = true;
        if ((!CreateDtmControllerProxy(this_, ((void**)(this_)))))
        {
            result = false;
        }

        return result;
    }
    
    /// <summary>
    /// Same as EnsureDtmControllerProxy, but for the callback wrapper stored in the offset-16 slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureDtmControllerCallback(CInteropManager* this_)
    {
        var result = true;
        if ((!CreateDtmControllerCallback(this_, ((void**)(((int)(this_) + 16))))))
        {
            result = false;
        }

        return result;
    }
    
    /// <summary>
    /// Tears down the offset-0 slot. First the managed instance is resolved as an
    /// IInteropCallbackInit and told to reset its callback interface. Then the slot is zeroed, the
    /// GCHandle freed and the native block deleted. Returns false only when the slot was already
    /// zero, so every call after a successful one returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseAllDtmController(CInteropManager* this_)
    {
        var result = true;
        var pManagedInstance = ((void*)(*((System.Int32*)(this_))));
        IInteropCallbackInit tmp = (IInteropCallbackInit)(null);
        if ((pManagedInstance != null))
        {
            tmp = ResolveCallbackInit(((CallbackInitHandle*)(pManagedInstance)));
        }

        // The reset has to come before FreeDtmControllerHandle, because once the GCHandle is freed
        // the managed instance can no longer be reached from this slot.
        if ((tmp != null))
        {
            tmp.ResetCallbackInterface();
        }

        // Re-reads the same offset-0 word that pManagedInstance came from.
        var delInstance = *((System.Int32*)(this_));
        if ((delInstance != 0))
        {
            // The slot is cleared before the handle is freed and deleted, so the manager never
            // holds the address of a deleted block.
            var temp = ((DtmControllerHandle*)(delInstance));
            *((System.Int32*)(this_)) = 0;
            if ((temp != null))
            {
                FreeDtmControllerHandle(temp);
                delete(temp);
            }

        }

        else
        {
            result = false;
        }


        return result;
    }
    
    /// <summary>
    /// Releases the offset-16 callback slot without any callback reset. Returns true after a
    /// release and false when the slot was empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmControllerCallbackAll(CInteropManager* this_)
    {
        var result = true;
        var delInstance = *((System.Int32*)(((int)(this_) + 16)));
        if ((delInstance != 0))
        {
            var temp = ((DtmControllerCallbackHandle*)(delInstance));
            *((System.Int32*)(((int)(this_) + 16))) = 0;
            if ((temp != null))
            {
                FreeDtmControllerCallbackHandle(temp);
                delete(temp);
            }

        }

        else
        {
            result = false;
        }


        return result;
    }
    
    /// <summary>
    /// Reads the manager's offset-0 word as a HelpSinkHandle. Other methods here read the same word
    /// as a controller or private-parameter handle, so the result is valid only for a manager whose
    /// slot holds a help sink handle.
    /// </summary>
    internal static unsafe HelpSinkProviderProxy GetHelpSinkProvider(CInteropManager* this_)
    {
        var pHelpSinkProvider = ((void*)(*((System.Int32*)(this_))));
        HelpSinkProviderProxy helpSinkProvider = (HelpSinkProviderProxy)(null);
        if ((pHelpSinkProvider != null))
        {
            helpSinkProvider = GetHelpSinkProviderProxy(((HelpSinkHandle*)(pHelpSinkProvider)));
        }

        return helpSinkProvider;
    }
    
    /// <summary>
    /// Reads the offset-0 word as a ControllerStatusHandle; returns null when the word is zero.
    /// </summary>
    internal static unsafe ControllerStatusManagerProxy GetControllerStatusProxy(CInteropManager* this_)
    {
        var pStatusManager = ((void*)(*((System.Int32*)(this_))));
        ControllerStatusManagerProxy statusManager = (ControllerStatusManagerProxy)(null);
        if ((pStatusManager != null))
        {
            statusManager = GetControllerStatusProxyFromPtr(((ControllerStatusHandle*)(pStatusManager)));
        }

        return statusManager;
    }
    
    /// <summary>
    /// Reads the offset-0 word as a ControllerUserLevelHandle; returns null when the word is zero.
    /// </summary>
    internal static unsafe ControllerUserLevelManagerProxy GetControllerUserLevelProxy(CInteropManager* this_)
    {
        var pUserLevelManager = ((void*)(*((System.Int32*)(this_))));
        ControllerUserLevelManagerProxy userLevelManager = (ControllerUserLevelManagerProxy)(null);
        if ((pUserLevelManager != null))
        {
            userLevelManager = GetControllerUserLevelProxyFromPtr(((ControllerUserLevelHandle*)(pUserLevelManager)));
        }

        return userLevelManager;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDtmControllerProxy(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        var result = false;
        if ((*((System.Int32*)(p_rpManagedInstance)) == 0))
        {
            DtmControllerProxy poDtmController = new DtmControllerProxy();
            DtmControllerHandle* pDtmControllerHandle = ((DtmControllerHandle*)(@new(4u)));
            DtmControllerHandle* pInstance = null;
            var completed = false;
            try 
            {
                if ((pDtmControllerHandle != null))
                {
                    // This GCHandle keeps the proxy alive after the method returns; it is released
                    // through FreeDtmControllerHandle.
                    IntPtr ptr = (IntPtr)GCHandle.Alloc(poDtmController);
                    *((System.IntPtr*)(pDtmControllerHandle)) = ((IntPtr)(ptr.ToPointer()));
                    pInstance = pDtmControllerHandle;
                }

                // Setting completed only after the handle is stored is what tells the finally
                // block whether to delete the block.
                completed = true;
            }
            finally
            {
                if ((!completed))
                {
                    delete(pDtmControllerHandle);
                }

            }

            *((System.Int32*)(p_rpManagedInstance)) = ((int)(pInstance));
            // The slot write above comes after the try/finally, so the slot never receives a block
            // that the finally block deleted.
            result = true;
        }

        return result;
    }
    
    /// <summary>
    /// Same create-once protocol as CreateDtmControllerProxy, storing a
    /// DtmControllerProxyCallbackWrapper in a DtmControllerCallbackHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDtmControllerCallback(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        var result = false;
        if ((*((System.Int32*)(p_rpManagedInstance)) == 0))
        {
            DtmControllerProxyCallbackWrapper wrapper = new DtmControllerProxyCallbackWrapper();
            DtmControllerCallbackHandle* pDtmControllerCallbackHandle = ((DtmControllerCallbackHandle*)(@new(4u)));
            DtmControllerCallbackHandle* pInstance = null;
            var completed = false;
            try 
            {
                if ((pDtmControllerCallbackHandle != null))
                {
                    IntPtr ptr = (IntPtr)GCHandle.Alloc(wrapper);
                    *((System.IntPtr*)(pDtmControllerCallbackHandle)) = ((IntPtr)(ptr.ToPointer()));
                    pInstance = pDtmControllerCallbackHandle;
                }

                completed = true;
            }
            finally
            {
                if ((!completed))
                {
                    delete(pDtmControllerCallbackHandle);
                }

            }

            *((System.Int32*)(p_rpManagedInstance)) = ((int)(pInstance));
            result = true;
        }

        return result;
    }
    
    /// <summary>
    /// Only asks the managed instance to reset its callback interface. Unlike
    /// ReleaseAllDtmController it neither frees the GCHandle nor clears the slot, and a zero slot
    /// makes it a no-op.
    /// </summary>
    internal static unsafe void ResetDtmControllerCallback(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        IInteropCallbackInit tmp = (IInteropCallbackInit)(null);
        var pManagedInstance = ((void*)(*((System.Int32*)(p_rpManagedInstance))));
        if ((pManagedInstance != null))
        {
            tmp = ResolveCallbackInit(((CallbackInitHandle*)(pManagedInstance)));
        }

        if ((tmp != null))
        {
            tmp.ResetCallbackInterface();
        }

    }
    
    /// <summary>
    /// Takes the slot address from the caller and skips the callback reset that
    /// ReleaseAllDtmController performs. Returns true when a handle was released and false when the
    /// slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmController(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        var result = false;
        var delInstance = *((System.Int32*)(p_rpManagedInstance));
        if ((delInstance != 0))
        {
            // Zeroing the slot before freeing has the same purpose as in ReleaseAllDtmController.
            var temp = ((DtmControllerHandle*)(delInstance));
            *((System.Int32*)(p_rpManagedInstance)) = 0;
            if ((temp != null))
            {
                FreeDtmControllerHandle(temp);
                delete(temp);
            }

            result = true;
        }


        return result;
    }
    
    /// <summary>
    /// Callback-slot form of ReleaseDtmController: the slot is cleared, then the handle freed and
    /// deleted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmControllerCallbackHandle(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        var result = false;
        var delInstance = *((System.Int32*)(p_rpManagedInstance));
        if ((delInstance != 0))
        {
            var temp = ((DtmControllerCallbackHandle*)(delInstance));
            *((System.Int32*)(p_rpManagedInstance)) = 0;
            if ((temp != null))
            {
                FreeDtmControllerCallbackHandle(temp);
                delete(temp);
            }

            result = true;
        }


        return result;
    }
    
    /// <summary>
    /// Null-guarded wrapper around GetHelpSinkProviderProxy that takes the handle pointer directly
    /// instead of reading a manager slot.
    /// </summary>
    internal static unsafe HelpSinkProviderProxy ToHelpSinkProvider(
        CInteropManager* this_, 
        void* p_pManagedInstance)
    {
        var result = (HelpSinkProviderProxy)(null);
        if ((p_pManagedInstance != null))
        {
            result = GetHelpSinkProviderProxy(((HelpSinkHandle*)(p_pManagedInstance)));
        }

        return result;
    }
    
    /// <summary>
    /// Null-guarded wrapper around GetControllerStatusProxyFromPtr; the manager argument is unused.
    /// </summary>
    internal static unsafe ControllerStatusManagerProxy ToControllerStatusProxy(
        CInteropManager* this_, 
        void* p_pManagedInstance)
    {
        var result = (ControllerStatusManagerProxy)(null);
        if ((p_pManagedInstance != null))
        {
            result = GetControllerStatusProxyFromPtr(((ControllerStatusHandle*)(p_pManagedInstance)));
        }

        return result;
    }
    
    /// <summary>
    /// Null-guarded wrapper around GetControllerUserLevelProxyFromPtr; the manager argument is
    /// unused.
    /// </summary>
    internal static unsafe ControllerUserLevelManagerProxy ToControllerUserLevelProxy(
        CInteropManager* this_, 
        void* p_pManagedInstance)
    {
        var result = (ControllerUserLevelManagerProxy)(null);
        if ((p_pManagedInstance != null))
        {
            result = GetControllerUserLevelProxyFromPtr(((ControllerUserLevelHandle*)(p_pManagedInstance)));
        }

        return result;
    }
    
    /// <summary>
    /// Destructor with flags for a controller handle: the GCHandle is always freed, and the block
    /// is deleted only when bit 0 is set.
    /// </summary>
    internal static unsafe void* DisposeDtmControllerHandle(
        DtmControllerHandle* @this, 
        uint __flags)
    {
        FreeDtmControllerHandle(@this);
        if ((__flags & 1u) != 0)
        {
            delete(@this);
        }

        return @this;
    }
    
    /// <summary>
    /// Same flags rule as DisposeDtmControllerHandle, for the callback handle.
    /// </summary>
    internal static unsafe void* DisposeDtmControllerCallbackHandle(
        DtmControllerCallbackHandle* @this, 
        uint __flags)
    {
        FreeDtmControllerCallbackHandle(@this);
        if ((__flags & 1u) != 0)
        {
            delete(@this);
        }

        return @this;
    }
    
    /// <summary>
    /// Stores a new GCHandle without freeing any earlier one, so use it only on an empty handle, as
    /// CreateDtmControllerProxy does inline.
    /// </summary>
    internal static unsafe DtmControllerHandle* SetDtmControllerHandle(
        DtmControllerHandle* @this, 
        DtmControllerProxy __usercallback)
    {
        IntPtr gwUserCallback = (IntPtr)GCHandle.Alloc(__usercallback);
        *((System.IntPtr*)(@this)) = ((IntPtr)(gwUserCallback.ToPointer()));
        return @this;
    }
    
    /// <summary>
    /// Frees the GCHandle and zeroes the word. It is called by ReleaseAllDtmController,
    /// ReleaseDtmController and DisposeDtmControllerHandle, and must run once per allocation.
    /// </summary>
    [DebuggerStepThrough()]
    [SecurityCritical()]
    internal static unsafe void FreeDtmControllerHandle(DtmControllerHandle* @this)
    {
        var gwUserCallback = new IntPtr(*((System.Int32*)(@this)));
        var gcHandle = ((GCHandle)(gwUserCallback));
        gcHandle.Free();
        *((System.IntPtr*)(@this)) = ((IntPtr)(0));
    }
    
    /// <summary>
    /// Same store rule as SetDtmControllerHandle, for the callback wrapper.
    /// </summary>
    internal static unsafe DtmControllerCallbackHandle* SetDtmControllerCallbackHandle(
        DtmControllerCallbackHandle* @this, 
        DtmControllerProxyCallbackWrapper __usercallback)
    {
        IntPtr gwUserCallback = (IntPtr)GCHandle.Alloc(__usercallback);
        *((System.IntPtr*)(@this)) = ((IntPtr)(gwUserCallback.ToPointer()));
        return @this;
    }
    
    /// <summary>
    /// Callback counterpart of FreeDtmControllerHandle; zeroes the word after freeing.
    /// </summary>
    [DebuggerStepThrough()]
    [SecurityCritical()]
    internal static unsafe void FreeDtmControllerCallbackHandle(DtmControllerCallbackHandle* @this)
    {
        var gwUserCallback = new IntPtr(*((System.Int32*)(@this)));
        var gcHandle = ((GCHandle)(gwUserCallback));
        gcHandle.Free();
        *((System.IntPtr*)(@this)) = ((IntPtr)(0));
    }
    
    /// <summary>
    /// Used by GetHelpSinkProvider and ToHelpSinkProvider after their null checks; it performs no
    /// null check of its own.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe HelpSinkProviderProxy GetHelpSinkProviderProxy(HelpSinkHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((HelpSinkProviderProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// Used by GetControllerStatusProxy and ToControllerStatusProxy after their null checks.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe ControllerStatusManagerProxy GetControllerStatusProxyFromPtr(ControllerStatusHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((ControllerStatusManagerProxy)(gcHandle.Target));
    }
    
    /// <summary>
    /// Used by GetControllerUserLevelProxy and ToControllerUserLevelProxy after their null checks.
    /// </summary>
    [SecuritySafeCritical()]
    internal static unsafe ControllerUserLevelManagerProxy GetControllerUserLevelProxyFromPtr(ControllerUserLevelHandle* this_)
    {
        var __usercallback = new IntPtr(*((System.Int32*)(this_)));
        var gcHandle = ((GCHandle)(__usercallback));
        return ((ControllerUserLevelManagerProxy)(gcHandle.Target));
    }
    
    internal static unsafe CIDtmPrivateParameterManagerProxyCallback* IdentityDtmPrivateParameterCallback(
        CIDtmPrivateParameterManagerProxyCallback* @this, 
        CIDtmPrivateParameterManagerProxyCallback* param1)
    {
        return @this;
    }
    
    /// <summary>
    /// Private-parameter form of EnsureDtmControllerProxy: creates the proxy in the offset-0 slot
    /// and returns false if that slot is already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureDtmPrivateParameterProxy(CInteropManager* this_)
    {
        var result = true;
        if ((!CreateDtmPrivateParameterProxy(this_, ((void**)(this_)))))
        {
            result = false;
        }

        return result;
    }
    
    /// <summary>
    /// Creates the private-parameter callback wrapper in the offset-16 slot; returns false if that
    /// slot is already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureDtmPrivateParameterCallback(CInteropManager* this_)
    {
        var result = true;
        if ((!CreateDtmPrivateParameterCallback(this_, ((void**)(((int)(this_) + 16))))))
        {
            result = false;
        }

        return result;
    }
    
    /// <summary>
    /// Follows the same order as ReleaseAllDtmController: reset the callback interface, zero the
    /// slot, then release through FreeDtmProxyHandle and delete the block. Returns false only when
    /// the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseAllDtmPrivateParameter(CInteropManager* this_)
    {
        var result = true;
        var pManagedInstance = ((void*)(*((System.Int32*)(this_))));
        IInteropCallbackInit tmp = (IInteropCallbackInit)(null);
        if ((pManagedInstance != null))
        {
            tmp = ResolveCallbackInit(((CallbackInitHandle*)(pManagedInstance)));
        }

        if ((tmp != null))
        {
            tmp.ResetCallbackInterface();
        }

        var delInstance = *((System.Int32*)(this_));
        if ((delInstance != 0))
        {
            var temp = ((DtmPrivateParameterHandle*)(delInstance));
            *((System.Int32*)(this_)) = 0;
            if ((temp != null))
            {
                FreeDtmProxyHandle(temp);
                delete(temp);
            }

        }

        else
        {
            result = false;
        }


        return result;
    }
    
    /// <summary>
    /// Releases the offset-16 private-parameter callback slot through FreeDtmCallbackHandle, with
    /// no callback reset. Returns false for an empty slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmPrivateParameterCallbackAll(CInteropManager* this_)
    {
        var result = true;
        var delInstance = *((System.Int32*)(((int)(this_) + 16)));
        if ((delInstance != 0))
        {
            var temp = ((DtmCallbackHandle*)(delInstance));
            *((System.Int32*)(((int)(this_) + 16))) = 0;
            if ((temp != null))
            {
                FreeDtmCallbackHandle(temp);
                delete(temp);
            }

        }

        else
        {
            result = false;
        }


        return result;
    }
    
    /// <summary>
    /// Same create-once protocol as CreateDtmControllerProxy, storing a
    /// DtmPrivateParameterManagerProxy. An occupied slot returns false, a throw during setup
    /// deletes the block, and a null allocation leaves the slot zero while still returning true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDtmPrivateParameterProxy(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        var result = false;
        if ((*((System.Int32*)(p_rpManagedInstance)) == 0))
        {
            DtmPrivateParameterManagerProxy poDtmPrivateParameterManager = new DtmPrivateParameterManagerProxy();
            DtmPrivateParameterHandle* pDtmPrivateParameterHandle = ((DtmPrivateParameterHandle*)(@new(4u)));
            DtmPrivateParameterHandle* pInstance = null;
            var completed = false;
            try 
            {
                if ((pDtmPrivateParameterHandle != null))
                {
                    IntPtr ptr = (IntPtr)GCHandle.Alloc(poDtmPrivateParameterManager);
                    *((System.IntPtr*)(pDtmPrivateParameterHandle)) = ((IntPtr)(ptr.ToPointer()));
                    pInstance = pDtmPrivateParameterHandle;
                }

                completed = true;
            }
            finally
            {
                if ((!completed))
                {
                    delete(pDtmPrivateParameterHandle);
                }

            }

            *((System.Int32*)(p_rpManagedInstance)) = ((int)(pInstance));
            result = true;
        }

        return result;
    }
    
    /// <summary>
    /// Same create-once protocol, storing a DtmPrivateParameterManagerProxyCallbackWrapper in a
    /// DtmCallbackHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDtmPrivateParameterCallback(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        var result = false;
        if ((*((System.Int32*)(p_rpManagedInstance)) == 0))
        {
            DtmPrivateParameterManagerProxyCallbackWrapper wrapper = new DtmPrivateParameterManagerProxyCallbackWrapper();
            DtmCallbackHandle* pDtmCallbackHandle = ((DtmCallbackHandle*)(@new(4u)));
            DtmCallbackHandle* pInstance = null;
            var completed = false;
            try 
            {
                if ((pDtmCallbackHandle != null))
                {
                    IntPtr ptr = (IntPtr)GCHandle.Alloc(wrapper);
                    *((System.IntPtr*)(pDtmCallbackHandle)) = ((IntPtr)(ptr.ToPointer()));
                    pInstance = pDtmCallbackHandle;
                }

                completed = true;
            }
            finally
            {
                if ((!completed))
                {
                    delete(pDtmCallbackHandle);
                }

            }

            *((System.Int32*)(p_rpManagedInstance)) = ((int)(pInstance));
            result = true;
        }

        return result;
    }
    
    /// <summary>
    /// Only resets the callback interface of the managed instance in the given slot. The slot and
    /// its handle are left in place, and a zero slot is a no-op.
    /// </summary>
    internal static unsafe void ResetDtmPrivateParameterCallback(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        IInteropCallbackInit tmp = (IInteropCallbackInit)(null);
        var pManagedInstance = ((void*)(*((System.Int32*)(p_rpManagedInstance))));
        if ((pManagedInstance != null))
        {
            tmp = ResolveCallbackInit(((CallbackInitHandle*)(pManagedInstance)));
        }

        if ((tmp != null))
        {
            tmp.ResetCallbackInterface();
        }

    }
    
    /// <summary>
    /// Caller-supplied-slot release for the private-parameter handle. The slot is zeroed before
    /// FreeDtmProxyHandle and delete run; returns true only when a handle was present.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmPrivateParameter(
        CInteropManager* this_, 
        void** p_rpManagedInstance)
    {
        var result = false;
        var delInstance = *((System.Int32*)(p_rpManagedInstance));
        if ((delInstance != 0))
        {
            var temp = ((DtmPrivateParameterHandle*)(delInstance));
            *((System.Int32*)(p_rpManagedInstance)) = 0;
            if ((temp != null))
            {
                FreeDtmProxyHandle(temp);
                delete(temp);
            }

            result = true;
        }


        return result;
    }
}
