/*
 * Interval choices for date-time values: Auto, Manual, or one unit from milliseconds to years.
 */
namespace CommonNetLib.ChartCtrl.Axes
{
    public enum DateTimeIntervalType
    {
        Auto,

        Manual,

        Milliseconds,

        Seconds,

        Minutes,

        Hours,

        Days,

        Weeks,

        Months,

        Years
    }
}
