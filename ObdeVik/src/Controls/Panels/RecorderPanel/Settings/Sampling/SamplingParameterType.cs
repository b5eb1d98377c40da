/*
 * Names which recorder sampling setting is meant: the total time, the sampling period or the
 * maximum number of samples.
 */
namespace ObdeVik.Controls.Panels.RecorderPanel.Settings.Sampling
{
    public enum SamplingParameterType
    {
        TotalTime,
        SamplingPeriod,
        MaxNbOfSamples
    }
}
