/*
 * Declares blittable structs of IntPtr function pointers for trigger configuration, attribute,
 * group, mode, connector and inputs/outputs callbacks, plus two one-field wrapper structs and a
 * managed callback interface. Sequential layout keeps each struct's fields in declaration order,
 * so every slot lies at its index times IntPtr.Size. Inserting, removing or reordering a field
 * moves every later slot.
 */
using System;
using System.Runtime.InteropServices;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;

#region "Callbacks"

namespace RalleTia.Managed.Interop
{
    #region "TriggerConfigurationCallback"

    /// <summary>
    /// Eight slots for load, save, activation and data acquisition events. For example,
    /// m_pFnGotLoaded is index 2, so it sits at 2 * IntPtr.Size bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("78D410BA-7568-4dda-A61D-C01D545CC71E")]
    public unsafe struct CITriggerConfigurationProxyCallback
    {
        #region Fields

        public IntPtr m_pFnWhenLoaded;
        public IntPtr m_pFnWhenSaved;
        public IntPtr m_pFnGotLoaded;
        public IntPtr m_pFnGotSaved;
        public IntPtr m_pFnWhenActivated;
        public IntPtr m_pFnWhenDeactivated;
        public IntPtr m_pFnStartDataAcquisition;
        public IntPtr m_pFnStopDataAcquisition;

        #endregion
    }
    #endregion

    #region "TriggerAttributeProxyCallback"

    /// <summary>
    /// One slot holding the initialization entry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("46C354B3-7931-40ad-AE03-49E44E5950BF")]
    public unsafe struct CITriggerAttributeProxyCallback
    {
        #region Fields

        public IntPtr m_pFnInit;

        #endregion
    }
    #endregion

    #region "TriggerGroupProxyCallback"
    /// <summary>
    /// Nineteen slots. m_pFnInit comes before m_pFnDelete here, while CITriggerModeProxyCallback
    /// puts them the other way round, so the two tables do not share slot positions.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("4F80E432-8F37-47d7-B44A-E722F2F89404")]
    public unsafe struct CITriggerGroupProxyCallback
    {
        #region fields

        public IntPtr m_pFnInit;
        public IntPtr m_pFnDelete;
        public IntPtr m_pFnInitPropertyPage;
        public IntPtr m_pFnGetPropertyPage;
        public IntPtr m_pFnOnStart;
        public IntPtr m_pFnOnStop;
        public IntPtr m_pFnClone;
        public IntPtr m_pFnSetSerialNumber;
        public IntPtr m_pFnAddActiveTrigger;
        public IntPtr m_pFnRemoveActiveTrigger;
        public IntPtr m_pFnGetActiveTrigger;
        public IntPtr m_pFnGetActiveTriggerArrayLength;
        public IntPtr m_pFnAddTriggeringAttribute;
        public IntPtr m_pFnRemoveTriggeringAttribute;
        public IntPtr m_pFnGetTriggeringAttribute;
        public IntPtr m_pFnGetTriggeringAttributeArrayLength;
        public IntPtr m_pFndtPreHistoryLength;
        public IntPtr m_pFndtPostHistoryLength;
        public IntPtr m_pFndtTriggerEventPeriod;
        #endregion
    }
    #endregion

    #region "TriggerModeProxyCallback"

    /// <summary>
    /// Thirteen slots, starting with m_pFnDelete and then m_pFnInit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("9AD4B012-A018-4e72-8041-3BBCF66F5358")]
    public unsafe struct CITriggerModeProxyCallback
    {
        #region fields
        public IntPtr m_pFnDelete;
        public IntPtr m_pFnInit;
        public IntPtr m_pFnInitPropertyPage;
        public IntPtr m_pFnClone;
        public IntPtr m_pFnOnStart;
        public IntPtr m_pFnOnStop;
        public IntPtr m_pFnSetTriggeringAttribute;
        public IntPtr m_pFnRemoveTriggeringAttribute;
        public IntPtr m_pFnGetTriggeringAttribute;
        public IntPtr m_pFnGetTriggeringAttributeArrayLength;
        public IntPtr m_pFnSetdtPreHistoryLength;
        public IntPtr m_pFnSetdtPostHistoryLength;
        public IntPtr m_pFnSetdtTriggerEventPeriod;
        #endregion

    }
    #endregion

    #region "ConnectorProxyCallback"

    /// <summary>
    /// Seven slots: delete, init, property page, two output checks, and setting outputs to NaN or
    /// zero.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("9AD4B012-A018-4e72-8041-3BBCF66F5358")]
    public unsafe struct CIConnectorProxyCallback
    {
        #region fields
        public IntPtr m_pFnDelete;
        public IntPtr m_pFnInit;
        public IntPtr m_pFnInitPropertyPage;
        public IntPtr m_pFnIsSwitchOutputFloating;
        public IntPtr m_pFnIsOutputFloating;
        public IntPtr m_pFnSetOutToNaN;
        public IntPtr m_pFnSetOutToZero;


        #endregion

    }

    #endregion

    #region "CIInputsOutputsProxyCallback"

    /// <summary>
    /// Eight slots covering setup, connection checks, start and stop, and digital output
    /// connection.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Guid("48013997-A878-44f3-B0C3-C38AE16B501C")]
    public unsafe struct CIInputsOutputsProxyCallback
    {
        #region fields

        public IntPtr m_pFnDelete;
        public IntPtr m_pFnInit;
        public IntPtr m_pFnInitPropertyPage;
        public IntPtr m_pFnConnectInputsOutputs;
        public IntPtr m_pFnIsWellConnected;
        public IntPtr m_pFnOnStart;
        public IntPtr m_pFnOnStop;
        public IntPtr m_pFnConnectDigitalOutput;

        #endregion
    }
    #endregion

    #region "IConfigDigitalInputProxy"

    /// <summary>
    /// One pointer field. Module1's CopyDigitalInputWrapper and DisposeDigitalInputWrapper work on
    /// pointers to this struct.
    /// </summary>
    public unsafe struct CDigitalInputProxyWrapper
    {
        public IntPtr m_pFnInit;
    }

    #endregion

    #region "IConfigDigitalOutputProxy"

    public unsafe struct CDigitalOutputProxyWrapper
    {
        public IntPtr m_pFnInit;
    }

    #endregion

    #region "IConfigInputsOutputs"

    /// <summary>
    /// Managed set of inputs/outputs callbacks. IsWellConnected is the only member that returns a
    /// value; the others are void.
    /// </summary>
    public interface IInputsOutputsProxyCallback
    {
        void CreateInputsOutputs();
        void Init();
        void ConnectInputsOutputs();
        bool IsWellConnected();
        void OnStart();
        void OnStop();
        void ConnectDigitalOutput();
    }

    #endregion
    
    #endregion

}
