/*
 * Defines wrapper structs that each hold one callback table of function pointers as their only
 * field, plus wrappers that hold one untyped pointer each, for the data recorder and hardware
 * areas. Under sequential layout the table sits at offset 0 of its wrapper, so the address of a
 * wrapper is also the address of its table. Each wrapper's constructor takes another wrapper and
 * copies its table slot by slot. The result is a second table holding the same addresses. Nothing
 * here calls through the pointers; the types only carry them.
 */
using System;
using System.Runtime.InteropServices;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using Microsoft.Win32;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.DataRecorder;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;

namespace RalleTia.Managed.Interop
{
    #region "DataRecorder"

    #region "ITriggerConfigurationProxyCallback: RalleTia.RalleTia.Managed.Interop.CITriggerConfigurationCallbackWrapper : __CITriggerConfigurationCallback m_self"


    /// <summary>
    /// The table is the only field, so the wrapper has exactly the size and layout of
    /// CITriggerConfigurationProxyCallback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("26DE4A5A-6D84-45cd-8CE4-402E7B91F0BD")]
    public unsafe struct cTriggerConfigurationProxyCallbackWrapper
    {
        #region Fields

        /// <summary>
        /// The table is embedded by value, so each wrapper owns its own eight slots. At one IntPtr
        /// per slot that is 64 bytes in a 64-bit process and 32 bytes in a 32-bit one.
        /// </summary>
        public CITriggerConfigurationProxyCallback m_self;

        #endregion

        #region Methods

        /// <summary>
        /// Copies every slot of t. A struct constructor must assign all fields of m_self, so a slot
        /// added to the table but left out here fails to compile.
        /// </summary>
        public cTriggerConfigurationProxyCallbackWrapper(cTriggerConfigurationProxyCallbackWrapper t)
        {
            // Each line copies an address, not a function. Afterwards both wrappers refer to the
            // same functions, but changing a slot in one leaves the other as it was.
            m_self.m_pFnWhenLoaded = t.m_self.m_pFnWhenLoaded;
            m_self.m_pFnWhenSaved = t.m_self.m_pFnWhenSaved;
            m_self.m_pFnGotLoaded = t.m_self.m_pFnGotLoaded;
            m_self.m_pFnGotSaved = t.m_self.m_pFnGotSaved;
            m_self.m_pFnWhenActivated = t.m_self.m_pFnWhenActivated;
            m_self.m_pFnWhenDeactivated = t.m_self.m_pFnWhenDeactivated;
            m_self.m_pFnStartDataAcquisition = t.m_self.m_pFnStartDataAcquisition;
            m_self.m_pFnStopDataAcquisition = t.m_self.m_pFnStopDataAcquisition;
        }

        #endregion


    }

    #endregion

    #region "ITriggerAttributeProxyCallback: cTriggerAttributeProxyCallbackWrapper : __ITriggerAttributeProxyCallback m_self"

    /// <summary>
    /// The same pattern as the configuration wrapper, reduced to a one-slot table, so the whole
    /// struct is one IntPtr wide.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("6E9B16C0-6801-4223-8DDF-F59E760FED99")]
    public unsafe struct cTriggerAttributeProxyCallbackWrapper
    {
        #region Fields

        public CITriggerAttributeProxyCallback m_self;

        #endregion

        #region Methods

        /// <summary>
        /// Same full-copy rule with a single slot.
        /// </summary>
        public cTriggerAttributeProxyCallbackWrapper(cTriggerAttributeProxyCallbackWrapper t)
        {
            // This single assignment fills the entire table, because m_pFnInit is its only field.
            m_self.m_pFnInit = t.m_self.m_pFnInit;
        }
        #endregion
    }
    #endregion

    #region "ITriggerGroupProxyCallbackWrapper"

    /// <summary>
    /// Wraps the group table. At 19 slots of 8 bytes each, the embedded table is 152 bytes in a
    /// 64-bit process and 76 bytes in a 32-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("9DD7C5E9-ED35-4eb7-A1B2-F4620AD19925")]
    public unsafe struct cTriggerGroupProxyCallbackWrapper
    {

        #region Fields

        /// <summary>
        /// The table is the wrapper's only field, so it sits at offset 0 and the wrapper adds no
        /// bytes of its own.
        /// </summary>
        public CITriggerGroupProxyCallback m_self;

        #endregion

        #region Methods

        /// <summary>
        /// All 19 slots are copied one by one in table order. Any slot added to
        /// CITriggerGroupProxyCallback needs its own line here.
        /// </summary>
        public cTriggerGroupProxyCallbackWrapper(cTriggerGroupProxyCallbackWrapper t)
        {
            // Each assignment writes a distinct field, so their order does not change the result.
            // Keeping them in field order lets each line be checked against the table.
            m_self.m_pFnInit = t.m_self.m_pFnInit;
            m_self.m_pFnDelete = t.m_self.m_pFnDelete;
            m_self.m_pFnInitPropertyPage = t.m_self.m_pFnInitPropertyPage;
            m_self.m_pFnGetPropertyPage = t.m_self.m_pFnGetPropertyPage;
            m_self.m_pFnOnStart = t.m_self.m_pFnOnStart;
            m_self.m_pFnOnStop = t.m_self.m_pFnOnStop;
            m_self.m_pFnClone = t.m_self.m_pFnClone;
            m_self.m_pFnSetSerialNumber = t.m_self.m_pFnSetSerialNumber;
            m_self.m_pFnAddActiveTrigger = t.m_self.m_pFnAddActiveTrigger;
            m_self.m_pFnRemoveActiveTrigger = t.m_self.m_pFnRemoveActiveTrigger;
            m_self.m_pFnGetActiveTrigger = t.m_self.m_pFnGetActiveTrigger;
            m_self.m_pFnGetActiveTriggerArrayLength = t.m_self.m_pFnGetActiveTriggerArrayLength;
            m_self.m_pFnAddTriggeringAttribute = t.m_self.m_pFnAddTriggeringAttribute;
            m_self.m_pFnRemoveTriggeringAttribute = t.m_self.m_pFnRemoveTriggeringAttribute;
            m_self.m_pFnGetTriggeringAttribute = t.m_self.m_pFnGetTriggeringAttribute;
            m_self.m_pFnGetTriggeringAttributeArrayLength = t.m_self.m_pFnGetTriggeringAttributeArrayLength;
            // The last three slots are copied exactly like the others; no slot gets special
            // handling.
            m_self.m_pFndtPreHistoryLength = t.m_self.m_pFndtPreHistoryLength;
            m_self.m_pFndtPostHistoryLength = t.m_self.m_pFndtPostHistoryLength;
            m_self.m_pFndtTriggerEventPeriod = t.m_self.m_pFndtTriggerEventPeriod;
        }


        #endregion

    }

    #endregion

    #region "ITriggerModeProxyCallback RalleTia.RalleTia.Managed.Interop.CITriggerModeCallbackWrapper : __CITriggerModeCallback m_self"

    /// <summary>
    /// Wraps the mode table, which has 13 slots: 104 bytes in a 64-bit process, 52 in a 32-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("9FE8044E-008D-4aec-8F03-22D9D1ADFD0B")]
    public unsafe struct cTriggerModeProxyCallbackWrapper
    {
        #region Fields
        public CITriggerModeProxyCallback m_self;
        #endregion

        #region Methods
        /// <summary>
        /// Same full-copy rule. The lines follow the Delete-first order of
        /// CITriggerModeProxyCallback.
        /// </summary>
        public cTriggerModeProxyCallbackWrapper(cTriggerModeProxyCallbackWrapper t)
        {
            // Every slot is an IntPtr, so crossing Init and Delete here would still compile. Each
            // slot would then hold the other's address.
            m_self.m_pFnDelete = t.m_self.m_pFnDelete;
            m_self.m_pFnInit = t.m_self.m_pFnInit;
            m_self.m_pFnInitPropertyPage = t.m_self.m_pFnInitPropertyPage;
            m_self.m_pFnClone = t.m_self.m_pFnClone;
            m_self.m_pFnOnStart = t.m_self.m_pFnOnStart;
            m_self.m_pFnOnStop = t.m_self.m_pFnOnStop;
            m_self.m_pFnSetTriggeringAttribute = t.m_self.m_pFnSetTriggeringAttribute;
            m_self.m_pFnRemoveTriggeringAttribute = t.m_self.m_pFnRemoveTriggeringAttribute;
            m_self.m_pFnGetTriggeringAttribute = t.m_self.m_pFnGetTriggeringAttribute;
            m_self.m_pFnGetTriggeringAttributeArrayLength = t.m_self.m_pFnGetTriggeringAttributeArrayLength;
            // The Setdt slots sit at indices 10 to 12 of this table. In the group table, the
            // similarly named dt slots sit at 16 to 18, so the two tables cannot be read through
            // one layout.
            m_self.m_pFnSetdtPreHistoryLength = t.m_self.m_pFnSetdtPreHistoryLength;
            m_self.m_pFnSetdtPostHistoryLength = t.m_self.m_pFnSetdtPostHistoryLength;
            m_self.m_pFnSetdtTriggerEventPeriod = t.m_self.m_pFnSetdtTriggerEventPeriod;
        }
        #endregion
    }
    #endregion

    #endregion

    #region "Hardware"
    #region "IConnectorProxyCallback: RalleTia.RalleTia.Managed.Interop.CIConnectorCallbackWrapper : __CIConnectorCallback m_self"

    /// <summary>
    /// Wraps the seven-slot connector table: 56 bytes in a 64-bit process and 28 in a 32-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("4A1C94EE-CA0F-4c8e-8A85-4D5BB04F8C2B")]
    public unsafe struct cConnectorProxyCallbackWrapper
    {

        #region Fields

        /// <summary>
        /// Embedded by value like the other tables, so each copy of the wrapper carries its own
        /// seven slots.
        /// </summary>
        public CIConnectorProxyCallback m_self;

        #endregion

        #region Methods

        /// <summary>
        /// Same full-copy rule for the seven connector slots.
        /// </summary>
        public cConnectorProxyCallbackWrapper(cConnectorProxyCallbackWrapper t)
        {
            m_self.m_pFnDelete = t.m_self.m_pFnDelete;
            m_self.m_pFnInit = t.m_self.m_pFnInit;
            m_self.m_pFnInitPropertyPage = t.m_self.m_pFnInitPropertyPage;
            // IsSwitchOutputFloating and IsOutputFloating share one type, so copying one into the
            // other would compile without warning. Source and target names must match on each
            // line.
            m_self.m_pFnIsSwitchOutputFloating = t.m_self.m_pFnIsSwitchOutputFloating;
            m_self.m_pFnIsOutputFloating = t.m_self.m_pFnIsOutputFloating;
            m_self.m_pFnSetOutToNaN = t.m_self.m_pFnSetOutToNaN;
            m_self.m_pFnSetOutToZero = t.m_self.m_pFnSetOutToZero;

        }


        #endregion

    }

    #endregion

    #region "IInputsOutputsCallbackWrapper"

    /// <summary>
    /// Wraps the eight-slot inputs/outputs table, with the same layout rules as the other table
    /// wrappers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("27F585C1-72AE-4409-9257-25AC1CC79A2F")]
    public unsafe struct cInputsOutputsProxyCallbackWrapper
    {
        /// <summary>
        /// The table is declared without a Fields region, but it is still the only field and lies
        /// at offset 0.
        /// </summary>
        public CIInputsOutputsProxyCallback m_self;

        #region Methods

        /// <summary>
        /// Same full-copy rule for the eight inputs/outputs slots.
        /// </summary>
        public cInputsOutputsProxyCallbackWrapper(cInputsOutputsProxyCallbackWrapper t)
        {
            // All eight slots are copied in table order, from Delete through ConnectDigitalOutput.
            m_self.m_pFnDelete = t.m_self.m_pFnDelete;
            m_self.m_pFnInit = t.m_self.m_pFnInit;
            m_self.m_pFnInitPropertyPage = t.m_self.m_pFnInitPropertyPage;
            m_self.m_pFnConnectInputsOutputs = t.m_self.m_pFnConnectInputsOutputs;
            m_self.m_pFnIsWellConnected = t.m_self.m_pFnIsWellConnected;
            m_self.m_pFnOnStart = t.m_self.m_pFnOnStart;
            m_self.m_pFnOnStop = t.m_self.m_pFnOnStop;
            m_self.m_pFnConnectDigitalOutput = t.m_self.m_pFnConnectDigitalOutput;
        }

        #endregion
    }


    #endregion

    #region "ConfigDigitalInputWrapper"

    /// <summary>
    /// m_self at offset 0 is the only field, so this wrapper's layout is that of
    /// CDigitalInputProxyWrapper.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("0B982031-90CB-4a48-85CF-DA80CA56778E")]
    public unsafe struct cDigitalInputProxyWrapper
    {
        /// <summary>
        /// A struct nested inside a struct adds no indirection, so the wrapper is exactly one
        /// IntPtr wide.
        /// </summary>
        public CDigitalInputProxyWrapper m_self;

        #region methods

        /// <summary>
        /// Copies the single slot; a field added to CDigitalInputProxyWrapper must also be copied
        /// here.
        /// </summary>
        public cDigitalInputProxyWrapper(cDigitalInputProxyWrapper t)
        {
            // With one field, this line alone copies the whole wrapper.
            m_self.m_pFnInit = t.m_self.m_pFnInit;
        }
        #endregion
    }

    #endregion

    #region "ConfigDigitalOutputWrapper"

    /// <summary>
    /// Like the input wrapper, this holds a single one-slot table, so it is one IntPtr wide.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("5BB7EE6C-CA4D-4ac1-8D53-0A04EAE40ADE")]
    public unsafe struct cDigitalOutputProxyWrapper
    {
        /// <summary>
        /// Same single-field layout as cDigitalInputProxyWrapper.
        /// </summary>
        public CDigitalOutputProxyWrapper m_self;

        #region methods

        /// <summary>
        /// Mirrors the input wrapper's constructor, so the rule for adding fields applies here too.
        /// </summary>
        public cDigitalOutputProxyWrapper(cDigitalOutputProxyWrapper t)
        {
            // Copies the only slot, which completes the copy.
            m_self.m_pFnInit = t.m_self.m_pFnInit;
        }
        #endregion
    }

    #endregion

    #endregion

    #region "DataRecorder"

    #region "ITriggerConfigurationProxy : RalleTia.RalleTia.Managed.Interop.CITriggerConfigurationWrapper : ITriggerConfigurationProxyCallback* m_pSelf"

    /// <summary>
    /// A class with sequential layout holding one raw pointer. ClassInterfaceType.None means COM
    /// interop generates no class interface for it.
    /// </summary>
    [Guid("F53594B6-D3C5-41ec-95C5-605053D8C106"), ClassInterface(ClassInterfaceType.None)]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe class CITriggerConfigurationProxyWrapper
    {
        /// <summary>
        /// This class has no finalizer or Dispose, so it never frees what the pointer refers to.
        /// </summary>
        public void* m_pSelf;
    }
    #endregion

    #region "ITriggerAttributeProxy : RalleTia.RalleTia.Managed.Interop.CITriggerAttributeWrapper : ITriggerAttributeProxyCallback* m_pSelf"

    /// <summary>
    /// The same one-pointer class as the configuration proxy wrapper. The void* type does not
    /// record which table the pointer is meant to reach.
    /// </summary>
    [Guid("DD468852-5A77-473e-B6E0-B188C9E99300"), ClassInterface(ClassInterfaceType.None)]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe class CITriggerAttributeProxyWrapper
    {
        /// <summary>
        /// A new instance starts with this field null and keeps it until a caller assigns it.
        /// </summary>
        public void* m_pSelf;
    }
    #endregion

    #region "ITriggerGroupProxy : RalleTia.RalleTia.Managed.Interop.CITriggerGroupProxy : ITriggerGroupProxyCallback* m_pSelf"

    /// <summary>
    /// A class, so every reference to one instance sees the same m_pSelf value.
    /// </summary>
    [Guid("920A8652-6E8D-4654-987B-C44E597F6995"), ClassInterface(ClassInterfaceType.None)]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe class CITriggerGroupProxyWrapper
    {
        /// <summary>
        /// Untyped, so any cast needed to reach the group table happens where the pointer is used,
        /// not here.
        /// </summary>
        public void* m_pSelf;
    }
    #endregion

    #region "ITriggerModeProxy: RalleTia.RalleTia.Managed.Interop.CITriggerModeWrapper : CITriggerModeProxyCallback* m_pSelf"

    /// <summary>
    /// The mode counterpart of the group proxy wrapper, with the same single pointer field.
    /// </summary>
    [Guid("9401ED24-7BE0-4d81-984B-40058E93E6C3"), ClassInterface(ClassInterfaceType.None)]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe class CITriggerModeProxyWrapper
    {
        /// <summary>
        /// Defaults to null, like the other m_pSelf fields.
        /// </summary>
        public void* m_pSelf;
    }

    #endregion

    #endregion
    #region "Hardware"
    #region "IConnectorProxy RalleTia.RalleTia.Managed.Interop.CConnectorWrapper : _CIConnectorProxy*"

    /// <summary>
    /// The hardware-side proxy class for connectors, built the same way as the data recorder proxy
    /// wrappers.
    /// </summary>
    [Guid("57E1D60E-1AFA-4b59-A8C3-94BA45A61DA4"), ClassInterface(ClassInterfaceType.None)]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe class CIConnectorProxyWrapper
    {
        /// <summary>
        /// Holds only an address; this class neither allocates nor frees what it points to.
        /// </summary>
        public void* m_pSelf;
    }
    #endregion

    #region "IInputsOutputsProxy RalleTia.RalleTia.Managed.Interop.CInputsOutputsWrapper : IInputsOutputsProxyCallback* m_pSelf"

    /// <summary>
    /// Unlike the other proxy wrappers this is a struct, so each copy carries its own m_pSelf value
    /// instead of sharing one object.
    /// </summary>
    [Guid("6B43F73C-0A1D-4029-B928-44557DC3ACB0")]
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CInputsOutputsProxyWrapper
    {
        /// <summary>
        /// Copying the struct copies this address, not its target, so every copy still points at
        /// the same memory.
        /// </summary>
        public void* m_pSelf;
    }
    #endregion

    #endregion
}
