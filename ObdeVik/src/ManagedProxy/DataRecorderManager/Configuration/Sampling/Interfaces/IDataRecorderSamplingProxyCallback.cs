/*
 * Sampling settings of a recorder configuration: the sampling period, the maximum number of
 * samples, the number of recorded samples and the total time. Each setting has a getter, a range
 * getter and a setter. Counts are ints, and the period and total time are doubles whose getters
 * also return a unit and decimal places.
 */
namespace ObdeVik.ManagedProxy.DataRecorderManager.Configuration.Sampling.Interfaces
{
    public interface IDataRecorderSamplingProxyCallback
    {
        bool GetSamplingPeriod(ref double samplingPeriod, ref string unit, ref uint decimalPlaces);
        /// <summary>
        /// Range getters return only the minimum and maximum, without a unit.
        /// </summary>
        bool GetSamplingPeriodRange(ref double minSamplingPeriod, ref double maxSamplingPeriod);
        /// <summary>
        /// There are two SetSamplingPeriod overloads: one takes the number with its unit and
        /// decimal places, the other takes the number alone.
        /// </summary>
        bool SetSamplingPeriod(double samplingPeriod, string unit, uint decimalPlaces);
        bool SetSamplingPeriod(double samplingPeriod);

        bool GetMaxNbOfSamples(ref int maxNbOfSamples);
        bool GetMaxNbOfSamplesRange(ref int minMaxNbOfSamples, ref int maxMaxNbOfSamples);
        bool SetMaxNbOfSamples(int maxNbOfSamples);

        bool GetNbOfRecordedSamples(ref int nbOfSamples);
        /// <summary>
        /// The range of the recorded count comes back as two ints, next to the count of recorded
        /// samples itself.
        /// </summary>
        bool GetNbOfRecordedSamplesRange(ref int minNbOfSamples, ref int maxNbOfSamples);
        bool SetNbOfRecordedSamples(int nbOfSamples);

        bool GetTotalTime(ref double totalTime, ref string unit, ref uint decimalPlaces);
        bool GetTotalTimeRange(ref double minTotalTime, ref double maxTotalTime);
        /// <summary>
        /// SetTotalTime takes only a double, while GetTotalTime returns a unit and decimal places
        /// as well.
        /// </summary>
        bool SetTotalTime(double totalTime);
    }
}
