/*
 * Configures and identifies a BiSS absolute encoder through an axis and its drive parameter
 * dictionary. InitParameters must run first: it binds the control word, status word, configuration
 * and refresh-rate parameters, snapshots their local values and clears the local command. Identify
 * and activate follow one pattern. They write all configuration parameters online, put a command
 * into the control word, and poll the status word until Idle, Error, a read failure or 2 s. Drive
 * error codes become identification or activation errors. RestoreSettings returns to the snapshot,
 * and an optional thread rereads the refresh rate every 200 ms.
 */
using System;
using System.Threading;
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using ObdeVik.Common.BaseClasses;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager.Definitions;

namespace ObdeVik.Common.BissEncoder
{
    public class BissAbsoluteEncoder : AbsoluteEncoder
    {
        #region Variables
        /// <summary>
        /// Number of 10 ns ticks in one second (1e8). Transmit time is computed in these ticks, and
        /// the refresh rate is this value divided by a tick total.
        /// </summary>
        private const long SecondTo10NanoSecondMultiplier = 100000000;
        /// <summary>
        /// Turns the data-rate value into bits per second in CalculateDataTransmitTime; for
        /// example, 1000 becomes 1,000,000.
        /// </summary>
        private const long KiloBitToBitMultiplier = 1000;
        /// <summary>
        /// Static, so start and stop of monitoring are serialized across every encoder instance,
        /// not just within one.
        /// </summary>
        private static readonly object MonitoringLock = new object();
        /// <summary>
        /// Control word parameter; _commandVariable is its command field, and a command is always
        /// sent by writing the whole control word online.
        /// </summary>
        private ParameterEntryProxy _controlWordParameter;
        private ParameterStructVariableProxy _commandVariable;
        /// <summary>
        /// Status word parameter read online on each poll; _statusVariable and _errorVariable are
        /// its fields, decoded into EBissEncoderStatus and EBissEncoderError.
        /// </summary>
        private ParameterEntryProxy _statusWordParameter;
        private ParameterStructVariableProxy _statusVariable;
        private ParameterStructVariableProxy _errorVariable;

        /// <summary>
        /// Configuration parameters that WriteSettings and ReadSettings handle as a group in this
        /// order; the refresh rate is not part of that group.
        /// </summary>
        private ParameterEntryProxy _dataRateParameter;
        private ParameterEntryProxy _timeoutParameter;
        private ParameterEntryProxy _busyTimeParameter;
        private ParameterEntryProxy _dataBitsParameter;
        private ParameterEntryProxy _positionBitsParameter;
        private ParameterEntryProxy _encoderTypeParameter;
        private ParameterEntryProxy _encoderProtocolParameter;

        /// <summary>
        /// Fields of the data-bits parameter; their sum, after format-based rounding, drives the
        /// transmit-time estimate.
        /// </summary>
        private ParameterStructVariableProxy _singleTurnDataBits;
        private ParameterStructVariableProxy _multiTurnDataBits;
        private ParameterStructVariableProxy _formatDataBits;

        /// <summary>
        /// Local values captured by BackupSettings at the end of InitParameters and put back by
        /// RestoreValues. BackupSettings leaves a value untouched when its parameter is null.
        /// </summary>
        private ulong _backupDataRate;
        private ulong _backupTimeout;
        private ulong _backupBusyTime;
        private ulong _backupDataBits;
        private ulong _backupPositionBits;
        private ulong _backupEncoderType;
        private ulong _backupEncoderProtocol;

        /// <summary>
        /// Set by StartMonitoring and cleared by StopMonitoring. DoMonitoring loops while it is
        /// true, and CalculateRefreshRate refuses to compute while it is set.
        /// </summary>
        bool _isMonitoringActive;
        Thread _monitoringThread;
        #endregion //Variables

        #region Constructors
        /// <summary>
        /// Marks the base encoder as the BiSS type; no parameters are bound until InitParameters
        /// runs.
        /// </summary>
        public BissAbsoluteEncoder()
        {
            _absoluteEncoderType = ESensor2Type.BissEncoder;
        }
        #endregion //Constructors

        #region Properties
        /// <summary>
        /// WriteSettings sets this true before its first write, and InitParameters resets it to
        /// false; RestoreSettings does nothing unless it is true.
        /// </summary>
        public bool ConfigurationChanged { get; set; }
        #endregion //Properties

        #region Methods
        /// <summary>
        /// Every lookup runs even after an earlier one fails, so as many parameters as possible get
        /// bound. The result is false if the base init or any lookup failed. The backup and
        /// control-word clearing happen regardless of the result.
        /// </summary>
        public override bool InitParameters()
        {
            ConfigurationChanged = false;
            var initSuccessful = base.InitParameters();

            if (!InitControlWord())
            {
                initSuccessful = false;
            }

            if (!InitStatusWord())
            {
                initSuccessful = false;
            }

            if (!InitDataRate())
            {
                initSuccessful = false;
            }

            if (!InitBusyTime())
            {
                initSuccessful = false;
            }

            if (!InitTimeout())
            {
                initSuccessful = false;
            }

            if (!InitDataBits())
            {
                initSuccessful = false;
            }

            if (!InitPositionBits())
            {
                initSuccessful = false;
            }

            if (!InitEncoderType())
            {
                initSuccessful = false;
            }

            if (!InitEncoderProtocol())
            {
                initSuccessful = false;
            }

            if (!InitRefreshRate())
            {
                initSuccessful = false;
            }

            // Compatibility only means the manufacturer-id parameter exists in the dictionary; its
            // value is never read.
            if (!CheckCompatibility())
            {
                initSuccessful = false;
            }


            // Must follow the lookups, because BackupSettings reads only parameters already bound;
            // RestoreSettings later returns to these values.
            BackupSettings();
            // Sets the local command field to None; nothing is written to the drive here.
            ClearControlword();

            return initSuccessful;
        }


        private bool CheckCompatibility()
        {
            var isCompatible = false;
            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                var manufacturerParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderManufacturerId.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderManufacturerId.SubIndex);

                isCompatible = manufacturerParameter != null;
            }
            return isCompatible;
        }

        /// <summary>
        /// Like every lookup below, this returns false without touching the field when the
        /// dictionary, axis or drive object is null. Otherwise the field is overwritten with the
        /// search result, even when that result is null.
        /// </summary>
        private bool InitControlWord()
        {
            var initSuccessful = false;
            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _controlWordParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderControlword.Index, DtmAxis.DcsElvetraDrive.BissEncoderControlword.SubIndex);
                if (_controlWordParameter != null)
                {
                    // Success depends only on finding the parameter; a missing command field is
                    // caught later by WriteControlword.
                    _commandVariable = _controlWordParameter.GetStructVariable("SBissControlWord_Command");

                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        private bool InitStatusWord()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _statusWordParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderStatusword.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderStatusword.SubIndex);
                if (_statusWordParameter != null)
                {
                    _statusVariable = _statusWordParameter.GetStructVariable("SBissStatusWord_Status");
                    // Success needs only the parameter; ReadStatusword refuses to poll when either
                    // field is null.
                    _errorVariable = _statusWordParameter.GetStructVariable("SBissStatusWord_Error");

                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        private bool InitDataRate()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _dataRateParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderDataRate.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderDataRate.SubIndex);
                if (_dataRateParameter != null)
                {
                    // Changes to data rate, timeout, busy time and the three data-bits fields all
                    // go to OnConfigurationParameterChanged. Position bits, encoder type and
                    // protocol are not subscribed.
                    _dataRateParameter.Changed += OnConfigurationParameterChanged;
                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        private bool InitTimeout()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _timeoutParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderTimeout.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderTimeout.SubIndex);
                if (_timeoutParameter != null)
                {
                    _timeoutParameter.Changed += OnConfigurationParameterChanged;
                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        private bool InitBusyTime()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _busyTimeParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderBusyTime.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderBusyTime.SubIndex);
                if (_busyTimeParameter != null)
                {
                    _busyTimeParameter.Changed += OnConfigurationParameterChanged;
                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        private bool InitDataBits()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _dataBitsParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderDataBits.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderDataBits.SubIndex);
                if (_dataBitsParameter != null)
                {
                    // All three field lookups run, and the result is true only when all of them
                    // are found. Only the fields are subscribed, not the data-bits parameter
                    // itself.
                    initSuccessful = InitSingleTurnDataBits(_dataBitsParameter);

                    if (!InitMultiTurnDataBits(_dataBitsParameter))
                    {
                        initSuccessful = false;
                    }

                    if (!InitFormatDataBits(_dataBitsParameter))
                    {
                        initSuccessful = false;
                    }
                }
            }
            return initSuccessful;
        }

        private bool InitPositionBits()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _positionBitsParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderPositionBits.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderPositionBits.SubIndex);
                
                // Whether the parameter was found is the whole result; no change handler is
                // attached here or for encoder type and protocol.
                initSuccessful = _positionBitsParameter != null;
            }
            return initSuccessful;
        }

        private bool InitEncoderType()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _encoderTypeParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderType.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderType.SubIndex);

                initSuccessful = _encoderTypeParameter != null;
            }
            return initSuccessful;
        }

        private bool InitEncoderProtocol()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                _encoderProtocolParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderProtocol.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderProtocol.SubIndex);

                initSuccessful = _encoderProtocolParameter != null;
            }
            return initSuccessful;
        }

        private bool InitRefreshRate()
        {
            var initSuccessful = false;

            if (ParameterDictionary != null && DtmAxis != null && DtmAxis.DcsElvetraDrive != null)
            {
                // Changes to this inherited parameter go to OnRefreshRateChanged instead of the
                // configuration handler. Its presence is what lets StartMonitoring start a thread.
                _refreshRateParameter =
                    ParameterDictionary.SearchParameter(DtmAxis.DcsElvetraDrive.BissEncoderRefreshRate.Index,
                        DtmAxis.DcsElvetraDrive.BissEncoderRefreshRate.SubIndex);
                if (_refreshRateParameter != null)
                {
                    _refreshRateParameter.Changed += OnRefreshRateChanged;

                    initSuccessful = true;
                }
            }

            return initSuccessful;
        }


        /// <summary>
        /// Each of these helpers binds one field by name and subscribes to its changes; null input
        /// or a missing field gives false.
        /// </summary>
        private bool InitSingleTurnDataBits(ParameterEntryProxy dataBitsParameter)
        {
            var initSuccessful = false;

            if (dataBitsParameter != null)
            {
                _singleTurnDataBits = dataBitsParameter.GetStructVariable("SBissDataBits_ubNumberOfSingleturnBits");
                if (_singleTurnDataBits != null)
                {
                    _singleTurnDataBits.Changed += OnConfigurationParameterChanged;
                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        private bool InitMultiTurnDataBits(ParameterEntryProxy dataBitsParameter)
        {
            var initSuccessful = false;

            if (dataBitsParameter != null)
            {
                _multiTurnDataBits = dataBitsParameter.GetStructVariable("SBissDataBits_ubNumberOfMultiturnBits");
                if (_multiTurnDataBits != null)
                {
                    _multiTurnDataBits.Changed += OnConfigurationParameterChanged;
                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        private bool InitFormatDataBits(ParameterEntryProxy dataBitsParameter)
        {
            var initSuccessful = false;

            if (dataBitsParameter != null)
            {
                _formatDataBits = dataBitsParameter.GetStructVariable("SBissDataBits_DataFormat");
                if (_formatDataBits != null)
                {
                    _formatDataBits.Changed += OnConfigurationParameterChanged;
                    
                    initSuccessful = true;
                }
            }
            return initSuccessful;
        }

        /// <summary>
        /// Writes the settings, commands Identify, waits for Idle and then reads back what the
        /// drive found. The wait lasts at least minTime, and the 2 s timeout still applies while
        /// the drive is not Idle. errorCode is set when the wait succeeds or reports an error.
        /// </summary>
        public bool IdentifySettings(TimeSpan minTime, ref EIdentificationError errorCode)
        {
            var isSuccessful = false;
            var eBissEncoderError = EBissEncoderError.NoError;

            // Short-circuits, so a failed write skips both the command and the wait. A failure in
            // WriteSettings or WriteControlword leaves the local error at NoError and errorCode as
            // the caller passed it.
            if (WriteSettings() &&
                WriteControlword(EBissEncoderCommand.Identify) &&
                WaitUntilStatusword(EBissEncoderStatus.Idle, minTime, ref eBissEncoderError))
            {
                // On success the error field from the last status read is still converted, so
                // errorCode carries whatever the drive reported alongside Idle.
                errorCode = ConvertToIdentificationError(eBissEncoderError);
                // Identification can change the parameters on the drive, so they are read back
                // online; the method's result is the success of this read.
                isSuccessful=ReadSettings();
            }
            else if (eBissEncoderError != EBissEncoderError.NoError)
            {
                errorCode = ConvertToIdentificationError(eBissEncoderError);
            }
            return isSuccessful;
        }

        /// <summary>
        /// Requires IsConfigured from the base class. It commands Reinitialize and waits with no
        /// minimum time, so it returns as soon as Idle is seen, or after about 2 s of other status.
        /// Unlike IdentifySettings, nothing is read back.
        /// </summary>
        public bool ActivateSettings(ref EActivationError errorCode)
        {
            var isSuccessful = false;
            var eBissEncoderError = EBissEncoderError.NoError;

            if (IsConfigured &&
                WriteSettings() &&
                WriteControlword(EBissEncoderCommand.Reinitialize) &&
                WaitUntilStatusword(EBissEncoderStatus.Idle, new TimeSpan(0), ref eBissEncoderError))
            {
                errorCode = ConvertToActivationError(eBissEncoderError);
                isSuccessful = true;
            }
            else if (eBissEncoderError != EBissEncoderError.NoError)
            {
                errorCode = ConvertToActivationError(eBissEncoderError);
            }
            return isSuccessful;
        }

        /// <summary>
        /// Acts only after WriteSettings has raised ConfigurationChanged. RestoreValues puts the
        /// backups into the local parameters. If the encoder is configured, ActivateSettings writes
        /// and reactivates them; otherwise success means only the local values changed.
        /// ConfigurationChanged is not cleared afterwards.
        /// </summary>
        public bool RestoreSettings(ref EActivationError errorCode)
        {
            var isRestored = false;
            if (ConfigurationChanged && RestoreValues())
            {
                if (IsConfigured)
                {
                    isRestored = ActivateSettings(ref errorCode);
                }
                else
                {
                    isRestored = true;
                }
            }
            
            return isRestored;
        }

        /// <summary>
        /// Rereads the refresh-rate parameter from the drive and leaves the value in the parameter
        /// for other code. It returns false when the axis or parameter is missing.
        /// </summary>
        public bool UpdateDataRefreshRate()
        {
            var isSucessful = false;
            if (DtmAxis != null && _refreshRateParameter != null)
            {
                isSucessful = DtmAxis.ReadParameter(_refreshRateParameter, ReadAccessMode.Online);
            }

            return isSucessful;
        }

        /// <summary>
        /// Estimates the BiSS cycle rate as 1e8 / (timeout + busy time + transmit time), truncated.
        /// The raw timeout and busy time are added directly to the transmit ticks. Example: raw
        /// timeout 2000, busy time 1000 and transmit time 5000 give 1e8 / 8000 = 12500. Returns
        /// false and leaves refreshRate untouched while monitoring runs or when any input is
        /// missing.
        /// </summary>
        protected override bool CalculateRefreshRate(ref ulong refreshRate)
        {
            var calculationSucessful = false;
            uint dataTransmitTime;
            if (!_isMonitoringActive && _timeoutParameter != null && _busyTimeParameter != null && CalculateDataTransmitTime(out dataTransmitTime))
            {
                long timeout=0;
                // Timeout and busy time come through GetRawValue, unlike the data rate and bit
                // counts, which use GetValue.
                calculationSucessful=_timeoutParameter.GetRawValue(ref timeout);

                if (calculationSucessful)
                {
                    long busyTime=0;
                    calculationSucessful = _busyTimeParameter.GetRawValue(ref busyTime);

                    if (calculationSucessful)
                    {
                        refreshRate = (ulong)(SecondTo10NanoSecondMultiplier / (timeout + busyTime + dataTransmitTime));
                    }
                }
            }

            return calculationSucessful;
        }

        /// <summary>
        /// Transmit time in 10 ns ticks is 1e8 × bits / (rate × 1000); multiplying first keeps
        /// precision. Example: 50 bits at a data-rate value of 2000 give 5e9 / 2e6 = 2500 ticks, or
        /// 25 µs. The cast to uint truncates, and on failure dataTransmitTime stays 0.
        /// </summary>
        private bool CalculateDataTransmitTime(out uint dataTransmitTime)
        {
            long totalDataBitCount;
            long dataRate = 0;
            var strUnit=string.Empty;

            dataTransmitTime = 0;
            var calculationSucessful = GetTotalDataBitCount(out totalDataBitCount);

            // A missing data-rate parameter fails the calculation.
            if (calculationSucessful)
            {
                calculationSucessful = _dataRateParameter != null && _dataRateParameter.GetValue(ref dataRate, ref strUnit);
            }

            if (calculationSucessful)
            {
                dataTransmitTime =
                    (uint) (SecondTo10NanoSecondMultiplier*totalDataBitCount/(dataRate*KiloBitToBitMultiplier));
            }

            return calculationSucessful;
        }

        /// <summary>
        /// Adds the single-turn and multi-turn bit counts, each rounded by AmendZeroBits for the
        /// data format, plus a fixed 14. Example: format SingleTurnZero with 17 single-turn and 12
        /// multi-turn bits gives 24 + 12 + 14 = 50. A null field adds 0 without failing. A failed
        /// format read still yields 14 but returns false.
        /// </summary>
        private bool GetTotalDataBitCount(out long totalDataBitCount)
        {
            var calculationSucessful = false;
            long singleTurnDataBits = 0;
            long multiTurnDataBits = 0;

            long dataFormat = 0;
            var strUnit = "";

            if (_formatDataBits != null)
            {
                calculationSucessful = _formatDataBits.GetValue(ref dataFormat, ref strUnit);
            }
            
            if (calculationSucessful && _singleTurnDataBits != null)
            {
                calculationSucessful = _singleTurnDataBits.GetValue(ref singleTurnDataBits, ref strUnit);

                // Rounding runs even when the read failed; the method's result stays false in that
                // case.
                singleTurnDataBits = AmendZeroBits(dataFormat, singleTurnDataBits);
            }

            if (calculationSucessful && _multiTurnDataBits != null)
            {
                calculationSucessful = _multiTurnDataBits.GetValue(ref multiTurnDataBits, ref strUnit);

                multiTurnDataBits = AmendZeroBits(dataFormat, multiTurnDataBits);
            }

            totalDataBitCount = singleTurnDataBits + multiTurnDataBits + 2 + 12;

            return calculationSucessful;
        }

        /// <summary>
        /// Only the three zero-padded formats round the count. SingleTurn, MultiTurnSingleTurn and
        /// unlisted values pass through unchanged. The long is narrowed to int before the enum
        /// cast.
        /// </summary>
        private long AmendZeroBits(long formatDataBits, long dataBits)
        {
            var newDataBits = dataBits;
            switch ((EDataBitsFormat)(int)formatDataBits)
            {
                case EDataBitsFormat.SingleTurnZero:
                case EDataBitsFormat.ZeroSingleTurn:
                case EDataBitsFormat.ZeroMultiTurnSingleTurnZero:
                    AmendZeroBits(ref newDataBits);
                    break;
            }
            return newDataBits;
        }

        /// <summary>
        /// Rounds up to the next multiple of 12, capped at 48. Zero or less becomes 0, 5 becomes
        /// 12, 13 becomes 24 and 48 stays 48. Anything above 48, such as 50, is left as is.
        /// </summary>
        private void AmendZeroBits(ref long dataBits)
        {
            if (0 >= dataBits)
            {
                dataBits = 0;
                return;
            }
            if (12 >= dataBits)
            {
                dataBits = 12;
                return;
            }
            if (24 >= dataBits)
            {
                dataBits = 24;
                return;
            }
            if (36 >= dataBits)
            {
                dataBits = 36;
                return;
            }
            if (48 >= dataBits)
            {
                dataBits = 48;
            }
        }

        /// <summary>
        /// Starts one background thread running DoMonitoring, but only when monitoring is off and
        /// the refresh-rate parameter exists.
        /// </summary>
        public void StartMonitoring()
        {
            if (!_isMonitoringActive)
            {
                lock (MonitoringLock)
                {
                    if (_refreshRateParameter != null)
                    {
                        // The flag is set before the thread starts, so the thread's loop does not
                        // see false and exit at once.
                        _isMonitoringActive = true;
                        _monitoringThread = new Thread(DoMonitoring);
                        _monitoringThread.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Blocks until the thread finishes its current read and up to 200 ms of sleep. The static
        /// lock stays held meanwhile, so Start or Stop on any instance waits too.
        /// </summary>
        public void StopMonitoring()
        {
            if (_isMonitoringActive)
            {
                lock (MonitoringLock)
                {
                    if (_refreshRateParameter != null)
                    {
                        // Must come before Join: the thread exits only after it sees the flag
                        // false, so joining first would never return.
                        _isMonitoringActive = false;

                        if (_monitoringThread != null)
                        {
                            _monitoringThread.Join();
                        }
                    }
                }
            }
        }
        #endregion //Methods

        #region Helpers
        /// <summary>
        /// Polls about every 200 ms plus the read time; a failed read is ignored, and the loop goes
        /// on until the flag is cleared.
        /// </summary>
        private void DoMonitoring()
        {
            while (_isMonitoringActive)
            {
                UpdateDataRefreshRate();
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Only four drive errors have a matching identification error; every other code, including
        /// the parameter and type errors, becomes UnknownError.
        /// </summary>
        private EIdentificationError ConvertToIdentificationError(EBissEncoderError error)
        {
            EIdentificationError identificationError;
            switch (error)
            {
                case EBissEncoderError.NoError:
                    identificationError = EIdentificationError.NoError;
                    break;
                case EBissEncoderError.NoEdsFound:
                    identificationError = EIdentificationError.NoEdsFound;
                    break;
                case EBissEncoderError.CommunicationError:
                    identificationError = EIdentificationError.CommunicationError;
                    break;
                case EBissEncoderError.TimeoutError:
                    identificationError = EIdentificationError.TimeoutError;
                    break;
                default:
                    identificationError = EIdentificationError.UnknownError;
                    break;
            }
            return identificationError;
        }

        /// <summary>
        /// The parameter, protocol, encoder-type and position errors all become ActivationFailed.
        /// NoEdsFound, ProfileTypeError, NoEncoderDetected, InternalError and unlisted codes become
        /// UnknownError.
        /// </summary>
        private EActivationError ConvertToActivationError(EBissEncoderError error)
        {
            EActivationError activationError;
            switch (error)
            {
                case EBissEncoderError.NoError:
                    activationError = EActivationError.NoError;
                    break;
                case EBissEncoderError.EncoderParameterInconsistent:
                case EBissEncoderError.EncoderParameterOutOfRange:
                case EBissEncoderError.ProtocolTypeError:
                case EBissEncoderError.EncoderTypeError:
                case EBissEncoderError.PositionInvalid:
                    activationError = EActivationError.ActivationFailed;
                    break;
                case EBissEncoderError.CommunicationError:
                    activationError = EActivationError.CommunicationError;
                    break;
                case EBissEncoderError.TimeoutError:
                    activationError = EActivationError.TimeoutError;
                    break;
                default:
                    activationError = EActivationError.UnknownError;
                    break;
            }
            return activationError;
        }

        /// <summary>
        /// Polls every 10 ms until the status equals the target, and waits out minTime even if the
        /// target comes early. With minTime 500 ms and Idle seen at 120 ms, it sleeps 380 ms more.
        /// Error status, 2 s without the target, or a failed read end the loop with false. In those
        /// cases error keeps the drive's last code, replaced by TimeoutError or CommunicationError.
        /// </summary>
        private bool WaitUntilStatusword(EBissEncoderStatus eBissEncoderStatus, TimeSpan minTime, ref EBissEncoderError error)
        {
            var isFinished = false;
            var timeout = new TimeSpan(0, 0, 2);
            var actualStatus = EBissEncoderStatus.Idle;

            var time = DateTime.Now;
            while (!isFinished)
            {
                if (ReadStatusword(ref actualStatus, ref error))
                {
                    var runTime = DateTime.Now - time;
                    if (eBissEncoderStatus == actualStatus)
                    {
                        if (runTime < minTime)
                        {
                            Thread.Sleep(minTime - runTime);
                        }
                        
                        isFinished = true;
                    }
                    else
                    {
                        // Ends the wait without touching error, which keeps the code the drive
                        // reported with this status.
                        if (EBissEncoderStatus.Error==actualStatus)
                        {
                            break;
                        }

                        // The timeout is checked only after a successful read with a non-target
                        // status. It never cuts short a wait that reached the target, nor the
                        // minTime sleep.
                        if (runTime > timeout)
                        {
                            error = EBissEncoderError.TimeoutError;
                            break;
                        }

                        Thread.Sleep(10);
                    }
                }
                else
                {
                    // A failed read replaces any drive error with CommunicationError and ends the
                    // wait.
                    error = EBissEncoderError.CommunicationError;
                    break;
                }
            }
            return isFinished;
        }

        /// <summary>
        /// Reads the whole status word online, then decodes both fields; success needs the read and
        /// both decodes. One buffer serves both fields, and each output changes only when its own
        /// decode succeeds.
        /// </summary>
        private bool ReadStatusword(ref EBissEncoderStatus status, ref EBissEncoderError error)
        {
            var readingSucessful = false;
            if (DtmAxis != null && _statusVariable!=null && _errorVariable!=null && DtmAxis.ReadParameter(_statusWordParameter, ReadAccessMode.Online))
            {
                readingSucessful = true;
                ulong statusAsInt=0;
                var strUnit="";

                if (_statusVariable.GetValue(ref statusAsInt, ref strUnit))
                {
                    // Narrowed to int before the enum cast. A value not declared in the enum, such
                    // as 4, matches neither the target nor Error, so the wait keeps polling until
                    // timeout.
                    status = (EBissEncoderStatus) (int) statusAsInt;
                }
                else
                {
                    readingSucessful = false;
                }

                if (_errorVariable.GetValue(ref statusAsInt, ref strUnit))
                {
                    error = (EBissEncoderError) (int) statusAsInt;
                }
                else
                {
                    readingSucessful = false;
                }
            }
            return readingSucessful;
        }

        /// <summary>
        /// Sets the command field locally and then writes the whole control word online; if the
        /// local set fails, nothing is written.
        /// </summary>
        private bool WriteControlword(EBissEncoderCommand eBissEncoderCommand)
        {
            var writingSucessful = false;
            if (DtmAxis != null && _commandVariable != null && _commandVariable.SetValue((ulong)eBissEncoderCommand))
            {
                writingSucessful = DtmAxis.WriteParameter(_controlWordParameter, WriteAccessMode.Online);
            }
            return writingSucessful;
        }

        /// <summary>
        /// Reads the seven configuration parameters online in the same order WriteSettings uses,
        /// stopping at the first failure; the refresh rate is not read.
        /// </summary>
        private bool ReadSettings()
        {
            var readingSucessful = false;
            if (DtmAxis != null)
            {
                readingSucessful = DtmAxis.ReadParameter(_dataRateParameter, ReadAccessMode.Online);

                if(readingSucessful)
                {
                    readingSucessful = DtmAxis.ReadParameter(_timeoutParameter, ReadAccessMode.Online);
                }

                if (readingSucessful)
                {
                    readingSucessful = DtmAxis.ReadParameter(_busyTimeParameter, ReadAccessMode.Online);
                }

                if (readingSucessful)
                {
                    readingSucessful = DtmAxis.ReadParameter(_dataBitsParameter, ReadAccessMode.Online);
                }

                if (readingSucessful)
                {
                    readingSucessful = DtmAxis.ReadParameter(_positionBitsParameter, ReadAccessMode.Online);
                }

                if (readingSucessful)
                {
                    readingSucessful = DtmAxis.ReadParameter(_encoderTypeParameter, ReadAccessMode.Online);
                }

                if (readingSucessful)
                {
                    readingSucessful = DtmAxis.ReadParameter(_encoderProtocolParameter, ReadAccessMode.Online);
                }
            }
            return readingSucessful;
        }

        /// <summary>
        /// Writes the seven local values online in order and stops at the first failure. After a
        /// failure, parameters before it hold new values on the drive and the rest keep their
        /// previous ones.
        /// </summary>
        private bool WriteSettings()
        {
            var writingSucessful = false;
            if (DtmAxis != null)
            {
                // Raised before any write, so even a failed first write makes RestoreSettings act.
                ConfigurationChanged = true;
                writingSucessful = DtmAxis.WriteParameter(_dataRateParameter, WriteAccessMode.Online);

                if (writingSucessful)
                {
                    writingSucessful = DtmAxis.WriteParameter(_timeoutParameter, WriteAccessMode.Online);
                }

                if (writingSucessful)
                {
                    writingSucessful = DtmAxis.WriteParameter(_busyTimeParameter, WriteAccessMode.Online);
                }

                if (writingSucessful)
                {
                    writingSucessful = DtmAxis.WriteParameter(_dataBitsParameter, WriteAccessMode.Online);
                }

                if (writingSucessful)
                {
                    writingSucessful = DtmAxis.WriteParameter(_positionBitsParameter, WriteAccessMode.Online);
                }

                if (writingSucessful)
                {
                    writingSucessful = DtmAxis.WriteParameter(_encoderTypeParameter, WriteAccessMode.Online);
                }

                if (writingSucessful)
                {
                    writingSucessful = DtmAxis.WriteParameter(_encoderProtocolParameter, WriteAccessMode.Online);
                }
            }
            return writingSucessful;
        }

        private void ClearControlword()
        {
            if (_commandVariable != null)
            {
                _commandVariable.SetValue((ulong)EBissEncoderCommand.None);
            }
        }

        /// <summary>
        /// Puts the backups into the local parameter values only; the drive changes only if
        /// ActivateSettings follows. Every parameter is tried even after a failure, and missing
        /// parameters count as success.
        /// </summary>
        private bool RestoreValues()
        {
            var restoreSucessful = true;

            if (_dataRateParameter != null && !_dataRateParameter.SetValue(_backupDataRate))
            {
                restoreSucessful = false;
            }

            if (_timeoutParameter != null && !_timeoutParameter.SetValue(_backupTimeout))
            {
                restoreSucessful = false;
            }

            if (_busyTimeParameter != null && !_busyTimeParameter.SetValue(_backupBusyTime))
            {
                restoreSucessful = false;
            }

            if (_dataBitsParameter != null && !_dataBitsParameter.SetValue(_backupDataBits))
            {
                restoreSucessful = false;
            }

            if (_positionBitsParameter != null && !_positionBitsParameter.SetValue(_backupPositionBits))
            {
                restoreSucessful = false;
            }

            if (_encoderTypeParameter != null && !_encoderTypeParameter.SetValue(_backupEncoderType))
            {
                restoreSucessful = false;
            }

            if (_encoderProtocolParameter != null && !_encoderProtocolParameter.SetValue(_backupEncoderProtocol))
            {
                restoreSucessful = false;
            }
            return restoreSucessful;
        }

        /// <summary>
        /// Captures the current local values. GetValue results are ignored, and all reads share one
        /// unit-string buffer.
        /// </summary>
        private void BackupSettings()
        {
            var strUnit = "";
            if (_dataRateParameter != null)
            {
                _dataRateParameter.GetValue(ref _backupDataRate, ref strUnit);
            }

            if (_timeoutParameter != null)
            {
                _timeoutParameter.GetValue(ref _backupTimeout, ref strUnit);
            }

            if (_busyTimeParameter != null)
            {
                _busyTimeParameter.GetValue(ref _backupBusyTime, ref strUnit);
            }

            if (_dataBitsParameter != null)
            {
                _dataBitsParameter.GetValue(ref _backupDataBits, ref strUnit);
            }

            if (_positionBitsParameter != null)
            {
                _positionBitsParameter.GetValue(ref _backupPositionBits, ref strUnit);
            }

            if (_encoderTypeParameter != null)
            {
                _encoderTypeParameter.GetValue(ref _backupEncoderType, ref strUnit);
            }

            if (_encoderProtocolParameter != null)
            {
                _encoderProtocolParameter.GetValue(ref _backupEncoderProtocol, ref strUnit);
            }
        }
        #endregion //Helpers


        #region Enums
        /// <summary>
        /// Values written to the control-word command field; None is only ever set locally, by
        /// ClearControlword.
        /// </summary>
        private enum EBissEncoderCommand
        {
            None = 0,
            Identify = 1,
            Reinitialize = 2,
        }

        /// <summary>
        /// Codes decoded from the status word's error field; WaitUntilStatusword also assigns
        /// TimeoutError and CommunicationError itself.
        /// </summary>
        private enum EBissEncoderError
        {
            NoError                        = 0,
		    NoEdsFound                     = 1,
		    EncoderParameterInconsistent   = 2,
		    EncoderParameterOutOfRange     = 3,
		    ProtocolTypeError              = 4,
		    ProfileTypeError               = 5,
		    EncoderTypeError               = 6,
		    PositionInvalid                = 7,
		    CommunicationError             = 8,
		    NoEncoderDetected              = 9,
		    InternalError                  = 15,
		    TimeoutError                   = 100
        }

        /// <summary>
        /// Status field values; WaitUntilStatusword targets Idle and stops early on Error.
        /// </summary>
        private enum EBissEncoderStatus
        {
            Idle              = 0,
		    Busy              = 1,
		    IdentificationBusy= 2,
		    ReinitializationBusy= 3,
		    Error             = 255
        }

        /// <summary>
        /// Codes read from the data-bits format field; the three with zero padding trigger rounding
        /// in AmendZeroBits.
        /// </summary>
        private enum EDataBitsFormat
        {
            SingleTurn=0x00,
            SingleTurnZero=0x01,
            ZeroSingleTurn=0x02,
            MultiTurnSingleTurn=0x10,
            ZeroMultiTurnSingleTurnZero=0x11
        }


        #endregion //Enums
    }
}
