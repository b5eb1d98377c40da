/*
 * Links native memory to managed proxy objects for the data recorder and diagnostics layers. Each
 * managed proxy or callback wrapper is kept reachable by a GCHandle, and the handle's integer
 * value sits in a 4-byte heap cell. A CInteropManager holds the address of the proxy cell at byte
 * offset 0 and the address of the callback-wrapper cell at byte offset 16. The Create and Alloc
 * methods fill an empty slot, the Get and Resolve methods turn a slot back into its managed
 * object, and the Release, Free and Destroy methods free the GCHandle before deleting the cell.
 * The remaining helpers run three doubly linked list kinds, where every iterator is a bare node
 * pointer and all pointers are read and written as 4-byte ints.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager.Recorder.ChannelSamples;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration;

internal partial class Module1
{
	/// <summary>
	/// The node pointer is the iterator's only state, written into its first four bytes. The list
	/// argument is ignored, so the iterator keeps no record of which list it walks.
	/// </summary>
	internal static unsafe std.ListIteratorHandle* InitFirstListIterator(std.ListIteratorHandle* self, std.NativeSampleListJl._Node* _Pnode, std.ListAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Works like InitFirstListIterator for the ListIteratorStorage type: it writes only the node
	/// pointer into the first four bytes and ignores the list.
	/// </summary>
	internal static unsafe std.ListIteratorStorage* InitSecondListIterator(std.ListIteratorStorage* self, std.NativeSampleListJl._Node* _Pnode, std.ListAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Reads the cell address from the manager's slot at offset 0. When the address is nonzero, the
	/// cell is resolved to its managed proxy. An empty slot yields null, not an exception.
	/// </summary>
	internal static unsafe DataRecorderSampleProxy GetDataRecorderSampleProxy(CInteropManager* self)
	{
		void* pManagedInstance = (void*)*(int*)self;
		DataRecorderSampleProxy target = null;
		if (pManagedInstance != null)
		{
			target = ResolveDataRecorderSampleProxy((SampleProxyHandle*)pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// Takes the cell pointer directly instead of reading it from the manager, and the manager
	/// argument is unused. A null pointer gives a null result.
	/// </summary>
	internal static unsafe DataRecorderSampleProxy GetDataRecorderSampleProxyFromPointer(CInteropManager* self, void* p_pManagedInstance)
	{
		DataRecorderSampleProxy target = null;
		if (p_pManagedInstance != null)
		{
			target = ResolveDataRecorderSampleProxy((SampleProxyHandle*)p_pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// Reads the GCHandle integer out of the cell, rebuilds the handle and casts its target. The
	/// cell must hold a live handle, as written by AllocSampleProxyHandle or
	/// AllocSampleProxyGcHandle. If the target is not a DataRecorderSampleProxy, the cast throws
	/// InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe DataRecorderSampleProxy ResolveDataRecorderSampleProxy(SampleProxyHandle* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		return (DataRecorderSampleProxy)val2.Target;
	}

	/// <summary>
	/// Fills the manager's proxy slot at offset 0 with a handle to a new
	/// DataRecorderChannelSamplesProxy. It returns false when the slot was already nonzero, and the
	/// existing handle then stays in place.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreateDataRecorderChannelSamplesHandle(CInteropManager* self)
	{
		bool result = true;
		if (!AllocChannelSamplesProxyHandle(self, (void**)self))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Fills the callback slot at byte offset 16 with a handle to a new
	/// DataRecorderChannelSamplesProxyCallbackWrapper. It returns false if that slot was already
	/// occupied.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreateDataRecorderChannelSamplesCallbackHandle(CInteropManager* self)
	{
		bool result = true;
		if (!AllocChannelSamplesCallbackWrapperHandle(self, (void**)((byte*)self + 16)))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Tears down the proxy slot at offset 0 in a fixed order. First, the same cell is resolved as
	/// an IInteropCallbackInit and told to reset its callback interface. Then the slot is zeroed,
	/// the GCHandle freed and the cell deleted. If the slot was already empty, nothing is freed and
	/// the method returns false, so a second call simply reports false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReleaseDataRecorderChannelSamplesHandle(CInteropManager* self)
	{
		bool result = true;
		void* pNativeCallbackInterface = (void*)*(int*)self;
		IInteropCallbackInit iinteropCallbackInit = null;
		if (pNativeCallbackInterface != null)
		{
			iinteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pNativeCallbackInterface);
		}
		if (iinteropCallbackInit != null)
		{
			iinteropCallbackInit.ResetCallbackInterface();
		}
		// The slot is read again after the reset, and this second read decides whether anything is
		// freed.
		int pDataRecorderChannelSamplesProxy = *(int*)self;
		ChannelSamplesHandle* temp_pDataRecorderChannelSamplesProxy;
		if (pDataRecorderChannelSamplesProxy != 0)
		{
			// The slot is cleared before the handle is freed. Even if freeing throws, the manager
			// is no longer left pointing at the cell.
			temp_pDataRecorderChannelSamplesProxy = (ChannelSamplesHandle*)pDataRecorderChannelSamplesProxy;
			*(int*)self = 0;
			ChannelSamplesHandle* ptr = temp_pDataRecorderChannelSamplesProxy;
			if (ptr != null)
			{
				// The handle must be freed before the cell is deleted. The cell is the only place
				// the handle's value is kept, so deleting it first would leave the proxy
				// permanently reachable.
				FreeChannelSamplesGcHandle(ptr);
				delete((void*)ptr);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Releases the callback-wrapper slot at offset 16: the slot is zeroed, the wrapper's GCHandle
	/// freed, then the cell deleted. Unlike the proxy release, no callback reset happens here. It
	/// returns false if the slot was already empty.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReleaseDataRecorderChannelSamplesCallbackHandle(CInteropManager* self)
	{
		bool result = true;
		// Reading the slot as unsigned only serves the zero test. The value is the cell's address.
		uint pDataRecorderChannelSamplesProxyCallbackWrapper = (uint)*(int*)((byte*)self + 16);
		ChannelSamplesCallbackWrapperHandle* temp_pDataRecorderChannelSamplesProxyCallbackWrapper;
		if (pDataRecorderChannelSamplesProxyCallbackWrapper != 0)
		{
			temp_pDataRecorderChannelSamplesProxyCallbackWrapper = (ChannelSamplesCallbackWrapperHandle*)pDataRecorderChannelSamplesProxyCallbackWrapper;
			*(int*)((byte*)self + 16) = 0;
			ChannelSamplesCallbackWrapperHandle* ptr = temp_pDataRecorderChannelSamplesProxyCallbackWrapper;
			if (ptr != null)
			{
				FreeChannelSamplesCallbackGcHandle(ptr);
				delete((void*)ptr);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Creates a DataRecorderChannelSamplesProxy and keeps it reachable through a normal GCHandle
	/// stored in a fresh 4-byte cell. The cell's address goes into *p_rpManagedInstance. Only a
	/// zero slot is filled; an occupied slot makes the method return false and leaves the slot
	/// untouched. The manager argument is unused.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocChannelSamplesProxyHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderChannelSamplesProxy obj = new DataRecorderChannelSamplesProxy();
			// The cell holds exactly one 4-byte value, the GCHandle's integer form.
			ChannelSamplesHandle* ptr = (ChannelSamplesHandle*)@new(4u);
			ChannelSamplesHandle* handle = null;
			bool flag = false;
			// If GCHandle.Alloc throws, flag stays false. The finally block then deletes the cell,
			// so the exception leaves no orphaned cell and the slot unchanged.
			try
			{
				// If @new returned null, no handle is made and handle stays null. The slot is then
				// written with 0, yet the method still returns true.
				if (ptr != null)
				{
					IntPtr val = (IntPtr)GCHandle.Alloc(obj);
					*(int*)ptr = (int)val.ToPointer();
					handle = ptr;
				}
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					delete((void*)ptr);
				}
			}
			*(int*)p_rpManagedInstance = (int)handle;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Uses the same scheme as AllocChannelSamplesProxyHandle for a
	/// DataRecorderChannelSamplesProxyCallbackWrapper. It fills an empty slot only, deletes the
	/// cell if allocation throws, and writes the cell address to the slot.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocChannelSamplesCallbackWrapperHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderChannelSamplesProxyCallbackWrapper obj = new DataRecorderChannelSamplesProxyCallbackWrapper();
			ChannelSamplesCallbackWrapperHandle* ptr = (ChannelSamplesCallbackWrapperHandle*)@new(4u);
			ChannelSamplesCallbackWrapperHandle* handle = null;
			bool flag = false;
			try
			{
				if (ptr != null)
				{
					IntPtr val = (IntPtr)GCHandle.Alloc(obj);
					*(int*)ptr = (int)val.ToPointer();
					handle = ptr;
				}
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					delete((void*)ptr);
				}
			}
			*(int*)p_rpManagedInstance = (int)handle;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Resolves the slot's cell as an IInteropCallbackInit and asks it to reset its callback
	/// interface. An empty slot or a null result does nothing. The slot and its handle are left as
	/// they are, so freeing them is a separate step.
	/// </summary>
	internal static unsafe void ResetChannelSamplesCallbackInterface(CInteropManager* self, void** p_rpManagedInstance)
	{
		void* pNativeCallbackInterface = (void*)*(int*)p_rpManagedInstance;
		IInteropCallbackInit iinteropCallbackInit = null;
		if (pNativeCallbackInterface != null)
		{
			iinteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pNativeCallbackInterface);
		}
		if (iinteropCallbackInit != null)
		{
			iinteropCallbackInit.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Frees the cell named by *p_rpManagedInstance and zeroes that slot. It returns true only when
	/// there was something to free; a zero slot returns false. Unlike
	/// ReleaseDataRecorderChannelSamplesHandle, the slot is passed in and no callback reset is
	/// made.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FreeChannelSamplesProxyHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		uint pDataRecorderChannelSamplesProxy = (uint)*(int*)p_rpManagedInstance;
		ChannelSamplesHandle* temp_pDataRecorderChannelSamplesProxy;
		if (pDataRecorderChannelSamplesProxy != 0)
		{
			temp_pDataRecorderChannelSamplesProxy = (ChannelSamplesHandle*)pDataRecorderChannelSamplesProxy;
			*(int*)p_rpManagedInstance = 0;
			ChannelSamplesHandle* ptr = temp_pDataRecorderChannelSamplesProxy;
			if (ptr != null)
			{
				FreeChannelSamplesGcHandle(ptr);
				delete((void*)ptr);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Callback-wrapper counterpart of FreeChannelSamplesProxyHandle, with the same rule: true only
	/// when a nonzero slot was cleared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FreeChannelSamplesCallbackWrapperHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		uint pDataRecorderChannelSamplesProxyCallbackWrapper = (uint)*(int*)p_rpManagedInstance;
		ChannelSamplesCallbackWrapperHandle* temp_pDataRecorderChannelSamplesProxyCallbackWrapper;
		if (pDataRecorderChannelSamplesProxyCallbackWrapper != 0)
		{
			temp_pDataRecorderChannelSamplesProxyCallbackWrapper = (ChannelSamplesCallbackWrapperHandle*)pDataRecorderChannelSamplesProxyCallbackWrapper;
			*(int*)p_rpManagedInstance = 0;
			ChannelSamplesCallbackWrapperHandle* ptr = temp_pDataRecorderChannelSamplesProxyCallbackWrapper;
			if (ptr != null)
			{
				FreeChannelSamplesCallbackGcHandle(ptr);
				delete((void*)ptr);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// A destructor-style entry point that always frees the GCHandle, while bit 0 of flags decides
	/// whether the cell's memory is deleted too. With flags = 1 both the handle and the cell are
	/// released; with flags = 0 only the handle is freed and the cell is left for its owner. The
	/// same pointer is returned in both cases, even after deletion.
	/// </summary>
	internal static unsafe void* DestroyChannelSamplesProxyHandle(ChannelSamplesHandle* self, uint flags)
	{
		FreeChannelSamplesGcHandle(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// Applies the same flag rule as DestroyChannelSamplesProxyHandle to a callback-wrapper cell.
	/// </summary>
	internal static unsafe void* DestroyChannelSamplesCallbackWrapperHandle(ChannelSamplesCallbackWrapperHandle* self, uint flags)
	{
		FreeChannelSamplesCallbackGcHandle(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// Writes a new GCHandle for the proxy into an existing cell and returns that cell. Any value
	/// already in the cell is overwritten, not freed.
	/// </summary>
	internal static unsafe ChannelSamplesHandle* AllocChannelSamplesGcHandle(ChannelSamplesHandle* self, DataRecorderChannelSamplesProxy proxy)
	{
		IntPtr val = (IntPtr)GCHandle.Alloc(proxy);
		*(int*)self = (int)val.ToPointer();
		return self;
	}

	/// <summary>
	/// Rebuilds the GCHandle from the cell, frees it, then zeroes the cell. Once the handle is
	/// freed, the proxy can be collected when nothing else references it. The cell must still hold
	/// a handle that has not been freed.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeChannelSamplesGcHandle(ChannelSamplesHandle* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		val2.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Callback-wrapper counterpart of AllocChannelSamplesGcHandle. It overwrites the cell's value
	/// with a handle to the given wrapper.
	/// </summary>
	internal static unsafe ChannelSamplesCallbackWrapperHandle* AllocChannelSamplesCallbackGcHandle(ChannelSamplesCallbackWrapperHandle* self, DataRecorderChannelSamplesProxyCallbackWrapper wrapper)
	{
		IntPtr val = (IntPtr)GCHandle.Alloc(wrapper);
		*(int*)self = (int)val.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the wrapper's GCHandle and zeroes the cell. The cell must hold a live handle, as for
	/// FreeChannelSamplesGcHandle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeChannelSamplesCallbackGcHandle(ChannelSamplesCallbackWrapperHandle* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		val2.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// This assignment copies nothing from other and returns self unchanged.
	/// </summary>
	internal static unsafe CIDataRecorderSampleProxyCallback* AssignChannelSamplesCallback(CIDataRecorderSampleProxyCallback* self, CIDataRecorderSampleProxyCallback* other)
	{
		return self;
	}

	/// <summary>
	/// Fills offset 0 with a handle to a new DataRecorderSampleProxy and returns false if the slot
	/// is taken. The channel-samples proxy uses the same offset, so a given manager holds one of
	/// the two proxy kinds, not both.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreateSampleProxyHandle(CInteropManager* self)
	{
		bool result = true;
		if (!AllocSampleProxyHandle(self, (void**)self))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Fills offset 16 with a handle to a new DataRecorderSampleProxyCallbackWrapper. It returns
	/// false if the slot was nonzero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreateSampleProxyCallbackHandle(CInteropManager* self)
	{
		bool result = true;
		if (!AllocSampleProxyCallbackWrapperHandle(self, (void**)((byte*)self + 16)))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Follows the same order as ReleaseDataRecorderChannelSamplesHandle for the sample proxy:
	/// reset through IInteropCallbackInit, zero the slot, free the handle, delete the cell. It
	/// returns false when the slot was already empty.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReleaseSampleProxyHandle(CInteropManager* self)
	{
		bool result = true;
		void* pNativeCallbackInterface = (void*)*(int*)self;
		IInteropCallbackInit iinteropCallbackInit = null;
		if (pNativeCallbackInterface != null)
		{
			iinteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pNativeCallbackInterface);
		}
		if (iinteropCallbackInit != null)
		{
			iinteropCallbackInit.ResetCallbackInterface();
		}
		int pDataRecorderSampleProxy = *(int*)self;
		SampleProxyHandle* temp_pDataRecorderSampleProxy;
		if (pDataRecorderSampleProxy != 0)
		{
			temp_pDataRecorderSampleProxy = (SampleProxyHandle*)pDataRecorderSampleProxy;
			*(int*)self = 0;
			SampleProxyHandle* ptr = temp_pDataRecorderSampleProxy;
			if (ptr != null)
			{
				FreeSampleProxyGcHandle(ptr);
				delete((void*)ptr);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Clears the sample callback-wrapper slot at offset 16 before freeing its handle and cell. It
	/// returns false if the slot held 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReleaseSampleProxyCallbackHandle(CInteropManager* self)
	{
		bool result = true;
		uint pDataRecorderSampleProxyCallbackWrapper = (uint)*(int*)((byte*)self + 16);
		SampleProxyCallbackWrapperHandle* temp_pDataRecorderSampleProxyCallbackWrapper;
		if (pDataRecorderSampleProxyCallbackWrapper != 0)
		{
			temp_pDataRecorderSampleProxyCallbackWrapper = (SampleProxyCallbackWrapperHandle*)pDataRecorderSampleProxyCallbackWrapper;
			*(int*)((byte*)self + 16) = 0;
			SampleProxyCallbackWrapperHandle* ptr = temp_pDataRecorderSampleProxyCallbackWrapper;
			if (ptr != null)
			{
				FreeSampleProxyCallbackGcHandle(ptr);
				delete((void*)ptr);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Allocates like AllocChannelSamplesProxyHandle but creates a DataRecorderSampleProxy.
	/// GetDataRecorderSampleProxy later resolves the cell written here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocSampleProxyHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderSampleProxy obj = new DataRecorderSampleProxy();
			SampleProxyHandle* ptr = (SampleProxyHandle*)@new(4u);
			SampleProxyHandle* handle = null;
			bool flag = false;
			try
			{
				// A null cell from @new leaves the slot at 0 while the method still returns true.
				if (ptr != null)
				{
					IntPtr val = (IntPtr)GCHandle.Alloc(obj);
					*(int*)ptr = (int)val.ToPointer();
					handle = ptr;
				}
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					delete((void*)ptr);
				}
			}
			*(int*)p_rpManagedInstance = (int)handle;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same allocation scheme for a DataRecorderSampleProxyCallbackWrapper: only an empty slot is
	/// filled, and the cell is deleted if GCHandle.Alloc throws.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocSampleProxyCallbackWrapperHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderSampleProxyCallbackWrapper obj = new DataRecorderSampleProxyCallbackWrapper();
			SampleProxyCallbackWrapperHandle* ptr = (SampleProxyCallbackWrapperHandle*)@new(4u);
			SampleProxyCallbackWrapperHandle* handle = null;
			bool flag = false;
			try
			{
				if (ptr != null)
				{
					IntPtr val = (IntPtr)GCHandle.Alloc(obj);
					*(int*)ptr = (int)val.ToPointer();
					handle = ptr;
				}
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					delete((void*)ptr);
				}
			}
			*(int*)p_rpManagedInstance = (int)handle;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Resets the callback interface through the slot's cell without freeing the handle or clearing
	/// the slot.
	/// </summary>
	internal static unsafe void ResetSampleProxyCallbackInterface(CInteropManager* self, void** p_rpManagedInstance)
	{
		void* pNativeCallbackInterface = (void*)*(int*)p_rpManagedInstance;
		IInteropCallbackInit iinteropCallbackInit = null;
		if (pNativeCallbackInterface != null)
		{
			iinteropCallbackInit = ResolveCallbackInit((CallbackInitHandle*)pNativeCallbackInterface);
		}
		if (iinteropCallbackInit != null)
		{
			iinteropCallbackInit.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Frees the sample-proxy cell named by the slot and zeroes the slot. It returns true only when
	/// the slot was nonzero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FreeSampleProxyHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		uint pDataRecorderSampleProxy = (uint)*(int*)p_rpManagedInstance;
		SampleProxyHandle* temp_pDataRecorderSampleProxy;
		if (pDataRecorderSampleProxy != 0)
		{
			temp_pDataRecorderSampleProxy = (SampleProxyHandle*)pDataRecorderSampleProxy;
			*(int*)p_rpManagedInstance = 0;
			SampleProxyHandle* ptr = temp_pDataRecorderSampleProxy;
			if (ptr != null)
			{
				FreeSampleProxyGcHandle(ptr);
				delete((void*)ptr);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Callback-wrapper counterpart of FreeSampleProxyHandle, with the same zero-slot result of
	/// false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FreeSampleProxyCallbackWrapperHandle(CInteropManager* self, void** p_rpManagedInstance)
	{
		bool result = false;
		uint pDataRecorderSampleProxyCallbackWrapper = (uint)*(int*)p_rpManagedInstance;
		SampleProxyCallbackWrapperHandle* temp_pDataRecorderSampleProxyCallbackWrapper;
		if (pDataRecorderSampleProxyCallbackWrapper != 0)
		{
			temp_pDataRecorderSampleProxyCallbackWrapper = (SampleProxyCallbackWrapperHandle*)pDataRecorderSampleProxyCallbackWrapper;
			*(int*)p_rpManagedInstance = 0;
			SampleProxyCallbackWrapperHandle* ptr = temp_pDataRecorderSampleProxyCallbackWrapper;
			if (ptr != null)
			{
				FreeSampleProxyCallbackGcHandle(ptr);
				delete((void*)ptr);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Always frees the handle, and deletes the cell only when bit 0 of flags is set. For example,
	/// flags = 1 releases both, while flags = 0 keeps the cell memory.
	/// </summary>
	internal static unsafe void* DestroySampleProxyHandle(SampleProxyHandle* self, uint flags)
	{
		FreeSampleProxyGcHandle(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// Applies the same flag rule to a sample callback-wrapper cell. The handle is freed first in
	/// every case.
	/// </summary>
	internal static unsafe void* DestroySampleProxyCallbackWrapperHandle(SampleProxyCallbackWrapperHandle* self, uint flags)
	{
		FreeSampleProxyCallbackGcHandle(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// Stores a new GCHandle for the proxy in the given cell, replacing whatever integer the cell
	/// held.
	/// </summary>
	internal static unsafe SampleProxyHandle* AllocSampleProxyGcHandle(SampleProxyHandle* self, DataRecorderSampleProxy proxy)
	{
		IntPtr val = (IntPtr)GCHandle.Alloc(proxy);
		*(int*)self = (int)val.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the sample proxy's GCHandle and zeroes the cell. The cell must hold a handle that is
	/// still allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeSampleProxyGcHandle(SampleProxyHandle* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		val2.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Stores a handle to the callback wrapper in the given cell and returns the cell.
	/// </summary>
	internal static unsafe SampleProxyCallbackWrapperHandle* AllocSampleProxyCallbackGcHandle(SampleProxyCallbackWrapperHandle* self, DataRecorderSampleProxyCallbackWrapper wrapper)
	{
		IntPtr val = (IntPtr)GCHandle.Alloc(wrapper);
		*(int*)self = (int)val.ToPointer();
		return self;
	}

	/// <summary>
	/// Frees the wrapper's GCHandle and zeroes the cell, under the same precondition as
	/// FreeSampleProxyGcHandle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeSampleProxyCallbackGcHandle(SampleProxyCallbackWrapperHandle* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		val2.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// This assignment copies nothing and returns self unchanged.
	/// </summary>
	internal static unsafe CIDiagnosticsManagerProxyCallback* AssignDiagnosticsManagerCallback(CIDiagnosticsManagerProxyCallback* self, CIDiagnosticsManagerProxyCallback* other)
	{
		return self;
	}

	/// <summary>
	/// Runs DestructSystemConfigurationProxyWrapper on the object, then deletes its memory when bit
	/// 0 of flags is set. It returns self in both cases.
	/// </summary>
	internal static unsafe void* DestroySystemConfigurationProxyWrapper(CDiagnosticsSystemConfigurationProxyWrapper* self, uint flags)
	{
		DestructSystemConfigurationProxyWrapper(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// Same pattern for the set proxy wrapper: destruct, then delete only if bit 0 of flags is set.
	/// </summary>
	internal static unsafe void* DestroyDiagnosticsSetProxyWrapper(CDiagnosticsSetProxyWrapper* self, uint flags)
	{
		DestructDiagnosticsSetProxyWrapper(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// Same pattern for the failure set proxy wrapper: destruct, then delete only if bit 0 of flags
	/// is set.
	/// </summary>
	internal static unsafe void* DestroyFailureSetProxyWrapper(CDiagnosticsFailureSetProxyWrapper* self, uint flags)
	{
		DestructFailureSetProxyWrapper(self);
		if ((flags & 1u) != 0u)
		{
			delete((void*)self);
		}
		return (void*)self;
	}

	/// <summary>
	/// Copies the container's first 4-byte field, a node pointer, into result, so the iterator
	/// starts at that node. Nothing else in the container is read.
	/// </summary>
	internal static unsafe std.ListIterator2* CopyListIterator(std.ListContainer2* self, std.ListIterator2* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Deletes the memory whose address sits in the allocator's first field. The field itself is
	/// not cleared afterwards.
	/// </summary>
	internal static unsafe void FreeListIteratorStorage(std.ListNodeAllocator* self)
	{
		delete((void*)*(int*)self);
	}

	/// <summary>
	/// This assignment for a tag type copies nothing and returns self.
	/// </summary>
	[SpecialName]
	internal static unsafe std.NativeOperatorHelperNine* AssignListIteratorTag(std.NativeOperatorHelperNine* self, std.NativeOperatorHelperNine* other)
	{
		return self;
	}

	/// <summary>
	/// Copies the first field of the second container kind, a node pointer, into result.
	/// </summary>
	internal static unsafe std.SecondListIterator* CopySecondListIterator(std.SecondListContainer* self, std.SecondListIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Deletes the block addressed by the first field of the second allocator kind, leaving the
	/// field as it was.
	/// </summary>
	internal static unsafe void FreeSecondListIteratorStorage(std.SecondListNodeAllocator* self)
	{
		delete((void*)*(int*)self);
	}

	/// <summary>
	/// Returns self without copying anything.
	/// </summary>
	[SpecialName]
	internal static unsafe std.NativeOperatorHelperTen* AssignSecondListIteratorTag(std.NativeOperatorHelperTen* self, std.NativeOperatorHelperTen* other)
	{
		return self;
	}

	/// <summary>
	/// Copies the first field of the third container kind into result as its node pointer.
	/// </summary>
	internal static unsafe std.ThirdListIterator* CopyThirdListIterator(std.ThirdListContainer* self, std.ThirdListIterator* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Deletes the block addressed by the third allocator's first field.
	/// </summary>
	internal static unsafe void FreeThirdListIteratorStorage(std.ThirdListNodeAllocator* self)
	{
		delete((void*)*(int*)self);
	}

	/// <summary>
	/// Returns self without copying anything.
	/// </summary>
	[SpecialName]
	internal static unsafe std.NativeOperatorHelperEleven* AssignThirdListIteratorTag(std.NativeOperatorHelperEleven* self, std.NativeOperatorHelperEleven* other)
	{
		return self;
	}

	/// <summary>
	/// Nodes of all three list kinds share one layout: next pointer at byte 0, previous pointer at
	/// byte 4, payload at byte 8. This method returns the address of the next field, which is the
	/// node address itself.
	/// </summary>
	internal static unsafe std.SystemUnitProxyNodes._Node** GetListNodeNextPointer(std.SystemUnitProxyNodes._Node* _Pnode)
	{
		return (std.SystemUnitProxyNodes._Node**)_Pnode;
	}

	/// <summary>
	/// Returns the address of the previous-node field, four bytes past the node start; for example,
	/// a node at 4096 gives 4100.
	/// </summary>
	internal static unsafe std.SystemUnitProxyNodes._Node** GetListNodePrevPointer(std.SystemUnitProxyNodes._Node* _Pnode)
	{
		return (std.SystemUnitProxyNodes._Node**)((byte*)_Pnode + 4);
	}

	/// <summary>
	/// Allocator construction does nothing here: _Al is ignored and self is returned as it is.
	/// </summary>
	internal static unsafe std.SystemUnitProxyNodes* InitListAllocator(std.SystemUnitProxyNodes* self, std.NativeOperatorHelperNine* _Al)
	{
		return self;
	}

	/// <summary>
	/// Deletes the node block. _Count and self are not used, so the block is freed the same way
	/// whatever count it was allocated with.
	/// </summary>
	internal static unsafe void DeallocateListNodes(std.ListAllocatorStorage* self, std.SystemUnitProxyNodes._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Delegates allocating _Count nodes to AllocateListNodeBuffer, passing 0 as its second
	/// argument.
	/// </summary>
	internal static unsafe std.SystemUnitProxyNodes._Node* AllocateListNodes(std.ListAllocatorStorage* self, uint _Count)
	{
		return AllocateListNodeBuffer(_Count, 0);
	}

	/// <summary>
	/// Next-field address for the second list kind, at byte 0 of the node.
	/// </summary>
	internal static unsafe std.TestProxyNodes._Node** GetSecondListNodeNextPointer(std.TestProxyNodes._Node* _Pnode)
	{
		return (std.TestProxyNodes._Node**)_Pnode;
	}

	/// <summary>
	/// Previous-field address for the second list kind, at byte 4 of the node.
	/// </summary>
	internal static unsafe std.TestProxyNodes._Node** GetSecondListNodePrevPointer(std.TestProxyNodes._Node* _Pnode)
	{
		return (std.TestProxyNodes._Node**)((byte*)_Pnode + 4);
	}

	/// <summary>
	/// Does nothing and returns self; the allocator argument is ignored.
	/// </summary>
	internal static unsafe std.TestProxyNodes* InitSecondListAllocator(std.TestProxyNodes* self, std.NativeOperatorHelperTen* _Al)
	{
		return self;
	}

	/// <summary>
	/// Deletes the second-kind node block, ignoring _Count.
	/// </summary>
	internal static unsafe void DeallocateSecondListNodes(std.SecondListAllocatorStorage* self, std.TestProxyNodes._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Allocates _Count second-kind nodes through AllocateSecondListNodeBuffer, with 0 as its
	/// second argument.
	/// </summary>
	internal static unsafe std.TestProxyNodes._Node* AllocateSecondListNodes(std.SecondListAllocatorStorage* self, uint _Count)
	{
		return AllocateSecondListNodeBuffer(_Count, 0);
	}

	/// <summary>
	/// Next-field address for the third list kind, at byte 0 of the node.
	/// </summary>
	internal static unsafe std.FailureProxyNodes._Node** GetThirdListNodeNextPointer(std.FailureProxyNodes._Node* _Pnode)
	{
		return (std.FailureProxyNodes._Node**)_Pnode;
	}

	/// <summary>
	/// Previous-field address for the third list kind, at byte 4 of the node.
	/// </summary>
	internal static unsafe std.FailureProxyNodes._Node** GetThirdListNodePrevPointer(std.FailureProxyNodes._Node* _Pnode)
	{
		return (std.FailureProxyNodes._Node**)((byte*)_Pnode + 4);
	}

	/// <summary>
	/// Does nothing and returns self; the allocator argument is ignored.
	/// </summary>
	internal static unsafe std.FailureProxyNodes* InitThirdListAllocator(std.FailureProxyNodes* self, std.NativeOperatorHelperEleven* _Al)
	{
		return self;
	}

	/// <summary>
	/// Deletes the third-kind node block, ignoring _Count.
	/// </summary>
	internal static unsafe void DeallocateThirdListNodes(std.ThirdListAllocatorStorage* self, std.FailureProxyNodes._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Allocates _Count third-kind nodes through AllocateThirdListNodeBuffer, with 0 as its second
	/// argument.
	/// </summary>
	internal static unsafe std.FailureProxyNodes._Node* AllocateThirdListNodes(std.ThirdListAllocatorStorage* self, uint _Count)
	{
		return AllocateThirdListNodeBuffer(_Count, 0);
	}

	/// <summary>
	/// This initializer and the ones below, forward and reverse alike, store only the node pointer
	/// in the first four bytes. The list argument is never recorded.
	/// </summary>
	internal static unsafe std.ListIteratorFactory* InitListIteratorFromNode(std.ListIteratorFactory* self, std.SystemUnitProxyNodes._Node* _Pnode, std.ListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Stores the node pointer for the first list kind; _Plist is unused.
	/// </summary>
	internal static unsafe std.ListIterator2* InitListIteratorFromNodeAndList(std.ListIterator2* self, std.SystemUnitProxyNodes._Node* _Pnode, std.ListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Stores the node pointer for the second list kind; _Plist is unused.
	/// </summary>
	internal static unsafe std.SecondListIteratorFactory* InitSecondListIteratorFromNode(std.SecondListIteratorFactory* self, std.TestProxyNodes._Node* _Pnode, std.SecondListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Stores the node pointer for the second list kind; _Plist is unused.
	/// </summary>
	internal static unsafe std.SecondListIterator* InitSecondListIteratorFromNodeAndList(std.SecondListIterator* self, std.TestProxyNodes._Node* _Pnode, std.SecondListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Stores the node pointer for the third list kind; _Plist is unused.
	/// </summary>
	internal static unsafe std.ThirdListIteratorFactory* InitThirdListIteratorFromNode(std.ThirdListIteratorFactory* self, std.FailureProxyNodes._Node* _Pnode, std.ThirdListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Stores the node pointer for the third list kind; _Plist is unused.
	/// </summary>
	internal static unsafe std.ThirdListIterator* InitThirdListIteratorFromNodeAndList(std.ThirdListIterator* self, std.FailureProxyNodes._Node* _Pnode, std.ThirdListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// A reverse iterator holds the node pointer unchanged, with no offset to a neighbouring node.
	/// </summary>
	internal static unsafe std.ListReverseIterator* InitListReverseIteratorFromNode(std.ListReverseIterator* self, std.SystemUnitProxyNodes._Node* _Pnode, std.ListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Reverse iterator for the second list kind, storing the node pointer as given.
	/// </summary>
	internal static unsafe std.SecondListReverseIterator* InitSecondListReverseIteratorFromNode(std.SecondListReverseIterator* self, std.TestProxyNodes._Node* _Pnode, std.SecondListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Reverse iterator for the third list kind, storing the node pointer as given.
	/// </summary>
	internal static unsafe std.ThirdListReverseIterator* InitThirdListReverseIteratorFromNode(std.ThirdListReverseIterator* self, std.FailureProxyNodes._Node* _Pnode, std.ThirdListNodeAllocator* _Plist)
	{
		*(int*)self = (int)_Pnode;
		return self;
	}

	/// <summary>
	/// Reads the manager's slot at offset 0 as a system-configuration proxy cell. Every Get*Proxy
	/// method in this class reads that same offset, so the manager passed must hold the matching
	/// proxy kind; a different target type makes the resolver's cast throw InvalidCastException. An
	/// empty slot gives null.
	/// </summary>
	internal static unsafe DiagnosticsSystemConfigurationProxy GetDiagnosticsSystemConfigurationProxy(CInteropManager* self)
	{
		void* pManagedInstance = (void*)*(int*)self;
		DiagnosticsSystemConfigurationProxy target = null;
		if (pManagedInstance != null)
		{
			target = ResolveSystemConfigurationProxy((SystemConfigProxyHandleSlot*)pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// Reads offset 0 as a set-proxy cell; an empty slot gives null.
	/// </summary>
	internal static unsafe DiagnosticsSetProxy GetDiagnosticsSetProxy(CInteropManager* self)
	{
		void* pManagedInstance = (void*)*(int*)self;
		DiagnosticsSetProxy target = null;
		if (pManagedInstance != null)
		{
			target = ResolveSetProxy((SetProxyHandle*)pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// Reads offset 0 as a failure-set-proxy cell; an empty slot gives null.
	/// </summary>
	internal static unsafe DiagnosticsFailureSetProxy GetDiagnosticsFailureSetProxy(CInteropManager* self)
	{
		void* pManagedInstance = (void*)*(int*)self;
		DiagnosticsFailureSetProxy target = null;
		if (pManagedInstance != null)
		{
			target = ResolveFailureSetProxy((FailureSetProxyHandle*)pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// A default forward_iterator_tag is passed only so the call binds to the InsertListRangeCore
	/// overload for that tag. The tag carries no data.
	/// </summary>
	internal static unsafe void InsertListRangeWithTag(std.ListContainer2* self, std.ListIterator2 _Where, std.ListIterator2 _First, std.ListIterator2 _Last)
	{
		std.forward_iterator_tag _Tag = default(std.forward_iterator_tag);
		InsertListRangeCore(self, _Where, _First, _Last, _Tag);
	}

	/// <summary>
	/// An input_iterator_tag selects the AppendListRangeCore overload used to append the range.
	/// </summary>
	internal static unsafe void AppendListRange(std.ListContainer2* self, std.ListIterator2 _First, std.ListIterator2 _Last)
	{
		std.input_iterator_tag _Iter_cat = default(std.input_iterator_tag);
		AppendListRangeCore(self, _First, _Last, _Iter_cat);
	}

	/// <summary>
	/// Chooses the forward-tag InsertSecondListRangeCore overload for the second list kind.
	/// </summary>
	internal static unsafe void InsertSecondListRangeWithTag(std.SecondListContainer* self, std.SecondListIterator _Where, std.SecondListIterator _First, std.SecondListIterator _Last)
	{
		std.forward_iterator_tag _Tag = default(std.forward_iterator_tag);
		InsertSecondListRangeCore(self, _Where, _First, _Last, _Tag);
	}

	/// <summary>
	/// Chooses the input-tag AppendSecondListRangeCore overload for the second list kind.
	/// </summary>
	internal static unsafe void AppendSecondListRange(std.SecondListContainer* self, std.SecondListIterator _First, std.SecondListIterator _Last)
	{
		std.input_iterator_tag _Iter_cat = default(std.input_iterator_tag);
		AppendSecondListRangeCore(self, _First, _Last, _Iter_cat);
	}

	/// <summary>
	/// Chooses the forward-tag InsertThirdListRangeCore overload for the third list kind.
	/// </summary>
	internal static unsafe void InsertThirdListRangeWithTag(std.ThirdListContainer* self, std.ThirdListIterator _Where, std.ThirdListIterator _First, std.ThirdListIterator _Last)
	{
		std.forward_iterator_tag _Tag = default(std.forward_iterator_tag);
		InsertThirdListRangeCore(self, _Where, _First, _Last, _Tag);
	}

	/// <summary>
	/// Chooses the input-tag AppendThirdListRangeCore overload for the third list kind.
	/// </summary>
	internal static unsafe void AppendThirdListRange(std.ThirdListContainer* self, std.ThirdListIterator _First, std.ThirdListIterator _Last)
	{
		std.input_iterator_tag _Iter_cat = default(std.input_iterator_tag);
		AppendThirdListRangeCore(self, _First, _Last, _Iter_cat);
	}

	/// <summary>
	/// This is a no-op. Destroying a node's value frees nothing, and the wrapper that the payload
	/// points to is left untouched.
	/// </summary>
	internal static unsafe void DestroyListNodeValue(std.ListAllocatorStorage* _Alval, std.SystemUnitProxyNodes._Node* _Pdest)
	{
	}

	/// <summary>
	/// Returns self; the other allocator is not read.
	/// </summary>
	internal static unsafe std.ListAllocatorStorage* ReturnListAllocator(std.ListAllocatorStorage* self, std.NativeOperatorHelperNine* other)
	{
		return self;
	}

	/// <summary>
	/// No-op for second-kind node values.
	/// </summary>
	internal static unsafe void DestroySecondListNodeValue(std.SecondListAllocatorStorage* _Alval, std.TestProxyNodes._Node* _Pdest)
	{
	}

	/// <summary>
	/// Returns self; other is not read.
	/// </summary>
	internal static unsafe std.SecondListAllocatorStorage* ReturnSecondListAllocator(std.SecondListAllocatorStorage* self, std.NativeOperatorHelperTen* other)
	{
		return self;
	}

	/// <summary>
	/// No-op for third-kind node values.
	/// </summary>
	internal static unsafe void DestroyThirdListNodeValue(std.ThirdListAllocatorStorage* _Alval, std.FailureProxyNodes._Node* _Pdest)
	{
	}

	/// <summary>
	/// Returns self; other is not read.
	/// </summary>
	internal static unsafe std.ThirdListAllocatorStorage* ReturnThirdListAllocator(std.ThirdListAllocatorStorage* self, std.NativeOperatorHelperEleven* other)
	{
		return self;
	}

	/// <summary>
	/// No-op. Node memory is released only through DeallocateListNodes.
	/// </summary>
	internal static unsafe void DestroyListNodePointer(std.ListAllocatorStorage* self, std.SystemUnitProxyNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// No-op for second-kind node pointers.
	/// </summary>
	internal static unsafe void DestroySecondListNodePointer(std.SecondListAllocatorStorage* self, std.TestProxyNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// No-op for third-kind node pointers.
	/// </summary>
	internal static unsafe void DestroyThirdListNodePointer(std.ThirdListAllocatorStorage* self, std.FailureProxyNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// Resolves a caller-supplied cell instead of the manager's slot. Null gives null, and the
	/// manager is unused.
	/// </summary>
	internal static unsafe DiagnosticsSystemConfigurationProxy ResolveDiagnosticsSystemConfigurationProxy(CInteropManager* self, void* p_pManagedInstance)
	{
		DiagnosticsSystemConfigurationProxy target = null;
		if (p_pManagedInstance != null)
		{
			target = ResolveSystemConfigurationProxy((SystemConfigProxyHandleSlot*)p_pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// Same as ResolveDiagnosticsSystemConfigurationProxy for a set-proxy cell.
	/// </summary>
	internal static unsafe DiagnosticsSetProxy ResolveDiagnosticsSetProxy(CInteropManager* self, void* p_pManagedInstance)
	{
		DiagnosticsSetProxy target = null;
		if (p_pManagedInstance != null)
		{
			target = ResolveSetProxy((SetProxyHandle*)p_pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// Same as ResolveDiagnosticsSystemConfigurationProxy for a failure-set-proxy cell.
	/// </summary>
	internal static unsafe DiagnosticsFailureSetProxy ResolveDiagnosticsFailureSetProxy(CInteropManager* self, void* p_pManagedInstance)
	{
		DiagnosticsFailureSetProxy target = null;
		if (p_pManagedInstance != null)
		{
			target = ResolveFailureSetProxy((FailureSetProxyHandle*)p_pManagedInstance);
		}
		return target;
	}

	/// <summary>
	/// Only the tag's type matters here, so it returns self untouched and never reads the iterator.
	/// </summary>
	internal static unsafe std.bidirectional_iterator_tag* ReturnBidirectionalTagFromList(std.bidirectional_iterator_tag* self, std.ListIterator2* iterator)
	{
		return self;
	}

	/// <summary>
	/// Returns the bidirectional tag for second-kind iterators, without reading the iterator.
	/// </summary>
	internal static unsafe std.bidirectional_iterator_tag* ReturnBidirectionalTagFromSecondList(std.bidirectional_iterator_tag* self, std.SecondListIterator* iterator)
	{
		return self;
	}

	/// <summary>
	/// Returns the bidirectional tag for third-kind iterators, without reading the iterator.
	/// </summary>
	internal static unsafe std.bidirectional_iterator_tag* ReturnBidirectionalTagFromThirdList(std.bidirectional_iterator_tag* self, std.ThirdListIterator* iterator)
	{
		return self;
	}

	/// <summary>
	/// No-op; the node is not freed here.
	/// </summary>
	internal static unsafe void DestroyListNodeStorage(std.SystemUnitProxyNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// No-op for second-kind nodes.
	/// </summary>
	internal static unsafe void DestroySecondListNodeStorage(std.TestProxyNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// No-op for third-kind nodes.
	/// </summary>
	internal static unsafe void DestroyThirdListNodeStorage(std.FailureProxyNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// Dereferences the iterator by adding 8 to its node pointer to reach the payload slot. For
	/// example, a node at 4096 gives 4104, which holds the system-unit wrapper pointer.
	/// </summary>
	internal static unsafe CDiagnosticsSystemUnitProxyWrapper** GetSystemUnitProxyWrapperHandle(std.ListIterator2* self)
	{
		return (CDiagnosticsSystemUnitProxyWrapper**)(*(int*)self + 8);
	}

	/// <summary>
	/// Returns true exactly when the two iterators hold different node pointers. The byte
	/// conversion does nothing but negate the equality test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ListIteratorNotEqual(std.ListIterator2* self, std.ListIterator2* _Right)
	{
		return ((byte)((*(int*)self == *(int*)_Right) ? 1 : 0) == 0) ? true : false;
	}

	/// <summary>
	/// Payload slot of the second-kind node, 8 bytes past the node, holding the test wrapper
	/// pointer.
	/// </summary>
	internal static unsafe CDiagnosticsTestProxyWrapper** GetTestProxyWrapperHandle(std.SecondListIterator* self)
	{
		return (CDiagnosticsTestProxyWrapper**)(*(int*)self + 8);
	}

	/// <summary>
	/// Returns true when the two node pointers differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SecondListIteratorNotEqual(std.SecondListIterator* self, std.SecondListIterator* _Right)
	{
		return ((byte)((*(int*)self == *(int*)_Right) ? 1 : 0) == 0) ? true : false;
	}

	/// <summary>
	/// Payload slot of the third-kind node, 8 bytes past the node, holding the failure wrapper
	/// pointer.
	/// </summary>
	internal static unsafe CDiagnosticsFailureProxyWrapper** GetFailureProxyWrapperHandle(std.ThirdListIterator* self)
	{
		return (CDiagnosticsFailureProxyWrapper**)(*(int*)self + 8);
	}

	/// <summary>
	/// Returns true when the two node pointers differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ThirdListIteratorNotEqual(std.ThirdListIterator* self, std.ThirdListIterator* _Right)
	{
		return ((byte)((*(int*)self == *(int*)_Right) ? 1 : 0) == 0) ? true : false;
	}

	/// <summary>
	/// Turns the cell's stored integer back into a GCHandle and casts its target. The cell must
	/// hold a live handle to a DiagnosticsSystemConfigurationProxy.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe DiagnosticsSystemConfigurationProxy ResolveSystemConfigurationProxy(SystemConfigProxyHandleSlot* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		return (DiagnosticsSystemConfigurationProxy)val2.Target;
	}

	/// <summary>
	/// Same resolution for a DiagnosticsSetProxy cell; the cast throws if the target is another
	/// type.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe DiagnosticsSetProxy ResolveSetProxy(SetProxyHandle* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		return (DiagnosticsSetProxy)val2.Target;
	}

	/// <summary>
	/// Same resolution for a DiagnosticsFailureSetProxy cell.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe DiagnosticsFailureSetProxy ResolveFailureSetProxy(FailureSetProxyHandle* self)
	{
		IntPtr val = new IntPtr(*(int*)self);
		GCHandle val2 = (GCHandle)val;
		return (DiagnosticsFailureSetProxy)val2.Target;
	}

	/// <summary>
	/// Uses the payload offset of 8, as the iterator accessors do, but starts from a raw node
	/// pointer.
	/// </summary>
	internal static unsafe CDiagnosticsSystemUnitProxyWrapper** GetListNodeSystemUnitHandle(std.SystemUnitProxyNodes._Node* _Pnode)
	{
		return (CDiagnosticsSystemUnitProxyWrapper**)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Payload address of a second-kind node, 8 bytes past it.
	/// </summary>
	internal static unsafe CDiagnosticsTestProxyWrapper** GetListNodeTestHandle(std.TestProxyNodes._Node* _Pnode)
	{
		return (CDiagnosticsTestProxyWrapper**)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Payload address of a third-kind node, 8 bytes past it.
	/// </summary>
	internal static unsafe CDiagnosticsFailureProxyWrapper** GetListNodeFailureHandle(std.FailureProxyNodes._Node* _Pnode)
	{
		return (CDiagnosticsFailureProxyWrapper**)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Two iterators are equal when they hold the same node pointer. The owning list is not
	/// compared, because it is never stored.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ListIteratorEqual(std.ListIterator2* self, std.ListIterator2* _Right)
	{
		return (*(int*)self == *(int*)_Right) ? true : false;
	}

	/// <summary>
	/// Returns the node pointer stored in the reverse iterator, with no adjustment.
	/// </summary>
	internal static unsafe std.SystemUnitProxyNodes._Node* GetListIteratorNode(std.ListReverseIterator* self)
	{
		return (std.SystemUnitProxyNodes._Node*)*(int*)self;
	}

	/// <summary>
	/// Second-kind iterators are equal when their node pointers match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SecondListIteratorEqual(std.SecondListIterator* self, std.SecondListIterator* _Right)
	{
		return (*(int*)self == *(int*)_Right) ? true : false;
	}

	/// <summary>
	/// Returns the second-kind reverse iterator's node pointer unchanged.
	/// </summary>
	internal static unsafe std.TestProxyNodes._Node* GetSecondListIteratorNode(std.SecondListReverseIterator* self)
	{
		return (std.TestProxyNodes._Node*)*(int*)self;
	}

	/// <summary>
	/// Third-kind iterators are equal when their node pointers match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ThirdListIteratorEqual(std.ThirdListIterator* self, std.ThirdListIterator* _Right)
	{
		return (*(int*)self == *(int*)_Right) ? true : false;
	}

	/// <summary>
	/// Returns the third-kind reverse iterator's node pointer unchanged.
	/// </summary>
	internal static unsafe std.FailureProxyNodes._Node* GetThirdListIteratorNode(std.ThirdListReverseIterator* self)
	{
		return (std.FailureProxyNodes._Node*)*(int*)self;
	}

	/// <summary>
	/// Reports a fixed maximum element count of 1073741823, which is 2^30 − 1. The container is not
	/// read.
	/// </summary>
	internal static unsafe uint GetListMaxSize(std.ListContainer2* self)
	{
		return 1073741823u;
	}
}
