/*
 * Connects native list, iterator and handle structures to managed objects through raw pointer
 * arithmetic on 32-bit words. Managed proxies and callback wrappers are kept alive by GCHandles,
 * each stored as an IntPtr in a 4-byte block from Module1.@new. A CInteropManager keeps a pointer
 * to such a block at offset 0 or at offset 16. The Ensure and Allocate methods fill an empty slot,
 * and the Release and Reset methods empty it, freeing the GCHandle before deleting the block. List
 * nodes keep link words at offsets 0 and 4 and their payload at offset 8, and iterator or
 * node-reference structs keep a node pointer in their first word. The remaining helpers allocate
 * or delete nodes, destroy string payloads, fill or copy scalar ranges, and return allocator
 * pointers unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Diagnostics;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using System.Runtime.InteropServices.ComTypes;

internal partial class Module1
{
    /// <summary>
    /// Frees the GCHandle whose IntPtr is held in the slot's first 32-bit word, then zeroes that
    /// word so the slot reads as empty afterwards; the word must hold a live handle when this is
    /// called.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void ReleaseEntryHandle(EntryHandleSlot* s)
    {
      IntPtr ptr = new IntPtr(*(int*) s);
      ((GCHandle) ptr).Free();
      *(int*) s = 0;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the slot's first word and casts its Target; the handle is not
    /// freed, so the proxy stays rooted, and a target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ParameterEntryBaseProxy GetParameterEntryProxy(ParameterEntryBaseHandle* s)
    {
      IntPtr ptr = new IntPtr(*(int*) s);
      return (ParameterEntryBaseProxy) ((GCHandle) ptr).Target;
    }

    /// <summary>
    /// Returns s unchanged; t is never read.
    /// </summary>
    internal static unsafe CIParameterEntryBaseProxyCallback* ReturnCallbackPointer(
      CIParameterEntryBaseProxyCallback* s,
      CIParameterEntryBaseProxyCallback* t)
    {
      return s;
    }

    internal static unsafe byte[] CopyUnmanagedBuffer(byte* p_pbBuffer, uint p_ulSize)
    {
      byte[] destination = (byte[]) null;
      // A null buffer or a zero size yields null rather than an empty array, so callers must test
      // the result for null; for example, p_ulSize 4 gives a new 4-byte array holding the first
      // four bytes at p_pbBuffer.
      if ((IntPtr) p_pbBuffer != IntPtr.Zero && p_ulSize > 0U)
      {
        destination = new byte[(int) p_ulSize];
        Marshal.Copy((IntPtr) (void*) p_pbBuffer, destination, 0, (int) p_ulSize);
      }
      return destination;
    }

    /// <summary>
    /// Returns s unchanged; t is never read.
    /// </summary>
    internal static unsafe CIParameterEntryProxyCallback* ReturnEntryCallbackPointer(
      CIParameterEntryProxyCallback* s,
      CIParameterEntryProxyCallback* t)
    {
      return s;
    }

    /// <summary>
    /// Copies the source's first word, a node address, into the target, so both then refer to the
    /// same node; the target is returned for chaining.
    /// </summary>
    internal static unsafe TargetCellPointer* AssignCellValue(
      SourceCellPointer* s,
      TargetCellPointer* t)
    {
      *(int*) (IntPtr) t = *(int*) (IntPtr) s;
      return t;
    }

    /// <summary>
    /// Reads the iterator's first word as a node address and returns the address 8 bytes past it,
    /// where the double payload lies; for example, a node at 0x1000 gives 0x1008.
    /// </summary>
    internal static unsafe double* GetCellValuePointer(TargetCellPointer* s) => (double*) (*(int*) (IntPtr) s + 8);

    /// <summary>
    /// Two iterators differ exactly when their stored node words differ; nothing else in the
    /// structs is compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualCellA(CellIteratorA* s, CellIteratorA* _Right) => *(int*) (IntPtr) s != *(int*) (IntPtr) _Right;

    /// <summary>
    /// Copies the source's node word into the target, so both then refer to the same node.
    /// </summary>
    internal static unsafe CellIteratorB* AssignCellIteratorB(
      SourceCellIteratorB* s,
      CellIteratorB* t)
    {
      *(int*) (IntPtr) t = *(int*) (IntPtr) s;
      return t;
    }

    /// <summary>
    /// Returns the address of the 64-bit payload 8 bytes past the stored node address.
    /// </summary>
    internal static unsafe long* GetCellIteratorBValue(CellIteratorB* s) => (long*) (*(int*) (IntPtr) s + 8);

    /// <summary>
    /// Compares only the first words of the two iterators.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualCellC(CellIteratorC* s, CellIteratorC* _Right) => *(int*) (IntPtr) s != *(int*) (IntPtr) _Right;

    /// <summary>
    /// Copies the source's node word into the target, so both then refer to the same node.
    /// </summary>
    internal static unsafe CellIteratorD* AssignCellIteratorD(
      SourceCellIteratorD* s,
      CellIteratorD* t)
    {
      *(int*) (IntPtr) t = *(int*) (IntPtr) s;
      return t;
    }

    /// <summary>
    /// Returns the address of the unsigned 64-bit payload 8 bytes past the stored node address.
    /// </summary>
    internal static unsafe ulong* GetCellIteratorDValue(CellIteratorD* s) => (ulong*) (*(int*) (IntPtr) s + 8);

    /// <summary>
    /// Compares only the first words of the two iterators.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualCellE(CellIteratorE* s, CellIteratorE* _Right) => *(int*) (IntPtr) s != *(int*) (IntPtr) _Right;

    /// <summary>
    /// Forwards the vector to TidyVector with no checks of its own.
    /// </summary>
    internal static unsafe void ClearRawVector(RawVectorBase* s) => Module1.TidyVector(s);

    /// <summary>
    /// Deletes the block whose address is in the holder's first word; the word keeps its old value,
    /// so the holder must not be passed here a second time.
    /// </summary>
    internal static unsafe void FreeHeapBlock(HeapBlockHolder* s) => Module1.delete((void*) *(int*) (IntPtr) s);

    /// <summary>
    /// For P nodes this returns the address of the link word at offset 4; the string payload starts
    /// at offset 8.
    /// </summary>
    internal static unsafe ListHeadP._Node** GetListNodePNextLink(ListHeadP._Node* _Pnode) => (ListHeadP._Node**) ((IntPtr) _Pnode + 4);

    /// <summary>
    /// Returns the allocator pointer unchanged.
    /// </summary>
    internal static unsafe AllocatorCc* ReturnAllocatorCc(AllocatorCc* s) => s;

    /// <summary>
    /// Returns s unchanged; t is never read.
    /// </summary>
    [SpecialName]
    internal static unsafe AllocatorCc* ReturnAllocatorCcCopy(
      AllocatorCc* s,
      AllocatorCc* t)
    {
      return s;
    }

    /// <summary>
    /// Frees the node memory only. The count and allocator arguments are ignored, and the string at
    /// offset 8 is not destroyed here.
    /// </summary>
    internal static unsafe void DeallocateListNodeP(ListAllocatorP* s, ListHeadP._Node* _Ptr, uint __unnamed001) => Module1.delete((void*) _Ptr);

    /// <summary>
    /// Deletes the block addressed by the head's first word, which is the list's head node; the
    /// head word itself is not cleared.
    /// </summary>
    internal static unsafe void FreeListHeadQ(ListHeadQ* s) => Module1.delete((void*) *(int*) (IntPtr) s);

    /// <summary>
    /// Returns the node address itself, meaning the link word at offset 0; GetListNodeRNextLinkSlot
    /// gives the word at offset 4.
    /// </summary>
    internal static unsafe ListHeadR._Node** GetListNodeRNextLink(ListHeadR._Node* _Pnode) => (ListHeadR._Node**) (IntPtr) _Pnode;

    /// <summary>
    /// Returns the helper pointer unchanged.
    /// </summary>
    internal static unsafe NativeOperatorHelperThree* ReturnAllocatorFw(NativeOperatorHelperThree* s) => s;

    /// <summary>
    /// Returns s unchanged; t is never read.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeOperatorHelperThree* ReturnAllocatorFwCopy(
      NativeOperatorHelperThree* s,
      NativeOperatorHelperThree* t)
    {
      return s;
    }

    /// <summary>
    /// Stores only the node address in the target's first word; the list pointer is not recorded,
    /// so the result carries no link back to its list.
    /// </summary>
    internal static unsafe TargetCellPointer* InitCellTargetFromNode(
      TargetCellPointer* s,
      ListHeadR._Node* _Pnode,
      ListHeadQ* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns the address of the double payload 8 bytes past the stored node address.
    /// </summary>
    internal static unsafe double* GetCellADoubleValue(CellIteratorA* s) => (double*) (*(int*) (IntPtr) s + 8);

    /// <summary>
    /// Iterators are equal exactly when their stored node words match, which makes this the inverse
    /// of IsNotEqualCellA.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualCellA(CellIteratorA* s, CellIteratorA* _Right) => *(int*) (IntPtr) s == *(int*) (IntPtr) _Right;

    /// <summary>
    /// Deletes the head node addressed by the first word without clearing that word.
    /// </summary>
    internal static unsafe void FreeListHeadT(ListHeadT* s) => Module1.delete((void*) *(int*) (IntPtr) s);

    /// <summary>
    /// Returns the address of the S node's link word at offset 0.
    /// </summary>
    internal static unsafe ListHeadS._Node** GetListNodeSLink(ListHeadS._Node* _Pnode) => (ListHeadS._Node**) (IntPtr) _Pnode;

    internal static unsafe NativeOperatorHelperFour* ReturnAllocatorFz(NativeOperatorHelperFour* s) => s;

    [SpecialName]
    internal static unsafe NativeOperatorHelperFour* ReturnAllocatorFzCopy(
      NativeOperatorHelperFour* s,
      NativeOperatorHelperFour* t)
    {
      return s;
    }

    /// <summary>
    /// Records the node address in the iterator's first word and ignores _Plist.
    /// </summary>
    internal static unsafe CellIteratorB* InitCellIteratorBFromNode(
      CellIteratorB* s,
      ListHeadS._Node* _Pnode,
      ListHeadT* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns the address of the 64-bit payload at offset 8 of the stored node.
    /// </summary>
    internal static unsafe long* GetCellCLongValue(CellIteratorC* s) => (long*) (*(int*) (IntPtr) s + 8);

    /// <summary>
    /// Compares only the stored node words.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualCellC(CellIteratorC* s, CellIteratorC* _Right) => *(int*) (IntPtr) s == *(int*) (IntPtr) _Right;

    /// <summary>
    /// Deletes the head node addressed by the first word without clearing that word.
    /// </summary>
    internal static unsafe void FreeListHeadV(ListHeadV* s) => Module1.delete((void*) *(int*) (IntPtr) s);

    /// <summary>
    /// Returns the address of the U node's link word at offset 0.
    /// </summary>
    internal static unsafe ListHeadU._Node** GetListNodeULink(ListHeadU._Node* _Pnode) => (ListHeadU._Node**) (IntPtr) _Pnode;

    internal static unsafe NativeOperatorHelperFive* ReturnAllocatorGc(NativeOperatorHelperFive* s) => s;

    [SpecialName]
    internal static unsafe NativeOperatorHelperFive* ReturnAllocatorGcCopy(
      NativeOperatorHelperFive* s,
      NativeOperatorHelperFive* t)
    {
      return s;
    }

    /// <summary>
    /// Records the node address in the iterator's first word and ignores _Plist.
    /// </summary>
    internal static unsafe CellIteratorD* InitCellIteratorDFromNode(
      CellIteratorD* s,
      ListHeadU._Node* _Pnode,
      ListHeadV* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns the address of the unsigned 64-bit payload at offset 8 of the stored node.
    /// </summary>
    internal static unsafe ulong* GetCellEULongValue(CellIteratorE* s) => (ulong*) (*(int*) (IntPtr) s + 8);

    /// <summary>
    /// Compares only the stored node words.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualCellE(CellIteratorE* s, CellIteratorE* _Right) => *(int*) (IntPtr) s == *(int*) (IntPtr) _Right;

    /// <summary>
    /// Returns the list head unchanged; the allocator is not read.
    /// </summary>
    internal static unsafe ListHeadP* ReturnListHeadP(
      ListHeadP* s,
      AllocatorCc* _Al)
    {
      return s;
    }

    /// <summary>
    /// Gets _Count P nodes from AllocateInteropStringListNodes, passing 0 as its second argument;
    /// the allocator s is not used.
    /// </summary>
    internal static unsafe ListHeadP._Node* AllocateListNodesP(
      ListAllocatorP* s,
      uint _Count)
    {
      return Module1.AllocateInteropStringListNodes(_Count, 0U);
    }

    /// <summary>
    /// Reads the node address held in the reference's first word.
    /// </summary>
    internal static unsafe ListHeadP._Node* GetNodeRefXValue(NodeRefX* s) => (ListHeadP._Node*) *(int*) (IntPtr) s;

    /// <summary>
    /// Returns the address of the link word at offset 4 of an R node.
    /// </summary>
    internal static unsafe ListHeadR._Node** GetListNodeRNextLinkSlot(ListHeadR._Node* _Pnode) => (ListHeadR._Node**) ((IntPtr) _Pnode + 4);

    /// <summary>
    /// The double payload follows the two 4-byte link words, so it sits at offset 8.
    /// </summary>
    internal static unsafe double* GetListNodeRDoubleValue(ListHeadR._Node* _Pnode) => (double*) ((IntPtr) _Pnode + 8);

    internal static unsafe ListHeadR* ReturnListHeadR(
      ListHeadR* s,
      NativeOperatorHelperThree* _Al)
    {
      return s;
    }

    /// <summary>
    /// Frees only the node memory; the count argument is ignored.
    /// </summary>
    internal static unsafe void DeallocateListNodeR(AllocatorGf* s, ListHeadR._Node* _Ptr, uint __unnamed001) => Module1.delete((void*) _Ptr);

    /// <summary>
    /// Gets _Count R nodes from AllocateDoubleListNodes; the allocator s is not read.
    /// </summary>
    internal static unsafe ListHeadR._Node* AllocateListNodesR(AllocatorGf* s, uint _Count) => Module1.AllocateDoubleListNodes(_Count, 0U);

    /// <summary>
    /// Records the node address in the iterator's first word and ignores _Plist.
    /// </summary>
    internal static unsafe CellIteratorA* InitCellAFromNode(
      CellIteratorA* s,
      ListHeadR._Node* _Pnode,
      ListHeadQ* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns the address of the link word at offset 4 of an S node.
    /// </summary>
    internal static unsafe ListHeadS._Node** GetListNodeSNextLink(ListHeadS._Node* _Pnode) => (ListHeadS._Node**) ((IntPtr) _Pnode + 4);

    /// <summary>
    /// The 64-bit payload follows the two 4-byte link words, at offset 8.
    /// </summary>
    internal static unsafe long* GetListNodeSLongValue(ListHeadS._Node* _Pnode) => (long*) ((IntPtr) _Pnode + 8);

    internal static unsafe ListHeadS* ReturnListHeadS(
      ListHeadS* s,
      NativeOperatorHelperFour* _Al)
    {
      return s;
    }

    /// <summary>
    /// Frees only the node memory; the count argument is ignored.
    /// </summary>
    internal static unsafe void DeallocateListNodeS(AllocatorGg* s, ListHeadS._Node* _Ptr, uint __unnamed001) => Module1.delete((void*) _Ptr);

    /// <summary>
    /// Gets _Count S nodes from AllocateLongListNodes.
    /// </summary>
    internal static unsafe ListHeadS._Node* AllocateListNodesS(AllocatorGg* s, uint _Count) => Module1.AllocateLongListNodes(_Count, 0U);

    /// <summary>
    /// Records the node address in the iterator's first word and ignores _Plist.
    /// </summary>
    internal static unsafe CellIteratorC* InitCellCFromNode(
      CellIteratorC* s,
      ListHeadS._Node* _Pnode,
      ListHeadT* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Reads the S node address held in the reference's first word.
    /// </summary>
    internal static unsafe ListHeadS._Node* GetNodeRefALink(NodeRefA* s) => (ListHeadS._Node*) *(int*) (IntPtr) s;

    /// <summary>
    /// Reads the R node address held in the reference's first word.
    /// </summary>
    internal static unsafe ListHeadR._Node* GetNodeRefZValue(NodeRefZ* s) => (ListHeadR._Node*) *(int*) (IntPtr) s;

    /// <summary>
    /// Reads the U node address held in the head's first word.
    /// </summary>
    internal static unsafe ListHeadU._Node* GetListHeadCbLink(ListHeadCb* s) => (ListHeadU._Node*) *(int*) (IntPtr) s;

    /// <summary>
    /// Returns the address of the link word at offset 4 of a U node.
    /// </summary>
    internal static unsafe ListHeadU._Node** GetListNodeUNextLink(ListHeadU._Node* _Pnode) => (ListHeadU._Node**) ((IntPtr) _Pnode + 4);

    /// <summary>
    /// The unsigned 64-bit payload sits at offset 8, after the two link words.
    /// </summary>
    internal static unsafe ulong* GetListNodeUUnsignedValue(ListHeadU._Node* _Pnode) => (ulong*) ((IntPtr) _Pnode + 8);

    internal static unsafe ListHeadU* ReturnListHeadU(
      ListHeadU* s,
      NativeOperatorHelperFive* _Al)
    {
      return s;
    }

    /// <summary>
    /// Frees only the node memory; the count argument is ignored.
    /// </summary>
    internal static unsafe void DeallocateListNodeU(AllocatorGh* s, ListHeadU._Node* _Ptr, uint __unnamed001) => Module1.delete((void*) _Ptr);

    /// <summary>
    /// Gets _Count U nodes from AllocateULongListNodes.
    /// </summary>
    internal static unsafe ListHeadU._Node* AllocateListNodesU(AllocatorGh* s, uint _Count) => Module1.AllocateULongListNodes(_Count, 0U);

    /// <summary>
    /// Records the node address in the iterator's first word and ignores _Plist.
    /// </summary>
    internal static unsafe CellIteratorE* InitCellEFromNode(
      CellIteratorE* s,
      ListHeadU._Node* _Pnode,
      ListHeadV* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns a fixed limit whatever s points to; it is smaller than the 536870911 returned by the
    /// node and iterator size helpers.
    /// </summary>
    internal static unsafe uint GetRawVectorMaxSize(RawVectorBase* s) => 268435455;

    /// <summary>
    /// Returns a fixed limit and never reads s.
    /// </summary>
    internal static unsafe uint GetCellMaxSize(SourceCellPointer* s) => 536870911;

    /// <summary>
    /// Records the node address in the reference's first word and ignores _Plist.
    /// </summary>
    internal static unsafe NodeRefZ* InitNodeRefZFromNode(
      NodeRefZ* s,
      ListHeadR._Node* _Pnode,
      ListHeadQ* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns a fixed limit and never reads s.
    /// </summary>
    internal static unsafe uint GetCellIteratorBMaxSize(SourceCellIteratorB* s) => 536870911;

    /// <summary>
    /// Records the node address in the reference's first word and ignores _Plist.
    /// </summary>
    internal static unsafe NodeRefA* InitNodeRefAFromNode(
      NodeRefA* s,
      ListHeadS._Node* _Pnode,
      ListHeadT* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns a fixed limit and never reads s.
    /// </summary>
    internal static unsafe uint GetCellIteratorDMaxSize(SourceCellIteratorD* s) => 536870911;

    /// <summary>
    /// Records the node address in the head's first word and ignores _Plist.
    /// </summary>
    internal static unsafe ListHeadCb* InitListHeadCbFromNode(
      ListHeadCb* s,
      ListHeadU._Node* _Pnode,
      ListHeadV* _Plist)
    {
      *(int*) (IntPtr) s = (int) _Pnode;
      return s;
    }

    /// <summary>
    /// Returns the same fixed limit as GetRawVectorMaxSize, whatever s points to.
    /// </summary>
    internal static unsafe uint GetAllocatorCcMaxSize(AllocatorCc* s) => 268435455;

    /// <summary>
    /// Returns a fixed limit and never reads s.
    /// </summary>
    internal static unsafe uint GetAllocatorFwMaxSize(
      NativeOperatorHelperThree* s)
    {
      return 536870911;
    }

    /// <summary>
    /// Returns a fixed limit and never reads s.
    /// </summary>
    internal static unsafe uint GetAllocatorFzMaxSize(
      NativeOperatorHelperFour* s)
    {
      return 536870911;
    }

    /// <summary>
    /// Returns a fixed limit and never reads s.
    /// </summary>
    internal static unsafe uint GetAllocatorGcMaxSize(
      NativeOperatorHelperFive* s)
    {
      return 536870911;
    }

    internal static unsafe void DestroyListNodeStringP(
      ListAllocatorP* _Alval,
      ListHeadP._Node* _Pdest)
    {
      // The CInteropString starts at offset 8 of a P node, after the two link words. Only the
      // string is passed to DestroyInteropString; the node memory itself is not freed here.
      Module1.DestroyInteropString((CInteropString*) ((IntPtr) _Pdest + 8));
    }

    /// <summary>
    /// Returns the string pointer unchanged.
    /// </summary>
    internal static unsafe CInteropString* ReturnInteropString(CInteropString* _Val) => _Val;

    internal static unsafe void ConstructInteropStringAt(
      AllocatorCc* _Alval,
      CInteropString* _Pdest,
      CInteropString* _Src)
    {
      // A null destination returns without calling CopyConstructInteropString. If CopyConstructInteropString throws, the finally block passes
      // the destination to the two-argument delete before the exception continues.
      void* p = (void*) _Pdest;
      // Both p and this copy hold the destination, so the failure path passes the same address as
      // both arguments of delete.
      CInteropString* cinteropStringPtr2 = _Pdest;
      bool flag = false;
      try
      {
        if (_Pdest == null)
        {
          flag = true;
          return;
        }
        Module1.CopyConstructInteropString(_Pdest, _Src);
        flag = true;
      }
      finally
      {
        if (!flag)
          Module1.delete((void*) cinteropStringPtr2, p);
      }
    }

    internal static unsafe ListAllocatorP* ReturnListAllocatorP(
      ListAllocatorP* s,
      AllocatorCc* t)
    {
      return s;
    }

    /// <summary>
    /// Does nothing, because double payloads need no teardown.
    /// </summary>
    internal static unsafe void DestroyListNodeRTrivial(
      AllocatorGf* _Alval,
      ListHeadR._Node* _Pdest)
    {
    }

    internal static unsafe double* ReturnDoublePointer(double* _Val) => _Val;

    internal static unsafe void FillDoubleRange(
      double* _First,
      int _Count,
      double* _Pval,
      NativeOperatorHelperThree* _Al)
    {
      int num = _Count;
      double* numPtr1 = _First;
      // A count of zero or less writes nothing. Otherwise exactly _Count doubles from _First are
      // set to 0.0; for example, _Count 3 zeroes _First[0] through _First[2]. The value at _Pval
      // is never read.
      if (0 >= _Count)
        return;
      do
      {
        *numPtr1 = 0.0;
        num += -1;
        numPtr1 = numPtr1 + 1;
      }
      while (num > 0);
    }

    /// <summary>
    /// Returns s unchanged; t is never read.
    /// </summary>
    internal static unsafe AllocatorGf* ReturnAllocatorGf(
      AllocatorGf* s,
      NativeOperatorHelperThree* t)
    {
      return s;
    }

    /// <summary>
    /// Does nothing, because 64-bit payloads need no teardown.
    /// </summary>
    internal static unsafe void DestroyListNodeSTrivial(
      AllocatorGg* _Alval,
      ListHeadS._Node* _Pdest)
    {
    }

    /// <summary>
    /// Returns the pointer unchanged.
    /// </summary>
    internal static unsafe long* ReturnLongPointer(long* _Val) => _Val;

    internal static unsafe AllocatorGg* ReturnAllocatorGg(
      AllocatorGg* s,
      NativeOperatorHelperFour* t)
    {
      return s;
    }

    /// <summary>
    /// Does nothing, because unsigned 64-bit payloads need no teardown.
    /// </summary>
    internal static unsafe void DestroyListNodeUTrivialAlloc(
      AllocatorGh* _Alval,
      ListHeadU._Node* _Pdest)
    {
    }

    internal static unsafe ulong* ReturnULongPointer(ulong* _Val) => _Val;

    internal static unsafe AllocatorGh* ReturnAllocatorGh(
      AllocatorGh* s,
      NativeOperatorHelperFive* t)
    {
      return s;
    }

    /// <summary>
    /// Follows the same null and failure handling as ConstructInteropStringAt, copying _Val into
    /// _Ptr.
    /// </summary>
    internal static unsafe void ConstructInteropStringAtCopy(
      AllocatorCc* s,
      CInteropString* _Ptr,
      CInteropString* _Val)
    {
      void* p = (void*) _Ptr;
      CInteropString* cinteropStringPtr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          // The flag is set before returning so that the finally block does not delete a null
          // destination.
          flag = true;
          return;
        }
        Module1.CopyConstructInteropString(_Ptr, _Val);
        flag = true;
      }
      finally
      {
        if (!flag)
          Module1.delete((void*) cinteropStringPtr2, p);
      }
    }

    /// <summary>
    /// Destroys only the string at offset 8; the node memory stays allocated.
    /// </summary>
    internal static unsafe void DestroyListNodeString(
      ListAllocatorP* s,
      ListHeadP._Node* _Ptr)
    {
      Module1.DestroyInteropString((CInteropString*) ((IntPtr) _Ptr + 8));
    }

    /// <summary>
    /// Does nothing for double nodes.
    /// </summary>
    internal static unsafe void DestroyListNodeRNoop(
      AllocatorGf* s,
      ListHeadR._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyListNodeSNoopAlloc(
      AllocatorGg* s,
      ListHeadS._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyListNodeUNoopAlloc(
      AllocatorGh* s,
      ListHeadU._Node* _Ptr)
    {
    }

    internal static unsafe CInteropString* ReturnInteropStringArg(CInteropString* _Arg) => _Arg;

    /// <summary>
    /// Always returns null; s is ignored.
    /// </summary>
    internal static unsafe double* GetNullDoublePointer(double* s) => (double*) null;

    /// <summary>
    /// Returns an empty tag that holds nothing from s or t; its type matches the last parameter of
    /// FillDoubleRangeUnchecked.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarDoubleIteratorTag(
      double* s,
      double* t)
    {
      return new std._Scalar_ptr_iterator_tag();
    }

    internal static unsafe void FillDoubleRangeUnchecked(
      double* _First,
      int _Count,
      double* __unnamed002,
      NativeOperatorHelperThree* __unnamed003,
      double* __unnamed004,
      std._Scalar_ptr_iterator_tag __unnamed005)
    {
      int num = _Count;
      double* numPtr1 = _First;
      // For a count of zero or less nothing is written; otherwise _Count doubles are set to 0.0,
      // and every pointer argument except _First is ignored.
      if (0 >= _Count)
        return;
      do
      {
        *numPtr1 = 0.0;
        num += -1;
        numPtr1 = numPtr1 + 1;
      }
      while (num > 0);
    }

    /// <summary>
    /// Always returns null; s is ignored.
    /// </summary>
    internal static unsafe long* GetNullLongPointer(long* s) => (long*) null;

    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarLongIteratorTag(
      long* s,
      long* t)
    {
      return new std._Scalar_ptr_iterator_tag();
    }

    /// <summary>
    /// Always returns null; s is ignored.
    /// </summary>
    internal static unsafe ulong* GetNullULongPointer(ulong* s) => (ulong*) null;

    internal static unsafe std._Scalar_ptr_iterator_tag GetScalarULongIteratorTag(
      ulong* s,
      ulong* t)
    {
      return new std._Scalar_ptr_iterator_tag();
    }

    /// <summary>
    /// Copy-constructs _Val into _Ptr; a null _Ptr returns at once, and if the copy throws, the
    /// target is passed to the two-argument delete before the exception continues.
    /// </summary>
    internal static unsafe void ConstructInteropString(CInteropString* _Ptr, CInteropString* _Val)
    {
      void* p = (void*) _Ptr;
      CInteropString* cinteropStringPtr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        Module1.CopyConstructInteropString(_Ptr, _Val);
        flag = true;
      }
      finally
      {
        if (!flag)
          Module1.delete((void*) cinteropStringPtr2, p);
      }
    }

    /// <summary>
    /// Destroys the string payload at offset 8 without freeing the node.
    /// </summary>
    internal static unsafe void DestroyListNodeStringPNoop(ListHeadP._Node* _Ptr) => Module1.DestroyInteropString((CInteropString*) ((IntPtr) _Ptr + 8));

    internal static unsafe void DestroyListNodeRNoopAlloc(ListHeadR._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyListNodeSNoopPlain(ListHeadS._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyListNodeUNoopPlain(ListHeadU._Node* _Ptr)
    {
    }

    /// <summary>
    /// Destroys the string at offset 8, then frees the node only when bit 0 of t is set: t = 1
    /// destroys and frees, while t = 0 only destroys. The same pointer is returned either way, so
    /// after freeing it must not be dereferenced.
    /// </summary>
    internal static unsafe void* DeleteListNodeString(ListHeadP._Node* s, uint t)
    {
      Module1.DestroyInteropString((CInteropString*) ((IntPtr) s + 8));
      if (((int) t & 1) != 0)
        Module1.delete((void*) s);
      return (void*) s;
    }

    internal static unsafe void ReleaseListNodeString(ListHeadP._Node* s) => Module1.DestroyInteropString((CInteropString*) ((IntPtr) s + 8));

    /// <summary>
    /// Repeats the single value *_Val into _Count consecutive slots, reading it on every pass; for
    /// example, _Count 2 with *_Val 1.5 sets _Dest[0] and _Dest[1] to 1.5. A count of zero or less
    /// writes nothing.
    /// </summary>
    internal static unsafe void CopyDoubleRange(double* _Dest, int _Count, double* _Val)
    {
      if (0 >= _Count)
        return;
      do
      {
        *_Dest = *_Val;
        _Count = _Count - 1;
        _Dest = _Dest + 1;
      }
      while (_Count > 0);
    }

    /// <summary>
    /// Repeats *_Val into _Count consecutive longs; a count of zero or less writes nothing.
    /// </summary>
    internal static unsafe void CopyLongRange(long* _Dest, int _Count, long* _Val)
    {
      if (0 >= _Count)
        return;
      do
      {
        *_Dest = *_Val;
        _Count = _Count - 1;
        _Dest = _Dest + 1;
      }
      while (_Count > 0);
    }

    /// <summary>
    /// Repeats *_Val into _Count consecutive slots; a count of zero or less writes nothing.
    /// </summary>
    internal static unsafe void CopyULongRange(ulong* _Dest, int _Count, ulong* _Val)
    {
      if (0 >= _Count)
        return;
      do
      {
        *(long*) _Dest = *(long*) _Val;
        _Count = _Count - 1;
        // Copying through long pointers moves the same 64 bits, so every unsigned value, including
        // those above long.MaxValue, arrives unchanged.
        _Dest = (ulong*) ((long*) _Dest + 1);
      }
      while (_Count > 0);
    }

    /// <summary>
    /// Fills the manager's slot at offset 0 with a new entry proxy handle block; returns false when
    /// the slot is already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureParameterEntryProxy(CInteropManager* s)
    {
      bool flag = true;
      if (!Module1.AllocateParameterEntryProxyHandle(s, (void**) (IntPtr) s))
        flag = false;
      return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureParameterEntryCallback(CInteropManager* s)
    {
      bool flag = true;
      if (!Module1.AllocateParameterEntryCallbackHandle(s, (void**) ((IntPtr) s + 16)))
        flag = false;
      return flag;
    }

    /// <summary>
    /// Calls ResetCallbackInterface through the block in slot 0, then clears the slot, frees its
    /// GCHandle and deletes the block. Returns false when the slot was already empty, in which case
    /// nothing is reset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResetCallbackInterfaceHandle(CInteropManager* s)
    {
      bool res = true;
      void* pvParam = (void*) *(int*) s;
      IInteropCallbackInit interopCallbackInit = (IInteropCallbackInit) null;
      // The same block is read here as a CallbackInitHandle and freed below as an
      // EntryProxyHandle.
      if (pvParam != null)
        interopCallbackInit = Module1.ResolveCallbackInit((CallbackInitHandle*) pvParam);
      if (interopCallbackInit != null)
        interopCallbackInit.ResetCallbackInterface();
      int handle = *(int*) s;
      if (handle != 0)
      {
        EntryProxyHandle* proxyHandle = (EntryProxyHandle*) handle;
        *(int*) s = 0;
        if (proxyHandle != null)
        {
          // The GCHandle is freed before the block is deleted, because the block holds the only
          // copy of the handle; if the order were reversed, the proxy would stay rooted.
          Module1.FreeEntryProxyHandle(proxyHandle);
          Module1.delete((void*) proxyHandle);
        }
      }
      else
        res = false;
      return res;
    }

    /// <summary>
    /// Empties the slot at offset 16 without resetting any callback interface; returns false if the
    /// slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FreeEntryCallbackWrapper(CInteropManager* s)
    {
      if ((uint) *(int*) ((IntPtr) s + 16) == 0U)
        return false;
      EntryCallbackHandle* structuredParameterEntryBaseProxy = (EntryCallbackHandle*) *(int*) ((IntPtr) s + 16);
      *(int*) ((IntPtr) s + 16) = 0;
      if (structuredParameterEntryBaseProxy != null)
      {
        Module1.FreeEntryCallbackHandle(structuredParameterEntryBaseProxy);
        Module1.delete((void*) structuredParameterEntryBaseProxy);
      }
      return true;
    }

    /// <summary>
    /// Roots a new ParameterEntryProxy in a GCHandle, stores the handle in a fresh 4-byte block,
    /// and writes the block's address into the slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateParameterEntryProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      // An occupied slot is left alone and false is returned, so a second call neither replaces
      // nor leaks the first handle.
      if (*(int*) p_rpManagedInstance != 0)
        return false;
      ParameterEntryProxy Value = new ParameterEntryProxy();
      EntryProxyHandle* ptr1 = (EntryProxyHandle*) Module1.@new(4U);
      EntryProxyHandle* ptr2 = (EntryProxyHandle*) null;
      bool done = false;
      try
      {
        if (ptr1 != null)
        {
          IntPtr ptr3 = (IntPtr) GCHandle.Alloc((object) Value);
          *(int*) ptr1 = (int) ptr3;
          ptr2 = ptr1;
        }
        else
          ptr2 = (EntryProxyHandle*) 0;
        done = true;
      }
      finally
      {
        // Runs only when GCHandle.Alloc throws: the block is deleted, the slot keeps its zero, and
        // the exception continues.
        if (!done)
          Module1.delete((void*) ptr1);
      }
      *(int*) p_rpManagedInstance = (int) ptr2;
      return true;
    }

    /// <summary>
    /// Works like AllocateParameterEntryProxyHandle but roots a ParameterEntryProxyCallbackWrapper;
    /// a null block from new still returns true with a zero slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateParameterEntryCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      if (*(int*) p_rpManagedInstance != 0)
        return false;
      ParameterEntryProxyCallbackWrapper Value = new ParameterEntryProxyCallbackWrapper();
      EntryCallbackHandle* gjPtr = (EntryCallbackHandle*) null;
      EntryCallbackHandle* ptr1 = (EntryCallbackHandle*) Module1.@new(4U);
      bool done = false;
      try
      {
        if (ptr1 != null)
        {
          IntPtr ptr2 = (IntPtr) GCHandle.Alloc((object) Value);
          *(int*) ptr1 = (int) ptr2;
          gjPtr = ptr1;
        }
        else
          gjPtr = (EntryCallbackHandle*) null;
        done = true;
      }
      finally
      {
        if (!done)
          Module1.delete((void*) ptr1);
      }
      *(int*) p_rpManagedInstance = (int) gjPtr;
      return true;
    }

    /// <summary>
    /// Only calls ResetCallbackInterface through the slot's block; unlike
    /// ResetCallbackInterfaceHandle, it leaves the slot and its handle in place.
    /// </summary>
    internal static unsafe void ResetCallbackInterfaceAt(CInteropManager* s, void** p_rpManagedInstance)
    {
      void* pvParam = (void*) *(int*) p_rpManagedInstance;
      IInteropCallbackInit interopCallbackInit = (IInteropCallbackInit) null;
      if (pvParam != null)
        interopCallbackInit = Module1.ResolveCallbackInit((CallbackInitHandle*) pvParam);
      if (interopCallbackInit != null)
        interopCallbackInit.ResetCallbackInterface();
    }

    /// <summary>
    /// Clears the slot, frees the proxy's GCHandle and deletes its block; returns false when the
    /// slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseEntryProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      if ((uint) *(int*) p_rpManagedInstance == 0U)
        return false;
      EntryProxyHandle* dvPtr = (EntryProxyHandle*) *(int*) p_rpManagedInstance;
      *(int*) p_rpManagedInstance = 0;
      if (dvPtr != null)
      {
        Module1.FreeEntryProxyHandle(dvPtr);
        Module1.delete((void*) dvPtr);
      }
      return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseEntryCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      if ((uint) *(int*) p_rpManagedInstance == 0U)
        return false;
      EntryCallbackHandle* structuredParameterEntryBaseProxy = (EntryCallbackHandle*) *(int*) p_rpManagedInstance;
      *(int*) p_rpManagedInstance = 0;
      if (structuredParameterEntryBaseProxy != null)
      {
        Module1.FreeEntryCallbackHandle(structuredParameterEntryBaseProxy);
        Module1.delete((void*) structuredParameterEntryBaseProxy);
      }
      return true;
    }

    /// <summary>
    /// Always frees the GCHandle, and deletes the block only when bit 0 of t is set; the returned
    /// pointer is dangling after a delete.
    /// </summary>
    internal static unsafe void* DeleteEntryProxyHandle(EntryProxyHandle* s, uint t)
    {
      Module1.FreeEntryProxyHandle(s);
      if (((int) t & 1) != 0)
        Module1.delete((void*) s);
      return (void*) s;
    }

    /// <summary>
    /// Always frees the GCHandle, and deletes the block only when bit 0 of t is set.
    /// </summary>
    internal static unsafe void* DeleteEntryCallbackHandle(EntryCallbackHandle* s, uint t)
    {
      Module1.FreeEntryCallbackHandle(s);
      if (((int) t & 1) != 0)
        Module1.delete((void*) s);
      return (void*) s;
    }

    /// <summary>
    /// Allocates a new GCHandle for t and overwrites the first word; a handle already stored there
    /// is not freed, so use this only on an empty block.
    /// </summary>
    internal static unsafe EntryProxyHandle* SetEntryProxyHandle(EntryProxyHandle* s, ParameterEntryProxy t)
    {
      IntPtr ptr = (IntPtr) GCHandle.Alloc((object) t);
      *(int*) s = (int) ptr;
      return s;
    }

    /// <summary>
    /// Frees the stored GCHandle and zeroes the word, leaving the block itself allocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeEntryProxyHandle(EntryProxyHandle* s)
    {
      IntPtr ptr = new IntPtr(*(int*) s);
      ((GCHandle) ptr).Free();
      *(int*) s = 0;
    }

    /// <summary>
    /// Allocates a new GCHandle for t and overwrites the block's word without freeing any previous
    /// handle.
    /// </summary>
    internal static unsafe EntryCallbackHandle* SetEntryCallbackHandle(
      EntryCallbackHandle* s,
      ParameterEntryProxyCallbackWrapper t)
    {
      IntPtr ptr = (IntPtr) GCHandle.Alloc((object) t);
      *(int*) s = (int) ptr;
      return s;
    }

    /// <summary>
    /// Frees the stored GCHandle and zeroes the word; the block memory remains.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeEntryCallbackHandle(EntryCallbackHandle* s)
    {
      IntPtr ptr = new IntPtr(*(int*) s);
      ((GCHandle) ptr).Free();
      *(int*) s = 0;
    }

    /// <summary>
    /// Returns s unchanged; t is never read.
    /// </summary>
    internal static unsafe CIParameterFilterProxyCallback* ReturnFilterCallbackPointer(
      CIParameterFilterProxyCallback* s,
      CIParameterFilterProxyCallback* t)
    {
      return s;
    }

    /// <summary>
    /// Fills slot 0 with a filter proxy handle; returns false when the slot is already occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureFilterProxy(CInteropManager* s)
    {
      bool flag = true;
      if (!Module1.AllocateFilterProxyHandle(s, (void**) (IntPtr) s))
        flag = false;
      return flag;
    }

    /// <summary>
    /// Fills slot 16 with a filter callback handle; returns false when the slot is already
    /// occupied.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureFilterCallback(CInteropManager* s)
    {
      bool flag = true;
      if (!Module1.AllocateFilterCallbackHandle(s, (void**) ((IntPtr) s + 16)))
        flag = false;
      return flag;
    }

    /// <summary>
    /// Resets the callback interface through slot 0, then frees the GCHandle, deletes the block and
    /// clears the slot; returns false when the slot was empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ResetFilterCallbackInterface(CInteropManager* s)
    {
      bool res = true;
      void* pvParam = (void*) *(int*) s;
      IInteropCallbackInit interopCallbackInit = (IInteropCallbackInit) null;
      if (pvParam != null)
        interopCallbackInit = Module1.ResolveCallbackInit((CallbackInitHandle*) pvParam);
      if (interopCallbackInit != null)
        interopCallbackInit.ResetCallbackInterface();
      int handle = *(int*) s;
      if (handle != 0)
      {
        FilterProxyHandle* proxyHandle = (FilterProxyHandle*) handle;
        *(int*) s = 0;
        if (proxyHandle != null)
        {
          Module1.FreeFilterProxyHandle(proxyHandle);
          Module1.delete((void*) proxyHandle);
        }
      }
      else
        res = false;
      return res;
    }

    /// <summary>
    /// Empties slot 16 without any interface reset; returns false if the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFilterCallbackWrapper(CInteropManager* s)
    {
      if ((uint) *(int*) ((IntPtr) s + 16) == 0U)
        return false;
      FilterCallbackHandle* parameterFilterProxyCallbackWrapper = (FilterCallbackHandle*) *(int*) ((IntPtr) s + 16);
      *(int*) ((IntPtr) s + 16) = 0;
      if (parameterFilterProxyCallbackWrapper != null)
      {
        Module1.FreeFilterCallbackHandle(parameterFilterProxyCallbackWrapper);
        Module1.delete((void*) parameterFilterProxyCallbackWrapper);
      }
      return true;
    }

    /// <summary>
    /// Roots a new ParameterFilterProxy in a GCHandle held in a fresh 4-byte block; an occupied
    /// slot returns false unchanged, and a null block from new leaves a zero slot but still returns
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateFilterProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      if (*(int*) p_rpManagedInstance != 0)
        return false;
      ParameterFilterProxy Value = new ParameterFilterProxy();
      FilterProxyHandle* frPtr1 = (FilterProxyHandle*) Module1.@new(4U);
      FilterProxyHandle* frPtr2 = (FilterProxyHandle*) null;
      bool done = false;
      try
      {
        if (frPtr1 != null)
        {
          IntPtr ptr = (IntPtr) GCHandle.Alloc((object) Value);
          *(int*) frPtr1 = (int) ptr;
          frPtr2 = frPtr1;
        }
        else
          frPtr2 = (FilterProxyHandle*) 0;
        done = true;
      }
      finally
      {
        // Runs only if GCHandle.Alloc throws; the block is released and the slot is never written.
        if (!done)
          Module1.delete((void*) frPtr1);
      }
      *(int*) p_rpManagedInstance = (int) frPtr2;
      return true;
    }

    /// <summary>
    /// Does the same for a ParameterFilterProxyCallbackWrapper, with the same handling of an
    /// occupied slot and a null block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateFilterCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      if (*(int*) p_rpManagedInstance != 0)
        return false;
      ParameterFilterProxyCallbackWrapper Value = new ParameterFilterProxyCallbackWrapper();
      FilterCallbackHandle* gkPtr1 = (FilterCallbackHandle*) null;
      FilterCallbackHandle* gkPtr2 = (FilterCallbackHandle*) Module1.@new(4U);
      bool done = false;
      try
      {
        if (gkPtr2 != null)
        {
          IntPtr ptr = (IntPtr) GCHandle.Alloc((object) Value);
          *(int*) gkPtr2 = (int) ptr;
          gkPtr1 = gkPtr2;
        }
        else
          gkPtr1 = (FilterCallbackHandle*) null;
        done = true;
      }
      finally
      {
        if (!done)
          Module1.delete((void*) gkPtr2);
      }
      *(int*) p_rpManagedInstance = (int) gkPtr1;
      return true;
    }

    /// <summary>
    /// Only calls ResetCallbackInterface; the slot and its handle are left in place.
    /// </summary>
    internal static unsafe void ResetFilterCallbackAt(CInteropManager* s, void** p_rpManagedInstance)
    {
      void* pvParam = (void*) *(int*) p_rpManagedInstance;
      IInteropCallbackInit interopCallbackInit = (IInteropCallbackInit) null;
      if (pvParam != null)
        interopCallbackInit = Module1.ResolveCallbackInit((CallbackInitHandle*) pvParam);
      if (interopCallbackInit != null)
        interopCallbackInit.ResetCallbackInterface();
    }

    /// <summary>
    /// Clears the slot, frees the filter proxy's GCHandle and deletes its block; returns false if
    /// the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFilterProxyHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      if ((uint) *(int*) p_rpManagedInstance == 0U)
        return false;
      FilterProxyHandle* frPtr = (FilterProxyHandle*) *(int*) p_rpManagedInstance;
      *(int*) p_rpManagedInstance = 0;
      if (frPtr != null)
      {
        Module1.FreeFilterProxyHandle(frPtr);
        Module1.delete((void*) frPtr);
      }
      return true;
    }

    /// <summary>
    /// Clears the slot, frees the filter callback's GCHandle and deletes its block; returns false
    /// if the slot was already zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReleaseFilterCallbackHandle(CInteropManager* s, void** p_rpManagedInstance)
    {
      if ((uint) *(int*) p_rpManagedInstance == 0U)
        return false;
      FilterCallbackHandle* gkPtr = (FilterCallbackHandle*) *(int*) p_rpManagedInstance;
      *(int*) p_rpManagedInstance = 0;
      if (gkPtr != null)
      {
        Module1.FreeFilterCallbackHandle(gkPtr);
        Module1.delete((void*) gkPtr);
      }
      return true;
    }

    /// <summary>
    /// Always frees the GCHandle, and deletes the block only when bit 0 of t is set.
    /// </summary>
    internal static unsafe void* DeleteFilterProxyHandle(FilterProxyHandle* s, uint t)
    {
      Module1.FreeFilterProxyHandle(s);
      if (((int) t & 1) != 0)
        Module1.delete((void*) s);
      return (void*) s;
    }

    /// <summary>
    /// Always frees the GCHandle, and deletes the block only when bit 0 of t is set.
    /// </summary>
    internal static unsafe void* DeleteFilterCallbackHandle(FilterCallbackHandle* s, uint t)
    {
      Module1.FreeFilterCallbackHandle(s);
      if (((int) t & 1) != 0)
        Module1.delete((void*) s);
      return (void*) s;
    }

    /// <summary>
    /// Overwrites the block's word with a new GCHandle for t; any previous handle there is not
    /// freed.
    /// </summary>
    internal static unsafe FilterProxyHandle* SetFilterProxyHandle(FilterProxyHandle* s, ParameterFilterProxy t)
    {
      IntPtr ptr = (IntPtr) GCHandle.Alloc((object) t);
      *(int*) s = (int) ptr;
      return s;
    }

    /// <summary>
    /// Frees the stored GCHandle and zeroes the word, leaving the block allocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeFilterProxyHandle(FilterProxyHandle* s)
    {
      IntPtr ptr = new IntPtr(*(int*) s);
      ((GCHandle) ptr).Free();
      *(int*) s = 0;
    }

    /// <summary>
    /// Overwrites the block's word with a new GCHandle for t; any previous handle there is not
    /// freed.
    /// </summary>
    internal static unsafe FilterCallbackHandle* SetFilterCallbackHandle(
      FilterCallbackHandle* s,
      ParameterFilterProxyCallbackWrapper t)
    {
      IntPtr ptr = (IntPtr) GCHandle.Alloc((object) t);
      *(int*) s = (int) ptr;
      return s;
    }

    /// <summary>
    /// Frees the stored GCHandle and zeroes the word, leaving the block allocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeFilterCallbackHandle(FilterCallbackHandle* s)
    {
      IntPtr ptr = new IntPtr(*(int*) s);
      ((GCHandle) ptr).Free();
      *(int*) s = 0;
    }

    /// <summary>
    /// Returns s unchanged; t is never read.
    /// </summary>
    internal static unsafe CIStructuredParameterEntryProxyCallback* ReturnStructuredEntryCallbackPointer(
      CIStructuredParameterEntryProxyCallback* s,
      CIStructuredParameterEntryProxyCallback* t)
    {
      return s;
    }
}
