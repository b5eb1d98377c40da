namespace CommonNetLib.ChartCtrl.Series
{
    /// <summary>
    /// Provides properties for stackable series.
    /// </summary>
    public interface IStackableSeries
    {
        /// <summary>
        /// Gets a value indicating whether this instance is stacked.
        /// </summary>
        /// <value><c>true</c> if this instance is stacked; otherwise, <c>false</c>.</value>
        bool IsStacked { get; }

        /// <summary>
        /// Gets the stack group.
        /// </summary>
        /// <value>The stack group.</value>
        string StackGroup { get; }
    }
}
