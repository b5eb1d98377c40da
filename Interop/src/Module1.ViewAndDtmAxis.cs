using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using CommonNetLib.InteropFramework.Interfaces;
using CommonWinNetLib.InteropFramework;
using ObdeVik.Controls.ControllerView;
using ObdeVik.ManagedProxy.DtmAxis;

internal unsafe partial class Module1
{
    #region Target: callback hand-over

    /// <summary>
    /// Hands the callback wrapper in the slot at offset 16 its native object and gives it to the
    /// managed instance in the slot at offset 0 through InitCallbackInterface. Returns false when
    /// either slot is empty or the instance refuses the callback.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitCallbackInterface(CInteropManager* s, CInteropWrapper* p_pInteropWrapper)
    {
        void* pInstance = *(void**)s;
        void* pCallback = *(void**)((byte*)s + InteropCallbackOffset);
        bool result = false;
        if (pInstance != null && pCallback != null)
        {
            InteropCallbackWrapper wrapper = (InteropCallbackWrapper)GCHandle.FromIntPtr(new IntPtr(*(void**)pCallback)).Target;
            wrapper.SetInteropWrapper(new IntPtr(p_pInteropWrapper));
            result = ResolveCallbackInit((CallbackInitHandle*)pInstance).InitCallbackInterface(wrapper);
        }

        return (result);
    }

    #endregion

    #region Target: ObdeVik.Controls.ControllerView

    /// <summary>
    /// Creates the child window that hosts the controller view under p_hWndParent: its HwndSource
    /// goes to the slot at offset 8 and its window handle to offset 4. An occupied slot is left
    /// alone and false is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateHostedHwndSource(CInteropManager* s, void* p_hWndParent, int p_iX, int p_iY, int p_iWidth, int p_iHeight)
    {
        const int WsChildVisible = 0x50000000;
        void** pSlot = (void**)((byte*)s + InteropHwndSourceOffset);
        bool result = false;
        if (*pSlot == null)
        {
            HwndSourceParameters parameters = new HwndSourceParameters("ControllerView", p_iWidth, p_iHeight);
            parameters.ParentWindow = new IntPtr(p_hWndParent);
            parameters.WindowStyle = WsChildVisible;
            parameters.PositionX = p_iX;
            parameters.PositionY = p_iY;
            HwndSource hWndSource = new HwndSource(parameters);
            hWndSource.AddHook(HandleWindowMessage);
            HwndSourceHandle* pCTemp2 = (HwndSourceHandle*)@new(4u);
            if (pCTemp2 != null)
            {
                *pSlot = SetHwndSourceHandle(pCTemp2, hWndSource);
            }

            *(void**)((byte*)s + InteropHwndOffset) = hWndSource.Handle.ToPointer();
            result = true;
        }

        return (result);
    }

    /// <summary>
    /// Creates the controller view into the slot at offset 12, as the root of the hosted window.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureControllerView(CInteropManager* s)
    {
        return CreateControllerView(s, (void**)((byte*)s + InteropViewOffset));
    }

    /// <summary>
    /// Passes the view at offset 12 and the controller of p_pDtmController to the view model at
    /// offset 0, which then becomes the view's data context.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitViewModel(CInteropManager* s, CInteropManager* p_pDtmController)
    {
        ControllerViewModel pViewModel = GetViewModel(s);
        ControllerView pView = GetControllerView(s);
        bool result = false;
        if (pViewModel != null && pView != null)
        {
            pViewModel.InitView(pView);
            result = pViewModel.InitDtmController(GetDtmControllerProxy(p_pDtmController));
            pView.DataContext = pViewModel;
        }

        return (result);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShowViewModelFunction(CInteropManager* s, int p_lFunctionId)
    {
        ControllerViewModel pViewModel = GetViewModel(s);
        return pViewModel != null && pViewModel.ShowView(p_lFunctionId);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LoadViewModelParameterDictionary(CInteropManager* s)
    {
        ControllerViewModel pViewModel = GetViewModel(s);
        return pViewModel != null && pViewModel.LoadParameterDictionary();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitViewModelParameterConnections(CInteropManager* s)
    {
        ControllerViewModel pViewModel = GetViewModel(s);
        return pViewModel != null && pViewModel.InitParameterConnections();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseViewModelParameterConnections(CInteropManager* s)
    {
        ControllerViewModel pViewModel = GetViewModel(s);
        return pViewModel != null && pViewModel.ReleaseParameterConnections();
    }

    #endregion

    #region Target: ObdeVik.ManagedProxy.DtmAxis.DtmAxisProxy

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitDtmAxisProxy(CInteropManager* s)
    {
        return CreateDtmAxisProxy(s, (void**)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InitDtmAxisCallback(CInteropManager* s)
    {
        return CreateDtmAxisCallback(s, (void**)((byte*)s + InteropCallbackOffset));
    }

    /// <summary>
    /// Resets the callback interface, then frees and deletes the proxy cell at offset 0. Returns
    /// false when that slot was empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmAxisProxy(CInteropManager* s)
    {
        ResetDtmAxisCallback(s, (void**)s);
        return ReleaseDtmAxisProxyHandle(s, (void**)s);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmAxisCallback(CInteropManager* s)
    {
        return ReleaseDtmAxisCallbackHandle(s, (void**)((byte*)s + InteropCallbackOffset));
    }

    /// <summary>
    /// Creates the axis proxy into an empty slot; an occupied slot is left alone and false is
    /// returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDtmAxisProxy(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool result = false;
        if (*p_rpManagedInstance == null)
        {
            DtmAxisProxy pInstance = new DtmAxisProxy();
            ProxyHandle2* pCTemp2 = (ProxyHandle2*)@new(4u);
            *p_rpManagedInstance = pCTemp2 == null ? null : SetProxyHandle(pCTemp2, pInstance);
            result = true;
        }

        return (result);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CreateDtmAxisCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        bool result = false;
        if (*p_rpManagedInstance == null)
        {
            DtmAxisProxyCallbackWrapper pInstance = new DtmAxisProxyCallbackWrapper();
            CallbackHandle* pCTemp2 = (CallbackHandle*)@new(4u);
            *p_rpManagedInstance = pCTemp2 == null ? null : SetDtmAxisCallbackHandle(pCTemp2, pInstance);
            result = true;
        }

        return (result);
    }

    internal static unsafe void ResetDtmAxisCallback(CInteropManager* s, void** p_rpManagedInstance)
    {
        IInteropCallbackInit pCallbackInit = *p_rpManagedInstance == null ? null : ResolveCallbackInit((CallbackInitHandle*)*p_rpManagedInstance);
        if (pCallbackInit != null)
        {
            pCallbackInit.ResetCallbackInterface();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmAxisProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        ProxyHandle2* pCTemp = (ProxyHandle2*)*p_rpManagedInstance;
        bool result = false;
        if (pCTemp != null)
        {
            *p_rpManagedInstance = null;
            ReleaseProxyHandle(pCTemp, 1u);
            result = true;
        }

        return (result);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseDtmAxisCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
        CallbackHandle* pCTemp = (CallbackHandle*)*p_rpManagedInstance;
        bool result = false;
        if (pCTemp != null)
        {
            *p_rpManagedInstance = null;
            ReleaseCallbackHandle(pCTemp, 1u);
            result = true;
        }

        return (result);
    }

    internal static unsafe DtmAxisProxy GetDtmAxis(CInteropManager* s)
    {
        return GetDtmAxisFromPointer(s, *(void**)s);
    }

    internal static unsafe DtmAxisProxy GetDtmAxisFromPointer(CInteropManager* s, void* p_pManagedInstance)
    {
        return p_pManagedInstance == null ? null : GetDtmAxisProxy((ProxyHandle2*)p_pManagedInstance);
    }

    #endregion
}
