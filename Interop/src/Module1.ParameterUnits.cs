#pragma warning disable 1591
using CommonNetLib.InteropFramework.Interfaces;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units;
internal static unsafe partial class Module1
{
  /// <summary>
  /// Copies only the 32-bit field at byte offset 4 of t into s and returns s so assignments can
  /// chain; if t holds 7 there, s holds 7 afterwards, and every other byte of s is left as it was.
  /// </summary>
  internal static CStructuredParameterEntryProxyWrapper* AssignStructuredParameterEntryProxyWrapper(CStructuredParameterEntryProxyWrapper* s, CStructuredParameterEntryProxyWrapper* t)
  {
    *(int*) ((byte*) s + 4) = *(int*) ((byte*) t + 4);
    return s;
  }

  /// <summary>
  /// Runs the destroy step on s, then frees s's memory only when bit 0 of t is set. With t = 1 or 3
  /// the wrapper is destroyed and freed; with t = 0 or 2 it is only destroyed, and its memory stays
  /// with whoever owns it. s is returned either way, but after a free it must not be dereferenced.
  /// </summary>
  internal static void* DeleteStructuredParameterEntryProxyWrapper(CStructuredParameterEntryProxyWrapper* s, uint t)
  {
    DestroyStructuredParameterEntryProxyWrapper(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// Passes s itself as the slot address because the proxy slot sits at offset 0 of the manager.
  /// The result is just AllocStructuredProxy's: false when the slot already held a handle, which is
  /// then left untouched.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreateStructuredProxy(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocStructuredProxy(s, (void**) s);
    if (!hmm)
      flag = false;
    return flag;
  }

  /// <summary>
  /// Same as CreateStructuredProxy, but fills the callback-wrapper slot at byte offset 16.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreateStructuredCallback(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocStructuredCallback(s, (void**) ((byte*) s + 16));
    if (!hmm)
      flag = false;
    return flag;
  }

  /// <summary>
  /// Tears down slot 0 in a fixed order. First the slot value is resolved as a callback-init handle
  /// and ResetCallbackInterface is called on it, while the proxy is still alive. Then the slot is
  /// zeroed, and only then are the GCHandle and its block freed. Zeroing before freeing makes a
  /// repeated call see 0 and return false instead of freeing the same handle twice.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleaseStructuredProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    IInteropCallbackInit interopManagedCallbackInit = (IInteropCallbackInit) null;
    if (local != null)
      interopManagedCallbackInit = ResolveCallbackInit((CallbackInitHandle*) local);
    if (interopManagedCallbackInit != null)
      interopManagedCallbackInit.ResetCallbackInterface();
    // The slot is read again after the reset step, and this fresh value decides whether anything
    // is freed.
    int local1 = *(int*) s;
    bool flag;
    if (local1 != 0)
    {
      StructuredProxyHandle* local2 = (StructuredProxyHandle*) local1;
      *((int*) s) = 0;
      if (local2 != null)
      {
        FreeStructuredProxyHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Empties the callback slot at offset 16 with no reset step. It zeroes the slot before freeing
  /// the handle and block, and returns false when the slot was already 0.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleaseStructuredCallback(CInteropManager* s)
  {
    uint local1 = (uint) *(int*) ((byte*) s + 16);
    bool flag;
    if (local1 != 0U)
    {
      StructuredCallbackHandle* local2 = (StructuredCallbackHandle*) local1;
      *(int*) ((byte*) s + 16) = 0;
      if (local2 != null)
      {
        FreeStructuredCallbackHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Returns the proxy behind slot 0, or null when the slot is 0. Nothing is freed, so the handle
  /// keeps the object alive until a Release or Delete call.
  /// </summary>
  internal static StructuredParameterEntryProxy GetStructuredProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    StructuredParameterEntryProxy parameterEntryProxy = (StructuredParameterEntryProxy) null;
    if (local != null)
      parameterEntryProxy = GetStructuredProxyTarget((StructuredProxyHandle*) local);
    return parameterEntryProxy;
  }

  /// <summary>
  /// Acts only when the slot reads 0, so a live handle is never overwritten. A full slot gives
  /// false. Otherwise it creates a new proxy, wraps it in a GCHandle stored in a fresh 4-byte
  /// block, and writes the block's address into the slot. The handle keeps the proxy from being
  /// collected while native code holds only an integer.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool AllocStructuredProxy(CInteropManager* s, void** p_rpManagedInstance)
  {
    bool flag1 = false;
    if (*(int*) p_rpManagedInstance == 0)
    {
      StructuredParameterEntryProxy target = new StructuredParameterEntryProxy();
      // Four bytes is exactly the one int the block stores: the GCHandle value.
      StructuredProxyHandle* local1 = (StructuredProxyHandle*) @new(4U);
      bool flag2 = false;
      StructuredProxyHandle* local2;
      // flag2 is set at the end of both branches. So the finally deletes the block only if an
      // exception escapes before the handle is stored, for example from GCHandle.Alloc. The
      // exception still propagates, and the slot is never written.
      try
      {
        if (local1 != null)
        {
          IntPtr local4 = (IntPtr) GCHandle.Alloc((object) target);
          *(int*) local1 = (int) local4.ToPointer();
          local2 = local1;
          flag2 = true;
        }
        else
        {
          // When @new yields null, the slot is written with 0 but the method still returns true. A
          // caller that needs the proxy should check the slot itself rather than rely on the
          // result.
          local2 = null;
          flag2 = true;
        }
      }
      finally
      {
        if (!flag2)
          delete((void*) local1);
      }
      *(int*) p_rpManagedInstance = (int) local2;
      flag1 = true;
    }
    return flag1;
  }

  /// <summary>
  /// Works like AllocStructuredProxy, but the handle targets a new
  /// StructuredParameterEntryProxyCallbackWrapper; the slot address comes from the caller.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool AllocStructuredCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    bool flag1 = false;
    if (*(int*) p_rpManagedInstance == 0)
    {
      StructuredParameterEntryProxyCallbackWrapper target = new StructuredParameterEntryProxyCallbackWrapper();
      StructuredCallbackHandle* local1 = (StructuredCallbackHandle*) @new(4U);
      bool flag2 = false;
      StructuredCallbackHandle* local2;
      try
      {
        if (local1 != null)
        {
          IntPtr local4 = (IntPtr) GCHandle.Alloc((object) target);
          *(int*) local1 = (int) local4.ToPointer();
          local2 = local1;
          flag2 = true;
        }
        else
        {
          local2 = null;
          flag2 = true;
        }
      }
      finally
      {
        if (!flag2)
          delete((void*) local1);
      }
      *(int*) p_rpManagedInstance = (int) local2;
      flag1 = true;
    }
    return flag1;
  }

  /// <summary>
  /// Resolves the given slot as a callback-init handle and calls ResetCallbackInterface when that
  /// yields an object. The slot and handle stay in place, so this can run before
  /// DeleteStructuredProxyInstance. An empty slot does nothing.
  /// </summary>
  internal static void ResetStructuredCallbackInit(CInteropManager* s, void** p_rpManagedInstance)
  {
    void* local = (void*) *(int*) p_rpManagedInstance;
    IInteropCallbackInit interopManagedCallbackInit = (IInteropCallbackInit) null;
    if (local != null)
      interopManagedCallbackInit = ResolveCallbackInit((CallbackInitHandle*) local);
    if (interopManagedCallbackInit != null)
      interopManagedCallbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Works like ReleaseStructuredProxy on any slot address, but without the reset step. The slot is
  /// cleared before the handle and block are freed, and an empty slot returns false.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool DeleteStructuredProxyInstance(CInteropManager* s, void** p_rpManagedInstance)
  {
    uint local1 = (uint) (*(int*) p_rpManagedInstance);
    bool flag;
    if (local1 != 0U)
    {
      StructuredProxyHandle* local2 = (StructuredProxyHandle*) local1;
      *(int*) p_rpManagedInstance = 0;
      if (local2 != null)
      {
        FreeStructuredProxyHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Callback-wrapper counterpart of DeleteStructuredProxyInstance. It clears the slot, then frees
  /// the handle and its 4-byte block.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool DeleteStructuredCallbackInstance(CInteropManager* s, void** p_rpManagedInstance)
  {
    uint local1 = (uint) (*(int*) p_rpManagedInstance);
    bool flag;
    if (local1 != 0U)
    {
      StructuredCallbackHandle* local2 = (StructuredCallbackHandle*) local1;
      *(int*) p_rpManagedInstance = 0;
      if (local2 != null)
      {
        FreeStructuredCallbackHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Takes the handle pointer itself rather than a slot holding it. Null gives null, and ownership
  /// is not touched.
  /// </summary>
  internal static StructuredParameterEntryProxy GetStructuredProxyFrom(CInteropManager* s, void* p_pManagedInstance)
  {
    StructuredParameterEntryProxy parameterEntryProxy = (StructuredParameterEntryProxy) null;
    if (p_pManagedInstance != null)
      parameterEntryProxy = GetStructuredProxyTarget((StructuredProxyHandle*) p_pManagedInstance);
    return parameterEntryProxy;
  }

  internal static void* DeleteStructuredProxyHandle(StructuredProxyHandle* s, uint t)
  {
    FreeStructuredProxyHandle(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  internal static void* DeleteStructuredCallbackHandle(StructuredCallbackHandle* s, uint t)
  {
    FreeStructuredCallbackHandle(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// Puts a new GCHandle for t into the existing block s and returns s. Any value already in s is
  /// overwritten without being freed, so s must hold no live handle.
  /// </summary>
  internal static StructuredProxyHandle* InitStructuredProxyHandle(StructuredProxyHandle* s, StructuredParameterEntryProxy t)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) t);
    *((int*) s) = (int) intPtr.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the GCHandle whose value the block stores, then zeroes the block so it no longer names
  /// the object. The value must be a live handle, which is why callers check for 0 first.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static void FreeStructuredProxyHandle(StructuredProxyHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    ((GCHandle) ptr).Free();
    *(int*) s = 0;
  }

  /// <summary>
  /// Rebuilds the GCHandle from the stored int and casts its target to
  /// StructuredParameterEntryProxy. A target of an unrelated type makes the cast throw
  /// InvalidCastException, and a freed value must not be passed.
  /// </summary>
  [SecuritySafeCritical]
  internal static StructuredParameterEntryProxy GetStructuredProxyTarget(StructuredProxyHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    GCHandle gcHandle = (GCHandle) ptr;
    return (StructuredParameterEntryProxy) gcHandle.Target;
  }

  /// <summary>
  /// Same as InitStructuredProxyHandle for a callback wrapper. Block s must not already hold a live
  /// handle.
  /// </summary>
  internal static StructuredCallbackHandle* InitStructuredCallbackHandle(StructuredCallbackHandle* s, StructuredParameterEntryProxyCallbackWrapper t)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) t);
    *((int*) s) = (int) intPtr.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the callback wrapper's GCHandle and zeroes the block. The value must still be live.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static void FreeStructuredCallbackHandle(StructuredCallbackHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    ((GCHandle) ptr).Free();
    *(int*) s = 0;
  }

  /// <summary>
  /// Copies nothing and returns s, so assigning one of these callback objects to another changes no
  /// state.
  /// </summary>
  internal static CIParameterUnitsProxyCallback* AssignUnitsProxyCallback(CIParameterUnitsProxyCallback* s, CIParameterUnitsProxyCallback* t)
  {
    return s;
  }

  /// <summary>
  /// Like AssignStructuredParameterEntryProxyWrapper, copies only the int at byte offset 4 and
  /// returns s.
  /// </summary>
  internal static CParameterPhysicalQuantityProxyWrapper* AssignPhysicalQuantityProxyWrapper(CParameterPhysicalQuantityProxyWrapper* s, CParameterPhysicalQuantityProxyWrapper* t)
  {
    *(int*) ((byte*) s + 4) = *(int*) ((byte*) t + 4);
    return s;
  }

  /// <summary>
  /// Destroys s, then frees it only if bit 0 of t is set, and returns s.
  /// </summary>
  internal static void* DeletePhysicalQuantityProxyWrapper(CParameterPhysicalQuantityProxyWrapper* s, uint t)
  {
    DestroyPhysicalQuantityProxyWrapper(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// Copies only the int at byte offset 4 from t to s and returns s.
  /// </summary>
  internal static CParameterUnitsProxyWrapper* AssignUnitsProxyWrapper(CParameterUnitsProxyWrapper* s, CParameterUnitsProxyWrapper* t)
  {
    *(int*) ((byte*) s + 4) = *(int*) ((byte*) t + 4);
    return s;
  }

  /// <summary>
  /// Destroys s, then frees its memory only if bit 0 of t is set.
  /// </summary>
  internal static void* DeleteUnitsProxyWrapper(CParameterUnitsProxyWrapper* s, uint t)
  {
    DestroyUnitsProxyWrapper(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// The units family follows the same slot layout: slot 0 gets a ParameterUnitsProxy handle, and
  /// slot 16 a ParameterUnitsProxyCallbackWrapper handle.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreateUnitsProxy(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocUnitsProxy(s, (void**) s);
    if (!hmm)
      flag = false;
    return flag;
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreateUnitsCallback(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocUnitsCallback(s, (void**) ((byte*) s + 16));
    if (!hmm)
      flag = false;
    return flag;
  }

  /// <summary>
  /// Same order as ReleaseStructuredProxy: reset the callback interface, clear slot 0, free the
  /// handle, delete the block.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleaseUnitsProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    IInteropCallbackInit interopManagedCallbackInit = (IInteropCallbackInit) null;
    if (local != null)
      interopManagedCallbackInit = ResolveCallbackInit((CallbackInitHandle*) local);
    if (interopManagedCallbackInit != null)
      interopManagedCallbackInit.ResetCallbackInterface();
    int local1 = *(int*) s;
    bool flag;
    if (local1 != 0)
    {
      UnitsProxyHandle* local2 = (UnitsProxyHandle*) local1;
      *((int*) s) = 0;
      if (local2 != null)
      {
        FreeUnitsProxyHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleaseUnitsCallback(CInteropManager* s)
  {
    uint local1 = (uint) *(int*) ((byte*) s + 16);
    bool flag;
    if (local1 != 0U)
    {
      UnitsCallbackHandle* local2 = (UnitsCallbackHandle*) local1;
      *(int*) ((byte*) s + 16) = 0;
      if (local2 != null)
      {
        FreeUnitsCallbackHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Returns the ParameterUnitsProxy behind slot 0, or null for an empty slot, without freeing
  /// anything.
  /// </summary>
  internal static ParameterUnitsProxy GetUnitsProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    ParameterUnitsProxy parameterUnitsProxy = (ParameterUnitsProxy) null;
    if (local != null)
      parameterUnitsProxy = GetUnitsProxyTarget((UnitsProxyHandle*) local);
    return parameterUnitsProxy;
  }

  /// <summary>
  /// Reads slot 0 as a physical-quantity handle. The target must be a
  /// ParameterPhysicalQuantityProxy, such as one stored by AllocPhysicalQuantityProxy; an unrelated
  /// target type makes the cast throw. An empty slot gives null.
  /// </summary>
  internal static ParameterPhysicalQuantityProxy GetUnitsPhysicalQuantityProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    ParameterPhysicalQuantityProxy physicalQuantityProxy = (ParameterPhysicalQuantityProxy) null;
    if (local != null)
      physicalQuantityProxy = GetPhysicalQuantityProxyTarget((PhysicalQuantityProxyHandle*) local);
    return physicalQuantityProxy;
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool AllocUnitsProxy(CInteropManager* s, void** p_rpManagedInstance)
  {
    bool flag1 = false;
    if (*(int*) p_rpManagedInstance == 0)
    {
      ParameterUnitsProxy target = new ParameterUnitsProxy();
      UnitsProxyHandle* local1 = (UnitsProxyHandle*) @new(4U);
      bool flag2 = false;
      UnitsProxyHandle* local2;
      try
      {
        if (local1 != null)
        {
          IntPtr local4 = (IntPtr) GCHandle.Alloc((object) target);
          *(int*) local1 = (int) local4.ToPointer();
          local2 = local1;
          flag2 = true;
        }
        else
        {
          local2 = null;
          flag2 = true;
        }
      }
      finally
      {
        // Deletes the block only when an exception left flag2 false, so no block is lost on that
        // path.
        if (!flag2)
          delete((void*) local1);
      }
      *(int*) p_rpManagedInstance = (int) local2;
      flag1 = true;
    }
    return flag1;
  }

  /// <summary>
  /// Same as AllocUnitsProxy, but for a new ParameterUnitsProxyCallbackWrapper.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool AllocUnitsCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    bool flag1 = false;
    if (*(int*) p_rpManagedInstance == 0)
    {
      ParameterUnitsProxyCallbackWrapper target = new ParameterUnitsProxyCallbackWrapper();
      UnitsCallbackHandle* local1 = (UnitsCallbackHandle*) @new(4U);
      bool flag2 = false;
      UnitsCallbackHandle* local2;
      try
      {
        if (local1 != null)
        {
          IntPtr local4 = (IntPtr) GCHandle.Alloc((object) target);
          *(int*) local1 = (int) local4.ToPointer();
          local2 = local1;
          flag2 = true;
        }
        else
        {
          local2 = null;
          flag2 = true;
        }
      }
      finally
      {
        if (!flag2)
          delete((void*) local1);
      }
      *(int*) p_rpManagedInstance = (int) local2;
      flag1 = true;
    }
    return flag1;
  }

  /// <summary>
  /// Resets the callback interface resolved from the given slot, if any. The handle is not freed.
  /// </summary>
  internal static void ResetUnitsCallbackInit(CInteropManager* s, void** p_rpManagedInstance)
  {
    void* local = (void*) *(int*) p_rpManagedInstance;
    IInteropCallbackInit interopManagedCallbackInit = (IInteropCallbackInit) null;
    if (local != null)
      interopManagedCallbackInit = ResolveCallbackInit((CallbackInitHandle*) local);
    if (interopManagedCallbackInit != null)
      interopManagedCallbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Clears the given slot, then frees its units-proxy handle and block. An empty slot returns
  /// false.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool DeleteUnitsProxyInstance(CInteropManager* s, void** p_rpManagedInstance)
  {
    uint local1 = (uint) (*(int*) p_rpManagedInstance);
    bool flag;
    if (local1 != 0U)
    {
      UnitsProxyHandle* local2 = (UnitsProxyHandle*) local1;
      *(int*) p_rpManagedInstance = 0;
      if (local2 != null)
      {
        FreeUnitsProxyHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Clears the given slot, then frees its units callback handle and block. An empty slot returns
  /// false.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool DeleteUnitsCallbackInstance(CInteropManager* s, void** p_rpManagedInstance)
  {
    uint local1 = (uint) (*(int*) p_rpManagedInstance);
    bool flag;
    if (local1 != 0U)
    {
      UnitsCallbackHandle* local2 = (UnitsCallbackHandle*) local1;
      *(int*) p_rpManagedInstance = 0;
      if (local2 != null)
      {
        FreeUnitsCallbackHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Resolves a units-proxy handle pointer passed directly. Null gives null.
  /// </summary>
  internal static ParameterUnitsProxy GetUnitsProxyFrom(CInteropManager* s, void* p_pManagedInstance)
  {
    ParameterUnitsProxy parameterUnitsProxy = (ParameterUnitsProxy) null;
    if (p_pManagedInstance != null)
      parameterUnitsProxy = GetUnitsProxyTarget((UnitsProxyHandle*) p_pManagedInstance);
    return parameterUnitsProxy;
  }

  /// <summary>
  /// Resolves a handle pointer passed directly as a physical-quantity handle. Null gives null, and
  /// the target type rule of GetPhysicalQuantityProxyTarget applies.
  /// </summary>
  internal static ParameterPhysicalQuantityProxy GetUnitsPhysicalQuantityProxyFrom(CInteropManager* s, void* p_pManagedInstance)
  {
    ParameterPhysicalQuantityProxy physicalQuantityProxy = (ParameterPhysicalQuantityProxy) null;
    if (p_pManagedInstance != null)
      physicalQuantityProxy = GetPhysicalQuantityProxyTarget((PhysicalQuantityProxyHandle*) p_pManagedInstance);
    return physicalQuantityProxy;
  }

  /// <summary>
  /// Frees the handle's GCHandle, and frees the block too only when bit 0 of t is set.
  /// </summary>
  internal static void* DeleteUnitsProxyHandle(UnitsProxyHandle* s, uint t)
  {
    FreeUnitsProxyHandle(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// Same as DeleteUnitsProxyHandle for a units callback handle.
  /// </summary>
  internal static void* DeleteUnitsCallbackHandle(UnitsCallbackHandle* s, uint t)
  {
    FreeUnitsCallbackHandle(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// Stores a new GCHandle for t in block s. Any existing value is overwritten unfreed, so s must
  /// be empty.
  /// </summary>
  internal static UnitsProxyHandle* InitUnitsProxyHandle(UnitsProxyHandle* s, ParameterUnitsProxy t)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) t);
    *((int*) s) = (int) intPtr.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the units proxy's GCHandle and zeroes the block. The value must be live.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static void FreeUnitsProxyHandle(UnitsProxyHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    ((GCHandle) ptr).Free();
    *(int*) s = 0;
  }

  /// <summary>
  /// Rebuilds the handle and casts its target to ParameterUnitsProxy. Any other target type makes
  /// the cast throw.
  /// </summary>
  [SecuritySafeCritical]
  internal static ParameterUnitsProxy GetUnitsProxyTarget(UnitsProxyHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    GCHandle gcHandle = (GCHandle) ptr;
    return (ParameterUnitsProxy) gcHandle.Target;
  }

  /// <summary>
  /// Stores a new GCHandle for t in block s. s must not already hold a live handle.
  /// </summary>
  internal static UnitsCallbackHandle* InitUnitsCallbackHandle(UnitsCallbackHandle* s, ParameterUnitsProxyCallbackWrapper t)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) t);
    *((int*) s) = (int) intPtr.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the units callback's GCHandle and zeroes the block. The value must be live.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static void FreeUnitsCallbackHandle(UnitsCallbackHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    ((GCHandle) ptr).Free();
    *(int*) s = 0;
  }

  /// <summary>
  /// Rebuilds the handle and casts its target to ParameterPhysicalQuantityProxy. Any other target
  /// type makes the cast throw.
  /// </summary>
  [SecuritySafeCritical]
  internal static ParameterPhysicalQuantityProxy GetPhysicalQuantityProxyTarget(PhysicalQuantityProxyHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    GCHandle gcHandle = (GCHandle) ptr;
    return (ParameterPhysicalQuantityProxy) gcHandle.Target;
  }

  /// <summary>
  /// Assignment that copies nothing and returns s unchanged.
  /// </summary>
  internal static CIParameterPhysicalQuantityProxyCallback* AssignPhysicalQuantityProxyCallback(CIParameterPhysicalQuantityProxyCallback* s, CIParameterPhysicalQuantityProxyCallback* t)
  {
    return s;
  }

  /// <summary>
  /// Copies only the int at byte offset 4 from t to s and returns s.
  /// </summary>
  internal static CParameterUnitProxyWrapper* AssignParameterUnitProxyWrapper(CParameterUnitProxyWrapper* s, CParameterUnitProxyWrapper* t)
  {
    *(int*) ((byte*) s + 4) = *(int*) ((byte*) t + 4);
    return s;
  }

  /// <summary>
  /// Destroys s, then frees its memory only when bit 0 of t is set.
  /// </summary>
  internal static void* DeleteParameterUnitProxyWrapper(CParameterUnitProxyWrapper* s, uint t)
  {
    DestroyParameterUnitProxyWrapper(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// The physical-quantity family uses slot 0 for a ParameterPhysicalQuantityProxy handle and slot
  /// 16 for its callback wrapper.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreatePhysicalQuantityProxy(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocPhysicalQuantityProxy(s, (void**) s);
    if (!hmm)
      flag = false;
    return flag;
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreatePhysicalQuantityCallback(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocPhysicalQuantityCallback(s, (void**) ((byte*) s + 16));
    if (!hmm)
      flag = false;
    return flag;
  }

  /// <summary>
  /// Resets the callback interface, then clears slot 0 before freeing the handle and block. An
  /// empty slot gives false.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleasePhysicalQuantityProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    IInteropCallbackInit interopManagedCallbackInit = (IInteropCallbackInit) null;
    if (local != null)
      interopManagedCallbackInit = ResolveCallbackInit((CallbackInitHandle*) local);
    if (interopManagedCallbackInit != null)
      interopManagedCallbackInit.ResetCallbackInterface();
    int local1 = *(int*) s;
    bool flag;
    if (local1 != 0)
    {
      PhysicalQuantityProxyHandle* local2 = (PhysicalQuantityProxyHandle*) local1;
      *((int*) s) = 0;
      if (local2 != null)
      {
        FreePhysicalQuantityProxyHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Empties slot 16 without a reset step. It returns false if the slot was 0.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleasePhysicalQuantityCallback(CInteropManager* s)
  {
    uint local1 = (uint) *(int*) ((byte*) s + 16);
    bool flag;
    if (local1 != 0U)
    {
      PhysicalQuantityCallbackHandle* local2 = (PhysicalQuantityCallbackHandle*) local1;
      *(int*) ((byte*) s + 16) = 0;
      if (local2 != null)
      {
        FreePhysicalQuantityCallbackHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Reads slot 0 as a unit-proxy handle, so its target must be a ParameterUnitProxy, such as one
  /// stored by AllocParameterUnitProxy. Another target type makes the cast throw. An empty slot
  /// gives null.
  /// </summary>
  internal static ParameterUnitProxy GetPhysicalQuantityUnitProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    ParameterUnitProxy parameterUnitProxy = (ParameterUnitProxy) null;
    if (local != null)
      parameterUnitProxy = GetParameterUnitProxyTarget((ParameterUnitProxyHandle*) local);
    return parameterUnitProxy;
  }

  /// <summary>
  /// Fills an empty slot with a handle to a new ParameterPhysicalQuantityProxy. A full slot gives
  /// false.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool AllocPhysicalQuantityProxy(CInteropManager* s, void** p_rpManagedInstance)
  {
    bool flag1 = false;
    if (*(int*) p_rpManagedInstance == 0)
    {
      ParameterPhysicalQuantityProxy target = new ParameterPhysicalQuantityProxy();
      PhysicalQuantityProxyHandle* local1 = (PhysicalQuantityProxyHandle*) @new(4U);
      bool flag2 = false;
      PhysicalQuantityProxyHandle* local2;
      try
      {
        if (local1 != null)
        {
          IntPtr local4 = (IntPtr) GCHandle.Alloc((object) target);
          *(int*) local1 = (int) local4.ToPointer();
          local2 = local1;
          flag2 = true;
        }
        else
        {
          local2 = null;
          flag2 = true;
        }
      }
      finally
      {
        // Removes the block only when an exception skipped the flag2 assignments.
        if (!flag2)
          delete((void*) local1);
      }
      *(int*) p_rpManagedInstance = (int) local2;
      flag1 = true;
    }
    return flag1;
  }

  /// <summary>
  /// Same as AllocPhysicalQuantityProxy, but for a new
  /// ParameterPhysicalQuantityProxyCallbackWrapper.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool AllocPhysicalQuantityCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    bool flag1 = false;
    if (*(int*) p_rpManagedInstance == 0)
    {
      ParameterPhysicalQuantityProxyCallbackWrapper target = new ParameterPhysicalQuantityProxyCallbackWrapper();
      PhysicalQuantityCallbackHandle* local1 = (PhysicalQuantityCallbackHandle*) @new(4U);
      bool flag2 = false;
      PhysicalQuantityCallbackHandle* local2;
      try
      {
        if (local1 != null)
        {
          IntPtr local4 = (IntPtr) GCHandle.Alloc((object) target);
          *(int*) local1 = (int) local4.ToPointer();
          local2 = local1;
          flag2 = true;
        }
        else
        {
          local2 = null;
          flag2 = true;
        }
      }
      finally
      {
        if (!flag2)
          delete((void*) local1);
      }
      *(int*) p_rpManagedInstance = (int) local2;
      flag1 = true;
    }
    return flag1;
  }

  /// <summary>
  /// Resets the callback interface resolved from the given slot and leaves the handle alive.
  /// </summary>
  internal static void ResetPhysicalQuantityCallbackInit(CInteropManager* s, void** p_rpManagedInstance)
  {
    void* local = (void*) *(int*) p_rpManagedInstance;
    IInteropCallbackInit interopManagedCallbackInit = (IInteropCallbackInit) null;
    if (local != null)
      interopManagedCallbackInit = ResolveCallbackInit((CallbackInitHandle*) local);
    if (interopManagedCallbackInit != null)
      interopManagedCallbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Clears the slot, then frees the physical-quantity handle and block. Returns false for an empty
  /// slot.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool DeletePhysicalQuantityProxyInstance(CInteropManager* s, void** p_rpManagedInstance)
  {
    uint local1 = (uint) (*(int*) p_rpManagedInstance);
    bool flag;
    if (local1 != 0U)
    {
      PhysicalQuantityProxyHandle* local2 = (PhysicalQuantityProxyHandle*) local1;
      *(int*) p_rpManagedInstance = 0;
      if (local2 != null)
      {
        FreePhysicalQuantityProxyHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Clears the slot, then frees the physical-quantity callback handle and block. Returns false for
  /// an empty slot.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool DeletePhysicalQuantityCallbackInstance(CInteropManager* s, void** p_rpManagedInstance)
  {
    uint local1 = (uint) (*(int*) p_rpManagedInstance);
    bool flag;
    if (local1 != 0U)
    {
      PhysicalQuantityCallbackHandle* local2 = (PhysicalQuantityCallbackHandle*) local1;
      *(int*) p_rpManagedInstance = 0;
      if (local2 != null)
      {
        FreePhysicalQuantityCallbackHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Resolves a unit-proxy handle pointer passed directly. Null gives null.
  /// </summary>
  internal static ParameterUnitProxy GetPhysicalQuantityUnitProxyFrom(CInteropManager* s, void* p_pManagedInstance)
  {
    ParameterUnitProxy parameterUnitProxy = (ParameterUnitProxy) null;
    if (p_pManagedInstance != null)
      parameterUnitProxy = GetParameterUnitProxyTarget((ParameterUnitProxyHandle*) p_pManagedInstance);
    return parameterUnitProxy;
  }

  /// <summary>
  /// Frees the GCHandle, and the block too when bit 0 of t is set.
  /// </summary>
  internal static void* DeletePhysicalQuantityProxyHandle(PhysicalQuantityProxyHandle* s, uint t)
  {
    FreePhysicalQuantityProxyHandle(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// Same as DeletePhysicalQuantityProxyHandle for a callback handle.
  /// </summary>
  internal static void* DeletePhysicalQuantityCallbackHandle(PhysicalQuantityCallbackHandle* s, uint t)
  {
    FreePhysicalQuantityCallbackHandle(s);
    if ((t & 1U) != 0U)
      delete((void*) s);
    return (void*) s;
  }

  /// <summary>
  /// Stores a new GCHandle for t in block s. s must hold no live handle.
  /// </summary>
  internal static PhysicalQuantityProxyHandle* InitPhysicalQuantityProxyHandle(PhysicalQuantityProxyHandle* s, ParameterPhysicalQuantityProxy t)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) t);
    *((int*) s) = (int) intPtr.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the physical-quantity proxy's GCHandle and zeroes the block.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static void FreePhysicalQuantityProxyHandle(PhysicalQuantityProxyHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    ((GCHandle) ptr).Free();
    *(int*) s = 0;
  }

  /// <summary>
  /// Stores a new GCHandle for the callback wrapper t in block s. s must hold no live handle.
  /// </summary>
  internal static PhysicalQuantityCallbackHandle* InitPhysicalQuantityCallbackHandle(PhysicalQuantityCallbackHandle* s, ParameterPhysicalQuantityProxyCallbackWrapper t)
  {
    IntPtr intPtr = (IntPtr) GCHandle.Alloc((object) t);
    *((int*) s) = (int) intPtr.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the physical-quantity callback's GCHandle and zeroes the block.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static void FreePhysicalQuantityCallbackHandle(PhysicalQuantityCallbackHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    ((GCHandle) ptr).Free();
    *(int*) s = 0;
  }

  /// <summary>
  /// Rebuilds the handle and casts its target to ParameterUnitProxy. Another target type makes the
  /// cast throw.
  /// </summary>
  [SecuritySafeCritical]
  internal static ParameterUnitProxy GetParameterUnitProxyTarget(ParameterUnitProxyHandle* s)
  {
    IntPtr ptr = new IntPtr(*(int*) s);
    GCHandle gcHandle = (GCHandle) ptr;
    return (ParameterUnitProxy) gcHandle.Target;
  }

  /// <summary>
  /// Assignment that copies nothing and returns s unchanged.
  /// </summary>
  internal static CIParameterUnitProxyCallback* AssignParameterUnitProxyCallback(CIParameterUnitProxyCallback* s, CIParameterUnitProxyCallback* t)
  {
    return s;
  }

  /// <summary>
  /// The single-unit family uses slot 0 for a ParameterUnitProxy handle; this fills it if empty and
  /// otherwise returns false.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreateParameterUnitProxy(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocParameterUnitProxy(s, (void**) s);
    if (!hmm)
      flag = false;
    return flag;
  }

  /// <summary>
  /// Fills slot 16 through AllocParameterUnitProxyCallback and passes its result through.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool CreateParameterUnitProxyCallback(CInteropManager* s)
  {
    bool flag = true;
    bool hmm = AllocParameterUnitProxyCallback(s, (void**) ((byte*) s + 16));
    if (!hmm)
      flag = false;
    return flag;
  }

  /// <summary>
  /// Same teardown order as the other Release*Proxy methods: reset, clear slot 0, free the handle,
  /// delete the block.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleaseParameterUnitProxy(CInteropManager* s)
  {
    void* local = (void*) *(int*) s;
    IInteropCallbackInit interopManagedCallbackInit = (IInteropCallbackInit) null;
    if (local != null)
      interopManagedCallbackInit = ResolveCallbackInit((CallbackInitHandle*) local);
    if (interopManagedCallbackInit != null)
      interopManagedCallbackInit.ResetCallbackInterface();
    int local1 = *(int*) s;
    bool flag;
    if (local1 != 0)
    {
      ParameterUnitProxyHandle* local2 = (ParameterUnitProxyHandle*) local1;
      *((int*) s) = 0;
      if (local2 != null)
      {
        FreeParameterUnitProxyHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  /// <summary>
  /// Clears slot 16, then frees the unit callback handle and its block. An empty slot returns
  /// false.
  /// </summary>
  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool ReleaseParameterUnitProxyCallback(CInteropManager* s)
  {
    uint local1 = (uint) *(int*) ((byte*) s + 16);
    bool flag;
    if (local1 != 0U)
    {
      ParameterUnitProxyCallbackHandle* local2 = (ParameterUnitProxyCallbackHandle*) local1;
      *(int*) ((byte*) s + 16) = 0;
      if (local2 != null)
      {
        FreeParameterUnitProxyCallbackHandle(local2);
        delete((void*) local2);
      }
      flag = true;
    }
    else
      flag = false;
    return flag;
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)]
  internal static bool AllocParameterUnitProxy(CInteropManager* s, void** p_rpManagedInstance)
  {
    bool flag1 = false;
    if (*(int*) p_rpManagedInstance == 0)
    {
      ParameterUnitProxy target = new ParameterUnitProxy();
      ParameterUnitProxyHandle* local1 = (ParameterUnitProxyHandle*) @new(4U);
      bool flag2 = false;
      ParameterUnitProxyHandle* local2;
      try
      {
        if (local1 != null)
        {
          IntPtr local4 = (IntPtr) GCHandle.Alloc((object) target);
          *(int*) local1 = (int) local4.ToPointer();
          local2 = local1;
          flag2 = true;
        }
        else
        {
          local2 = null;
          flag2 = true;
        }
      }
      finally
      {
        // The block is deleted only when an exception skipped both flag2 assignments, so it is not
        // leaked.
        if (!flag2)
          delete((void*) local1);
      }
      *(int*) p_rpManagedInstance = (int) local2;
      flag1 = true;
    }
    return flag1;
  }
}
#pragma warning restore 1591
