namespace CommonNetLib.ChartCtrl.Series
{
    /// <summary>
    /// Provides properties and methods for a series that supports tracker interaction.
    /// </summary>
    public interface ITrackableSeries
    {
        /// <summary>
        /// Gets the tracker format string.
        /// </summary>
        string TrackerFormatString { get; }

	    /// <summary>
	    /// Gets the tracker key.
	    /// </summary>
	    /// <value>The tracker key.</value>
	    string TrackerKey { get; }

	    /// <summary>
        /// Gets the point on the series that is nearest the specified point.
        /// </summary>
        /// <param name="point">The point in screen coordinates.</param>
        /// <param name="interpolate">Interpolate the series if this flag is set to <c>true</c>.</param>
        /// <returns>A <see cref="TrackerHitResult" /> if a point was found, <c>null</c> otherwise.</returns>
        TrackerHitResult GetNearestPoint(ScreenPoint point, bool interpolate);
    }
}
