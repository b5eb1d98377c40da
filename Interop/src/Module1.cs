/*
 * Links native-side structures to managed WPF and sample objects. Native blocks, reached through
 * raw pointers at fixed byte offsets, each hold a GCHandle pointer to a managed instance: the
 * controller view model, its callback wrapper, the HwndSource, the ControllerView or the sample
 * class. Most managed types get Set/Free/Resolve helpers that store, release and read that
 * GCHandle. They also get Create/Release/Dispose helpers that allocate the block, place it in a
 * CInteropManager slot and tear it down. Create only fills an empty slot, Release empties the slot
 * before freeing, and CreateControllerView needs the HwndSource slot filled first. Wrapper structs
 * reach their manager through the pointer at WrapperImplOffset and forward close, show and move
 * requests to it.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.Controls.ControllerView;
using ObdeVik.InteropFramework.Sample;
using ObdeVik.ManagedProxy.DtmController;

internal unsafe partial class Module1
{
    /// <summary>
    /// Byte offset inside a std.WideString of its current length; SetStringLength writes it and
    /// InitWithChars zeroes it.
    /// </summary>
    private const int WideStringSizeOffset = 16;
    /// <summary>
    /// Byte offset of the capacity field; SetStringLength compares it with 8 to choose between the
    /// inline chars at the start of the struct and a buffer pointer stored there.
    /// </summary>
    private const int WideStringReserveOffset = 20;
    /// <summary>
    /// Offset of the implementation pointer in each wrapper struct; the copy helpers transfer only
    /// this pointer, and the view commands follow it to a CInteropManager.
    /// </summary>
    private const int WrapperImplOffset = 4;
    /// <summary>
    /// CInteropManager slot holding the native window handle used by MoveWindow and ShowWindow.
    /// </summary>
    private const int InteropHwndOffset = 4;
    /// <summary>
    /// CInteropManager slot holding the HwndSourceHandle; CreateControllerView reads it to attach
    /// the view, and ReleaseHwndSource empties it.
    /// </summary>
    private const int InteropHwndSourceOffset = 8;
    /// <summary>
    /// CInteropManager slot holding the ControllerViewHandle of the WPF view.
    /// </summary>
    private const int InteropViewOffset = 12;
    /// <summary>
    /// CInteropManager slot used by the callback Ensure/Release helpers; the main instance handle
    /// lives at offset 0 of the manager itself.
    /// </summary>
    private const int InteropCallbackOffset = 16;

    /// <summary>
    /// Counts are in chars, so the byte count passed to memmove is doubled: moving 5 chars copies
    /// 10 bytes. memmove handles overlapping source and destination ranges.
    /// </summary>
    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N) {
        return (char*)memmove((void*)_S1, (void*)_S2, _N * 2u);
    }

    /// <summary>
    /// Same byte arithmetic as wmemmove: 3 chars move 6 bytes, and the destination pointer is
    /// returned.
    /// </summary>
    internal static unsafe char* MoveWideChars(char* _First1, char* _First2, uint _Count) {
        return (char*)memmove((void*)_First1, (void*)_First2, _Count * 2u);
    }

    /// <summary>
    /// Fixed upper bound of int.MaxValue chars; the allocator argument is ignored.
    /// </summary>
    internal static unsafe uint MaxStringSize(std.WideCharAllocator* s) {
        return 2147483647u;
    }

    /// <summary>
    /// Fixed bound one below MaxStringSize; the string argument is not read.
    /// </summary>
    internal static unsafe uint MaxWideSize(std.WideString* s) {
        return 2147483646u;
    }

    /// <summary>
    /// The allocator argument is not used; the request goes straight to AllocateWideChars with
    /// _Count and 0.
    /// </summary>
    internal static unsafe char* AllocateChars(std.WideCharAllocator* s, uint _Count) {
        return AllocateWideChars(_Count, 0);
    }

    /// <summary>
    /// Only the pointer is released; the allocator and _Count are ignored, so the pointer must be
    /// one that AllocateChars returned.
    /// </summary>
    internal static unsafe void FreeChars(std.WideCharAllocator* s, char* _Ptr, uint _Count) {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies exactly one char from _Right to _Left.
    /// </summary>
    internal static unsafe void CopyChar(char* _Left, char* _Right) {
        _Left[0] = _Right[0];
    }

    /// <summary>
    /// Writes the new length, then a terminator at index _Newsize of the active buffer. A capacity
    /// of 8 or more means offset 0 holds a pointer to a separate buffer; below that, the chars sit
    /// inline at the start of the struct. Example: capacity 7 with _Newsize 3 writes '\0' into the
    /// fourth inline char, while capacity 15 writes it into the pointed-to buffer. _Newsize must
    /// not exceed the capacity.
    /// </summary>
    internal static unsafe void SetStringLength(std.WideString* s, uint _Newsize) {
        *(int*)((byte*)s + WideStringSizeOffset) = (int)_Newsize;
        char* t;
        if (8u <= *(uint*)((byte*)s + WideStringReserveOffset)) {
            t = *(char**)s;
        } else {
            t = (char*)s;
        }
        t[_Newsize] = '\0';
    }

    /// <summary>
    /// Put the string into the empty inline state (capacity 7, length 0, terminator at offset 0)
    /// before AssignWideString receives it, so the capacity test in SetStringLength sees a defined value.
    /// </summary>
    internal static unsafe std.WideString* InitWithChars(std.WideString* s, char* _Ptr, uint _Count) {
        *(int*)((byte*)s + WideStringReserveOffset) = 7;
        *(int*)((byte*)s + WideStringSizeOffset) = 0;
        *(char*)s = '\0';
        // Runs only after the fields above are set, so AssignWideString starts from a defined
        // empty string; s is returned for chaining.
        AssignWideString(s, _Ptr, _Count);
        return s;
    }

    /// <summary>
    /// Returns s without copying anything from t.
    /// </summary>
    internal static unsafe NativeOperatorHelperOne* AssignStringRef(NativeOperatorHelperOne* s, NativeOperatorHelperOne* t) {
        return s;
    }

    /// <summary>
    /// Shallow copy: only the implementation pointer moves, so both wrappers then point at the same
    /// object and nothing else in s changes.
    /// </summary>
    internal static unsafe CDtmControllerProxyWrapper* CopyProxyHandle(CDtmControllerProxyWrapper* s, CDtmControllerProxyWrapper* t) {
        *(void**)((byte*)s + WrapperImplOffset) = *(void**)((byte*)t + WrapperImplOffset);
        return s;
    }

    /// <summary>
    /// Bit 0 of t decides whether the wrapper's own memory is released after DestructDtmControllerProxyWrapper runs. With it
    /// clear only the cleanup happens, for storage owned elsewhere. When bit 0 is set, the returned
    /// pointer no longer refers to live memory.
    /// </summary>
    internal static unsafe void* DisposeProxyWrapper(CDtmControllerProxyWrapper* s, uint t) {
        DestructDtmControllerProxyWrapper(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// Fills offset 0 of the manager with a new view-model handle. Returns false when that slot
    /// already holds one, because CreateViewModelHandle will not overwrite it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureViewModel(CInteropManager* s) {
        bool result = true;

        if (!CreateViewModelHandle(s, (void**)s)) {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// Like EnsureViewModel, but fills the slot at InteropCallbackOffset with a callback-wrapper
    /// handle; false means the slot was already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureViewModelCallback(CInteropManager* s) {
        bool result = true;

        if (!CreateViewModelCallbackHandle(s, (void**)((byte*)s + InteropCallbackOffset))) {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// First resets the callback interface of the object behind slot 0, if there is one, then frees
    /// that slot's handle. Returns false when slot 0 was already empty, so a second call frees
    /// nothing and reports false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseViewModel(CInteropManager* s) {
        bool result = true;
        void* pCTemp = *(void**)s;
        IInteropCallbackInit pCallbackInit = null;
        if (pCTemp != null)
        {
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCTemp);
        }

        if (pCallbackInit != null)
        {
            pCallbackInit.ResetCallbackInterface();
        }

        ControllerViewModelHandle* pCTemp3 = *(ControllerViewModelHandle**)s;
        if (pCTemp3 != null)
        {
            *(void**)s = null;
            // The slot is cleared before the GCHandle is freed and the block deleted, so the
            // manager never keeps a pointer to a deleted block.
            FreeViewModelHandle(pCTemp3);
            delete((void*)pCTemp3);
        }
        else
        {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// Frees the callback handle at InteropCallbackOffset in the same clear-then-free order;
    /// returns false if that slot is already empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseViewModelCallback(CInteropManager* s) {
        bool result = true;
        void** pSlot = (void**)((byte*)s + InteropCallbackOffset);
        ControllerViewModelCallbackHandle* pCTemp = (ControllerViewModelCallbackHandle*)*pSlot;
        if (pCTemp != null)
        {
            *pSlot = null;
            FreeViewModelCallbackHandle(pCTemp);
            delete((void*)pCTemp);
        }
        else
        {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// Reads slot 0 of the manager; returns null when it is empty, otherwise the
    /// ControllerViewModel behind that handle.
    /// </summary>
    internal static unsafe ControllerViewModel GetViewModel(CInteropManager* s) {
        void* pInstance = *(void**)s;
        ControllerViewModel result = null;

        if (pInstance != null) {
            result = ResolveViewModel((ControllerViewModelHandle*)pInstance);
        }

        return (result);
    }

    /// <summary>
    /// Reads the same slot 0 as GetViewModel but resolves its target as a DtmControllerProxy; the
    /// cast in ResolveDtmControllerProxy throws if the target is of another type.
    /// </summary>
    internal static unsafe DtmControllerProxy GetDtmControllerProxy(CInteropManager* s) {
        void* pInstance = *(void**)s;
        DtmControllerProxy result = null;

        if (pInstance != null) {
            result = ResolveDtmControllerProxy((DtmControllerHandle*)pInstance);
        }

        return (result);
    }

    /// <summary>
    /// Creates a ControllerViewModel and stores a 4-byte native block holding a GCHandle to it in
    /// *p_rpManagedInstance. If the slot is already set, it does nothing and returns false, so an
    /// existing handle is never overwritten. The s argument is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateViewModelHandle(CInteropManager* s, void** p_rpManagedInstance) {
        bool result = false;
        if (*p_rpManagedInstance == null) {
            ControllerViewModel pInstance = new ControllerViewModel();
            ControllerViewModelHandle* pCTemp2 = (ControllerViewModelHandle*)@new(4u);
            ControllerViewModelHandle* pHandle = null;
            bool constructed = false;
            // If SetViewModelHandle throws, constructed stays false and the finally deletes the
            // block, so the raw allocation does not leak; on success the slot owns the block.
            try {
                if (pCTemp2 != null) {
                    pHandle = SetViewModelHandle(pCTemp2, pInstance);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)pCTemp2);
                }
            }

            *p_rpManagedInstance = pHandle;
            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Same create pattern as CreateViewModelHandle, with a CControllerViewModelCallbackWrapper as
    /// the managed instance.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateViewModelCallbackHandle(CInteropManager* s, void** p_rpManagedInstance) {
        bool result = false;
        if (*p_rpManagedInstance == null) {
            CControllerViewModelCallbackWrapper pInstance = new CControllerViewModelCallbackWrapper();
            ControllerViewModelCallbackHandle* pCTemp2 = (ControllerViewModelCallbackHandle*)@new(4u);
            ControllerViewModelCallbackHandle* pHandle = null;
            bool constructed = false;
            try {
                if (pCTemp2 != null) {
                    pHandle = SetViewModelCallbackHandle(pCTemp2, pInstance);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)pCTemp2);
                }
            }

            *p_rpManagedInstance = pHandle;
            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Resets the callback interface of the object behind the given slot without freeing the
    /// handle; an empty slot is ignored. The target must implement IInteropCallbackInit, or the
    /// cast in ResolveCallbackInit throws.
    /// </summary>
    internal static unsafe void ResetCallbackHandle(CInteropManager* s, void** p_rpManagedInstance) {
        void* pCTemp = *p_rpManagedInstance;
        IInteropCallbackInit pCallbackInit = null;
        if (pCTemp != null)
        {
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCTemp);
        }

        if (pCallbackInit != null)
        {
            pCallbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Counterpart of ReleaseViewModel that takes the slot directly and does no callback reset. It
    /// clears the slot, frees the GCHandle, deletes the block and returns true; an empty slot
    /// returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseViewModelHandle(CInteropManager* s, void** p_rpManagedInstance) {
        ControllerViewModelHandle* pCTemp = (ControllerViewModelHandle*)*p_rpManagedInstance;
        bool result = false;
        if (pCTemp != null) {
            *p_rpManagedInstance = null;
            FreeViewModelHandle(pCTemp);
            delete((void*)pCTemp);

            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Same release order as ReleaseViewModelHandle, for a callback-wrapper handle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseViewModelCallbackHandle(CInteropManager* s, void** p_rpManagedInstance) {
        ControllerViewModelCallbackHandle* pCTemp = (ControllerViewModelCallbackHandle*)*p_rpManagedInstance;
        bool result = false;
        if (pCTemp != null) {
            *p_rpManagedInstance = null;
            FreeViewModelCallbackHandle(pCTemp);
            delete((void*)pCTemp);

            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Resolves a handle pointer passed in directly rather than read from a manager slot; null
    /// input gives null.
    /// </summary>
    internal static unsafe ControllerViewModel GetViewModelFromPointer(CInteropManager* s, void* p_pManagedInstance) {
        ControllerViewModel result = null;

        if (p_pManagedInstance != null) {
            result = ResolveViewModel((ControllerViewModelHandle*)p_pManagedInstance);
        }

        return (result);
    }

    /// <summary>
    /// Like GetViewModelFromPointer, but casts the target to DtmControllerProxy.
    /// </summary>
    internal static unsafe DtmControllerProxy GetDtmProxyFromPointer(CInteropManager* s, void* p_pManagedInstance) {
        DtmControllerProxy result = null;

        if (p_pManagedInstance != null) {
            result = ResolveDtmControllerProxy((DtmControllerHandle*)p_pManagedInstance);
        }

        return (result);
    }

    /// <summary>
    /// Same bit-0 rule as DisposeProxyWrapper: the GCHandle is always freed, the block only when
    /// bit 0 of t is set. A t of 1 frees both; a t of 0 leaves the block to its owner.
    /// </summary>
    internal static unsafe void* DisposeViewModelHandle(ControllerViewModelHandle* s, uint t) {
        FreeViewModelHandle(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// Bit-0 rule as in DisposeViewModelHandle, applied to a callback-wrapper handle.
    /// </summary>
    internal static unsafe void* DisposeViewModelCallbackHandle(ControllerViewModelCallbackHandle* s, uint t) {
        FreeViewModelCallbackHandle(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// GCHandle.Alloc with the default handle type keeps t alive until FreeViewModelHandle frees
    /// it; the handle's IntPtr is stored in the block's first pointer.
    /// </summary>
    internal static unsafe ControllerViewModelHandle* SetViewModelHandle(ControllerViewModelHandle* s, ControllerViewModel t) {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeViewModelHandle(ControllerViewModelHandle* s) {
        // Rebuilds the GCHandle from the stored pointer and frees it, then nulls the pointer so
        // the block no longer names a handle. The view model can be collected once nothing else
        // references it.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        gcHandle.Free();
        *(void**)s = null;
    }

    [SecuritySafeCritical]
    internal static unsafe ControllerViewModel ResolveViewModel(ControllerViewModelHandle* s) {
        // Valid only while the handle is allocated; the cast throws if the target is not a
        // ControllerViewModel.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        return (ControllerViewModel)(gcHandle.Target);
    }

    /// <summary>
    /// Stores the GCHandle the same way as SetViewModelHandle, for a callback wrapper.
    /// </summary>
    internal static unsafe ControllerViewModelCallbackHandle* SetViewModelCallbackHandle(ControllerViewModelCallbackHandle* s, CControllerViewModelCallbackWrapper t) {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeViewModelCallbackHandle(ControllerViewModelCallbackHandle* s) {
        // Frees the callback wrapper's GCHandle and nulls the stored pointer, as
        // FreeViewModelHandle does.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        gcHandle.Free();
        *(void**)s = null;
    }

    [SecuritySafeCritical]
    internal static unsafe DtmControllerProxy ResolveDtmControllerProxy(DtmControllerHandle* s) {
        // The block must already hold a live GCHandle whose target is a DtmControllerProxy.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        return (DtmControllerProxy)(gcHandle.Target);
    }

    /// <summary>
    /// Null-tolerant wrapper around ResolveCallbackInit for a raw handle pointer.
    /// </summary>
    internal static unsafe IInteropCallbackInit GetCallbackInit(CInteropManager* s, void* p_pManagedInstance) {
        IInteropCallbackInit result = null;

        if (p_pManagedInstance != null) {
            result = ResolveCallbackInit((CallbackInitHandle*)p_pManagedInstance);
        }

        return (result);
    }

    [SecuritySafeCritical]
    internal static unsafe IInteropCallbackInit ResolveCallbackInit(CallbackInitHandle* s) {
        // The target is cast to the interface, so any object implementing IInteropCallbackInit is
        // accepted, whatever handle kind holds it.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        return (IInteropCallbackInit)(gcHandle.Target);
    }

    /// <summary>
    /// Message hook for the hosted window. WM_GETDLGCODE is answered with the arrow, tab, all-keys
    /// and char flags, so the host's dialog handling passes those keys to the hosted content
    /// instead of using them for navigation. For any other message, handled keeps its incoming
    /// value and zero is returned.
    /// </summary>
    internal static IntPtr HandleWindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
        const int WmGetDlgCode = 0x0087;
        const int DlgcWantArrows = 0x0001;
        const int DlgcWantTab = 0x0002;
        const int DlgcWantAllKeys = 0x0004;
        const int DlgcWantChars = 0x0080;

        if (msg == WmGetDlgCode) {
            handled = true;
            return new IntPtr(DlgcWantArrows | DlgcWantTab | DlgcWantAllKeys | DlgcWantChars);
        }
        return IntPtr.Zero;
    }

    /// <summary>
    /// Clears the HwndSource slot before freeing the GCHandle and deleting the block; returns false
    /// when the slot was already empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseHwndSource(CInteropManager* s) {
        void** pSlot = (void**)((byte*)s + InteropHwndSourceOffset);
        HwndSourceHandle* pCTemp = (HwndSourceHandle*)*pSlot;
        bool result = false;
        if (pCTemp != null) {
            *pSlot = null;
            FreeHwndSourceHandle(pCTemp);
            delete((void*)pCTemp);

            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Bit-0 rule as in DisposeViewModelHandle, for an HwndSource handle.
    /// </summary>
    internal static unsafe void* DisposeHwndSourceHandle(HwndSourceHandle* s, uint t) {
        FreeHwndSourceHandle(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// Moves the window in the manager's HWND slot, but only if HwndSource.FromHwnd finds an
    /// HwndSource for it. With an empty slot, or a window without one, nothing moves and false is
    /// returned. The final argument 1 asks MoveWindow to repaint.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MoveHostedWindow(CInteropManager* s, int p_iX, int p_iY, int p_iWidth, int p_iHeight) {
        void* pHwnd = *(void**)((byte*)s + InteropHwndOffset);
        bool result = false;
        if (pHwnd != null) {
            IntPtr hWnd = new IntPtr(pHwnd);
            HwndSource hWndSource = HwndSource.FromHwnd(hWnd);
            if (hWndSource != null) {
                MoveWindow(pHwnd, p_iX, p_iY, p_iWidth, p_iHeight, 1);
                result = true;
            }
        }

        return (result);
    }

    /// <summary>
    /// Shallow copy of the implementation pointer, as in CopyProxyHandle.
    /// </summary>
    internal static unsafe CControllerViewWrapper* CopyControllerViewHandle(CControllerViewWrapper* s, CControllerViewWrapper* t) {
        *(void**)((byte*)s + WrapperImplOffset) = *(void**)((byte*)t + WrapperImplOffset);
        return s;
    }

    /// <summary>
    /// Forwards to DestroyControllerView on the wrapper's manager; returns false for a null manager
    /// or a failed destroy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CloseControllerView(CControllerViewWrapper* s) {
        CInteropManager* pImpl = *(CInteropManager**)((byte*)s + WrapperImplOffset);
        bool result = false;

        if (pImpl != null && DestroyControllerView(pImpl)) {
            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Forwards to SetControllerVisibility on the wrapper's manager, passing p_nCmdShow through
    /// unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShowControllerView(CControllerViewWrapper* s, int p_nCmdShow) {
        CInteropManager* pImpl = *(CInteropManager**)((byte*)s + WrapperImplOffset);
        bool result = false;

        if (pImpl != null && SetControllerVisibility(pImpl, p_nCmdShow)) {
            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Same checks and move as MoveHostedWindow, reached through the wrapper's implementation
    /// pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool MoveControllerView(CControllerViewWrapper* s, int p_iX, int p_iY, int p_iWidth, int p_iHeight) {
        CInteropManager* pTool = *(CInteropManager**)((byte*)s + WrapperImplOffset);
        bool result = false;
        if (pTool != null) {
            void* pHwnd = *(void**)((byte*)pTool + InteropHwndOffset);
            if (pHwnd != null) {
                IntPtr hWnd = new IntPtr(pHwnd);
                HwndSource hWndSource = HwndSource.FromHwnd(hWnd);
                if (hWndSource != null) {
                    MoveWindow(pHwnd, p_iX, p_iY, p_iWidth, p_iHeight, 1);
                    result = true;
                }
            }
        }

        return (result);
    }

    /// <summary>
    /// Stores a GCHandle to the HwndSource so it stays alive while the native side holds the block.
    /// </summary>
    internal static unsafe HwndSourceHandle* SetHwndSourceHandle(HwndSourceHandle* s, HwndSource t) {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHwndSourceHandle(HwndSourceHandle* s) {
        // Frees the HwndSource's GCHandle and nulls the stored pointer; the HwndSource object
        // itself is not disposed here.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        gcHandle.Free();
        *(void**)s = null;
    }

    /// <summary>
    /// Reads the view slot; returns null when no view was created.
    /// </summary>
    internal static unsafe ControllerView GetControllerView(CInteropManager* s) {
        void* pTool = *(void**)((byte*)s + InteropViewOffset);
        ControllerView result = null;
        if (pTool != null) {
            result = ResolveControllerView((ControllerViewHandle*)pTool);
        }

        return (result);
    }

    /// <summary>
    /// Needs both the HwndSource slot and the view slot filled; otherwise nothing is released and
    /// false is returned. The view handle is freed first, then the HwndSource handle, and the
    /// result comes from ReleaseHwndSource.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DestroyControllerView(CInteropManager* s) {
        void* pRootVisualProxy = *(void**)((byte*)s + InteropHwndSourceOffset);
        void** pViewSlot = (void**)((byte*)s + InteropViewOffset);
        bool result = false;
        if (pRootVisualProxy != null && *pViewSlot != null) {
            ControllerViewHandle* pCTemp = (ControllerViewHandle*)*pViewSlot;
            *pViewSlot = null;
            FreeControllerViewHandle(pCTemp);
            delete((void*)pCTemp);

            result = ReleaseHwndSource(s);
        }

        return (result);
    }

    /// <summary>
    /// Shows or hides the native window first, then mirrors the state onto the WPF view. Any
    /// nonzero p_nCmdShow makes it Visible and 0 makes it Hidden: 5 gives Visible, 0 gives Hidden.
    /// Returns true only if both slots are set and the view resolves, and ShowWindow has already
    /// run by the time the view is checked.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetControllerVisibility(CInteropManager* s, int p_nCmdShow) {
        void* _hWnd = *(void**)((byte*)s + InteropHwndOffset);
        void* pManagedWindow = *(void**)((byte*)s + InteropViewOffset);
        bool result = false;
        if (_hWnd != null && pManagedWindow != null) {
            ShowWindow(_hWnd, p_nCmdShow);
            ControllerView pCastWindowInstance = ResolveControllerView((ControllerViewHandle*)pManagedWindow);

            if (pCastWindowInstance != null) {
                if (p_nCmdShow != 0) {
                    pCastWindowInstance.Visibility = Visibility.Visible;
                }
                else {
                    pCastWindowInstance.Visibility = Visibility.Hidden;
                }

                result = true;
            }
        }

        return (result);
    }

    /// <summary>
    /// Resolves a ControllerView from a raw handle pointer; null input gives null.
    /// </summary>
    internal static unsafe ControllerView GetControllerViewFromPointer(CInteropManager* s, void* p_pManagedInstance) {
        ControllerView result = null;

        if (p_pManagedInstance != null) {
            result = ResolveControllerView((ControllerViewHandle*)p_pManagedInstance);
        }

        return (result);
    }

    /// <summary>
    /// Creates the WPF view hidden and makes it the RootVisual of the HwndSource. The HwndSource
    /// slot must therefore already hold a handle, because GetHwndSource dereferences it without a
    /// null check. Like the other Create helpers, it returns false and does nothing when the target
    /// slot is already set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateControllerView(CInteropManager* s, void** p_rpManagedInstance) {
        bool result = false;
        if (*p_rpManagedInstance == null) {
            ControllerView pInstance = new ControllerView();
            if (pInstance != null) {
                // Set before the view is attached, so it stays hidden until
                // SetControllerVisibility shows it.
                pInstance.Visibility = Visibility.Hidden;
                GetHwndSource(*(HwndSourceHandle**)((byte*)s + InteropHwndSourceOffset)).RootVisual = (Visual)pInstance;
                ControllerViewHandle* pCTemp2 = (ControllerViewHandle*)@new(4u);
                ControllerViewHandle* pHandle = null;
                bool constructed = false;
                // Deletes the block if storing the GCHandle throws; otherwise ownership of the
                // block passes to the slot.
                try {
                    if (pCTemp2 != null) {
                        pHandle = SetControllerViewHandle(pCTemp2, pInstance);
                    }
                    constructed = true;
                }
                finally {
                    if (!constructed) {
                        delete((void*)pCTemp2);
                    }
                }

                *p_rpManagedInstance = pHandle;
                result = true;
            }
        }

        return (result);
    }

    /// <summary>
    /// Clears the given slot and frees its view handle; unlike DestroyControllerView, it leaves the
    /// HwndSource untouched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseControllerView(CInteropManager* s, void** p_rpManagedInstance) {
        ControllerViewHandle* pCTemp = (ControllerViewHandle*)*p_rpManagedInstance;
        bool result = false;
        if (pCTemp != null) {
            *p_rpManagedInstance = null;
            FreeControllerViewHandle(pCTemp);
            delete((void*)pCTemp);

            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Bit-0 rule as in DisposeViewModelHandle, for a view handle.
    /// </summary>
    internal static unsafe void* DisposeControllerViewHandle(ControllerViewHandle* s, uint t) {
        FreeControllerViewHandle(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// Reads the block's GCHandle; the block must be non-null and hold a live handle to an
    /// HwndSource.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe HwndSource GetHwndSource(HwndSourceHandle* s) {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        return (HwndSource)(gcHandle.Target);
    }

    /// <summary>
    /// A normal GCHandle keeps the view alive until FreeControllerViewHandle releases it.
    /// </summary>
    internal static unsafe ControllerViewHandle* SetControllerViewHandle(ControllerViewHandle* s, ControllerView t) {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeControllerViewHandle(ControllerViewHandle* s) {
        // Frees the handle and nulls the stored pointer; this does not detach the view from the
        // HwndSource.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        gcHandle.Free();
        *(void**)s = null;
    }

    [SecuritySafeCritical]
    internal static unsafe ControllerView ResolveControllerView(ControllerViewHandle* s) {
        // Valid only while the handle is allocated; the target must be a ControllerView.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        return (ControllerView)(gcHandle.Target);
    }

    /// <summary>
    /// The label is destroyed without being read.
    /// </summary>
    internal static unsafe void ReleaseCallbackLabel(CIControllerViewModelCallback* s, CInteropString* p_label) {
        DestroyInteropString(p_label);
    }

    /// <summary>
    /// No-op: function id changes are ignored.
    /// </summary>
    internal static unsafe void OnFunctionIdChanged(CIControllerViewModelCallback* s, int p_lOldFunctionId, int p_lNewFunctionId) {
    }

    /// <summary>
    /// No-op: the reset notification is ignored.
    /// </summary>
    internal static unsafe void OnCallbackReset(CIControllerViewModelCallback* s) {
    }

    /// <summary>
    /// Reports every function as not handled, whatever the id or showMsg.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryHandleFunction(CIControllerViewModelCallback* s, int p_lFunctionId, [MarshalAs(UnmanagedType.U1)] bool showMsg) {
        return false;
    }

    /// <summary>
    /// Reports every function as disabled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFunctionEnabled(CIControllerViewModelCallback* s, int p_lFunctionId) {
        return false;
    }

    /// <summary>
    /// Returns s; nothing is copied from t.
    /// </summary>
    internal static unsafe CISampleElvetraCallback* AssignSampleCallback(CISampleElvetraCallback* s, CISampleElvetraCallback* t) {
        return (s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HandleSampleCallback(CISampleElvetraCallback* s, int p_lValue, CInteropString* p_Text, int* p_rlReturnValue, CInteropString* p_rReturnText) {
        // p_Text goes to DestroyInteropString, and the output parameters are left untouched, so callers must not
        // read them after this returns false.
        DestroyInteropString(p_Text);

        return (false);
    }

    /// <summary>
    /// new string(char*) reads up to the first '\0', so the native buffer must be terminated; a
    /// null pointer in the slot gives null rather than an empty string.
    /// </summary>
    internal static unsafe string ReadNullableString(char** _from_object) {
        char* _InternalString = *_from_object;
        return _InternalString == null ? null : new string(_InternalString);
    }

    /// <summary>
    /// Behaves the same as ReadNullableString.
    /// </summary>
    internal static unsafe string ReadOptionalString(char** _from_object) {
        char* _InternalString = *_from_object;
        string _GC_Var = _InternalString == null ? null : new string(_InternalString);
        return (_GC_Var);
    }

    /// <summary>
    /// A null buffer gives null; otherwise the chars up to the terminator become the result.
    /// </summary>
    internal static unsafe string ReadInteropString(CInteropString* p_rValue) {
        char* pCopyString = GetInteropStringBuffer(p_rValue);
        // The chars returned by GetInteropStringBuffer are copied into a new managed string that does not depend on
        // the native buffer afterwards.
        return pCopyString == null ? null : new string(pCopyString);
    }

    /// <summary>
    /// Shallow copy of the implementation pointer, as in CopyProxyHandle.
    /// </summary>
    internal static unsafe CSampleElvetraClassWrapper* AssignSampleHandle(CSampleElvetraClassWrapper* s, CSampleElvetraClassWrapper* t) {
        *(void**)((byte*)s + WrapperImplOffset) = *(void**)((byte*)t + WrapperImplOffset);
        return s;
    }

    /// <summary>
    /// Runs DestructSampleElvetraClassWrapper, then frees the wrapper's own memory only when bit 0
    /// of t is set.
    /// </summary>
    internal static unsafe void* DisposeSampleHandle(CSampleElvetraClassWrapper* s, uint t) {
        DestructSampleElvetraClassWrapper(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// Sample counterpart of EnsureViewModel: fills offset 0 with a SampleElvetraClass handle, or
    /// returns false if the slot is occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureSampleClass(CInteropManager* s) {
        bool result = true;

        if (!CreateSampleClassHandle(s, (void**)s)) {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// Fills the callback slot with a sample callback handle, or returns false if the slot is
    /// occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureSampleCallback(CInteropManager* s) {
        bool result = true;

        if (!CreateSampleCallbackHandle(s, (void**)((byte*)s + InteropCallbackOffset))) {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// Same order as ReleaseViewModel: reset the callback interface of slot 0's target, then clear
    /// and free the slot; false when the slot is empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSampleClass(CInteropManager* s) {
        bool result = true;
        void* pCTemp = *(void**)s;
        IInteropCallbackInit pCallbackInit = null;
        if (pCTemp != null)
        {
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCTemp);
        }

        if (pCallbackInit != null)
        {
            pCallbackInit.ResetCallbackInterface();
        }

        SampleClassHandle* pCTemp3 = *(SampleClassHandle**)s;
        if (pCTemp3 != null)
        {
            *(void**)s = null;
            FreeSampleClassHandle(pCTemp3);
            delete((void*)pCTemp3);
        }
        else
        {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// Clears the callback slot before ReleaseManagedHandle and delete; returns false when the slot
    /// was already empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSampleCallback(CInteropManager* s) {
        bool result = true;
        void** pSlot = (void**)((byte*)s + InteropCallbackOffset);
        ManagedHandle* pCTemp = (ManagedHandle*)*pSlot;
        if (pCTemp != null)
        {
            *pSlot = null;
            ReleaseManagedHandle(pCTemp);
            delete((void*)pCTemp);
        }
        else
        {
            result = false;
        }

        return (result);
    }

    /// <summary>
    /// Returns null for an empty slot 0, otherwise the SampleElvetraClass behind it.
    /// </summary>
    internal static unsafe SampleElvetraClass GetSampleClass(CInteropManager* s) {
        void* pInstance = *(void**)s;
        SampleElvetraClass result = null;

        if (pInstance != null) {
            result = ResolveSampleClass((SampleClassHandle*)pInstance);
        }

        return (result);
    }

    /// <summary>
    /// Same create pattern as CreateViewModelHandle, with a SampleElvetraClass.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateSampleClassHandle(CInteropManager* s, void** p_rpManagedInstance) {
        bool result = false;
        if (*p_rpManagedInstance == null) {
            SampleElvetraClass pInstance = new SampleElvetraClass();
            SampleClassHandle* pCTemp2 = (SampleClassHandle*)@new(4u);
            SampleClassHandle* pHandle = null;
            bool constructed = false;
            try {
                if (pCTemp2 != null) {
                    pHandle = SetSampleClassHandle(pCTemp2, pInstance);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)pCTemp2);
                }
            }

            *p_rpManagedInstance = pHandle;
            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Same create pattern, holding the SampleElvetraClassCallbackWrapper through a ManagedHandle
    /// block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateSampleCallbackHandle(CInteropManager* s, void** p_rpManagedInstance) {
        bool result = false;
        if (*p_rpManagedInstance == null) {
            SampleElvetraClassCallbackWrapper pInstance = new SampleElvetraClassCallbackWrapper();
            ManagedHandle* pCTemp2 = (ManagedHandle*)@new(4u);
            ManagedHandle* pHandle = null;
            bool constructed = false;
            try {
                if (pCTemp2 != null) {
                    pHandle = SetSampleCallbackHandle(pCTemp2, pInstance);
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    delete((void*)pCTemp2);
                }
            }

            *p_rpManagedInstance = pHandle;
            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Works like ResetCallbackHandle: it only resets, and the handle stays allocated.
    /// </summary>
    internal static unsafe void ResetSampleCallbackHandle(CInteropManager* s, void** p_rpManagedInstance) {
        void* pCTemp = *p_rpManagedInstance;
        IInteropCallbackInit pCallbackInit = null;
        if (pCTemp != null)
        {
            pCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pCTemp);
        }

        if (pCallbackInit != null)
        {
            pCallbackInit.ResetCallbackInterface();
        }
    }

    /// <summary>
    /// Clears the slot, frees the sample handle and deletes the block; returns false for an empty
    /// slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSampleClassHandle(CInteropManager* s, void** p_rpManagedInstance) {
        SampleClassHandle* pCTemp = (SampleClassHandle*)*p_rpManagedInstance;
        bool result = false;
        if (pCTemp != null) {
            *p_rpManagedInstance = null;
            FreeSampleClassHandle(pCTemp);
            delete((void*)pCTemp);

            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Clears the slot before ReleaseManagedHandle and delete; returns false for an empty slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseSampleCallbackPointer(CInteropManager* s, void** p_rpManagedInstance) {
        ManagedHandle* pCTemp = (ManagedHandle*)*p_rpManagedInstance;
        bool result = false;
        if (pCTemp != null) {
            *p_rpManagedInstance = null;
            ReleaseManagedHandle(pCTemp);
            delete((void*)pCTemp);

            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Null-tolerant resolve of a raw sample handle pointer.
    /// </summary>
    internal static unsafe SampleElvetraClass GetSampleClassFromPointer(CInteropManager* s, void* p_pManagedInstance) {
        SampleElvetraClass result = null;

        if (p_pManagedInstance != null) {
            result = ResolveSampleClass((SampleClassHandle*)p_pManagedInstance);
        }

        return (result);
    }

    /// <summary>
    /// Bit-0 rule for a sample handle: the GCHandle is freed, and the block is freed too when bit 0
    /// of t is set.
    /// </summary>
    internal static unsafe void* DisposeSampleClassHandle(SampleClassHandle* s, uint t) {
        FreeSampleClassHandle(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// Bit-0 rule for a sample callback block, released through ReleaseManagedHandle.
    /// </summary>
    internal static unsafe void* DisposeSampleCallbackHandle(ManagedHandle* s, uint t) {
        ReleaseManagedHandle(s);
        if ((t & 0x01) != 0) {
            delete((void*)s);
        }
        return (void*)s;
    }

    /// <summary>
    /// Stores a GCHandle to the sample instance in the block's first pointer.
    /// </summary>
    internal static unsafe SampleClassHandle* SetSampleClassHandle(SampleClassHandle* s, SampleElvetraClass t) {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeSampleClassHandle(SampleClassHandle* s) {
        // Frees the handle and nulls the stored pointer, like the other Free helpers.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        gcHandle.Free();
        *(void**)s = null;
    }

    [SecuritySafeCritical]
    internal static unsafe SampleElvetraClass ResolveSampleClass(SampleClassHandle* s) {
        // Valid only while the handle is allocated; the target must be a SampleElvetraClass.
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)s));
        return (SampleElvetraClass)(gcHandle.Target);
    }

    /// <summary>
    /// Stores a GCHandle to the callback wrapper; the block is later released by
    /// ReleaseManagedHandle rather than by a type-specific Free helper.
    /// </summary>
    internal static unsafe ManagedHandle* SetSampleCallbackHandle(ManagedHandle* s, SampleElvetraClassCallbackWrapper t) {
        *(void**)s = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return s;
    }
}
