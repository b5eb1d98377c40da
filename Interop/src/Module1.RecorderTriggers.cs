/*
 * Ties native recorder and trigger objects to managed proxy objects. Each tie is a small native
 * block whose first field holds a GCHandle to the managed object. There are five families:
 * recorder channel, recorder parameters, trigger attribute, trigger base and trigger
 * configuration. A CInteropManager keeps a proxy slot at offset 0 and a callback slot at offset
 * 16. Create and Ensure methods fill a slot only while it reads zero. The ResetAndTryFree, TryFree
 * and Free methods zero the slot, release the GCHandle and delete the block, and the Reset methods
 * make the callback wrapper drop its interface before the slot is released.
 */
using System;
using System.Runtime.InteropServices;

using CommonNetLib.InteropFramework.Interfaces;

using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;

internal partial class Module1
{
	#region Recorder channel
	/// <summary>
	/// Releases the channel callback block whose address is stored at p_rpManagedInstance. The slot
	/// is set to zero before the handle is freed, so a second call finds it empty and returns
	/// false. It returns true only when the slot held a nonzero value.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeChannelCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		// The slot value is narrowed to 32 bits for the emptiness test, so only its low four bytes
		// decide whether there is anything to release.
		if( (uint)rpManagedInstance != 0 )
		{
			ChannelCallbackHandle* pHandler = (ChannelCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			// The pointer was already tested as nonzero above, so this guard only repeats that
			// test before the GCHandle is freed and the block is deleted.
			if( pHandler != null )
			{
				DisposeChannelCallbackHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Frees the GCHandle stored in the block, then deletes the block itself only when bit 0 of
	/// p_uiMode is set. For example, mode 1 or 3 releases both, while mode 0 or 2 frees just the
	/// handle and leaves the block for the caller. The incoming pointer is returned either way.
	/// </summary>
	internal static unsafe void* FreeChannelProxyHandle(RecorderChannelHandle* p_pThis, uint p_uiMode)
	{
		DisposeChannelProxyHandle(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	internal static unsafe void* FreeChannelCallbackHandle(ChannelCallbackHandle* p_pThis, uint p_uiMode)
	{
		DisposeChannelCallbackHandle(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	/// <summary>
	/// Stores a new normal GCHandle for p_pOther in the first field of the block and returns the
	/// block. The handle keeps p_pOther alive until DisposeChannelProxyHandle frees it. Whatever
	/// the block held before is overwritten without being freed.
	/// </summary>
	internal static unsafe RecorderChannelHandle* AllocChannelProxyHandle(RecorderChannelHandle* p_pThis, ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.RecorderChannelProxy p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Frees the GCHandle kept in the first four bytes of the block and then zeroes them. The block
	/// must hold a handle made by an Alloc or Create method. A zero value makes the GCHandle
	/// conversion throw, and a handle that was already freed makes Free throw.
	/// </summary>
	[System.Security.SecurityCritical()]
	[System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void DisposeChannelProxyHandle(RecorderChannelHandle* p_pThis)
	{
		// Only a 4-byte int is read here, matching the 4-byte block that the Create methods
		// request.
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}

	/// <summary>
	/// Works the same way as AllocChannelProxyHandle, but for a callback wrapper object, and pairs
	/// with DisposeChannelCallbackHandle.
	/// </summary>
	internal static unsafe ChannelCallbackHandle* AllocChannelCallbackHandle(ChannelCallbackHandle* p_pThis, RecorderChannelProxyCallbackWrapper p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Releases a callback block the same way as DisposeChannelProxyHandle, with the same rule that
	/// the block must hold a live handle.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	[System.Security.SecurityCritical()]
	internal static unsafe void DisposeChannelCallbackHandle(ChannelCallbackHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}
	#endregion // Recorder channel

	#region Recorder parameters
	/// <summary>
	/// Returns p_pThis unchanged and ignores p_pOther, so passing a callback table copies nothing.
	/// </summary>
	internal static unsafe CIRecorderParametersProxyCallback* PassParametersProxyCallbackTable(
		CIRecorderParametersProxyCallback* p_pThis, CIRecorderParametersProxyCallback* p_pOther)
	{
		return p_pThis;
	}

	/// <summary>
	/// Fills the proxy slot at offset 0 of the manager with a new parameters proxy handle. Because
	/// CreateParametersProxyHandle refuses an occupied slot, this returns false when a proxy
	/// already exists. In that case the existing proxy is kept and nothing new is allocated.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureParametersProxy(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateParametersProxyHandle(p_pThis, (void**)(p_pThis)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Does the same for the callback slot, which sits 16 bytes into the manager. For example, a
	/// manager whose bytes 16 to 19 are zero gets a new callback block and the call returns true,
	/// while a second call returns false.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureParametersCallback(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateParametersCallbackHandle(p_pThis, (void**)((byte*)p_pThis + 16)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Makes the managed object in the proxy slot reset its callback interface, then releases the
	/// slot. It returns false when the slot was empty. The reset happens before disposal so the
	/// wrapper can still be reached through its handle.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool ResetAndTryFreeParametersProxy(CInteropManager* p_pThis)
	{
		bool res = true;
		// The proxy slot is read here as a CallbackInitHandle so that ResolveCallbackInit can
		// return the object's IInteropCallbackInit view. A null result skips the reset.
		void* pInstance = (void*)*(IntPtr*)(p_pThis);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
		// The slot is read again after the reset, and from here on the steps match
		// TryFreeParametersProxy, applied to offset 0.
		IntPtr rpManagedInstance = *(IntPtr*)p_pThis;
		if( (uint)rpManagedInstance != 0 )
		{
			RecorderParametersHandle* pHandler = (RecorderParametersHandle*)rpManagedInstance;
			*(IntPtr*)p_pThis = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeParametersProxyHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Releases the callback block at offset 16 of the manager without any reset step. It returns
	/// false when the slot is already zero.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeParametersCallbackSlot(CInteropManager* p_pThis)
	{
		bool res = true;
		// The callback slot always sits 16 bytes from the start of the manager, the same offset
		// the Ensure methods fill.
		void** p_rpManagedInstance = (void**)((byte*)p_pThis + 16);
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			ParametersCallbackHandle* pHandler = (ParametersCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeParametersCallbackHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Creates a RecorderParametersProxy, pins a reference to it with a GCHandle inside a new
	/// 4-byte native block, and writes the block address into the slot. It runs only when the
	/// slot's low four bytes are zero, so it returns false for an occupied slot and true otherwise.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateParametersProxyHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			// The managed object is created before the native block, so if allocation throws here,
			// nothing native exists yet to clean up.
			ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.RecorderParametersProxy pManagedInstance = new ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.RecorderParametersProxy();
			RecorderParametersHandle* pCallback = (RecorderParametersHandle*) @new(4u);
			void* rpResult;
			// This flag stays true only if GCHandle.Alloc or the pointer conversion throws. In
			// that case the finally block deletes the half-built native block and the exception
			// propagates with the slot left untouched.
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					// When the block allocation returns null, null is written to the slot and the
					// method still reports success. A caller can therefore see true while the slot
					// remains empty.
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Works like CreateParametersProxyHandle but wraps a new
	/// RecorderParametersProxyCallbackWrapper. It is used for the callback slot at offset 16.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateParametersCallbackHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			RecorderParametersProxyCallbackWrapper pManagedInstance = new RecorderParametersProxyCallbackWrapper();
			ParametersCallbackHandle* pCallback = (ParametersCallbackHandle*) @new(4u);
			void* rpResult;
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Resolves the object behind the given slot as an IInteropCallbackInit and calls
	/// ResetCallbackInterface on it. The slot itself and its handle are left in place, so the
	/// matching TryFree call is still needed afterwards.
	/// </summary>
	internal static unsafe void ResetParametersCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		void* pInstance = (void*)*(IntPtr*)(p_rpManagedInstance);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Releases the parameters proxy block held at p_rpManagedInstance. It zeroes the slot first,
	/// then frees the GCHandle, then deletes the block, and returns true only when the slot was
	/// nonzero.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeParametersProxy(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			RecorderParametersHandle* pHandler = (RecorderParametersHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeParametersProxyHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Same release sequence as TryFreeParametersProxy, applied to a parameters callback block.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeParametersCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			ParametersCallbackHandle* pHandler = (ParametersCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeParametersCallbackHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Frees the handle and deletes the block only when bit 0 of p_uiMode is set, the same mode
	/// rule as FreeChannelProxyHandle.
	/// </summary>
	internal static unsafe void* FreeParametersProxyHandle(RecorderParametersHandle* p_pThis, uint p_uiMode)
	{
		DisposeParametersProxyHandle(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	internal static unsafe void* FreeParametersCallbackHandle(ParametersCallbackHandle* p_pThis, uint p_uiMode)
	{
		DisposeParametersCallbackHandle(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	/// <summary>
	/// Stores a GCHandle to the given RecorderParametersProxy in the block's first field and
	/// returns the block, overwriting any earlier value.
	/// </summary>
	internal static unsafe RecorderParametersHandle* AllocParametersProxyHandle(RecorderParametersHandle* p_pThis, ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.RecorderParametersProxy p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Frees the 4-byte GCHandle stored in the block and then zeroes that field. The field must
	/// hold a live handle.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	[System.Security.SecurityCritical()]
	internal static unsafe void DisposeParametersProxyHandle(RecorderParametersHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}

	/// <summary>
	/// Stores a GCHandle to the given parameters callback wrapper in the block and returns the
	/// block.
	/// </summary>
	internal static unsafe ParametersCallbackHandle* AllocParametersCallbackHandle(ParametersCallbackHandle* p_pThis, RecorderParametersProxyCallbackWrapper p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Releases a parameters callback block's handle and zeroes its first field, with the same
	/// precondition as the other Dispose methods.
	/// </summary>
	[System.Security.SecurityCritical()]
	[System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void DisposeParametersCallbackHandle(ParametersCallbackHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}
	#endregion // Recorder parameters

	#region Trigger attribute
	/// <summary>
	/// Returns p_pThis unchanged, so no entry of the attribute callback table is copied from
	/// p_pOther.
	/// </summary>
	internal static unsafe CITriggerAttributeProxyCallback* PassAttributeProxyCallbackTable(
		CITriggerAttributeProxyCallback* p_pThis, CITriggerAttributeProxyCallback* p_pOther)
	{
		return p_pThis;
	}

	/// <summary>
	/// Copies only the 4-byte field at offset 4 from p_pOther into p_pThis. Any bytes before offset
	/// 4 in p_pThis keep their value, and the method returns p_pThis.
	/// </summary>
	internal static unsafe CTriggerAttributeProxyWrapper* CopyAttributeProxyWrapper(
		CTriggerAttributeProxyWrapper* p_pThis, CTriggerAttributeProxyWrapper* p_pOther)
	{
		*(int*)(((byte*)(p_pThis)) + 4) = *(int*)(((byte*)(p_pOther)) + 4);
		return p_pThis;
	}

	/// <summary>
	/// Runs DestroyAttributeProxyWrapper on the wrapper, then deletes it when bit 0 of p_uiMode is
	/// set. With mode 0 the memory stays with the caller.
	/// </summary>
	internal static unsafe void* FreeAttributeProxyWrapper(CTriggerAttributeProxyWrapper* p_pThis, uint p_uiMode)
	{
		DestroyAttributeProxyWrapper(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	/// <summary>
	/// Fills the manager's proxy slot with a new trigger attribute proxy handle. It returns false
	/// if the slot is already occupied.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureAttributeProxy(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateAttributeProxyHandle(p_pThis, (void**)(p_pThis)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Fills the callback slot at offset 16 with a new trigger attribute callback handle, and
	/// returns false when that slot is occupied.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureAttributeCallback(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateAttributeCallbackHandle(p_pThis, (void**)((byte*)p_pThis + 16)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Resets the callback interface of the attribute proxy at offset 0, then zeroes the slot and
	/// disposes and deletes its block. It returns false only when the slot was empty.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool ResetAndTryFreeAttributeProxy(CInteropManager* p_pThis)
	{
		bool res = true;
		void* pInstance = (void*)*(IntPtr*)(p_pThis);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
		IntPtr rpManagedInstance = *(IntPtr*)p_pThis;
		if( (uint)rpManagedInstance != 0 )
		{
			AttributeProxyHandle* pHandler = (AttributeProxyHandle*)rpManagedInstance;
			*(IntPtr*)p_pThis = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeAttributeProxyHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Zeroes and releases the attribute callback block at offset 16, and returns false when
	/// nothing was stored there.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeAttributeCallbackSlot(CInteropManager* p_pThis)
	{
		bool res = true;
		void** p_rpManagedInstance = (void**)((byte*)p_pThis + 16);
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			AttributeCallbackHandle* pHandler = (AttributeCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeAttributeCallbackHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Creates a TriggerAttributeProxy and a 4-byte block holding its GCHandle, then writes the
	/// block into the slot. The slot is written only if it was zero, and the same cleanup and
	/// null-allocation rules apply as in CreateParametersProxyHandle.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateAttributeProxyHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerAttributeProxy pManagedInstance = new ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerAttributeProxy();
			AttributeProxyHandle* pCallback = (AttributeProxyHandle*) @new(4u);
			void* rpResult;
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Creates a TriggerAttributeProxyCallbackWrapper behind a new handle block in an empty slot.
	/// It follows the same failure and return rules as the other Create methods.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateAttributeCallbackHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			TriggerAttributeProxyCallbackWrapper pManagedInstance = new TriggerAttributeProxyCallbackWrapper();
			AttributeCallbackHandle* pCallback = (AttributeCallbackHandle*) @new(4u);
			void* rpResult;
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Calls ResetCallbackInterface on the object behind the slot when the slot is nonzero and
	/// resolves to a wrapper. The handle itself stays allocated.
	/// </summary>
	internal static unsafe void ResetAttributeCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		void* pInstance = (void*)*(IntPtr*)(p_rpManagedInstance);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Zeroes the slot, then frees the attribute proxy handle and deletes its block. It returns
	/// true only when the slot held a nonzero value.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeAttributeProxy(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			AttributeProxyHandle* pHandler = (AttributeProxyHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeAttributeProxyHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Zeroes the slot, then frees the attribute callback handle and deletes its block, with the
	/// same return rule as TryFreeAttributeProxy.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeAttributeCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			AttributeCallbackHandle* pHandler = (AttributeCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeAttributeCallbackHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Disposes the attribute proxy handle, and deletes the block too when bit 0 of p_uiMode is
	/// set.
	/// </summary>
	internal static unsafe void* FreeAttributeProxyHandle(AttributeProxyHandle* p_pThis, uint p_uiMode)
	{
		DisposeAttributeProxyHandle(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	/// <summary>
	/// Disposes the attribute callback handle, and deletes the block too when bit 0 of p_uiMode is
	/// set.
	/// </summary>
	internal static unsafe void* FreeAttributeCallbackHandle(AttributeCallbackHandle* p_pThis, uint p_uiMode)
	{
		DisposeAttributeCallbackHandle(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	/// <summary>
	/// Stores a new GCHandle to the given TriggerAttributeProxy at the start of the block and
	/// returns the block.
	/// </summary>
	internal static unsafe AttributeProxyHandle* AllocAttributeProxyHandle(AttributeProxyHandle* p_pThis, ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerAttributeProxy p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Frees the 4-byte handle at the start of an attribute proxy block and zeroes it, so a second
	/// Dispose on the same block throws.
	/// </summary>
	[System.Security.SecurityCritical()]
	[System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void DisposeAttributeProxyHandle(AttributeProxyHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}

	/// <summary>
	/// Stores a new GCHandle to the given attribute callback wrapper in the block and returns the
	/// block.
	/// </summary>
	internal static unsafe AttributeCallbackHandle* AllocAttributeCallbackHandle(AttributeCallbackHandle* p_pThis, TriggerAttributeProxyCallbackWrapper p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Frees and zeroes the handle in an attribute callback block. The block must still hold a live
	/// handle.
	/// </summary>
	[System.Security.SecurityCritical()]
	[System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void DisposeAttributeCallbackHandle(AttributeCallbackHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}
	#endregion // Trigger attribute

	#region Trigger base
	/// <summary>
	/// Returns p_pThis as it is and ignores p_pOther.
	/// </summary>
	internal static unsafe CITriggerBaseProxyCallback* PassBaseProxyCallbackTable(
		CITriggerBaseProxyCallback* p_pThis, CITriggerBaseProxyCallback* p_pOther)
	{
		return p_pThis;
	}

	/// <summary>
	/// Copies the 4-byte field at offset 4 from p_pOther to p_pThis and returns p_pThis, the same
	/// as CopyAttributeProxyWrapper.
	/// </summary>
	internal static unsafe CTriggerConfigurationProxyWrapper* CopyConfigurationProxyWrapper(
		CTriggerConfigurationProxyWrapper* p_pThis, CTriggerConfigurationProxyWrapper* p_pOther)
	{
		*(int*)(((byte*)(p_pThis)) + 4) = *(int*)(((byte*)(p_pOther)) + 4);
		return p_pThis;
	}

	/// <summary>
	/// Runs DestroyConfigurationProxyWrapper, then deletes the wrapper when bit 0 of p_uiMode is
	/// set.
	/// </summary>
	internal static unsafe void* FreeConfigurationProxyWrapper(CTriggerConfigurationProxyWrapper* p_pThis, uint p_uiMode)
	{
		DestroyConfigurationProxyWrapper(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	/// <summary>
	/// Fills the proxy slot at offset 0 with a TriggerBaseProxy handle, and returns false when the
	/// slot is already in use.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureBaseProxy(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateBaseProxyHandle(p_pThis, (void**)(p_pThis)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Fills the callback slot at offset 16 with a TriggerBaseProxyCallbackWrapper handle, and
	/// returns false when the slot is already in use.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureBaseCallback(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateBaseCallbackHandle(p_pThis, (void**)((byte*)p_pThis + 16)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Resets the callback interface of the base proxy in the offset 0 slot, then zeroes the slot
	/// and releases its block. It returns false when the slot held zero.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool ResetAndTryFreeBaseProxy(CInteropManager* p_pThis)
	{
		bool res = true;
		void* pInstance = (void*)*(IntPtr*)(p_pThis);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
		IntPtr rpManagedInstance = *(IntPtr*)p_pThis;
		if( (uint)rpManagedInstance != 0 )
		{
			BaseProxyHandle* pHandler = (BaseProxyHandle*)rpManagedInstance;
			*(IntPtr*)p_pThis = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeBaseProxyHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Zeroes and releases the base callback block at offset 16. It skips the reset step and
	/// returns false when the slot was already empty.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeBaseCallbackSlot(CInteropManager* p_pThis)
	{
		bool res = true;
		void** p_rpManagedInstance = (void**)((byte*)p_pThis + 16);
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			BaseCallbackHandle* pHandler = (BaseCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeBaseCallbackHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Reads the proxy slot at offset 0 and resolves it as a TriggerConfigurationProxy. An empty
	/// slot gives null instead of an exception.
	/// </summary>
	internal static unsafe ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy GetConfigurationProxy(CInteropManager* p_pThis)
	{
		void* pHandler = (void*)*(IntPtr*)p_pThis;
		ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy res = null;
		if( pHandler != null )
		{
			res = ResolveConfigurationProxy( (ConfigurationProxyHandle*)pHandler );
		}
		return res;
	}

	/// <summary>
	/// Creates a TriggerBaseProxy behind a new 4-byte handle block, but only in a zero slot. It
	/// follows the same cleanup, null-allocation and return rules as the other Create methods.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateBaseProxyHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerBaseProxy pManagedInstance = new ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerBaseProxy();
			BaseProxyHandle* pCallback = (BaseProxyHandle*) @new(4u);
			void* rpResult;
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Creates a TriggerBaseProxyCallbackWrapper behind a new handle block in an empty slot, under
	/// the same rules.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateBaseCallbackHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			TriggerBaseProxyCallbackWrapper pManagedInstance = new TriggerBaseProxyCallbackWrapper();
			BaseCallbackHandle* pCallback = (BaseCallbackHandle*) @new(4u);
			void* rpResult;
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Makes the object behind the given slot drop its callback interface, when the slot is nonzero
	/// and resolves. Nothing is freed here.
	/// </summary>
	internal static unsafe void ResetBaseCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		void* pInstance = (void*)*(IntPtr*)(p_rpManagedInstance);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Zeroes the slot before freeing the base proxy handle and deleting its block, so that a
	/// repeated call returns false.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeBaseProxy(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			BaseProxyHandle* pHandler = (BaseProxyHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeBaseProxyHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Zeroes the slot before freeing the base callback handle and deleting its block, so that a
	/// repeated call returns false.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeBaseCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			BaseCallbackHandle* pHandler = (BaseCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				DisposeBaseCallbackHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}

	/// <summary>
	/// Resolves the given block pointer as a TriggerConfigurationProxy. A null pointer gives null.
	/// </summary>
	internal static unsafe ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy GetConfigurationProxyFromPointer(CInteropManager* p_pThis, void* p_pManagedInstance)
	{
		ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy res = null;
		if (p_pManagedInstance != null)
		{
			res = ResolveConfigurationProxy((ConfigurationProxyHandle*)p_pManagedInstance);
		}
		return res;
	}

	/// <summary>
	/// Disposes the base proxy handle, and deletes the block only when bit 0 of p_uiMode is set.
	/// </summary>
	internal static unsafe void* FreeBaseProxyHandle(BaseProxyHandle* p_pThis, uint p_uiMode)
	{
		DisposeBaseProxyHandle( p_pThis );
		if( ( p_uiMode & 1 ) == 1 )
		{
			delete( p_pThis );
		}
		return p_pThis;
	}

	/// <summary>
	/// Disposes the base callback handle, and deletes the block only when bit 0 of p_uiMode is set.
	/// </summary>
	internal static unsafe void* FreeBaseCallbackHandle(BaseCallbackHandle* p_pThis, uint p_uiMode)
	{
		DisposeBaseCallbackHandle(p_pThis);
		if ((p_uiMode & 1) == 1)
		{
			delete(p_pThis);
		}
		return p_pThis;
	}

	/// <summary>
	/// Stores a new GCHandle to the given TriggerBaseProxy in the block and returns the block.
	/// </summary>
	internal static unsafe BaseProxyHandle* AllocBaseProxyHandle(BaseProxyHandle* p_pThis, ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerBaseProxy p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Frees and zeroes the 4-byte handle held by a base proxy block.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	[System.Security.SecurityCritical()]
	internal static unsafe void DisposeBaseProxyHandle(BaseProxyHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}

	/// <summary>
	/// Stores a new GCHandle to the given base callback wrapper in the block and returns the block.
	/// </summary>
	internal static unsafe BaseCallbackHandle* AllocBaseCallbackHandle(BaseCallbackHandle* p_pThis, TriggerBaseProxyCallbackWrapper p_pOther)
	{
		GCHandle rHandle;
		rHandle = GCHandle.Alloc( p_pOther );
		IntPtr pValue = (IntPtr) rHandle;
		*(IntPtr*) p_pThis = pValue;
		return p_pThis;
	}

	/// <summary>
	/// Frees and zeroes the 4-byte handle held by a base callback block.
	/// </summary>
	[System.Security.SecurityCritical()]
	[System.Diagnostics.DebuggerStepThrough()]
	internal static unsafe void DisposeBaseCallbackHandle(BaseCallbackHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		rHandle.Free();
		// Remove reference to GCHandle Instance.
		*(int*)(p_pThis) = 0;
	}
	#endregion // Trigger base

	#region Trigger configuration
	/// <summary>
	/// Turns the 4-byte handle at the start of the block back into its managed target, without
	/// freeing anything. A zero handle makes the conversion throw. A target of another type makes
	/// the cast throw InvalidCastException.
	/// </summary>
	[System.Security.SecuritySafeCritical()]
	internal static unsafe ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy ResolveConfigurationProxy(ConfigurationProxyHandle* p_pThis)
	{
		IntPtr rpInstance = new IntPtr( *(int*)(p_pThis) );
		GCHandle rHandle = (GCHandle) rpInstance;
		return (ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy) rHandle.Target;
	}

	/// <summary>
	/// Returns p_pThis unchanged and ignores p_pOther.
	/// </summary>
	internal static unsafe CITriggerConfigurationProxyCallback* PassConfigurationProxyCallbackTable(
		CITriggerConfigurationProxyCallback* p_pThis, CITriggerConfigurationProxyCallback* p_pOther)
	{
		return p_pThis;
	}

	/// <summary>
	/// Fills the offset 0 slot with a TriggerConfigurationProxy handle, and returns false when the
	/// slot is already set.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureConfigurationProxy(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateConfigurationProxyHandle(p_pThis, (void**)(p_pThis)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Fills the offset 16 slot with a configuration callback wrapper handle, and returns false
	/// when that slot is already set.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool EnsureConfigurationCallback(CInteropManager* p_pThis)
	{
		bool res = true;

		if (!CreateConfigurationCallbackHandle(p_pThis, (void**)((byte*)p_pThis + 16)))
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Resets the callback interface behind the offset 0 slot, then zeroes the slot and releases
	/// the block. The release goes through FreeTriggerConfigHandle rather than a Dispose method. It
	/// returns false only when the slot was empty.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool ResetAndTryFreeConfigurationProxy(CInteropManager* p_pThis)
	{
		bool res = true;
		void* pInstance = (void*)*(IntPtr*)(p_pThis);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
		IntPtr rpManagedInstance = *(IntPtr*)p_pThis;
		if( (uint)rpManagedInstance != 0 )
		{
			ConfigurationProxyHandle* pHandler = (ConfigurationProxyHandle*)rpManagedInstance;
			*(IntPtr*)p_pThis = new IntPtr( 0 );
			if( pHandler != null )
			{
				FreeTriggerConfigHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Zeroes the configuration callback slot at offset 16, then releases its block through
	/// FreeTriggerConfigCallbackHandle before deleting it. It returns false when the slot was
	/// already empty.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeConfigurationCallbackSlot(CInteropManager* p_pThis)
	{
		bool res = true;
		void** p_rpManagedInstance = (void**)((byte*)p_pThis + 16);
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			ConfigurationCallbackHandle* pHandler = (ConfigurationCallbackHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				FreeTriggerConfigCallbackHandle( pHandler );
				delete( pHandler );
			}
		}
		else
		{
			res = false;
		}

		return res;
	}

	/// <summary>
	/// Reads the offset 0 slot and returns its TriggerAttributeProxy through
	/// GetTriggerAttributeTarget, or null when the slot is zero.
	/// </summary>
	internal static unsafe ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerAttributeProxy GetAttributeProxy(CInteropManager* p_pThis)
	{
		void* pHandler = (void*)*(IntPtr*)p_pThis;
		ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerAttributeProxy res = null;
		if( pHandler != null )
		{
			res = GetTriggerAttributeTarget( (AttributeProxyHandle*)pHandler );
		}
		return res;
	}

	/// <summary>
	/// Creates a TriggerConfigurationProxy behind a new 4-byte handle block and stores it in an
	/// empty slot. It returns false when the slot is already occupied.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateConfigurationProxyHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy pManagedInstance = new ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder.TriggerConfigurationProxy();
			ConfigurationProxyHandle* pCallback = (ConfigurationProxyHandle*) @new(4u);
			void* rpResult;
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Creates a TriggerConfigurationProxyCallbackWrapper behind a new handle block in an empty
	/// slot, following the same Create rules.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool CreateConfigurationCallbackHandle(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		if ((*(int*)p_rpManagedInstance) == 0)
		{
			TriggerConfigurationProxyCallbackWrapper pManagedInstance = new TriggerConfigurationProxyCallbackWrapper();
			ConfigurationCallbackHandle* pCallback = (ConfigurationCallbackHandle*) @new(4u);
			void* rpResult;
			bool mustDeleteCallback = true;
			try {
				if (pCallback != null)
				{
					GCHandle rHandle;
					rHandle = GCHandle.Alloc( pManagedInstance );
					IntPtr pValue = (IntPtr) rHandle;
					*(IntPtr*) pCallback = pValue;
					rpResult = pCallback;
					mustDeleteCallback = false;
				} else {
					rpResult = (void*) null;
					mustDeleteCallback = false;
				}
			} finally
			{
				if (mustDeleteCallback)
				{
					delete(pCallback);
				}
			}

			*p_rpManagedInstance = rpResult;
			res = true;
		}
		return res;
	}

	/// <summary>
	/// Calls ResetCallbackInterface on the object behind the given slot when one resolves, and
	/// leaves the slot and handle allocated.
	/// </summary>
	internal static unsafe void ResetConfigurationCallback(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		void* pInstance = (void*)*(IntPtr*)(p_rpManagedInstance);
		IInteropCallbackInit callbackWrapper = null;
		if (pInstance != null)
		{
			callbackWrapper = ResolveCallbackInit((CallbackInitHandle*)pInstance);
		}
		if (callbackWrapper != null)
		{
			callbackWrapper.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Zeroes the slot, then releases the configuration proxy block through FreeTriggerConfigHandle
	/// and deletes it. It returns true only when the slot was nonzero.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool TryFreeConfigurationProxy(CInteropManager* p_pThis, void** p_rpManagedInstance)
	{
		bool res = false;
		IntPtr rpManagedInstance = *(IntPtr*)p_rpManagedInstance;
		if( (uint)rpManagedInstance != 0 )
		{
			ConfigurationProxyHandle* pHandler = (ConfigurationProxyHandle*)rpManagedInstance;
			*(IntPtr*)p_rpManagedInstance = new IntPtr( 0 );
			if( pHandler != null )
			{
				FreeTriggerConfigHandle( pHandler );
				delete( pHandler );
			}
			res = true;
		}

		return res;
	}
	#endregion // Trigger configuration
}
