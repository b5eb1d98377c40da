// Stands for the native functions that Module1 calls as its own members: the C++ runtime (operator
// new/delete, memmove), the MSVC std:: string, vector and list internals (node allocators, range
// inserts), the native core's CInteropString and wrapper destructors, and the Win32 window calls.
// Module1 assumes a 32-bit process: list nodes hold next at 0, prev at 4 and the value at 8, a list
// holds its head at 0 and its size at 4, a wrapper its CInteropManager at 4.

using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    #region C++ runtime

    /// <summary>operator new: allocates a native block.</summary>
    internal static void* @new(uint _Size)
    {
        return Marshal.AllocHGlobal((int)_Size).ToPointer();
    }

    /// <summary>operator delete: frees a block of @new; null is ignored.</summary>
    internal static void delete(void* pointer)
    {
        if (pointer != null)
        {
            Marshal.FreeHGlobal(new IntPtr(pointer));
        }
    }

    internal static void* memmove(void* _Dst, void* _Src, uint _Size)
    {
        Buffer.MemoryCopy(_Src, _Dst, _Size, _Size);
        return _Dst;
    }

    [DllImport("user32.dll")]
    internal static extern int MoveWindow(void* hWnd, int X, int Y, int nWidth, int nHeight, int bRepaint);

    [DllImport("user32.dll")]
    internal static extern int ShowWindow(void* hWnd, int nCmdShow);

    #endregion

    #region std:: internals

    /// <summary>Allocates _Count wide chars for a std::wstring.</summary>
    internal static char* AllocateWideChars(uint _Count, int _Hint)
    {
        return (char*)@new(_Count * 2u);
    }

    /// <summary>std::wstring::assign(_Ptr, _Count): grows past the inline buffer when needed.</summary>
    internal static std.WideString* AssignWideString(std.WideString* s, char* _Ptr, uint _Count)
    {
        // Unlike MSVC's wstring assign, which rounds the new capacity up and frees the previous
        // heap buffer when it grows, this stub allocates exactly _Count plus one chars and leaves
        // the old buffer where it was.
        if (_Count > *(uint*)((byte*)s + WideStringReserveOffset))
        {
            *(char**)s = (char*)@new((_Count + 1u) * 2u);
            *(uint*)((byte*)s + WideStringReserveOffset) = _Count;
        }
        memmove(8u <= *(uint*)((byte*)s + WideStringReserveOffset) ? *(char**)s : (char*)s, _Ptr, _Count * 2u);
        SetStringLength(s, _Count);
        return s;
    }

    /// <summary>std::vector tidy: frees the buffer and clears first, last and end.</summary>
    internal static void TidyVector(RawVectorBase* s)
    {
        // MSVC's vector tidy destroys each element before it frees the storage; this stub only
        // frees the buffer and zeroes the three pointers.
        delete(*(void**)s);
        *(int*)s = *(int*)((byte*)s + 4) = *(int*)((byte*)s + 8) = 0;
    }

    private static void* AllocateListNodes(uint _Count, uint _ValueSize)
    {
        return @new(_Count * (8u + _ValueSize));
    }

    internal static ListHeadP._Node* AllocateInteropStringListNodes(uint _Count, uint _Hint) => (ListHeadP._Node*)AllocateListNodes(_Count, (uint)sizeof(CInteropString));
    internal static ListHeadR._Node* AllocateDoubleListNodes(uint _Count, uint _Hint) => (ListHeadR._Node*)AllocateListNodes(_Count, 8u);
    internal static ListHeadS._Node* AllocateLongListNodes(uint _Count, uint _Hint) => (ListHeadS._Node*)AllocateListNodes(_Count, 8u);
    internal static ListHeadU._Node* AllocateULongListNodes(uint _Count, uint _Hint) => (ListHeadU._Node*)AllocateListNodes(_Count, 8u);
    internal static StdListNodes._Node* AllocateChannelVariableListNodes(uint _Count, int _Hint) => (StdListNodes._Node*)AllocateListNodes(_Count, 4u);
    internal static ListNodes._Node* AllocateTriggerAttributeListNodes(uint _Count, int _Hint) => (ListNodes._Node*)AllocateListNodes(_Count, 4u);
    internal static std.NativeListIx._Node* AllocateConfigurationListNodes(uint _Count, int _Hint) => (std.NativeListIx._Node*)AllocateListNodes(_Count, 4u);
    internal static EntryTree._Node* AllocateNodeBlock(uint _Count, int _Hint) => (EntryTree._Node*)AllocateListNodes(_Count, 4u);
    internal static std.SystemUnitProxyNodes._Node* AllocateListNodeBuffer(uint _Count, int _Hint) => (std.SystemUnitProxyNodes._Node*)AllocateListNodes(_Count, 4u);
    internal static std.TestProxyNodes._Node* AllocateSecondListNodeBuffer(uint _Count, int _Hint) => (std.TestProxyNodes._Node*)AllocateListNodes(_Count, 4u);
    internal static std.FailureProxyNodes._Node* AllocateThirdListNodeBuffer(uint _Count, int _Hint) => (std.FailureProxyNodes._Node*)AllocateListNodes(_Count, 4u);
    internal static std.ListNode._Node* AllocateListNodeStorage(uint _Count, void* _Hint) => (std.ListNode._Node*)AllocateListNodes(_Count, 4u);
    /// <summary>
    /// MSVC set, map and multimap nodes are tree nodes, with left, parent and right links and
    /// colour and nil flags ahead of the value; this stub sizes them as list nodes, two links and a
    /// four-byte value, so each takes 12 bytes.
    /// </summary>
    internal static std.SetNode._Node* AllocateSetNodeStorage(uint _Count, void* _Hint) => (std.SetNode._Node*)AllocateListNodes(_Count, 4u);
    internal static std.MapNode._Node* AllocateMapNodeStorage(uint _Count, void* _Hint) => (std.MapNode._Node*)AllocateListNodes(_Count, 4u);
    internal static std.MultimapNode._Node* AllocateMultimapNodeStorage(uint _Count, void* _Hint) => (std.MultimapNode._Node*)AllocateListNodes(_Count, 4u);

    /// <summary>
    /// Inserts copies of the pointer values of [_First, _Last) before _Where (before the head, at
    /// the end, when _Where is null) and counts them into the list's size.
    /// </summary>
    private static void InsertListRange(void* s, void* _Where, void* _First, void* _Last)
    {
        byte* where = (byte*)(_Where == null ? *(int*)s : *(int*)_Where);
        for (byte* p = (byte*)*(int*)_First; p != (byte*)*(int*)_Last; p = (byte*)*(int*)p)
        {
            // std::list copy-constructs the whole element into each new node, but this stub copies
            // only the four bytes at offset 8, whatever the element type.
            byte* node = (byte*)AllocateListNodes(1u, 4u);
            byte* prev = (byte*)*(int*)(where + 4);
            *(int*)(node + 8) = *(int*)(p + 8);
            *(int*)node = (int)where;
            *(int*)(node + 4) = (int)prev;
            *(int*)prev = (int)node;
            *(int*)(where + 4) = (int)node;
            *(int*)((byte*)s + 4) += 1;
        }
    }

    internal static void InsertRangeForwardTagged<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void InsertRangeInputTagged<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void InsertConfigurationListRange<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void AppendConfigurationListRange<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void InsertChannelVariableListRange<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void AppendChannelVariableListRange<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void InsertListRangeCore<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void AppendListRangeCore<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void InsertSecondListRangeCore<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void AppendSecondListRangeCore<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void InsertThirdListRangeCore<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void AppendThirdListRangeCore<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void ListInsertRangeTagged<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void ListConstructRangeTagged<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    /// <summary>
    /// Real set, map and multimap range inserts place each value by key in a tree, and set and map
    /// skip duplicate keys; this stub links every value into the list in source order, duplicates
    /// included, and the position hint becomes the insertion point.
    /// </summary>
    internal static void SetInsertRangeTagged<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void SetConstructRangeTagged<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void MapInsertRangeTagged<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void MapConstructRangeTagged<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);
    internal static void MultimapInsertRangeTagged<TIter, TTag>(void* s, TIter _Where, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, &_Where, &_First, &_Last);
    internal static void MultimapConstructRangeTagged<TIter, TTag>(void* s, TIter _First, TIter _Last, TTag _Tag) where TIter : unmanaged => InsertListRange(s, null, &_First, &_Last);

    #endregion

    #region CInteropString and the native wrappers

    /// <summary>CInteropString destructor: frees its buffer.</summary>
    internal static void DestroyInteropString(CInteropString* s)
    {
        delete(s->_pString);
        s->_pString = null;
    }

    /// <summary>CInteropString copy constructor.</summary>
    internal static void CopyConstructInteropString(CInteropString* _Dest, CInteropString* _Src)
    {
        char* src = _Src->_pString;
        uint size = 0;
        while (src != null && src[size] != '\0')
        {
            size++;
        }
        _Dest->_pString = src == null ? null : (char*)memmove(@new((size + 1u) * 2u), src, (size + 1u) * 2u);
    }

    /// <summary>CInteropString::GetBuffer.</summary>
    internal static char* GetInteropStringBuffer(CInteropString* s)
    {
        return s->_pString;
    }

    /// <summary>CInteropWrapper::GetImpl: the CInteropManager at offset 4.</summary>
    internal static CInteropManager* GetWrapperManager(CInteropWrapper* p_pWrapper)
    {
        return *(CInteropManager**)((byte*)p_pWrapper + 4);
    }

    /// <summary>
    /// Destructor of a C*ProxyWrapper: deletes its CInteropManager at offset 4.
    /// </summary>
    private static void DestructWrapper(void* s)
    {
        delete(*(void**)((byte*)s + 4));
        *(void**)((byte*)s + 4) = null;
    }

    internal static void DestructSampleElvetraClassWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDtmControllerProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructParameterFilterProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderChannelVariableProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderChannelProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderConfigurationProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderSamplingProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderTriggerProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderManagerProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderChannelSamplesProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDataRecorderSampleProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDiagnosticsSystemUnitProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDiagnosticsTestProxyWrapper(void* s) => DestructWrapper(s);
    internal static void ReleaseRecorderConfigWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyTriggerAttributeWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyAttributeProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyConfigurationProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyDigitalInputWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyDigitalOutputWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyInputsOutputsWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyDownloadManagerProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyDtmAxisProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyStructuredParameterEntryProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyPhysicalQuantityProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyUnitsProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyParameterUnitProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestroyViewConnectedProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructSystemConfigurationProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructDiagnosticsSetProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructFailureSetProxyWrapper(void* s) => DestructWrapper(s);
    internal static void DestructManagerProxy(void* s) => DestructWrapper(s);
    internal static void DestructFailureProxy(void* s) => DestructWrapper(s);
    internal static void DestructHelpSinkProviderWrapper(void* s) => DestructWrapper(s);
    internal static void DestructControllerStatusWrapper(void* s) => DestructWrapper(s);
    internal static void DestructControllerUserLevelWrapper(void* s) => DestructWrapper(s);
    internal static void DestructParameterDictionaryWrapper(void* s) => DestructWrapper(s);
    internal static void DestructParameterEntryBaseWrapper(void* s) => DestructWrapper(s);
    internal static void DestructParameterEntryWrapper(void* s) => DestructWrapper(s);
    internal static void DestructTriggerGroupWrapper(void* s) => DestructWrapper(s);
    internal static void DestructTriggerBaseWrapper(void* s) => DestructWrapper(s);
    internal static void DestructTriggerModeWrapper(void* s) => DestructWrapper(s);
    internal static void DestructRecorderChannelWrapper(void* s) => DestructWrapper(s);
    internal static void DestructRecorderParametersWrapper(void* s) => DestructWrapper(s);
    internal static void DestructRecorderBufferWrapper(void* s) => DestructWrapper(s);
    internal static void DestructConnectorWrapper(void* s) => DestructWrapper(s);
    internal static void DestructConnectorsWrapper(void* s) => DestructWrapper(s);

    #endregion
}
