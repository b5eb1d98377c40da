// Stands for the native (MSVC C++, 32-bit) types that Module1 uses: the std:: containers, iterators
// and allocators and the native core's own classes and handle cells. Module1 passes pointers to them
// and reads their fields by offset, so each is an empty struct; iterators hold their node pointer
// (4 bytes, as Module1 writes it) and CInteropString its wchar_t buffer.

internal struct AllocatorCc { }
internal struct AllocatorGf { }
internal struct AllocatorGg { }
internal struct AllocatorGh { }
internal struct AttributeCallbackHandle { }
internal struct AttributeProxyHandle { }
internal struct AxisStatusCallbackHandle { }
internal struct AxisStatusManagerHandle { }
internal struct AxisUserLevelCallbackHandle { }
internal struct AxisUserLevelProxyHandle { }
internal struct BaseCallbackHandle { }
internal struct BaseProxyHandle { }
internal struct CConnectorProxyWrapper { }
internal struct CConnectorsProxyWrapper { }
internal struct CControllerStatusManagerProxyWrapper { }
internal struct CControllerUserLevelManagerProxyWrapper { }
internal struct CControllerViewWrapper { }
internal struct CDataRecorderChannelProxyWrapper { }
internal struct CDataRecorderChannelSamplesProxyWrapper { }
internal struct CDataRecorderChannelVariableProxyWrapper { }
internal struct CDataRecorderConfigurationProxyWrapper { }
internal struct CDataRecorderManagerProxyWrapper { }
internal struct CDataRecorderProxyWrapper { }
internal struct CDataRecorderSampleProxyWrapper { }
internal struct CDataRecorderSamplingProxyWrapper { }
internal struct CDataRecorderTriggerAttributeProxyWrapper { }
internal struct CDataRecorderTriggerProxyWrapper { }
internal struct CDiagnosticsFailureProxyWrapper { }
internal struct CDiagnosticsFailureSetProxyWrapper { }
internal struct CDiagnosticsManagerProxyWrapper { }
internal struct CDiagnosticsSetProxyWrapper { }
internal struct CDiagnosticsSystemConfigurationProxyWrapper { }
internal struct CDiagnosticsSystemUnitProxyWrapper { }
internal struct CDiagnosticsTestProxyWrapper { }
internal struct CDownloadManagerProxyWrapper { }
internal struct CDtmAxisProxyWrapper { }
internal struct CDtmControllerProxyWrapper { }
internal struct CHelpSinkProviderProxyWrapper { }
internal struct CInteropManager { }
internal unsafe struct CInteropString { internal char* _pString; }
internal struct CInteropWrapper { }
internal struct CParameterDictionaryProxyWrapper { }
internal struct CParameterEntryBaseProxyWrapper { }
internal struct CParameterEntryProxyWrapper { }
internal struct CParameterFilterProxyWrapper { }
internal struct CParameterPhysicalQuantityProxyWrapper { }
internal struct CParameterUnitProxyWrapper { }
internal struct CParameterUnitsProxyWrapper { }
internal struct CParameterViewConnectionManagerProxyWrapper { }
internal struct CRecorderBufferProxyWrapper { }
internal struct CRecorderChannelProxyWrapper { }
internal struct CRecorderConfigurationProxyWrapper { }
internal struct CRecorderParametersProxyWrapper { }
internal struct CSampleElvetraClassWrapper { }
internal struct CStructuredParameterEntryProxyWrapper { }
internal struct CTriggerAttributeProxyWrapper { }
internal struct CTriggerBaseProxyWrapper { }
internal struct CTriggerConfigurationProxyWrapper { }
internal struct CTriggerGroupProxyWrapper { }
internal struct CTriggerModeProxyWrapper { }
internal struct CViewConnectedParameterProxyWrapper { }
internal struct CallbackHandle { }
internal struct CallbackInitHandle { }
internal struct CellIteratorA { internal int _Ptr; }
internal struct CellIteratorB { internal int _Ptr; }
internal struct CellIteratorC { internal int _Ptr; }
internal struct CellIteratorD { internal int _Ptr; }
internal struct CellIteratorE { internal int _Ptr; }
internal struct ChannelCallbackHandle { }
internal struct ChannelProxyCallbackHandle { }
internal struct ChannelProxyHandle { }
internal struct ChannelSamplesCallbackWrapperHandle { }
internal struct ChannelSamplesHandle { }
internal struct ChannelVariableProxyCallbackHandle { }
internal struct ChannelVariableProxyHandle { }
internal struct ConfigurationCallbackHandle { }
internal struct ConfigurationCallbackHandle2 { }
internal struct ConfigurationProxyHandle { }
internal struct ConfigurationProxyHandle2 { }
internal struct ConnectorCallbackHandle { }
internal struct ConnectorHandle { }
internal struct ConnectorsCallbackHandle { }
internal struct ConnectorsProxyHandle { }
internal struct ConstVectorIterator { internal int _Ptr; }
internal struct ControllerStatusCallbackHandle { }
internal struct ControllerStatusHandle { }
internal struct ControllerUserLevelHandle { }
internal struct ControllerViewHandle { }
internal struct ControllerViewModelCallbackHandle { }
internal struct ControllerViewModelHandle { }
internal struct DataRecorderCallbackHandle { }
internal struct DataRecorderHandle { }
internal struct DiagnosticsTestCallbackHandle { }
internal struct DiagnosticsTestProxyHandle { }
internal struct DiagnosticsManagerProxyHandle { }
internal struct FailureList { internal struct _Node { } }
internal struct ControllerUserLevelCallbackHandle { }
internal struct DiagnosticsManagerCallbackHandle { }
internal struct DigitalInputCallbackHandle { }
internal struct DigitalInputHandle { }
internal struct DigitalOutputCallbackHandle { }
internal struct DigitalOutputHandle { }
internal struct DownloadManagerCallbackHandle { }
internal struct DownloadManagerProxyHandle { }
internal struct DtmCallbackHandle { }
internal struct DtmControllerCallbackHandle { }
internal struct DtmControllerHandle { }
internal struct DtmPrivateParameterHandle { }
internal struct EntryCallbackHandle { }
internal struct EntryConstIterator { internal int _Ptr; }
internal struct EntryHandleSlot { }
internal struct EntryIterator { internal int _Ptr; }
internal struct EntryList { }
internal struct EntryProxyHandle { }
internal struct EntryReverseIterator { internal int _Ptr; }
internal struct EntryTree { internal struct _Node { } }
internal struct EntryTreeHead { }
internal struct FailureCallbackHandle { }
internal struct FailureProxyHandle { }
internal struct FailureSetCallbackHandleSlot { }
internal struct FailureSetProxyHandle { }
internal struct FilterCallbackHandle { }
internal struct FilterProxyHandle { }
internal struct HeapBlockHolder { }
internal struct HelpSinkCallbackHandle { }
internal struct HelpSinkHandle { }
internal struct HwndSourceHandle { }
internal struct InputsOutputsCallbackHandle { }
internal struct InputsOutputsHandle { }
internal struct ListAllocatorP { }
internal struct ListContainer { }
internal struct ListHeadCb { }
internal struct ListHeadP { internal struct _Node { } }
internal struct ListHeadQ { }
internal struct ListHeadR { internal struct _Node { } }
internal struct ListHeadS { internal struct _Node { } }
internal struct ListHeadT { }
internal struct ListHeadU { internal struct _Node { } }
internal struct ListHeadV { }
internal struct ListIterator { internal int _Ptr; }
internal struct ListNodeContainerA { internal struct _Node { } }
internal struct ListNodeContainerB { internal struct _Node { } }
internal struct ListNodes { internal struct _Node { } }
internal struct ManagedHandle { }
internal struct ManagerCallbackHandle { }
internal struct ManagerProxyHandle { }
internal struct NativeListValue { }
internal struct NativeOperatorHelperEleven { }
internal struct NativeOperatorHelperFive { }
internal struct NativeOperatorHelperFour { }
internal struct NativeOperatorHelperNine { }
internal struct NativeOperatorHelperOne { }
internal struct NativeOperatorHelperSeven { }
internal struct NativeOperatorHelperSeventeen { }
internal struct NativeOperatorHelperSix { }
internal struct NativeOperatorHelperSixteen { }
internal struct NativeOperatorHelperTen { }
internal struct NativeOperatorHelperThree { }
internal struct NativeOperatorHelperTwo { }
internal struct NodeAllocator { }
internal struct NodeHandle { }
internal struct NodeHandleB { }
internal struct NodeHead { }
internal struct NodeIteratorA { internal int _Ptr; }
internal struct NodeIteratorB { internal int _Ptr; }
internal struct NodeRefA { }
internal struct NodeRefX { }
internal struct NodeRefZ { }
internal struct OptionsCallbackHandle { }
internal struct OptionsProviderHandle { }
internal struct ParameterDictionary2 { }
internal struct ParameterDictionaryHandle { }
internal struct ParameterEntryBaseHandle { }
internal struct ParameterExportHandle { }
internal struct ParameterExportImportCallbackHandle { }
internal struct ParameterFilterCallbackHandle { }
internal struct ParameterFilterHandle { }
internal struct ParameterUnitProxyCallbackHandle { }
internal struct ParameterUnitProxyHandle { }
internal struct ParameterViewConnectionCallbackHandle { }
internal struct ParameterViewConnectionManagerHandle { }
internal struct ParametersCallbackHandle { }
internal struct PhysicalQuantityCallbackHandle { }
internal struct PhysicalQuantityProxyHandle { }
internal struct ProxyHandle { }
internal struct ProxyHandle2 { }
internal struct RawVectorBase { }
internal struct RecorderBufferCallbackHandle { }
internal struct RecorderBufferHandle { }
internal struct RecorderChannelHandle { }
internal struct RecorderConfigurationCallbackHandle { }
internal struct RecorderConfigurationHandle { }
internal struct RecorderParametersHandle { }
internal struct RegulationTuningCallbackHandle { }
internal struct RegulationTuningHandle { }
internal struct SampleClassHandle { }
internal struct SampleProxyCallbackWrapperHandle { }
internal struct SampleProxyHandle { }
internal struct SamplingCallbackHandle { }
internal struct SamplingProxyHandle { }
internal struct SecondListContainer { }
internal struct SetCallbackHandleSlot { }
internal struct SetProxyHandle { }
internal struct SizeTraitsA { }
internal struct SourceCellIteratorB { internal int _Ptr; }
internal struct SourceCellIteratorD { internal int _Ptr; }
internal struct SourceCellPointer { }
internal struct StdList { }
internal struct StdListConstIterator { internal int _Ptr; }
internal struct StdListHead { }
internal struct StdListIterator { internal int _Ptr; }
internal struct StdListIteratorBase { internal int _Ptr; }
internal struct StdListNodes { internal struct _Node { } }
internal struct StdNodeAllocatorBase { }
internal struct StdNodeHandleOwner { }
internal struct StructuredCallbackHandle { }
internal struct StructuredProxyHandle { }
internal struct SystemConfigCallbackHandleSlot { }
internal struct SystemConfigProxyHandleSlot { }
internal struct SystemUnitCallbackHandleSlot { }
internal struct SystemUnitProxyHandle { }
internal struct TargetCellPointer { }
internal struct TargetSequenceCallbackHandle { }
internal struct TargetSequenceHandle { }
internal struct ThirdListContainer { }
internal struct ThirdListIteratorFactory { internal int _Ptr; }
internal struct TriggerAttributeCallbackHandle { }
internal struct TriggerCallbackHandle { }
internal struct TriggerGroupCallbackHandle { }
internal struct TriggerGroupHandle { }
internal struct TriggerModeCallbackHandle { }
internal struct TriggerModeHandle { }
internal struct TriggerProxyHandle { }
internal struct UnitsCallbackHandle { }
internal struct UnitsProxyHandle { }
internal struct VectorIterator { internal int _Ptr; }
internal struct VectorRange { }
internal struct ViewConnectedCallbackHandle { }
internal struct ViewConnectedProxyHandle { }
internal struct bidirectional_iterator_tag { }

namespace std
{
    internal struct AxisStatusIterator { internal int _Ptr; }
    internal struct AxisStatusIteratorBase { internal int _Ptr; }
    internal struct AxisStatusList { }
    internal struct AxisStatusListAllocator { }
    internal struct AxisStatusListIterator { internal int _Ptr; }
    internal struct AxisStatusListNodes { internal struct _Node { } }
    internal struct EntryNodeAllocator { }
    internal struct EntryTree { internal struct _Node { } }
    internal struct EntryTreeHead { }
    internal struct FailureProxyNodes { internal struct _Node { } }
    internal struct ListAllocator { }
    internal struct ListAllocatorStorage { }
    internal struct ListBase { }
    internal struct ListContainer { }
    internal struct ListContainer2 { }
    internal struct ListIterator2 { internal int _Ptr; }
    internal struct ListIterator3 { internal int _Ptr; }
    internal struct ListIteratorFactory { internal int _Ptr; }
    internal struct ListIteratorHandle { internal int _Ptr; }
    internal struct ListIteratorStorage { internal int _Ptr; }
    internal struct ListNode { internal struct _Node { } }
    internal struct ListNodeAllocator { }
    internal struct ListNodeAllocator2 { }
    internal struct ListNodeContainerA { internal struct _Node { } }
    internal struct ListNodeContainerB { internal struct _Node { } }
    internal struct ListNodeHead { }
    internal struct ListNodeIteratorInit { internal int _Ptr; }
    internal struct ListNodePtr { internal int _Ptr; }
    internal struct ListNodes { internal struct _Node { } }
    internal struct ListReverseIterator { internal int _Ptr; }
    internal struct MapBase { }
    internal struct MapIterator { internal int _Ptr; }
    internal struct MapNode { internal struct _Node { } }
    internal struct MapNodeAllocator { }
    internal struct MapNodeHead { }
    internal struct MapNodeIteratorInit { internal int _Ptr; }
    internal struct MapNodePtr { internal int _Ptr; }
    internal struct MultimapBase { }
    internal struct MultimapIterator { internal int _Ptr; }
    internal struct MultimapNode { internal struct _Node { } }
    internal struct MultimapNodeAllocator { }
    internal struct MultimapNodeHead { }
    internal struct MultimapNodeIteratorInit { internal int _Ptr; }
    internal struct MultimapNodePtr { internal int _Ptr; }
    internal struct NativeAllocatorJa { }
    internal struct NativeIteratorIl { internal int _Ptr; }
    internal struct NativeIteratorIo { internal int _Ptr; }
    internal struct NativeIteratorIq { internal int _Ptr; }
    internal struct NativeIteratorIr { internal int _Ptr; }
    internal struct NativeIteratorJb { internal int _Ptr; }
    internal struct NativeIteratorJc { internal int _Ptr; }
    internal struct NativeIteratorJi { internal int _Ptr; }
    internal struct NativeIteratorList { internal int _Ptr; }
    internal struct NativeIteratorPairIp { internal int _Ptr; }
    internal struct NativeListIx { internal struct _Node { } }
    internal struct NativeListIz { internal struct _Node { } }
    internal struct NativeListPointerIy { }
    internal struct NativeListValue { }
    internal struct NativeNodeHandle { }
    internal struct NativeOperatorHelperEight { }
    internal struct NativeOperatorHelperEleven { }
    internal struct NativeOperatorHelperFifteen { }
    internal struct NativeOperatorHelperFourteen { }
    internal struct NativeOperatorHelperNine { }
    internal struct NativeOperatorHelperSeven { }
    internal struct NativeOperatorHelperSeventeen { }
    internal struct NativeOperatorHelperSixteen { }
    internal struct NativeOperatorHelperTen { }
    internal struct NativeOperatorHelperThirteen { }
    internal struct NativeOperatorHelperTwelve { }
    internal struct NativeSampleListJh { }
    internal struct NativeSampleListJl { internal struct _Node { } }
    internal struct ParameterDictionary2 { }
    internal struct ParameterDictionaryIterator { internal int _Ptr; }
    internal struct SecondListAllocatorStorage { }
    internal struct SecondListContainer { }
    internal struct SecondListIterator { internal int _Ptr; }
    internal struct SecondListIteratorFactory { internal int _Ptr; }
    internal struct SecondListNodeAllocator { }
    internal struct SecondListReverseIterator { internal int _Ptr; }
    internal struct SetBase { }
    internal struct SetIterator { internal int _Ptr; }
    internal struct SetNode { internal struct _Node { } }
    internal struct SetNodeAllocator { }
    internal struct SetNodeHead { }
    internal struct SetNodeIteratorInit { internal int _Ptr; }
    internal struct SetNodePtr { internal int _Ptr; }
    internal struct SizeTraitsA { }
    internal struct StringListConstIterator { internal int _Ptr; }
    internal struct StringListIterator { internal int _Ptr; }
    internal struct SystemUnitProxyNodes { internal struct _Node { } }
    internal struct TestProxyNodes { internal struct _Node { } }
    internal struct ThirdListAllocatorStorage { }
    internal struct ThirdListContainer { }
    internal struct ThirdListIterator { internal int _Ptr; }
    internal struct ThirdListIteratorFactory { internal int _Ptr; }
    internal struct ThirdListNodeAllocator { }
    internal struct ThirdListReverseIterator { internal int _Ptr; }
    internal struct ViewConnectedIterator { internal int _Ptr; }
    internal struct _Container_base0 { }
    /// <summary>
    /// MSVC's std::_Iterator_base0 is an empty base with no data members, but this stub gives it an
    /// int _Ptr field.
    /// </summary>
    internal struct _Iterator_base0 { internal int _Ptr; }
    internal struct _Scalar_ptr_iterator_tag { }
    internal struct WideString { }
    internal struct bidirectional_iterator_tag { }
    internal struct WideCharAllocator { }
    internal struct forward_iterator_tag { }
    internal struct input_iterator_tag { }
}
