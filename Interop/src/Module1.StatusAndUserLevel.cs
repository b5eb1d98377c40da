/*
 * Keeps managed proxy and callback-wrapper objects reachable from native code for the axis status,
 * controller status, target sequence, axis user-level and controller user-level managers. It does
 * this by turning a GCHandle into a raw pointer and storing it in the first word of a 4-byte
 * native block. The Alloc functions create the managed object and its block, and write the block
 * into a caller-supplied slot only when that slot is empty. The Release functions clear the slot
 * first and then free the handle and delete the block, so a second release finds null and reports
 * false. The wrappers that take only a CInteropManager use the word at offset 0 for the proxy
 * block and the word 16 bytes in for the callback block. Bind, Free and Dispose create and release
 * handles on blocks the caller already holds, and a few small helpers walk a vector range as raw
 * int pointers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.UserLevelManager;

internal partial class Module1
{
  /// <summary>
  /// Creates an AxisStatusManagerProxyCallbackWrapper and a native block whose first word holds a
  /// GCHandle to it, then publishes the block through p_rpManagedInstance. It returns true when it
  /// ran the allocation path and false when the slot was already occupied; in that case nothing is
  /// created and the existing block is left untouched. The s argument is not read.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocAxisStatusCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    AxisStatusCallbackHandle* handle;
    AxisStatusCallbackHandle* result;
    bool returnValue = false;
    // The empty-slot check keeps an existing block, and the handle inside it, from being
    // overwritten and lost; callers must release the slot before allocating into it again.
    if (*p_rpManagedInstance == null)
    {
      AxisStatusManagerProxyCallbackWrapper wrapper = new AxisStatusManagerProxyCallbackWrapper();
      // The block is 4 bytes, the size of the single word that later receives the handle value.
      handle = (AxisStatusCallbackHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          // GCHandle.Alloc without a type makes a Normal handle, which keeps the wrapper alive
          // while native code holds the pointer. The stored value is the handle, not the object's
          // address, so the object may still move.
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          // When @new yields null, no handle is created, the slot receives null and the method
          // still returns true. To know whether a block exists, check the slot rather than the
          // return value.
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        // If GCHandle.Alloc throws, succeeded is still false, so the block is deleted before the
        // exception propagates and the slot is never written.
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Asks the object behind the slot to reset its callback interface through ResolveCallbackInit,
  /// but neither frees nor clears anything. An empty slot, or a block that resolves to null, makes
  /// the call a no-op.
  /// </summary>
  internal unsafe static void ResetAxisStatusCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    IInteropCallbackInit callbackInit;
    void* instance = *p_rpManagedInstance;
    callbackInit = null;
    if (instance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Releases an axis status proxy block held in a caller slot. It returns true if there was a
  /// block and false if the slot was already null.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseAxisStatusProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    AxisStatusManagerHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (AxisStatusManagerHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        // The handle must be freed while the block still exists, because FreeAxisStatusProxy reads
        // it from the block's first word; the block is deleted only afterwards.
        FreeAxisStatusProxy(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Same release sequence as the proxy version, applied to a callback block through
  /// FreeAxisStatusCallback.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseAxisStatusCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    AxisStatusCallbackHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (AxisStatusCallbackHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeAxisStatusCallback(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Always frees the handle stored in s. Bit 0 of flags decides whether the native block is
  /// deleted as well, and the other bits are ignored. For example, flags 1 frees and deletes, while
  /// flags 0 only frees and leaves the block reusable.
  /// </summary>
  internal unsafe static void* DisposeAxisStatusProxy(AxisStatusManagerHandle* s, uint flags)
  {
    FreeAxisStatusProxy(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    // s is returned even after delete, so when bit 0 was set the caller must not dereference the
    // result.
    return s;
  }

  internal unsafe static void* DisposeAxisStatusCallback(AxisStatusCallbackHandle* s, uint flags)
  {
    FreeAxisStatusCallback(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Stores a new Normal GCHandle for p_rController in the first word of a block the caller already
  /// owns and returns that block. Any previous value in the word is overwritten without being
  /// freed, so call this only on a block whose word is empty or already freed.
  /// </summary>
  internal unsafe static AxisStatusManagerHandle* BindAxisStatusProxy(AxisStatusManagerHandle* s, AxisStatusManagerProxy p_rController)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rController);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Turns the word back into a GCHandle, frees it and zeroes the word. The word must hold a live
  /// handle: converting a zero IntPtr to GCHandle throws InvalidOperationException. Because the
  /// word is zeroed, a second call on the same block throws rather than freeing twice.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeAxisStatusProxy(AxisStatusManagerHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Counterpart of BindAxisStatusProxy for callback wrappers, with the same rule that the target
  /// word must not hold a live handle.
  /// </summary>
  internal unsafe static AxisStatusCallbackHandle* BindAxisStatusCallback(AxisStatusCallbackHandle* s, AxisStatusManagerProxyCallbackWrapper p_rCallbackWrapper)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rCallbackWrapper);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the callback wrapper's handle and zeroes the word; the same zero-handle exception
  /// applies on a repeat call.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeAxisStatusCallback(AxisStatusCallbackHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Returns s unchanged and ignores other, so assigning one controller status callback to another
  /// copies no state.
  /// </summary>
  internal unsafe static CIControllerStatusManagerProxyCallback* PassThroughControllerStatusCallback(CIControllerStatusManagerProxyCallback* s, CIControllerStatusManagerProxyCallback* other)
  {
    return s;
  }

  /// <summary>
  /// Allocates a controller status proxy into the word at offset 0 of s. It returns false only when
  /// that word is already set.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitControllerStatusProxy(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocControllerStatusProxyHandle(s, (void**)s))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Allocates the callback wrapper into the pointer-sized word 16 bytes into s, which keeps it
  /// separate from the proxy word at offset 0.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitControllerStatusCallback(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocControllerStatusCallbackHandle(s, (void**)((byte*)s + 16)))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Tears down the proxy at offset 0 of s. The object behind it first resets its callback
  /// interface, then the slot is cleared, the handle freed and the block deleted. It returns false
  /// when the slot was already empty.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerStatusProxy(CInteropManager* s)
  {
    ControllerStatusHandle* handle;
    IInteropCallbackInit callbackInit;
    void* current;
    void* managedInstance;
    bool returnValue = true;
    managedInstance = *(void**)s;
    callbackInit = null;
    if (managedInstance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
    // The reset has to come before FreeControllerStatusProxy. After the handle is freed the block
    // no longer leads to the managed object, so reversing the order would skip the reset or reach
    // a freed handle.
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
    // The slot is read again after the reset rather than reusing managedInstance.
    current = *(void**)s;
    if (current != null)
    {
      handle = (ControllerStatusHandle*)current;
      *(void**)s = null;
      if (handle != null)
      {
        FreeControllerStatusProxy(handle);
        delete(handle);
      }
    }
    else
    {
      // Unlike the Release*Handle variants, this method starts from true and turns it to false
      // only on an empty slot.
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Releases the callback block at offset 16 of s. Unlike the proxy release, it does not reset the
  /// callback interface first.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerStatusCallback(CInteropManager* s)
  {
    ControllerStatusCallbackHandle* handle;
    void* instance;
    bool returnValue = true;
    instance = *(void**)((byte*)s + 16);
    if (instance != null)
    {
      handle = (ControllerStatusCallbackHandle*)instance;
      *(void**)((byte*)s + 16) = null;
      if (handle != null)
      {
        FreeControllerStatusCallback(handle);
        delete(handle);
      }
    }
    else
    {
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Same pattern as AllocAxisStatusCallbackHandle, but it wraps a new
  /// ControllerStatusManagerProxy. InitControllerStatusProxy calls it with s itself as the slot.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocControllerStatusProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerStatusHandle* handle;
    ControllerStatusHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      // The managed proxy is constructed before the native block. If @new yields null, the proxy
      // is never referenced by a handle and is simply left for the garbage collector.
      ControllerStatusManagerProxy managedProxy = new ControllerStatusManagerProxy();
      handle = (ControllerStatusHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(managedProxy);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Creates the controller status callback wrapper and its block. It is reached through
  /// InitControllerStatusCallback with the slot at offset 16.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocControllerStatusCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerStatusCallbackHandle* handle;
    ControllerStatusCallbackHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      ControllerStatusManagerProxyCallbackWrapper wrapper = new ControllerStatusManagerProxyCallbackWrapper();
      handle = (ControllerStatusCallbackHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Resets the callback interface of whatever block the slot holds. Nothing is freed, so the slot
  /// can still be released later.
  /// </summary>
  internal unsafe static void ResetControllerStatusCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    IInteropCallbackInit callbackInit;
    void* instance = *p_rpManagedInstance;
    callbackInit = null;
    if (instance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Generic-slot release of a controller status proxy. Unlike ReleaseControllerStatusProxy it does
  /// not reset the callback interface, so callers that need the reset must call
  /// ResetControllerStatusCallback first.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerStatusProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerStatusHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (ControllerStatusHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeControllerStatusProxy(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Generic-slot release of a controller status callback block. It returns false when the slot was
  /// already null.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerStatusCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerStatusCallbackHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (ControllerStatusCallbackHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeControllerStatusCallback(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Frees the proxy handle and deletes the block only when bit 0 of flags is set. The returned
  /// pointer is dangling in that case.
  /// </summary>
  internal unsafe static void* DisposeControllerStatusProxy(ControllerStatusHandle* s, uint flags)
  {
    FreeControllerStatusProxy(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Callback counterpart of DisposeControllerStatusProxy, with the same rule for bit 0 of flags.
  /// </summary>
  internal unsafe static void* DisposeControllerStatusCallback(ControllerStatusCallbackHandle* s, uint flags)
  {
    FreeControllerStatusCallback(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Binds an existing ControllerStatusManagerProxy to a block by storing a new handle in its first
  /// word. Pair each bind with exactly one FreeControllerStatusProxy.
  /// </summary>
  internal unsafe static ControllerStatusHandle* BindControllerStatusProxy(ControllerStatusHandle* s, ControllerStatusManagerProxy p_rController)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rController);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the proxy handle in s and zeroes the word. A zero word throws at the GCHandle
  /// conversion.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeControllerStatusProxy(ControllerStatusHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Binds an existing callback wrapper to a block; the word is overwritten, not freed first.
  /// </summary>
  internal unsafe static ControllerStatusCallbackHandle* BindControllerStatusCallback(ControllerStatusCallbackHandle* s, ControllerStatusManagerProxyCallbackWrapper p_rCallbackWrapper)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rCallbackWrapper);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the callback handle and zeroes the word, so the block can be deleted or rebound
  /// afterwards.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeControllerStatusCallback(ControllerStatusCallbackHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Returns s and ignores other, so assigning one target sequence callback to another copies
  /// nothing.
  /// </summary>
  internal unsafe static CITargetSequenceManagerProxyCallback* PassThroughTargetSequenceCallback(CITargetSequenceManagerProxyCallback* s, CITargetSequenceManagerProxyCallback* other)
  {
    return s;
  }

  /// <summary>
  /// Copies the range's first word, its begin pointer, into the iterator and returns the iterator.
  /// </summary>
  internal unsafe static VectorIterator* AssignVectorRangeFirst(VectorRange* s, VectorIterator* t)
  {
    *(int**)t = *(int**)s;
    return t;
  }

  /// <summary>
  /// Copies the word 4 bytes into the range, its end pointer, which sits right after the begin
  /// pointer. With begin p over three ints, the end pointer is p + 3.
  /// </summary>
  internal unsafe static VectorIterator* AssignVectorRangeLast(VectorRange* s, VectorIterator* t)
  {
    *(int**)t = *(int**)((byte*)s + 4);
    return t;
  }

  /// <summary>
  /// Returns the raw int pointer the iterator holds. The result is not checked against the range,
  /// so reading through it at the end position goes past the last element.
  /// </summary>
  internal unsafe static int* GetVectorIteratorPointer(VectorIterator* s)
  {
    return *(int**)s;
  }

  /// <summary>
  /// Compares iterators by address only. With begin p and end p + 3, this stays true for p, p + 1
  /// and p + 2, and turns false once an iterator reaches p + 3.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsConstIteratorNotEqual(ConstVectorIterator* s, ConstVectorIterator* _Right)
  {
    return !(*(int**)s == *(int**)_Right);
  }

  /// <summary>
  /// Sets the iterator to _Parg. _Pvector is not stored, so the iterator keeps no link to its
  /// container.
  /// </summary>
  internal unsafe static VectorIterator* InitVectorIterator(VectorIterator* s, int* _Parg, std._Container_base0* _Pvector)
  {
    *(int**)s = _Parg;
    return s;
  }

  /// <summary>
  /// Steps to the next int by pointer arithmetic: an iterator at address 0x1000 moves to 0x1004,
  /// four bytes further. No bounds check is made against the range end.
  /// </summary>
  internal unsafe static VectorIterator* AdvanceVectorIterator(VectorIterator* s)
  {
    *(int**)s = *(int**)s + 1;
    return s;
  }

  /// <summary>
  /// Returns the raw pointer held by a const iterator, with the same lack of bounds checks as the
  /// non-const form.
  /// </summary>
  internal unsafe static int* GetConstIteratorPointer(ConstVectorIterator* s)
  {
    return *(int**)s;
  }

  /// <summary>
  /// Address equality for const iterators; the exact negation of IsConstIteratorNotEqual.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsConstIteratorEqual(ConstVectorIterator* s, ConstVectorIterator* _Right)
  {
    return *(int**)s == *(int**)_Right;
  }

  /// <summary>
  /// Initializes a const iterator from _Parg and ignores _Pvector, as InitVectorIterator does.
  /// </summary>
  internal unsafe static ConstVectorIterator* InitConstVectorIterator(ConstVectorIterator* s, int* _Parg, std._Container_base0* _Pvector)
  {
    *(int**)s = _Parg;
    return s;
  }

  /// <summary>
  /// Moves a const iterator forward by one int, four bytes.
  /// </summary>
  internal unsafe static ConstVectorIterator* AdvanceConstVectorIterator(ConstVectorIterator* s)
  {
    *(int**)s = *(int**)s + 1;
    return s;
  }

  /// <summary>
  /// Does nothing, so t's pointer is never copied into s.
  /// </summary>
  internal unsafe static void AssignConstIteratorNoOp(ConstVectorIterator* s, ConstVectorIterator* t)
  {
  }

  /// <summary>
  /// Allocates a target sequence proxy into the word at offset 0 of s. It returns false when that
  /// word is already occupied.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitTargetSequenceProxy(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocTargetSequenceProxyHandle(s, (void**)s))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Allocates a target sequence callback wrapper into the word 16 bytes into s.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitTargetSequenceCallback(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocTargetSequenceCallbackHandle(s, (void**)((byte*)s + 16)))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Resets the callback interface of the proxy at offset 0, then clears the slot, frees the handle
  /// and deletes the block. It returns false when the slot was already empty.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseTargetSequenceProxy(CInteropManager* s)
  {
    TargetSequenceHandle* handle;
    IInteropCallbackInit callbackInit;
    void* current;
    void* managedInstance;
    bool returnValue = true;
    managedInstance = *(void**)s;
    callbackInit = null;
    if (managedInstance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
    // The reset must run while the handle in the block is still live; FreeTargetSequenceProxy
    // below invalidates it.
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
    current = *(void**)s;
    if (current != null)
    {
      handle = (TargetSequenceHandle*)current;
      *(void**)s = null;
      if (handle != null)
      {
        FreeTargetSequenceProxy(handle);
        delete(handle);
      }
    }
    else
    {
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Releases the callback block at offset 16 of s without a prior reset. It returns false on an
  /// empty slot.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseTargetSequenceCallback(CInteropManager* s)
  {
    TargetSequenceCallbackHandle* handle;
    void* instance;
    bool returnValue = true;
    instance = *(void**)((byte*)s + 16);
    if (instance != null)
    {
      handle = (TargetSequenceCallbackHandle*)instance;
      *(void**)((byte*)s + 16) = null;
      if (handle != null)
      {
        FreeTargetSequenceCallback(handle);
        delete(handle);
      }
    }
    else
    {
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Creates a TargetSequenceManagerProxy and its handle block, and writes the block only into an
  /// empty slot. If GCHandle.Alloc throws, the block is deleted and the exception propagates.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocTargetSequenceProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    TargetSequenceHandle* handle;
    TargetSequenceHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      TargetSequenceManagerProxy managedProxy = new TargetSequenceManagerProxy();
      handle = (TargetSequenceHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(managedProxy);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocTargetSequenceCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    TargetSequenceCallbackHandle* handle;
    TargetSequenceCallbackHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      TargetSequenceManagerProxyCallbackWrapper wrapper = new TargetSequenceManagerProxyCallbackWrapper();
      handle = (TargetSequenceCallbackHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Resets the callback interface of the block in the slot. Nothing is released.
  /// </summary>
  internal unsafe static void ResetTargetSequenceCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    IInteropCallbackInit callbackInit;
    void* instance = *p_rpManagedInstance;
    callbackInit = null;
    if (instance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Releases a target sequence proxy held in any caller slot. It skips the callback reset that
  /// ReleaseTargetSequenceProxy performs.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseTargetSequenceProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    TargetSequenceHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (TargetSequenceHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeTargetSequenceProxy(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Releases a target sequence callback block held in any caller slot. It returns true only if the
  /// slot was non-null.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseTargetSequenceCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    TargetSequenceCallbackHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (TargetSequenceCallbackHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeTargetSequenceCallback(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Always frees the handle; bit 0 of flags also deletes the block and leaves the returned pointer
  /// dangling.
  /// </summary>
  internal unsafe static void* DisposeTargetSequenceProxy(TargetSequenceHandle* s, uint flags)
  {
    FreeTargetSequenceProxy(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Callback counterpart of DisposeTargetSequenceProxy with the same flag rule.
  /// </summary>
  internal unsafe static void* DisposeTargetSequenceCallback(TargetSequenceCallbackHandle* s, uint flags)
  {
    FreeTargetSequenceCallback(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Stores a handle to p_rController in an existing block. It must be balanced by
  /// FreeTargetSequenceProxy or the proxy stays reachable.
  /// </summary>
  internal unsafe static TargetSequenceHandle* BindTargetSequenceProxy(TargetSequenceHandle* s, TargetSequenceManagerProxy p_rController)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rController);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the proxy handle and zeroes the word; calling it on a zero word throws
  /// InvalidOperationException.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeTargetSequenceProxy(TargetSequenceHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Binds a target sequence callback wrapper into an existing block, overwriting the word.
  /// </summary>
  internal unsafe static TargetSequenceCallbackHandle* BindTargetSequenceCallback(TargetSequenceCallbackHandle* s, TargetSequenceManagerProxyCallbackWrapper p_rCallbackWrapper)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rCallbackWrapper);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the callback wrapper's handle and zeroes the word.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal unsafe static void FreeTargetSequenceCallback(TargetSequenceCallbackHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Returns s unchanged and ignores other, so the assignment copies no state.
  /// </summary>
  internal unsafe static CIAxisUserLevelManagerProxyCallback* PassThroughAxisUserLevelCallback(CIAxisUserLevelManagerProxyCallback* s, CIAxisUserLevelManagerProxyCallback* other)
  {
    return s;
  }

  /// <summary>
  /// Allocates an axis user-level proxy into the word at offset 0 of s.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitAxisUserLevelProxy(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocAxisUserLevelProxyHandle(s, (void**)s))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Allocates an axis user-level callback wrapper into the word 16 bytes into s.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitAxisUserLevelCallback(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocAxisUserLevelCallbackHandle(s, (void**)((byte*)s + 16)))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Resets the proxy's callback interface, then clears the offset-0 slot, frees the handle and
  /// deletes the block. It returns false when nothing was there.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseAxisUserLevelProxy(CInteropManager* s)
  {
    AxisUserLevelProxyHandle* handle;
    IInteropCallbackInit callbackInit;
    void* current;
    void* managedInstance;
    bool returnValue = true;
    managedInstance = *(void**)s;
    callbackInit = null;
    if (managedInstance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
    // The reset happens first because FreeAxisUserLevelProxy severs the block's link to the
    // managed proxy.
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
    current = *(void**)s;
    if (current != null)
    {
      handle = (AxisUserLevelProxyHandle*)current;
      *(void**)s = null;
      if (handle != null)
      {
        FreeAxisUserLevelProxy(handle);
        delete(handle);
      }
    }
    else
    {
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Releases the callback block at offset 16 without resetting anything first.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseAxisUserLevelCallback(CInteropManager* s)
  {
    AxisUserLevelCallbackHandle* handle;
    void* instance;
    bool returnValue = true;
    instance = *(void**)((byte*)s + 16);
    if (instance != null)
    {
      handle = (AxisUserLevelCallbackHandle*)instance;
      *(void**)((byte*)s + 16) = null;
      if (handle != null)
      {
        FreeAxisUserLevelCallback(handle);
        delete(handle);
      }
    }
    else
    {
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Creates an AxisUserLevelManagerProxy and its block for an empty slot. An occupied slot returns
  /// false and keeps its block.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocAxisUserLevelProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    AxisUserLevelProxyHandle* handle;
    AxisUserLevelProxyHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      AxisUserLevelManagerProxy managedProxy = new AxisUserLevelManagerProxy();
      handle = (AxisUserLevelProxyHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(managedProxy);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Creates the axis user-level callback wrapper and its block. On a GCHandle.Alloc failure, the
  /// finally deletes the block.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocAxisUserLevelCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    AxisUserLevelCallbackHandle* handle;
    AxisUserLevelCallbackHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      AxisUserLevelManagerProxyCallbackWrapper wrapper = new AxisUserLevelManagerProxyCallbackWrapper();
      handle = (AxisUserLevelCallbackHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Resets the callback interface of the object behind the slot, if any. The slot keeps its block.
  /// </summary>
  internal unsafe static void ResetAxisUserLevelCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    IInteropCallbackInit callbackInit;
    void* instance = *p_rpManagedInstance;
    callbackInit = null;
    if (instance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Releases an axis user-level proxy from any slot, without the callback reset.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseAxisUserLevelProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    AxisUserLevelProxyHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (AxisUserLevelProxyHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeAxisUserLevelProxy(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Releases an axis user-level callback block from any slot. It returns false on an already-null
  /// slot.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseAxisUserLevelCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    AxisUserLevelCallbackHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (AxisUserLevelCallbackHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeAxisUserLevelCallback(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Frees the handle; bit 0 of flags also deletes the block.
  /// </summary>
  internal unsafe static void* DisposeAxisUserLevelProxy(AxisUserLevelProxyHandle* s, uint flags)
  {
    FreeAxisUserLevelProxy(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Callback counterpart of DisposeAxisUserLevelProxy; the returned s must not be used after a
  /// delete.
  /// </summary>
  internal unsafe static void* DisposeAxisUserLevelCallback(AxisUserLevelCallbackHandle* s, uint flags)
  {
    FreeAxisUserLevelCallback(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Stores a new handle to p_rController in an existing block without freeing any earlier one.
  /// </summary>
  internal unsafe static AxisUserLevelProxyHandle* BindAxisUserLevelProxy(AxisUserLevelProxyHandle* s, AxisUserLevelManagerProxy p_rController)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rController);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the proxy handle and zeroes the word; a repeat call throws on the zero word.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeAxisUserLevelProxy(AxisUserLevelProxyHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Binds an axis user-level callback wrapper into an existing block.
  /// </summary>
  internal unsafe static AxisUserLevelCallbackHandle* BindAxisUserLevelCallback(AxisUserLevelCallbackHandle* s, AxisUserLevelManagerProxyCallbackWrapper p_rCallbackWrapper)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rCallbackWrapper);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the callback wrapper's handle and zeroes the word.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal unsafe static void FreeAxisUserLevelCallback(AxisUserLevelCallbackHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Returns s and ignores other; no state is copied.
  /// </summary>
  internal unsafe static CIControllerUserLevelManagerProxyCallback* PassThroughControllerUserLevelCallback(CIControllerUserLevelManagerProxyCallback* s, CIControllerUserLevelManagerProxyCallback* other)
  {
    return s;
  }

  /// <summary>
  /// Allocates a controller user-level proxy into the word at offset 0 of s.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitControllerUserLevelProxy(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocControllerUserLevelProxyHandle(s, (void**)s))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Allocates a controller user-level callback wrapper into the word 16 bytes into s.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InitControllerUserLevelCallback(CInteropManager* s)
  {
    bool returnValue = true;
    if (!AllocControllerUserLevelCallbackHandle(s, (void**)((byte*)s + 16)))
      returnValue = false;
    return returnValue;
  }

  /// <summary>
  /// Resets the callback interface, then releases the proxy at offset 0 of s. It returns false on
  /// an empty slot.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerUserLevelProxy(CInteropManager* s)
  {
    ControllerUserLevelHandle* handle;
    IInteropCallbackInit callbackInit;
    void* current;
    void* managedInstance;
    bool returnValue = true;
    managedInstance = *(void**)s;
    callbackInit = null;
    if (managedInstance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)managedInstance);
    // The reset must precede FreeControllerUserLevelProxy, while the handle still resolves.
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
    current = *(void**)s;
    if (current != null)
    {
      handle = (ControllerUserLevelHandle*)current;
      *(void**)s = null;
      if (handle != null)
      {
        FreeControllerUserLevelProxy(handle);
        delete(handle);
      }
    }
    else
    {
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Releases the callback block at offset 16 with no prior reset.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerUserLevelCallback(CInteropManager* s)
  {
    ControllerUserLevelCallbackHandle* handle;
    void* instance;
    bool returnValue = true;
    instance = *(void**)((byte*)s + 16);
    if (instance != null)
    {
      handle = (ControllerUserLevelCallbackHandle*)instance;
      *(void**)((byte*)s + 16) = null;
      if (handle != null)
      {
        FreeControllerUserLevelCallback(handle);
        delete(handle);
      }
    }
    else
    {
      returnValue = false;
    }
    return returnValue;
  }

  /// <summary>
  /// Creates a ControllerUserLevelManagerProxy and its block for an empty slot.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocControllerUserLevelProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerUserLevelHandle* handle;
    ControllerUserLevelHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      ControllerUserLevelManagerProxy managedProxy = new ControllerUserLevelManagerProxy();
      handle = (ControllerUserLevelHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(managedProxy);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Creates the controller user-level callback wrapper and its block for an empty slot.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool AllocControllerUserLevelCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerUserLevelCallbackHandle* handle;
    ControllerUserLevelCallbackHandle* result;
    bool returnValue = false;
    if (*p_rpManagedInstance == null)
    {
      ControllerUserLevelManagerProxyCallbackWrapper wrapper = new ControllerUserLevelManagerProxyCallbackWrapper();
      handle = (ControllerUserLevelCallbackHandle*)@new(4u);
      bool succeeded = false;
      try
      {
        if (handle != null)
        {
          IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
          *(void**)handle = gcHandle.ToPointer();
          result = handle;
        }
        else
        {
          result = null;
        }
        succeeded = true;
      }
      finally
      {
        if (!succeeded)
          delete(handle);
      }
      *p_rpManagedInstance = result;
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Resets the callback interface of the block in the slot without releasing it.
  /// </summary>
  internal unsafe static void ResetControllerUserLevelCallback(CInteropManager* s, void** p_rpManagedInstance)
  {
    IInteropCallbackInit callbackInit;
    void* instance = *p_rpManagedInstance;
    callbackInit = null;
    if (instance != null)
      callbackInit = ResolveCallbackInit((CallbackInitHandle*)instance);
    if (callbackInit != null)
      callbackInit.ResetCallbackInterface();
  }

  /// <summary>
  /// Despite its name, this releases a proxy block: it goes through FreeControllerUserLevelProxy,
  /// so it is the proxy counterpart of ReleaseControllerUserLevelCallbackHandle. Like the other
  /// slot releases, it does no callback reset.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerUserLevelHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerUserLevelHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (ControllerUserLevelHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeControllerUserLevelProxy(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Releases a controller user-level callback block from any slot. It returns true only if one was
  /// present.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReleaseControllerUserLevelCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
  {
    ControllerUserLevelCallbackHandle* handle;
    void* instance;
    bool returnValue = false;
    instance = *p_rpManagedInstance;
    if (instance != null)
    {
      handle = (ControllerUserLevelCallbackHandle*)instance;
      *p_rpManagedInstance = null;
      if (handle != null)
      {
        FreeControllerUserLevelCallback(handle);
        delete(handle);
      }
      returnValue = true;
    }
    return returnValue;
  }

  /// <summary>
  /// Frees the proxy handle and deletes the block only when bit 0 of flags is set.
  /// </summary>
  internal unsafe static void* DisposeControllerUserLevelProxy(ControllerUserLevelHandle* s, uint flags)
  {
    FreeControllerUserLevelProxy(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Frees the callback handle and deletes the block when bit 0 of flags is set; the returned
  /// pointer is then dangling.
  /// </summary>
  internal unsafe static void* DisposeControllerUserLevelCallback(ControllerUserLevelCallbackHandle* s, uint flags)
  {
    FreeControllerUserLevelCallback(s);
    if ((flags & 1u) != 0u)
    {
      delete(s);
    }
    return s;
  }

  /// <summary>
  /// Binds an existing controller user-level proxy by storing a new handle in the block's first
  /// word.
  /// </summary>
  internal unsafe static ControllerUserLevelHandle* BindControllerUserLevelProxy(ControllerUserLevelHandle* s, ControllerUserLevelManagerProxy p_rController)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rController);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the proxy handle and zeroes the word so the block can be deleted or rebound.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal unsafe static void FreeControllerUserLevelProxy(ControllerUserLevelHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }

  /// <summary>
  /// Binds an existing controller user-level callback wrapper into a block, overwriting its word.
  /// </summary>
  internal unsafe static ControllerUserLevelCallbackHandle* BindControllerUserLevelCallback(ControllerUserLevelCallbackHandle* s, ControllerUserLevelManagerProxyCallbackWrapper p_rCallbackWrapper)
  {
    IntPtr gcHandle = (IntPtr)GCHandle.Alloc(p_rCallbackWrapper);
    *(void**)s = gcHandle.ToPointer();
    return s;
  }

  /// <summary>
  /// Frees the callback wrapper's handle and zeroes the word; a second call on the same block
  /// throws.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal unsafe static void FreeControllerUserLevelCallback(ControllerUserLevelCallbackHandle* s)
  {
    IntPtr handlePointer = new IntPtr(*(void**)s);
    GCHandle gcHandle = (GCHandle)handlePointer;
    gcHandle.Free();
    *(void**)s = null;
  }
}
