/*
 * Bridges native callers and managed data-recorder objects through 4-byte heap blocks, each
 * holding a GCHandle value, so native code can keep a reference to a managed proxy or callback
 * wrapper and the garbage collector will not reclaim it. Alloc methods create the managed object
 * and its block, then write the block address into a caller-supplied slot. Free and Reset methods
 * read that slot, zero it, release the GCHandle and delete the block, while Get methods turn a
 * block back into its managed object. Create and Reset overloads that take only the manager use
 * its first field for the proxy and the field at byte offset 16 for the callback wrapper. The
 * remaining helpers walk circular doubly linked lists with a sentinel node, whose nodes keep the
 * forward link at offset 0, the backward link at offset 4 and the stored value at offset 8, with
 * every pointer read and written as a 4-byte int.
 */
using System;
using System.Runtime.InteropServices;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units;
using ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Channels;

internal partial class Module1
{
	/// <summary>
	/// Creates a ParameterUnitProxyCallbackWrapper and publishes it through the slot only when the
	/// slot reads zero. An occupied slot is left alone and the method returns false, so a second
	/// call cannot replace the first handle. When the 4-byte block cannot be allocated, the slot
	/// receives null and the result is still true, so callers must check the slot and not just the
	/// return value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocParameterUnitProxyCallback(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ParameterUnitProxyCallbackHandle* result;
		bool created = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			ParameterUnitProxyCallbackWrapper parameterUnitProxyCallbackWrapper = new ParameterUnitProxyCallbackWrapper();
			// The block holds exactly one GCHandle value, stored as a 4-byte int.
			global::ParameterUnitProxyCallbackHandle* handle = (global::ParameterUnitProxyCallbackHandle*)global::Module1.@new(4u);
			// completed stays false only if an exception leaves the try early, for example from
			// GCHandle.Alloc. That is the one case where the finally block must give the fresh
			// block back.
			bool completed = false;
			try
			{
				if (handle != null)
				{
					// A normal GCHandle keeps the wrapper alive while native code holds only the
					// block. It must later be released through
					// FreeParameterUnitProxyCallbackHandle.
					IntPtr gcHandle = (IntPtr)GCHandle.Alloc(parameterUnitProxyCallbackWrapper);
					*(int*)handle = (int)gcHandle.ToPointer();
					completed = true;
					result = handle;
				}
				else
				{
					result = null;
					completed = true;
				}
			}
			finally
			{
				if (!completed)
				{
					global::Module1.delete(handle);
				}
			}
			*p_rpManagedInstance = result;
			created = true;
		}
		return created;
	}

	/// <summary>
	/// Looks up the object behind the slot's block with ResolveCallbackInit and asks it to reset
	/// its callback interface. An empty slot or a null lookup result makes the call a no-op.
	/// Neither the slot nor the block is changed, so a Free call is still needed afterwards.
	/// </summary>
	internal unsafe static void ResetParameterUnitProxyCallback(CInteropManager* manager, void** p_rpManagedInstance)
	{
		IInteropCallbackInit interopCallbackInit;
		void* instance = (void*)*(int*)p_rpManagedInstance;
		interopCallbackInit = null;
		if (instance != null)
		{
			interopCallbackInit = global::Module1.ResolveCallbackInit((CallbackInitHandle*)instance);
		}
		if (interopCallbackInit != null)
		{
			interopCallbackInit.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Releases the proxy handle held in the slot. The slot is zeroed before the GCHandle is freed
	/// and the block deleted, so a repeated call sees zero and returns false instead of freeing
	/// again. Returns true only when the slot held a non-zero value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FreeParameterUnitProxy(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ParameterUnitProxyHandle* handle;
		uint storedValue = (uint)*(int*)p_rpManagedInstance;
		bool result = false;
		if (storedValue != 0)
		{
			handle = (global::ParameterUnitProxyHandle*)storedValue;
			*(int*)p_rpManagedInstance = 0;
			if (handle != null)
			{
				global::Module1.FreeParameterUnitProxyHandle(handle);
				global::Module1.delete(handle);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Applies the same zero-then-free order as FreeParameterUnitProxy, but to a callback-wrapper
	/// block.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FreeParameterUnitProxyCallback(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ParameterUnitProxyCallbackHandle* handle;
		uint storedValue = (uint)*(int*)p_rpManagedInstance;
		bool result = false;
		if (storedValue != 0)
		{
			handle = (global::ParameterUnitProxyCallbackHandle*)storedValue;
			*(int*)p_rpManagedInstance = 0;
			if (handle != null)
			{
				global::Module1.FreeParameterUnitProxyCallbackHandle(handle);
				global::Module1.delete(handle);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Releases the GCHandle inside the block and, when bit 0 of flags is set, deletes the block
	/// too. With flags 0 the block memory stays with the caller. The same pointer is returned
	/// either way. The block must still hold a live handle, because FreeParameterUnitProxyHandle
	/// converts the stored value back into a GCHandle.
	/// </summary>
	internal unsafe static void* DeleteParameterUnitProxy(ParameterUnitProxyHandle* handle, uint flags)
	{
		global::Module1.FreeParameterUnitProxyHandle(handle);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(handle);
		}
		return handle;
	}

	/// <summary>
	/// Callback-block counterpart of DeleteParameterUnitProxy. For example, flags 1 frees both the
	/// handle and the 4 bytes, while flags 0 frees only the handle.
	/// </summary>
	internal unsafe static void* DeleteParameterUnitProxyCallback(ParameterUnitProxyCallbackHandle* handle, uint flags)
	{
		global::Module1.FreeParameterUnitProxyCallbackHandle(handle);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(handle);
		}
		return handle;
	}

	/// <summary>
	/// Writes a newly allocated GCHandle for proxy into the block and returns the same block. The
	/// block's previous value is overwritten, not freed, so the block is expected to hold no live
	/// handle on entry.
	/// </summary>
	internal unsafe static ParameterUnitProxyHandle* AssignParameterUnitProxy(ParameterUnitProxyHandle* handle, ParameterUnitProxy proxy)
	{
		IntPtr gcHandle = (IntPtr)GCHandle.Alloc(proxy);
		*(int*)handle = (int)gcHandle.ToPointer();
		return handle;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void FreeParameterUnitProxyHandle(ParameterUnitProxyHandle* handle)
	{
		// The block's first 4 bytes are the GCHandle's IntPtr value, and casting back restores the
		// handle so it can be freed. Afterwards the block is set to zero; a zero value is rejected
		// by the GCHandle cast, so this must not run twice on one block.
		IntPtr gcHandlePointer = new IntPtr(*(int*)handle);
		GCHandle gcHandle = (GCHandle)gcHandlePointer;
		gcHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Callback counterpart of AssignParameterUnitProxy, with the same rule that the previous block
	/// value is overwritten, not freed.
	/// </summary>
	internal unsafe static ParameterUnitProxyCallbackHandle* AssignParameterUnitProxyCallback(ParameterUnitProxyCallbackHandle* handle, ParameterUnitProxyCallbackWrapper wrapper)
	{
		IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
		*(int*)handle = (int)gcHandle.ToPointer();
		return handle;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void FreeParameterUnitProxyCallbackHandle(ParameterUnitProxyCallbackHandle* handle)
	{
		// Same steps as FreeParameterUnitProxyHandle, leaving zero in the callback block.
		IntPtr gcHandlePointer = new IntPtr(*(int*)handle);
		GCHandle gcHandle = (GCHandle)gcHandlePointer;
		gcHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Copies nothing: target is returned unchanged and source is never read.
	/// </summary>
	internal unsafe static CIDataRecorderChannelVariableProxyCallback* AssignChannelVariableProxyCallbackInterface(CIDataRecorderChannelVariableProxyCallback* target, CIDataRecorderChannelVariableProxyCallback* source)
	{
		return target;
	}

	/// <summary>
	/// Copies only the 4-byte field at offset 4 from source to target. No other byte of target is
	/// written, so its first 4 bytes keep their value.
	/// </summary>
	internal unsafe static CDataRecorderChannelVariableProxyWrapper* CopyChannelVariableProxyWrapper(CDataRecorderChannelVariableProxyWrapper* target, CDataRecorderChannelVariableProxyWrapper* source)
	{
		*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
		return target;
	}

	/// <summary>
	/// Runs DestructDataRecorderChannelVariableProxyWrapper on the wrapper, then deletes its memory
	/// only when bit 0 of flags is set. The pointer is returned in both cases.
	/// </summary>
	internal unsafe static void* DeleteChannelVariableProxyWrapper(CDataRecorderChannelVariableProxyWrapper* wrapper, uint flags)
	{
		global::Module1.DestructDataRecorderChannelVariableProxyWrapper(wrapper);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(wrapper);
		}
		return wrapper;
	}

	/// <summary>
	/// Passes the manager's first field to AllocChannelVariableProxy as the slot for the
	/// channel-variable proxy. Returns false when that field is already non-zero, because the
	/// allocation then does nothing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CreateChannelVariableProxy(CInteropManager* manager)
	{
		bool result = true;
		if (!global::Module1.AllocChannelVariableProxy(manager, (void**)manager))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Uses the manager field at byte offset 16 as the slot for the callback wrapper, keeping it
	/// apart from the proxy stored in the first field.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CreateChannelVariableProxyCallback(CInteropManager* manager)
	{
		bool result = true;
		if (!global::Module1.AllocChannelVariableProxyCallback(manager, (void**)((byte*)manager + 16)))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Tears down the proxy in the manager's first field in two steps. First the callback interface
	/// of the object behind it is reset; then the field is zeroed and the GCHandle and block are
	/// released. Returns false when the field was already zero, in which case nothing is reset or
	/// freed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ResetChannelVariableProxy(CInteropManager* manager)
	{
		global::ChannelVariableProxyHandle* handle;
		IInteropCallbackInit interopCallbackInit;
		int storedValue;
		void* instance = (void*)*(int*)manager;
		bool result = true;
		interopCallbackInit = null;
		if (instance != null)
		{
			interopCallbackInit = global::Module1.ResolveCallbackInit((CallbackInitHandle*)instance);
		}
		if (interopCallbackInit != null)
		{
			interopCallbackInit.ResetCallbackInterface();
		}
		storedValue = *(int*)manager;
		if (storedValue != 0)
		{
			handle = (global::ChannelVariableProxyHandle*)storedValue;
			*(int*)manager = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelVariableProxyHandle(handle);
				global::Module1.delete(handle);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Releases the callback wrapper at offset 16. Unlike ResetChannelVariableProxy, it calls no
	/// ResetCallbackInterface first. Returns false if the field was already zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ResetChannelVariableProxyCallback(CInteropManager* manager)
	{
		global::ChannelVariableProxyCallbackHandle* handle;
		uint storedValue = (uint)*(int*)((byte*)manager + 16);
		bool result = true;
		if (storedValue != 0)
		{
			handle = (global::ChannelVariableProxyCallbackHandle*)storedValue;
			*(int*)((byte*)manager + 16) = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelVariableProxyCallbackHandle(handle);
				global::Module1.delete(handle);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Allocate-once pattern for a DataRecorderChannelVariableProxy. A non-zero slot makes it
	/// return false with nothing changed, and a failed 4-byte allocation stores null in the slot
	/// and returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocChannelVariableProxy(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelVariableProxyHandle* result;
		bool created = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderChannelVariableProxy dataRecorderChannelVariableProxy = new DataRecorderChannelVariableProxy();
			global::ChannelVariableProxyHandle* handle = (global::ChannelVariableProxyHandle*)global::Module1.@new(4u);
			bool completed = false;
			try
			{
				if (handle != null)
				{
					IntPtr gcHandle = (IntPtr)GCHandle.Alloc(dataRecorderChannelVariableProxy);
					*(int*)handle = (int)gcHandle.ToPointer();
					completed = true;
					result = handle;
				}
				else
				{
					result = null;
					completed = true;
				}
			}
			finally
			{
				// Reached with completed false only when GCHandle.Alloc or the store threw. The
				// block is deleted and the exception continues, so the slot is never written.
				if (!completed)
				{
					global::Module1.delete(handle);
				}
			}
			*p_rpManagedInstance = result;
			created = true;
		}
		return created;
	}

	/// <summary>
	/// Allocate-once pattern for a DataRecorderChannelVariableProxyCallbackWrapper.
	/// CreateChannelVariableProxyCallback calls it with the manager's offset-16 field as the slot.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocChannelVariableProxyCallback(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelVariableProxyCallbackHandle* result;
		bool created = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderChannelVariableProxyCallbackWrapper dataRecorderChannelVariableProxyCallbackWrapper = new DataRecorderChannelVariableProxyCallbackWrapper();
			global::ChannelVariableProxyCallbackHandle* handle = (global::ChannelVariableProxyCallbackHandle*)global::Module1.@new(4u);
			bool completed = false;
			try
			{
				if (handle != null)
				{
					IntPtr gcHandle = (IntPtr)GCHandle.Alloc(dataRecorderChannelVariableProxyCallbackWrapper);
					*(int*)handle = (int)gcHandle.ToPointer();
					completed = true;
					result = handle;
				}
				else
				{
					result = null;
					completed = true;
				}
			}
			finally
			{
				if (!completed)
				{
					global::Module1.delete(handle);
				}
			}
			*p_rpManagedInstance = result;
			created = true;
		}
		return created;
	}

	/// <summary>
	/// Resolves the slot's block with ResolveCallbackInit and resets its callback interface, as
	/// ResetParameterUnitProxyCallback does. The slot and block stay in place.
	/// </summary>
	internal unsafe static void ResetChannelVariableCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
	{
		IInteropCallbackInit interopCallbackInit;
		void* instance = (void*)*(int*)p_rpManagedInstance;
		interopCallbackInit = null;
		if (instance != null)
		{
			interopCallbackInit = global::Module1.ResolveCallbackInit((CallbackInitHandle*)instance);
		}
		if (interopCallbackInit != null)
		{
			interopCallbackInit.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Zero-then-free release for a channel-variable proxy slot; returns true only when the slot
	/// held a value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FreeChannelVariableProxy(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelVariableProxyHandle* handle;
		uint storedValue = (uint)*(int*)p_rpManagedInstance;
		bool result = false;
		if (storedValue != 0)
		{
			handle = (global::ChannelVariableProxyHandle*)storedValue;
			*(int*)p_rpManagedInstance = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelVariableProxyHandle(handle);
				global::Module1.delete(handle);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Zero-then-free release for a channel-variable callback slot; a zero slot returns false and
	/// frees nothing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FreeChannelVariableProxyCallback(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelVariableProxyCallbackHandle* handle;
		uint storedValue = (uint)*(int*)p_rpManagedInstance;
		bool result = false;
		if (storedValue != 0)
		{
			handle = (global::ChannelVariableProxyCallbackHandle*)storedValue;
			*(int*)p_rpManagedInstance = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelVariableProxyCallbackHandle(handle);
				global::Module1.delete(handle);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Frees the GCHandle, and deletes the block as well when bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* DeleteChannelVariableProxyHandle(ChannelVariableProxyHandle* handle, uint flags)
	{
		global::Module1.FreeChannelVariableProxyHandle(handle);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(handle);
		}
		return handle;
	}

	/// <summary>
	/// Same flag rule for callback blocks: bit 0 set also deletes the 4-byte block.
	/// </summary>
	internal unsafe static void* DeleteChannelVariableProxyCallbackHandle(ChannelVariableProxyCallbackHandle* handle, uint flags)
	{
		global::Module1.FreeChannelVariableProxyCallbackHandle(handle);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(handle);
		}
		return handle;
	}

	/// <summary>
	/// Stores a new GCHandle for proxy in the block, overwriting any previous value without freeing
	/// it.
	/// </summary>
	internal unsafe static ChannelVariableProxyHandle* AssignChannelVariableProxy(ChannelVariableProxyHandle* handle, DataRecorderChannelVariableProxy proxy)
	{
		IntPtr gcHandle = (IntPtr)GCHandle.Alloc(proxy);
		*(int*)handle = (int)gcHandle.ToPointer();
		return handle;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeChannelVariableProxyHandle(ChannelVariableProxyHandle* handle)
	{
		IntPtr gcHandlePointer = new IntPtr(*(int*)handle);
		GCHandle gcHandle = (GCHandle)gcHandlePointer;
		gcHandle.Free();
		*(int*)handle = 0;
	}

	internal unsafe static ChannelVariableProxyCallbackHandle* AssignChannelVariableProxyCallback(ChannelVariableProxyCallbackHandle* handle, DataRecorderChannelVariableProxyCallbackWrapper wrapper)
	{
		IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
		*(int*)handle = (int)gcHandle.ToPointer();
		return handle;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeChannelVariableProxyCallbackHandle(ChannelVariableProxyCallbackHandle* handle)
	{
		IntPtr gcHandlePointer = new IntPtr(*(int*)handle);
		GCHandle gcHandle = (GCHandle)gcHandlePointer;
		gcHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Returns target untouched; no field of source is copied.
	/// </summary>
	internal unsafe static CIDataRecorderChannelProxyCallback* AssignChannelProxyCallbackInterface(CIDataRecorderChannelProxyCallback* target, CIDataRecorderChannelProxyCallback* source)
	{
		return target;
	}

	/// <summary>
	/// Runs DestructDataRecorderChannelProxyWrapper, then deletes the wrapper's memory only when
	/// bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* DeleteChannelProxyWrapper(CDataRecorderChannelProxyWrapper* wrapper, uint flags)
	{
		global::Module1.DestructDataRecorderChannelProxyWrapper(wrapper);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(wrapper);
		}
		return wrapper;
	}

	/// <summary>
	/// Stores the list's first field, the sentinel node's address, into the iterator. The iterator
	/// therefore marks the position where RemoveStdListMatches stops walking.
	/// </summary>
	internal unsafe static StdListIterator* CopyStdListHead(StdList* list, StdListIterator* iterator)
	{
		*(int*)iterator = *(int*)list;
		return iterator;
	}

	/// <summary>
	/// Deletes the node that the head's first field points to. Only that one node is freed; nodes
	/// linked from it are not visited.
	/// </summary>
	internal unsafe static void FreeStdListHead(StdListHead* head)
	{
		global::Module1.delete((void*)*(int*)head);
	}

	/// <summary>
	/// Copies nothing and returns target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static NativeOperatorHelperSix* AssignStdAllocator(NativeOperatorHelperSix* target, NativeOperatorHelperSix* source)
	{
		return target;
	}

	/// <summary>
	/// A node's forward link sits at offset 0, so the node address is also the address of that
	/// link.
	/// </summary>
	internal unsafe static StdListNodes._Node** GetStdNodeForwardLink(StdListNodes._Node* _Pnode)
	{
		return (StdListNodes._Node**)_Pnode;
	}

	/// <summary>
	/// The backward link sits at offset 4. For example, a node at 0x2000 keeps its previous pointer
	/// at 0x2004.
	/// </summary>
	internal unsafe static StdListNodes._Node** GetStdNodePrevLink(StdListNodes._Node* _Pnode)
	{
		return (StdListNodes._Node**)((byte*)_Pnode + 4);
	}

	/// <summary>
	/// Returns nodes as given; the allocator argument is not stored.
	/// </summary>
	internal unsafe static StdListNodes* InitStdNodeStorage(StdListNodes* nodes, NativeOperatorHelperSix* _Al)
	{
		return nodes;
	}

	/// <summary>
	/// Frees one node with delete. count is ignored, so only single-node allocations may be passed
	/// here.
	/// </summary>
	internal unsafe static void DeallocateStdNode(StdNodeAllocatorBase* allocator, StdListNodes._Node* _Ptr, uint count)
	{
		global::Module1.delete(_Ptr);
	}

	/// <summary>
	/// Delegates to AllocateChannelVariableListNodes, passing _Count and 0 as the second argument.
	/// </summary>
	internal unsafe static StdListNodes._Node* AllocateStdNodes(StdNodeAllocatorBase* allocator, uint _Count)
	{
		return global::Module1.AllocateChannelVariableListNodes(_Count, 0);
	}

	/// <summary>
	/// The iterator's only state is the node address; the list pointer is not recorded.
	/// </summary>
	internal unsafe static StdListIteratorBase* InitStdListIteratorBase(StdListIteratorBase* iterator, StdListNodes._Node* _Pnode, StdListHead* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Same single-field initialisation as InitStdListIteratorBase.
	/// </summary>
	internal unsafe static StdListIterator* InitStdListIterator(StdListIterator* iterator, StdListNodes._Node* _Pnode, StdListHead* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Const iterators share the same layout: one node address, with the list pointer ignored.
	/// </summary>
	internal unsafe static StdListConstIterator* InitStdListConstIterator(StdListConstIterator* iterator, StdListNodes._Node* _Pnode, StdListHead* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Returns the DataRecorderChannelVariableProxy behind the manager's first field, or null when
	/// that field is zero. The GCHandle stays allocated.
	/// </summary>
	internal unsafe static DataRecorderChannelVariableProxy GetChannelVariableProxy(CInteropManager* manager)
	{
		void* instance = (void*)*(int*)manager;
		DataRecorderChannelVariableProxy result = null;
		if (instance != null)
		{
			result = global::Module1.GetChannelVariableProxyFromHandle((ChannelVariableProxyHandle*)instance);
		}
		return result;
	}

	/// <summary>
	/// The tag value carries no data; its type selects which InsertChannelVariableListRange
	/// overload is called.
	/// </summary>
	internal unsafe static void InsertStdListRange(StdList* list, StdListIterator _Where, StdListIterator _First, StdListIterator _Last)
	{
		global::std.forward_iterator_tag forwardIteratorTag = default(global::std.forward_iterator_tag);
		global::Module1.InsertChannelVariableListRange(list, _Where, _First, _Last, forwardIteratorTag);
	}

	/// <summary>
	/// As with InsertStdListRange, the input_iterator_tag type picks the
	/// AppendChannelVariableListRange overload.
	/// </summary>
	internal unsafe static void AppendStdListRange(StdList* list, StdListIterator _First, StdListIterator _Last)
	{
		global::std.input_iterator_tag input_iterator_tag = default(global::std.input_iterator_tag);
		global::Module1.AppendChannelVariableListRange(list, _First, _Last, input_iterator_tag);
	}

	/// <summary>
	/// Empty body: no node memory or stored value is released here. Freeing a node goes through
	/// DeallocateStdNode.
	/// </summary>
	internal unsafe static void DestroyStdNode(StdNodeAllocatorBase* _Alval, StdListNodes._Node* _Pdest)
	{
	}

	/// <summary>
	/// Returns allocator unchanged; source is not read.
	/// </summary>
	internal unsafe static StdNodeAllocatorBase* ConstructStdNodeAllocator(StdNodeAllocatorBase* allocator, NativeOperatorHelperSix* source)
	{
		return allocator;
	}

	/// <summary>
	/// Empty body; node storage is released by DeallocateStdNode instead.
	/// </summary>
	internal unsafe static void DestroyStdNodeStorage(StdNodeAllocatorBase* allocator, StdListNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// Works like GetChannelVariableProxy but takes the block address directly. A null address
	/// yields null.
	/// </summary>
	internal unsafe static DataRecorderChannelVariableProxy GetChannelVariableProxyFromPointer(CInteropManager* manager, void* p_pManagedInstance)
	{
		DataRecorderChannelVariableProxy result = null;
		if (p_pManagedInstance != null)
		{
			result = global::Module1.GetChannelVariableProxyFromHandle((ChannelVariableProxyHandle*)p_pManagedInstance);
		}
		return result;
	}

	/// <summary>
	/// Returns tag unchanged; the iterator is not read.
	/// </summary>
	internal unsafe static global::std.bidirectional_iterator_tag* AssignStdIteratorTag(global::std.bidirectional_iterator_tag* tag, StdListIterator* iterator)
	{
		return tag;
	}

	internal unsafe static void DestroyStdNodeValue(StdListNodes._Node* _Ptr)
	{
	}

	/// <summary>
	/// The iterator holds a node address, and the value lies 8 bytes in, past the two links. For
	/// example, node 0x3000 gives 0x3008.
	/// </summary>
	internal unsafe static CDataRecorderChannelVariableProxyWrapper** GetStdIteratorValuePointer(StdListIterator* iterator)
	{
		return (CDataRecorderChannelVariableProxyWrapper**)(*(int*)iterator + 8);
	}

	/// <summary>
	/// Compares node addresses only, so two iterators differ exactly when they refer to different
	/// nodes, whatever values those nodes hold.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsStdIteratorNotEqual(StdListIterator* iterator, StdListIterator* _Right)
	{
		return ((*(int*)iterator != *(int*)_Right) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Restores the GCHandle from the block and returns its target without freeing the handle. The
	/// block must hold a live handle to a DataRecorderChannelVariableProxy, or the cast throws.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static DataRecorderChannelVariableProxy GetChannelVariableProxyFromHandle(ChannelVariableProxyHandle* handle)
	{
		IntPtr gcHandlePointer = new IntPtr(*(int*)handle);
		GCHandle gcHandle = (GCHandle)gcHandlePointer;
		return (DataRecorderChannelVariableProxy)gcHandle.Target;
	}

	/// <summary>
	/// Returns the address of the node's value field at offset 8.
	/// </summary>
	internal unsafe static CDataRecorderChannelVariableProxyWrapper** GetStdNodeValuePointer(StdListNodes._Node* _Pnode)
	{
		return (CDataRecorderChannelVariableProxyWrapper**)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Counterpart of IsStdIteratorNotEqual, using the same node-address comparison.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsStdIteratorEqual(StdListIterator* iterator, StdListIterator* _Right)
	{
		return (*(int*)iterator == *(int*)_Right) ? true : false;
	}

	/// <summary>
	/// Reads back the node address, the iterator's only field.
	/// </summary>
	internal unsafe static StdListNodes._Node* GetStdConstIteratorNode(StdListConstIterator* iterator)
	{
		return (StdListNodes._Node*)*(int*)iterator;
	}

	/// <summary>
	/// Returns a fixed limit of 1073741823 (2^30 − 1), independent of the list's contents.
	/// GetStdAllocatorMaxSize returns the same number.
	/// </summary>
	internal unsafe static uint GetStdListMaxSize(StdList* list)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Same fixed limit as GetStdListMaxSize; the allocator is not read.
	/// </summary>
	internal unsafe static uint GetStdAllocatorMaxSize(NativeOperatorHelperSix* allocator)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Identity: returns the address it was given.
	/// </summary>
	internal unsafe static CDataRecorderChannelVariableProxyWrapper** GetChannelVariableProxyWrapperAddress(CDataRecorderChannelVariableProxyWrapper** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies the 4-byte wrapper pointer from _Src into _Pdest; a null _Pdest makes the call a
	/// no-op. The finally block acts only if the copy throws, and then passes both pointers to the
	/// two-argument delete.
	/// </summary>
	internal unsafe static void ConstructChannelVariableProxyWrapperElement(NativeOperatorHelperSix* _Alval, CDataRecorderChannelVariableProxyWrapper** _Pdest, CDataRecorderChannelVariableProxyWrapper** _Src)
	{
		CDataRecorderChannelVariableProxyWrapper** destination;
		void* memory = (void*)_Pdest;
		destination = _Pdest;
		bool completed = false;
		try
		{
			if (_Pdest == null)
			{
				completed = true;
			}
			else
			{
				*(int*)_Pdest = *(int*)_Src;
				completed = true;
			}
		}
		finally
		{
			if (!completed)
			{
				global::Module1.delete(destination, memory);
			}
		}
	}

	/// <summary>
	/// Same null-checked 4-byte pointer copy as ConstructChannelVariableProxyWrapperElement, with
	/// the allocator argument unused.
	/// </summary>
	internal unsafe static void ConstructChannelVariableProxyWrapperAt(NativeOperatorHelperSix* allocator, CDataRecorderChannelVariableProxyWrapper** _Ptr, CDataRecorderChannelVariableProxyWrapper** _Val)
	{
		CDataRecorderChannelVariableProxyWrapper** destination;
		void* memory = (void*)_Ptr;
		destination = _Ptr;
		bool completed = false;
		try
		{
			if (_Ptr == null)
			{
				completed = true;
			}
			else
			{
				*(int*)_Ptr = *(int*)_Val;
				completed = true;
			}
		}
		finally
		{
			if (!completed)
			{
				global::Module1.delete(destination, memory);
			}
		}
	}

	/// <summary>
	/// Identity: returns _Arg unchanged.
	/// </summary>
	internal unsafe static CDataRecorderChannelVariableProxyWrapper** ForwardChannelVariableProxyWrapperPointer(CDataRecorderChannelVariableProxyWrapper** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same null-checked pointer copy without an allocator parameter. The cleanup in finally runs
	/// only when the store fails.
	/// </summary>
	internal unsafe static void InitializeChannelVariableProxyWrapper(CDataRecorderChannelVariableProxyWrapper** _Ptr, CDataRecorderChannelVariableProxyWrapper** _Val)
	{
		CDataRecorderChannelVariableProxyWrapper** destination;
		void* memory = (void*)_Ptr;
		destination = _Ptr;
		bool completed = false;
		try
		{
			if (_Ptr == null)
			{
				completed = true;
			}
			else
			{
				*(int*)_Ptr = *(int*)_Val;
				completed = true;
			}
		}
		finally
		{
			if (!completed)
			{
				global::Module1.delete(destination, memory);
			}
		}
	}

	/// <summary>
	/// Reads the 4-byte int at byte offset 12 of the channel proxy wrapper.
	/// </summary>
	internal unsafe static int GetChannelProxyId(CDataRecorderChannelProxyWrapper* wrapper)
	{
		return *(int*)((byte*)wrapper + 12);
	}

	/// <summary>
	/// The element count lives at offset 4 of the list, after the sentinel pointer at 0.
	/// RemoveStdListMatches lowers it by one for each node it removes.
	/// </summary>
	internal unsafe static uint GetStdListSize(StdList* list)
	{
		return (uint)(*(int*)((byte*)list + 4));
	}

	/// <summary>
	/// Removes every node whose stored wrapper pointer equals *_Val_arg, comparing addresses rather
	/// than contents. For example, values A, B, A with *_Val_arg equal to A leave only B, and the
	/// count at offset 4 drops from 3 to 1.
	/// </summary>
	internal unsafe static void RemoveStdListMatches(StdList* list, CDataRecorderChannelVariableProxyWrapper** _Val_arg)
	{
		StdListNodes._Node* node;
		StdListNodes._Node* head;
		StdListNodes._Node* previous;
		// The value is copied once before the walk, so the match target stays fixed even if
		// _Val_arg points into a node deleted during the loop.
		CDataRecorderChannelVariableProxyWrapper* value = (CDataRecorderChannelVariableProxyWrapper*)*(int*)_Val_arg;
		head = (StdListNodes._Node*)*(int*)list;
		// The walk starts at the sentinel's forward link. An empty list has the sentinel pointing
		// at itself, so the loop is skipped.
		node = (StdListNodes._Node*)*(int*)head;
		if (node != head)
		{
			do
			{
				if ((CDataRecorderChannelVariableProxyWrapper*)(uint)(*(int*)((byte*)node + 8)) == value)
				{
					// Before the delete, the previous node's forward link and the next node's
					// backward link are pointed past the match, so the ring stays closed.
					previous = (StdListNodes._Node*)*(int*)((byte*)node + 4);
					StdListNodes._Node* removed = node;
					// The walk advances before the delete, because the removed node's link cannot
					// be read once it is freed.
					node = (StdListNodes._Node*)*(int*)node;
					*(int*)previous = (int)node;
					*(int*)((byte*)node + 4) = (int)previous;
					global::Module1.delete(removed);
					*(int*)((byte*)list + 4) += -1;
				}
				else
				{
					node = (StdListNodes._Node*)*(int*)node;
				}
			}
			while (node != head);
		}
	}

	/// <summary>
	/// Returns the value address 8 bytes past the node the iterator refers to.
	/// </summary>
	internal unsafe static CDataRecorderChannelVariableProxyWrapper** GetStdListHeadValuePointer(StdListIteratorBase* iterator)
	{
		return (CDataRecorderChannelVariableProxyWrapper**)(*(int*)iterator + 8);
	}

	/// <summary>
	/// Same as CopyStdListHead: the iterator receives the sentinel node's address.
	/// </summary>
	internal unsafe static StdListIteratorBase* CopyStdListHeadIterator(StdList* list, StdListIteratorBase* iterator)
	{
		*(int*)iterator = *(int*)list;
		return iterator;
	}

	/// <summary>
	/// Returns allocator itself.
	/// </summary>
	internal unsafe static NativeOperatorHelperSix* GetStdAllocatorSelf(NativeOperatorHelperSix* allocator)
	{
		return allocator;
	}

	/// <summary>
	/// Passes the manager's first field to AllocChannelProxy as the slot. Returns false when that
	/// field is already in use.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CreateChannelProxy(CInteropManager* manager)
	{
		bool result = true;
		if (!global::Module1.AllocChannelProxy(manager, (void**)manager))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Uses the manager field at byte offset 16 as the slot for the channel proxy callback wrapper.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CreateChannelProxyCallback(CInteropManager* manager)
	{
		bool result = true;
		if (!global::Module1.AllocChannelProxyCallback(manager, (void**)((byte*)manager + 16)))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Uses the same two-step teardown as ResetChannelVariableProxy: reset the callback interface,
	/// then zero the first field and release the handle and block. Returns false if the field was
	/// zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ResetChannelProxy(CInteropManager* manager)
	{
		global::ChannelProxyHandle* handle;
		IInteropCallbackInit interopCallbackInit;
		int storedValue;
		void* instance = (void*)*(int*)manager;
		bool result = true;
		interopCallbackInit = null;
		if (instance != null)
		{
			interopCallbackInit = global::Module1.ResolveCallbackInit((CallbackInitHandle*)instance);
		}
		if (interopCallbackInit != null)
		{
			interopCallbackInit.ResetCallbackInterface();
		}
		storedValue = *(int*)manager;
		if (storedValue != 0)
		{
			handle = (global::ChannelProxyHandle*)storedValue;
			*(int*)manager = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelProxyHandle(handle);
				global::Module1.delete(handle);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Releases the offset-16 callback wrapper without resetting any callback interface. Returns
	/// false if the field was zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ResetChannelProxyCallback(CInteropManager* manager)
	{
		global::ChannelProxyCallbackHandle* handle;
		uint storedValue = (uint)*(int*)((byte*)manager + 16);
		bool result = true;
		if (storedValue != 0)
		{
			handle = (global::ChannelProxyCallbackHandle*)storedValue;
			*(int*)((byte*)manager + 16) = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelProxyCallbackHandle(handle);
				global::Module1.delete(handle);
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Allocate-once pattern for a DataRecorderChannelProxy: an occupied slot returns false, and a
	/// null block is stored with a true result.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocChannelProxy(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelProxyHandle* result;
		bool created = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderChannelProxy dataRecorderChannelProxy = new DataRecorderChannelProxy();
			global::ChannelProxyHandle* handle = (global::ChannelProxyHandle*)global::Module1.@new(4u);
			bool completed = false;
			try
			{
				if (handle != null)
				{
					IntPtr gcHandle = (IntPtr)GCHandle.Alloc(dataRecorderChannelProxy);
					*(int*)handle = (int)gcHandle.ToPointer();
					completed = true;
					result = handle;
				}
				else
				{
					result = null;
					completed = true;
				}
			}
			finally
			{
				if (!completed)
				{
					global::Module1.delete(handle);
				}
			}
			*p_rpManagedInstance = result;
			created = true;
		}
		return created;
	}

	/// <summary>
	/// Allocate-once pattern for a DataRecorderChannelProxyCallbackWrapper, with the same return
	/// rules as AllocChannelProxy.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocChannelProxyCallback(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelProxyCallbackHandle* result;
		bool created = false;
		if (*(int*)p_rpManagedInstance == 0)
		{
			DataRecorderChannelProxyCallbackWrapper dataRecorderChannelProxyCallbackWrapper = new DataRecorderChannelProxyCallbackWrapper();
			global::ChannelProxyCallbackHandle* handle = (global::ChannelProxyCallbackHandle*)global::Module1.@new(4u);
			bool completed = false;
			try
			{
				if (handle != null)
				{
					IntPtr gcHandle = (IntPtr)GCHandle.Alloc(dataRecorderChannelProxyCallbackWrapper);
					*(int*)handle = (int)gcHandle.ToPointer();
					completed = true;
					result = handle;
				}
				else
				{
					result = null;
					completed = true;
				}
			}
			finally
			{
				if (!completed)
				{
					global::Module1.delete(handle);
				}
			}
			*p_rpManagedInstance = result;
			created = true;
		}
		return created;
	}

	/// <summary>
	/// Resets the callback interface of the object behind the slot, leaving the slot and block
	/// untouched.
	/// </summary>
	internal unsafe static void ResetChannelProxyCallbackInterface(CInteropManager* manager, void** p_rpManagedInstance)
	{
		IInteropCallbackInit interopCallbackInit;
		void* instance = (void*)*(int*)p_rpManagedInstance;
		interopCallbackInit = null;
		if (instance != null)
		{
			interopCallbackInit = global::Module1.ResolveCallbackInit((CallbackInitHandle*)instance);
		}
		if (interopCallbackInit != null)
		{
			interopCallbackInit.ResetCallbackInterface();
		}
	}

	/// <summary>
	/// Zeroes the slot before freeing the channel proxy handle and block, so a second call returns
	/// false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FreeChannelProxy(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelProxyHandle* handle;
		uint storedValue = (uint)*(int*)p_rpManagedInstance;
		bool result = false;
		if (storedValue != 0)
		{
			handle = (global::ChannelProxyHandle*)storedValue;
			*(int*)p_rpManagedInstance = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelProxyHandle(handle);
				global::Module1.delete(handle);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Zero-then-free release for the channel proxy callback slot.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FreeChannelProxyCallback(CInteropManager* manager, void** p_rpManagedInstance)
	{
		global::ChannelProxyCallbackHandle* handle;
		uint storedValue = (uint)*(int*)p_rpManagedInstance;
		bool result = false;
		if (storedValue != 0)
		{
			handle = (global::ChannelProxyCallbackHandle*)storedValue;
			*(int*)p_rpManagedInstance = 0;
			if (handle != null)
			{
				global::Module1.FreeChannelProxyCallbackHandle(handle);
				global::Module1.delete(handle);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Frees the GCHandle, and deletes the block too when bit 0 of flags is set.
	/// </summary>
	internal unsafe static void* DeleteChannelProxyHandle(ChannelProxyHandle* handle, uint flags)
	{
		global::Module1.FreeChannelProxyHandle(handle);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(handle);
		}
		return handle;
	}

	/// <summary>
	/// Callback-block version of DeleteChannelProxyHandle with the same flag rule.
	/// </summary>
	internal unsafe static void* DeleteChannelProxyCallbackHandle(ChannelProxyCallbackHandle* handle, uint flags)
	{
		global::Module1.FreeChannelProxyCallbackHandle(handle);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(handle);
		}
		return handle;
	}

	/// <summary>
	/// Stores a new GCHandle for proxy in the block, overwriting any previous value without freeing
	/// it.
	/// </summary>
	internal unsafe static ChannelProxyHandle* AssignChannelProxy(ChannelProxyHandle* handle, DataRecorderChannelProxy proxy)
	{
		IntPtr gcHandle = (IntPtr)GCHandle.Alloc(proxy);
		*(int*)handle = (int)gcHandle.ToPointer();
		return handle;
	}

	/// <summary>
	/// Converts the stored value back to a GCHandle, frees it and leaves zero in the block.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void FreeChannelProxyHandle(ChannelProxyHandle* handle)
	{
		IntPtr gcHandlePointer = new IntPtr(*(int*)handle);
		GCHandle gcHandle = (GCHandle)gcHandlePointer;
		gcHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Stores a new GCHandle for the callback wrapper, overwriting any previous value without
	/// freeing it.
	/// </summary>
	internal unsafe static ChannelProxyCallbackHandle* AssignChannelProxyCallback(ChannelProxyCallbackHandle* handle, DataRecorderChannelProxyCallbackWrapper wrapper)
	{
		IntPtr gcHandle = (IntPtr)GCHandle.Alloc(wrapper);
		*(int*)handle = (int)gcHandle.ToPointer();
		return handle;
	}

	/// <summary>
	/// Frees the callback wrapper's GCHandle and clears the block to zero.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void FreeChannelProxyCallbackHandle(ChannelProxyCallbackHandle* handle)
	{
		IntPtr gcHandlePointer = new IntPtr(*(int*)handle);
		GCHandle gcHandle = (GCHandle)gcHandlePointer;
		gcHandle.Free();
		*(int*)handle = 0;
	}

	/// <summary>
	/// Copies only the 4-byte field at offset 4, as CopyChannelVariableProxyWrapper does.
	/// </summary>
	internal unsafe static CDataRecorderConfigurationProxyWrapper* CopyConfigurationProxyWrapper(CDataRecorderConfigurationProxyWrapper* target, CDataRecorderConfigurationProxyWrapper* source)
	{
		*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
		return target;
	}

	/// <summary>
	/// Runs DestructDataRecorderConfigurationProxyWrapper, then deletes the memory only when bit 0
	/// of flags is set.
	/// </summary>
	internal unsafe static void* DeleteConfigurationProxyWrapper(CDataRecorderConfigurationProxyWrapper* wrapper, uint flags)
	{
		global::Module1.DestructDataRecorderConfigurationProxyWrapper(wrapper);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(wrapper);
		}
		return wrapper;
	}

	/// <summary>
	/// Copies only the field at offset 4 from source to target.
	/// </summary>
	internal unsafe static CDataRecorderSamplingProxyWrapper* CopySamplingProxyWrapper(CDataRecorderSamplingProxyWrapper* target, CDataRecorderSamplingProxyWrapper* source)
	{
		*(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
		return target;
	}

	/// <summary>
	/// Runs DestructDataRecorderSamplingProxyWrapper, with deletion controlled by bit 0 of flags.
	/// </summary>
	internal unsafe static void* DeleteSamplingProxyWrapper(CDataRecorderSamplingProxyWrapper* wrapper, uint flags)
	{
		global::Module1.DestructDataRecorderSamplingProxyWrapper(wrapper);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(wrapper);
		}
		return wrapper;
	}

	/// <summary>
	/// Runs DestructDataRecorderTriggerProxyWrapper, with deletion controlled by bit 0 of flags.
	/// </summary>
	internal unsafe static void* DeleteTriggerProxyWrapper(CDataRecorderTriggerProxyWrapper* wrapper, uint flags)
	{
		global::Module1.DestructDataRecorderTriggerProxyWrapper(wrapper);
		if ((flags & 1u) != 0u)
		{
			global::Module1.delete(wrapper);
		}
		return wrapper;
	}

	/// <summary>
	/// Handles a second list family, whose nodes come from AllocateTriggerAttributeListNodes. It
	/// writes the container's first field, the sentinel address, into the iterator.
	/// </summary>
	internal unsafe static ListIterator* CopyStdNodeHandle(ListContainer* container, ListIterator* iterator)
	{
		*(int*)iterator = *(int*)container;
		return iterator;
	}

	/// <summary>
	/// Deletes only the node that the owner's first field points to.
	/// </summary>
	internal unsafe static void FreeStdNodeHandle(StdNodeHandleOwner* owner)
	{
		global::Module1.delete((void*)*(int*)owner);
	}

	/// <summary>
	/// Copies nothing and returns target.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static NativeOperatorHelperSeven* AssignStdNodeAllocator(NativeOperatorHelperSeven* target, NativeOperatorHelperSeven* source)
	{
		return target;
	}

	/// <summary>
	/// Returns the forward link at offset 0, matching the layout of the channel-variable list.
	/// </summary>
	internal unsafe static ListNodes._Node** GetStdNodeLinkForward(ListNodes._Node* _Pnode)
	{
		return (ListNodes._Node**)_Pnode;
	}

	/// <summary>
	/// Returns the backward link at offset 4.
	/// </summary>
	internal unsafe static ListNodes._Node** GetStdNodeLinkBackward(ListNodes._Node* _Pnode)
	{
		return (ListNodes._Node**)((byte*)_Pnode + 4);
	}

	/// <summary>
	/// Returns nodes as given; the allocator is not stored.
	/// </summary>
	internal unsafe static ListNodes* InitStdNodeAllocatorStorage(ListNodes* nodes, NativeOperatorHelperSeven* _Al)
	{
		return nodes;
	}

	/// <summary>
	/// Frees one node with delete; count is ignored.
	/// </summary>
	internal unsafe static void DeallocateStdListNode(NodeAllocator* allocator, ListNodes._Node* _Ptr, uint count)
	{
		global::Module1.delete(_Ptr);
	}

	/// <summary>
	/// Delegates to AllocateTriggerAttributeListNodes, passing _Count and 0.
	/// </summary>
	internal unsafe static ListNodes._Node* AllocateStdListNodes(NodeAllocator* allocator, uint _Count)
	{
		return global::Module1.AllocateTriggerAttributeListNodes(_Count, 0);
	}

	/// <summary>
	/// Stores the node address as the value's only field; the owner pointer is ignored.
	/// </summary>
	internal unsafe static NativeListValue* InitStdListNode(NativeListValue* listValue, ListNodes._Node* _Pnode, StdNodeHandleOwner* _Plist)
	{
		*(int*)listValue = (int)_Pnode;
		return listValue;
	}

	/// <summary>
	/// Stores the node address in the iterator; _Plist is not recorded.
	/// </summary>
	internal unsafe static ListIterator* InitStdNodeHandle(ListIterator* iterator, ListNodes._Node* _Pnode, StdNodeHandleOwner* _Plist)
	{
		*(int*)iterator = (int)_Pnode;
		return iterator;
	}

	/// <summary>
	/// Stores the node address in head; _Plist is not recorded.
	/// </summary>
	internal unsafe static NodeHead* InitStdNodeIterator(NodeHead* head, ListNodes._Node* _Pnode, StdNodeHandleOwner* _Plist)
	{
		*(int*)head = (int)_Pnode;
		return head;
	}

	/// <summary>
	/// Passes the manager's first field to CreateConfigurationHandle as the slot and returns its
	/// success flag.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CreateConfigurationProxy(CInteropManager* manager)
	{
		bool result = true;
		if (!global::Module1.CreateConfigurationHandle(manager, (void**)manager))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Passes the manager field at byte offset 16 to CreateConfigurationCallbackHandle2 as the
	/// callback slot.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CreateConfigurationProxyCallback(CInteropManager* manager)
	{
		bool result = true;
		if (!global::Module1.CreateConfigurationCallbackHandle2(manager, (void**)((byte*)manager + 16)))
		{
			result = false;
		}
		return result;
	}
}
