/*
 * Sets up an EnDat absolute encoder on a drive through its parameter dictionary. InitParameters
 * looks up the control word, the status word, the three encoder settings (data rate, data bits,
 * encoder configuration) and the refresh rate parameter. It then snapshots the three settings and
 * resets the local command. IdentifySettings and ActivateSettings both write the three settings
 * online, send a command in the control word, poll the status word until the drive reports Idle,
 * and map its error field into the caller's enum. RestoreSettings puts the snapshot back after a
 * write. StartMonitoring runs a thread that rereads the refresh rate every 200 ms until
 * StopMonitoring.
 */
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Common;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes;
using System;
using ObdeVik.Common.BaseClasses;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;
using System.Threading;

namespace ObdeVik.Common.EnDatEncoder
{
    /// <summary>
    /// Construction only sets the sensor type; the parameter proxies stay null until InitParameters
    /// finds them, so that call must come before any other operation.
    /// </summary>
    public class EnDatAbsoluteEncoder : AbsoluteEncoder
    {
        // Types

        private enum EEnDatEncoderCommand
        {
            /// <summary>
            /// Command codes written into the control word's command field; None is what
            /// ClearControlword puts back into the local value.
            /// </summary>
            None = 0,
            Identify = 1,
            Reinitialize = 2,
        }

        /// <summary>
        /// Status codes read from the status word; the wait loop treats reaching Idle as the end of
        /// a command.
        /// </summary>
        private enum EEnDatEncoderStatus
        {
            Idle = 0,
            IdentificationBusy = 1,
            ReinitializationBusy = 2,
        }

        /// <summary>
        /// Error codes taken from the status word's error field. TimeoutError is also set locally
        /// by WaitUntilStatusword. Any unlisted code is still cast in and falls to UnknownError in
        /// both converters.
        /// </summary>
        private enum EEnDatEncoderError
        {
            NoError = 0,
            Reserved = 1,
            EncoderParameterInconsistent = 2,
            CommunicationError = 3,
            HardwareError = 4,
            TimeoutError = 100,
        }

        // Members

        private ParameterEntryProxy _controlWordParameter = null;
        /// <summary>
        /// Setting this field only changes the local value; the drive sees it once the whole
        /// control word parameter is written online.
        /// </summary>
        private ParameterStructVariableProxy _commandVariable = null;

        private ParameterEntryProxy _statusWordParameter = null;
        /// <summary>
        /// The status and error fields are read only after the whole status word parameter has been
        /// reread online.
        /// </summary>
        private ParameterStructVariableProxy _statusVariable = null;
        private ParameterStructVariableProxy _errorVariable = null;

        private ParameterEntryProxy _dataRateParameter = null;
        private ParameterEntryProxy _numberOfDataBitsParameter = null;
        private ParameterEntryProxy _encoderConfigurationParameter = null;

        /// <summary>
        /// Static, so every encoder instance shares one lock around starting and stopping its
        /// monitoring thread.
        /// </summary>
        private static readonly object MonitoringLock = new object();

        /// <summary>
        /// Snapshot of the three settings taken at the end of InitParameters; RestoreValues puts
        /// these back into the parameters.
        /// </summary>
        private ulong _backupDataRate = 0;
        private ulong _backupNumberOfDataBits = 0;
        private ulong _backupEncoderConfiguration = 0;

        /// <summary>
        /// Keep-running flag for the monitoring loop; CalculateRefreshRate also reads it and
        /// reports nothing while it is true.
        /// </summary>
        private bool _isMonitoringActive = false;
        private Thread _monitoringThread = null;

        // Constructor

        public EnDatAbsoluteEncoder()
        {
            _absoluteEncoderType = ESensor2Type.EnDatEncoder;
        }

        // Properties

        public bool ConfigurationChanged
        {
            // Cleared by InitParameters and set by WriteSettings as soon as a write is attempted,
            // even one that fails; RestoreSettings does nothing while it is false.
            get;
            set;
        }

        // Methods

        public override bool InitParameters()
        {
            // Reset before the lookups so a freshly bound parameter set starts as unchanged.
            ConfigurationChanged = false;
            // Every lookup runs even after an earlier one fails, so as many proxies as possible
            // get bound; the result is false if any of them failed.
            bool noError = base.InitParameters();

            if (!InitControlWord())
            {
                noError = false;
            }

            if (!InitStatusWord())
            {
                noError = false;
            }

            if (!InitDataRate())
            {
                noError = false;
            }

            if (!InitNumberOfDataBits())
            {
                noError = false;
            }

            if (!InitEncoderConfiguration())
            {
                noError = false;
            }

            if (!InitRefreshRate())
            {
                noError = false;
            }

            // The backup comes from whatever the dictionary holds now, before any write to the
            // drive, so RestoreSettings can return to it later.
            BackupSettings();
            ClearControlword();

            return noError;
        }

        /// <summary>
        /// Returns true only when both the control word and its command field are found.
        /// </summary>
        private bool InitControlWord()
        {
            bool value = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _controlWordParameter = ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.EnDatEncoderControlword.Index, DtmAxis.DcsElvetraDrive.EnDatEncoderControlword.SubIndex);
                if (_controlWordParameter != null)
                {
                    _commandVariable = _controlWordParameter.GetStructVariable("SEnDatControlWord_Command");
                    value = (_commandVariable != null);
                }
            }

            return value;
        }

        private bool InitStatusWord()
        {
            bool value = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _statusWordParameter = ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.EnDatEncoderStatusword.Index, DtmAxis.DcsElvetraDrive.EnDatEncoderStatusword.SubIndex);
                if (_statusWordParameter != null)
                {
                    _statusVariable = _statusWordParameter.GetStructVariable("SEnDatStatusWord_Status");
                    _errorVariable = _statusWordParameter.GetStructVariable("SEnDatStatusWord_Error");
                    value = (_statusVariable != null && _errorVariable != null);
                }
            }

            return value;
        }

        private bool InitDataRate()
        {
            bool value = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _dataRateParameter = ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.EnDatEncoderDataRate.Index, DtmAxis.DcsElvetraDrive.EnDatEncoderDataRate.SubIndex);
                if (_dataRateParameter != null)
                {
                    // The data rate is the only setting whose Changed event is hooked here.
                    _dataRateParameter.Changed += OnConfigurationParameterChanged;
                    
                    value = true;
                }
            }

            return value;
        }

        private bool InitNumberOfDataBits()
        {
            bool value = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _numberOfDataBitsParameter = ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.EnDatEncoderNumberOfDataBits.Index, DtmAxis.DcsElvetraDrive.EnDatEncoderNumberOfDataBits.SubIndex);
                value = (_numberOfDataBitsParameter != null);
            }

            return value;
        }

        private bool InitEncoderConfiguration()
        {
            bool value = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _encoderConfigurationParameter = ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.EnDatEncoderConfiguration.Index, DtmAxis.DcsElvetraDrive.EnDatEncoderConfiguration.SubIndex);
                value = (_encoderConfigurationParameter != null);
            }

            return value;
        }

        /// <summary>
        /// StartMonitoring and StopMonitoring act only when this lookup succeeded;
        /// UpdateDataRefreshRate rereads the parameter it binds.
        /// </summary>
        private bool InitRefreshRate()
        {
            bool value = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _refreshRateParameter = ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.EnDatEncoderRefreshRate.Index, DtmAxis.DcsElvetraDrive.EnDatEncoderRefreshRate.SubIndex);
                value = (_refreshRateParameter != null);
            }

            return value;
        }

        /// <summary>
        /// The drive ends up Idle after at least minTime. errorCode comes from the status word's
        /// error field, and the result also requires the settings to be read back. When a write
        /// fails, errorCode is left unchanged.
        /// </summary>
        public bool IdentifySettings(TimeSpan minTime, ref EIdentificationError errorCode)
        {
            // The three steps stop at the first failure. Writing the settings before Identify
            // makes the drive identify with them, and the read-back afterwards loads the drive's
            // resulting values into the dictionary.
            bool value = false;

            // Stays NoError when a write step fails, which is why errorCode is then left
            // unchanged; a failed status read turns it into CommunicationError.
            EEnDatEncoderError error = EEnDatEncoderError.NoError;

            if (WriteSettings() && 
                WriteControlword(EEnDatEncoderCommand.Identify) && 
                WaitUntilStatusword(EEnDatEncoderStatus.Idle, minTime, ref error))
            {
                errorCode = ConvertToIdentificationError(error);

                value = ReadSettings();
            }
            else if (error != EEnDatEncoderError.NoError)
            {
                errorCode = ConvertToIdentificationError(error);
            }

            return value;
        }

        /// <summary>
        /// Same sequence as identification, but it sends Reinitialize, needs IsConfigured and skips
        /// the read-back. Success only needs Idle to be reached. For example, if the drive reaches
        /// Idle while reporting EncoderParameterInconsistent, the result is true with errorCode
        /// ActivationFailed.
        /// </summary>
        public bool ActivateSettings(ref EActivationError errorCode)
        {
            bool value = false;

            EEnDatEncoderError error = EEnDatEncoderError.NoError;

            // A zero TimeSpan ends the wait as soon as Idle is read, with no extra delay.
            if (IsConfigured && WriteSettings() && WriteControlword(EEnDatEncoderCommand.Reinitialize) && WaitUntilStatusword(EEnDatEncoderStatus.Idle, new TimeSpan(0), ref error))
            {
                errorCode = ConvertToActivationError(error);
                value = true;
            }
            else if (error != EEnDatEncoderError.NoError)
            {
                errorCode = ConvertToActivationError(error);
            }

            return value;
        }

        /// <summary>
        /// Acts only after a write has been attempted since InitParameters. RestoreValues puts the
        /// backups into the local parameters. When the encoder is configured, ActivateSettings also
        /// writes them to the drive and reinitializes it, which sets ConfigurationChanged again.
        /// Without a configured encoder, the local restore alone counts as success.
        /// </summary>
        public bool RestoreSettings(ref EActivationError errorCode)
        {
            bool value = false;

            if (ConfigurationChanged && RestoreValues())
            {
                if (IsConfigured)
                {
                    value = ActivateSettings(ref errorCode);
                }
                else
                {
                    value = true;
                }
            }

            return value;
        }

        /// <summary>
        /// Rereads the refresh rate online; returns false when the axis or parameter is missing or
        /// the read fails.
        /// </summary>
        public bool UpdateDataRefreshRate()
        {
            bool value = false;

            if (DtmAxis != null && _refreshRateParameter != null)
            {
                value = DtmAxis.ReadParameter(_refreshRateParameter, ReadAccessMode.Online);
            }

            return value;
        }

        /// <summary>
        /// The flag is checked before the lock and set inside it, so repeated calls while active do
        /// nothing. With no refresh rate parameter, no thread starts and the flag stays false.
        /// </summary>
        public void StartMonitoring()
        {
            if (!_isMonitoringActive)
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(MonitoringLock, ref lockTaken);
                    if (_refreshRateParameter != null)
                    {
                        _isMonitoringActive = true;
                        ThreadStart monitoringThreadStart = new ThreadStart(DoMonitoring);
                        _monitoringThread = new Thread(monitoringThreadStart);
                        _monitoringThread.Start();
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(MonitoringLock);
                }
            }
        }

        /// <summary>
        /// Clears the flag, then waits for the thread to leave its loop, which can take up to one
        /// 200 ms sleep plus a read.
        /// </summary>
        public void StopMonitoring()
        {
            if (_isMonitoringActive)
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(MonitoringLock, ref lockTaken);
                    if (_refreshRateParameter != null)
                    {
                        _isMonitoringActive = false;

                        if (_monitoringThread != null)
                        {
                            _monitoringThread.Join();
                        }
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(MonitoringLock);
                }
            }
        }

        private void DoMonitoring()
        {
            // Read results are ignored; only StopMonitoring clearing the flag ends the loop.
            while (_isMonitoringActive)
            {
                UpdateDataRefreshRate();

                Thread.Sleep(200);
            }
        }

        protected override bool CalculateRefreshRate(ref ulong refreshRate)
        {
            // The rate is one position per data transmission: bits at the data rate in kbit/s,
            // e.g. 25 bits at 1000 kbit/s take 25 us, which gives 40000. While monitoring is
            // running, or with no data bits, no dataset is reported.
            bool datasetFound = false;
            long numberOfDataBits = 0;
            long dataRate = 0;
            string unit = string.Empty;
            if (!_isMonitoringActive && _numberOfDataBitsParameter != null && _dataRateParameter != null &&
                _numberOfDataBitsParameter.GetValue(ref numberOfDataBits, ref unit) &&
                _dataRateParameter.GetValue(ref dataRate, ref unit) && numberOfDataBits != 0)
            {
                // The multiply runs in long before the division, and integer division truncates:
                // 1000 kbit/s over 30 bits gives 1000000 / 30 = 33333.
                refreshRate = (ulong)(dataRate * 1000 / numberOfDataBits);
                datasetFound = true;
            }

            return datasetFound;
        }

        /// <summary>
        /// Reserved and EncoderParameterInconsistent, like any unlisted code, map to UnknownError
        /// here.
        /// </summary>
        private EIdentificationError ConvertToIdentificationError(EEnDatEncoderError error)
        {
            EIdentificationError value;
            switch (error)
            {
                case EEnDatEncoderError.NoError:
                    value = EIdentificationError.NoError;
                    break;
                case EEnDatEncoderError.HardwareError:
                    value = EIdentificationError.HardwareError;
                    break;
                case EEnDatEncoderError.CommunicationError:
                    value = EIdentificationError.CommunicationError;
                    break;
                case EEnDatEncoderError.TimeoutError:
                    value = EIdentificationError.TimeoutError;
                    break;
                default:
                    value = EIdentificationError.UnknownError;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Differs from the identification mapping: EncoderParameterInconsistent becomes
        /// ActivationFailed, and HardwareError falls to UnknownError.
        /// </summary>
        private EActivationError ConvertToActivationError(EEnDatEncoderError error)
        {
            EActivationError value;
            switch (error)
            {
                case EEnDatEncoderError.NoError:
                    value = EActivationError.NoError;
                    break;
                case EEnDatEncoderError.EncoderParameterInconsistent:
                    value = EActivationError.ActivationFailed;
                    break;
                case EEnDatEncoderError.CommunicationError:
                    value = EActivationError.CommunicationError;
                    break;
                case EEnDatEncoderError.TimeoutError:
                    value = EActivationError.TimeoutError;
                    break;
                default:
                    value = EActivationError.UnknownError;
                    break;
            }
            
            return value;
        }

        /// <summary>
        /// Polls the status word every 10 ms until it shows the wanted status, with a fixed
        /// ten-second timeout. On a match before minTime has passed, it sleeps out the rest: with
        /// minTime 2 s and Idle read after 0.3 s, it sleeps 1.7 s. A failed read ends the wait at
        /// once. On success, error holds the error field from the last read.
        /// </summary>
        private bool WaitUntilStatusword(EEnDatEncoderStatus eEnDatEncoderStatus, TimeSpan minTime, ref EEnDatEncoderError error)
        {
            bool wasSuccessful = false;

            TimeSpan timeoutTime = new TimeSpan(0, 0, 10);
            
            EEnDatEncoderStatus actualStatus = EEnDatEncoderStatus.Idle;

            // One start time serves both the timeout and the minTime measurement.
            DateTime now = DateTime.Now;

            while (!wasSuccessful)
            {
                if (ReadStatusword(ref actualStatus, ref error))
                {
                    TimeSpan diff = DateTime.Now - now;

                    if (eEnDatEncoderStatus == actualStatus)
                    {
                        if (diff < minTime)
                        {
                            System.Threading.Thread.Sleep(minTime - diff);
                        }

                        wasSuccessful = true;

                        break;
                    }

                    // The timeout is checked only after a non-matching read, so a matching read
                    // still succeeds even past ten seconds.
                    if (diff > timeoutTime)
                    {
                        error = EEnDatEncoderError.TimeoutError;

                        break;
                    }

                    System.Threading.Thread.Sleep(10);
                }
                else
                {
                    error = EEnDatEncoderError.CommunicationError;

                    break;
                }
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Each field is cast through int into its enum, so unlisted codes pass through as unnamed
        /// values. If one field read fails, the result is false, but the other field's value has
        /// still been assigned.
        /// </summary>
        private bool ReadStatusword(ref EEnDatEncoderStatus status, ref EEnDatEncoderError error)
        {
            bool wasSuccessful = false;

            if (DtmAxis != null && _statusVariable != null && _errorVariable != null)
            {
                if (DtmAxis.ReadParameter(_statusWordParameter, ReadAccessMode.Online))
                {
                    // Hier _statusVarible und _errorVariable auslesen und entsprechende rückgabewerte bestimmen
                    wasSuccessful = true;

                    ulong value = 0;
                    string unit = "";

                    if (_statusVariable.GetValue(ref value, ref unit))
                    {
                        status = (EEnDatEncoderStatus)(int)value;
                    }
                    else
                    {
                        wasSuccessful = false;
                    }

                    if (_errorVariable.GetValue(ref value, ref unit))
                    {
                        error = (EEnDatEncoderError)(int)value;
                    }
                    else
                    {
                        wasSuccessful = false;
                    }
                }
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Returns false if setting the local field or the online write fails, or if nothing is
        /// bound.
        /// </summary>
        private bool WriteControlword(EEnDatEncoderCommand eEnDatEncoderCommand)
        {
            bool wasSuccessful = false;

            if (DtmAxis != null && _commandVariable != null)
            {
                if (_commandVariable.SetValue((ulong)eEnDatEncoderCommand))
                {
                    // Hier _commandVariable beschreiben
                    wasSuccessful = DtmAxis.WriteParameter(_controlWordParameter, WriteAccessMode.Online);
                }
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Reads the data rate, then the data bits, then the configuration online, stopping at the
        /// first failed read.
        /// </summary>
        private bool ReadSettings()
        {
            bool wasSuccessful = false;

            if (DtmAxis != null)
            {
                // Hier Parameter auslesen
                wasSuccessful = DtmAxis.ReadParameter(_dataRateParameter, ReadAccessMode.Online);

                if (wasSuccessful)
                {
                    wasSuccessful = DtmAxis.ReadParameter(_numberOfDataBitsParameter, ReadAccessMode.Online);
                }

                if (wasSuccessful)
                {
                    wasSuccessful = DtmAxis.ReadParameter(_encoderConfigurationParameter, ReadAccessMode.Online);
                }
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Writes the three settings online in the same order as ReadSettings, stopping at the
        /// first failure.
        /// </summary>
        private bool WriteSettings()
        {
            bool wasSuccessful = false;

            if (DtmAxis != null)
            {
                // Set before the writes, so even a partial or failed write marks the settings for
                // RestoreSettings.
                ConfigurationChanged = true;

                // Hier Parameter schreiben
                wasSuccessful = DtmAxis.WriteParameter(_dataRateParameter, WriteAccessMode.Online);

                if (wasSuccessful)
                {
                    wasSuccessful = DtmAxis.WriteParameter(_numberOfDataBitsParameter, WriteAccessMode.Online);
                }

                if (wasSuccessful)
                {
                    wasSuccessful = DtmAxis.WriteParameter(_encoderConfigurationParameter, WriteAccessMode.Online);
                }
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Only resets the local command field to None; nothing is sent to the drive here.
        /// </summary>
        private void ClearControlword()
        {
            if(_commandVariable != null)
                _commandVariable.SetValue((ulong)EEnDatEncoderCommand.None);
        }
        
        /// <summary>
        /// Changes local values only. Each bound parameter is tried even after an earlier failure,
        /// and missing parameters are skipped without counting as failures.
        /// </summary>
        private bool RestoreValues()
        {
            bool success = true;

            if (_dataRateParameter != null && _dataRateParameter.SetValue(_backupDataRate) == false)
                success = false;

            if (_numberOfDataBitsParameter != null && _numberOfDataBitsParameter.SetValue(_backupNumberOfDataBits) == false)
                success = false;

            if (_encoderConfigurationParameter != null && _encoderConfigurationParameter.SetValue(_backupEncoderConfiguration) == false)
                success = false;

            return success;
        }

        /// <summary>
        /// GetValue results are ignored; each bound setting is copied into its backup field by
        /// reference.
        /// </summary>
        private void BackupSettings()
        {
            string unit = "";

            if(_dataRateParameter != null)
                _dataRateParameter.GetValue(ref _backupDataRate, ref unit);

            if(_numberOfDataBitsParameter != null)
                _numberOfDataBitsParameter.GetValue(ref _backupNumberOfDataBits, ref unit);

            if (_encoderConfigurationParameter != null)
                _encoderConfigurationParameter.GetValue(ref _backupEncoderConfiguration, ref unit);
        }
    }
}
