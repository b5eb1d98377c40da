/*
 * Specializes the absolute-encoder base for an SSI encoder: it marks the type as SSI and, after
 * the base lookups, binds the data rate, the single-turn, multi-turn and special bit counts, the
 * transmit wait time, the timeout time and the refresh-rate entry. Changes to any timing or
 * bit-count entry make the base recompute and write the refresh rate, while a change of the
 * refresh-rate entry is only forwarded. The rate is 10,000,000 divided by the sum of the raw
 * timeout, raw wait time and computed transmit time.
 */
using System;
using CommonNetLib.Common;
using ObdeVik.ManagedProxy.ConfigurationFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.Common.BaseClasses;

namespace ObdeVik.Common.SsiEncoder
{
    public class SsiAbsoluteEncoder : AbsoluteEncoder
    {
        /// <summary>
        /// Converts seconds to 100 ns ticks in both formulas; the kilobit factor turns a data rate
        /// in kbit/s into bit/s.
        /// </summary>
        const long SecondTo100NanoSecondMultiplier = 10000000;
        const long KiloBitToBitMultiplier = 1000;

        private ParameterEntryProxy _dataRateParameter;
        private ParameterStructVariableProxy _singleTurnDataBits;
        private ParameterStructVariableProxy _multiTurnDataBits;
        private ParameterStructVariableProxy _numberOfSpecialBits;
        private ParameterEntryProxy _transmitWaitTimeParameter;
        private ParameterEntryProxy _timeoutTimeParameter;

        public SsiAbsoluteEncoder()
        {
            // Sets the code that IsConfigured and the label lookup compare against the sensor-2
            // type field.
            _absoluteEncoderType = ESensor2Type.SsiEncoder;
        }

        public override bool InitParameters()
        {
            // Base entries are bound first; each SSI step still runs when an earlier one fails,
            // and the refresh-rate entry is bound last.
            bool result = base.InitParameters();

            if (!InitDataRate())
                result = false;

            if (!InitNumberOfDataBits())
                result = false;

            if (!InitTransmitWaitTime())
                result = false;

            if (!InitTimeoutTime())
                result = false;
                        
            if (!InitRefreshRate())
                result = false;

            return result;
        }

        private bool InitDataRate()
        {
            bool result = false;
            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                _dataRateParameter = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.SsiEncoderDataRate.Index,
                    DtmAxis.DcsElvetraDrive.SsiEncoderDataRate.SubIndex);

                if (_dataRateParameter != null)
                {
                    // Data rate changes go to the handler that recomputes the refresh rate.
                    _dataRateParameter.Changed += OnConfigurationParameterChanged;
                    result = true;
                }
            }
            return result;
        }

        private bool InitNumberOfDataBits()
        {
            bool result = false;
            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                // One dictionary entry holds all three bit counts as struct fields; each helper
                // handles a missing entry itself, and the result is true only if all three fields
                // are found.
                var numberOfDataBitParameter = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.SsiEncoderNumberOfDataBits.Index,
                    DtmAxis.DcsElvetraDrive.SsiEncoderNumberOfDataBits.SubIndex);

                result = InitSingleTurnDataBits(numberOfDataBitParameter);
                if (!InitMultiTurnDataBits(numberOfDataBitParameter))
                    result = false;
                if (!InitNumberOfSpecialBits(numberOfDataBitParameter))
                    result = false;
            }

            return result;
        }

        private bool InitNumberOfSpecialBits(ParameterEntryProxy numberOfDataBitsParameter)
        {
            // Each of the three bit-count helpers binds one field and subscribes it to the
            // recompute handler; a null entry returns false.
            bool result = false;

            if (numberOfDataBitsParameter != null)
            {
                _numberOfSpecialBits = numberOfDataBitsParameter.GetStructVariable("SSsiNumberOfBitsType_NumberOfSpecialBits");
                if (_numberOfSpecialBits != null)
                {
                    _numberOfSpecialBits.Changed += OnConfigurationParameterChanged;
                    result = true;
                }
            }

            return result;
        }

        private bool InitMultiTurnDataBits(ParameterEntryProxy numberOfDataBitsParameter)
        {
            bool result = false;

            if (numberOfDataBitsParameter != null)
            {
                _multiTurnDataBits = numberOfDataBitsParameter.GetStructVariable("SSsiNumberOfBitsType_ubNumberOfMultiturnBits");
                if (_multiTurnDataBits != null)
                {
                    _multiTurnDataBits.Changed += OnConfigurationParameterChanged;
                    result = true;
                }
            }

            return result;
        }

        private bool InitSingleTurnDataBits(ParameterEntryProxy numberOfDataBitsParameter)
        {
            bool result = false;

            if (numberOfDataBitsParameter != null)
            {
                _singleTurnDataBits = numberOfDataBitsParameter.GetStructVariable("SSsiNumberOfBitsType_ubNumberOfSingleturnBits");
                if (_singleTurnDataBits != null)
                {
                    _singleTurnDataBits.Changed += OnConfigurationParameterChanged;
                    result = true;
                }
            }

            return result;
        }

        private bool InitTransmitWaitTime()
        {
            bool result = false;
            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                _transmitWaitTimeParameter = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.SsiEncoderTransmitWaitTime.Index,
                    DtmAxis.DcsElvetraDrive.SsiEncoderTransmitWaitTime.SubIndex);

                if (_transmitWaitTimeParameter != null)
                {
                    _transmitWaitTimeParameter.Changed += OnConfigurationParameterChanged;
                    result = true;
                }
            }

            return result;
        }

        private bool InitTimeoutTime()
        {
            bool result = false;
            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                _timeoutTimeParameter = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.SsiEncoderTimeoutTime.Index,
                    DtmAxis.DcsElvetraDrive.SsiEncoderTimeoutTime.SubIndex);

                if (_timeoutTimeParameter != null)
                {
                    _timeoutTimeParameter.Changed += OnConfigurationParameterChanged;
                    result = true;
                }
            }

            return result;
        }

        private bool InitRefreshRate()
        {
            bool result = false;
            if (ParameterDictionary != null &&
                DtmAxis != null &&
                DtmAxis.DcsElvetraDrive != null)
            {
                _refreshRateParameter = ParameterDictionary.SearchParameter(
                    DtmAxis.DcsElvetraDrive.SsiEncoderRefreshRate.Index,
                    DtmAxis.DcsElvetraDrive.SsiEncoderRefreshRate.SubIndex);

                if (_refreshRateParameter != null)
                {
                    // Subscribed to the forwarding handler, not the recompute one, so a change of
                    // the stored rate raises Changed without a new calculation.
                    _refreshRateParameter.Changed += OnRefreshRateChanged;
                    result = true;
                }
            }
            return result;
        }

        protected override bool CalculateRefreshRate(ref ulong refreshRate)
        {
            bool result = false;
            uint dataTransmitTime;
            if (_timeoutTimeParameter != null && _transmitWaitTimeParameter != null &&
                CalculateDataTransmitTime(out dataTransmitTime))
            {

                long timeoutTime = 0;
                // Each assignment inside the condition stores that read's outcome, so result is
                // true only when both raw reads succeed; otherwise refreshRate is left untouched.
                if (result = _timeoutTimeParameter.GetRawValue(ref timeoutTime))
                {
                    long transmitWaitTime = 0;
                    if (result = _transmitWaitTimeParameter.GetRawValue(ref transmitWaitTime))
                    {
                        // Example: timeout 200, wait 550 and transmit 250 sum to 1,000, giving
                        // 10,000, which the rounding step keeps; a sum of 1,250 gives 8,000, which
                        // rounding turns into 5,000.
                        refreshRate = (ulong)(SecondTo100NanoSecondMultiplier / (timeoutTime + transmitWaitTime + dataTransmitTime));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Transmit time in 100 ns ticks is bits times 1e7 divided by the data rate in kbit/s times
        /// 1000. Example: 25 bits at 1000 kbit/s gives 250 ticks. A missing bit field keeps its value
        /// at 0 and still counts as success; a missing data rate entry returns false; a data rate of 0
        /// throws a divide-by-zero exception.
        /// </summary>
        private bool CalculateDataTransmitTime(out uint dataTransmitTime)
        {
            // A null single-turn field leaves result false, so nothing else is read and false is
            // returned; only the multi-turn and special-bit fields may be absent and then count as
            // zero.
            bool result = false;
            long singleTurnDataBits = 0;
            long multiTurnDataBits = 0;
            long numberOfSpecialBits = 0;
            long dataRate = 0;
            string unit = string.Empty;
            dataTransmitTime = 0;

            if (_singleTurnDataBits != null)
                result = _singleTurnDataBits.GetValue(ref singleTurnDataBits, ref unit);

            // Each read runs only if the previous one succeeded, so the first failed read stops
            // the chain.
            if (result && _multiTurnDataBits != null)
                result = _multiTurnDataBits.GetValue(ref multiTurnDataBits, ref unit);

            if (result && _numberOfSpecialBits != null)
                result = _numberOfSpecialBits.GetValue(ref numberOfSpecialBits, ref unit);

            if (result)
                result = _dataRateParameter != null && _dataRateParameter.GetValue(ref dataRate, ref unit);

            if (result)
            {
                // The bit sum is multiplied by 10,000,000 before dividing, so integer division
                // truncates only once at the end.
                dataTransmitTime = (uint)(SecondTo100NanoSecondMultiplier *
                    (singleTurnDataBits + multiTurnDataBits + numberOfSpecialBits) / (dataRate * KiloBitToBitMultiplier));
            }

            return result;
        }
    }
}
