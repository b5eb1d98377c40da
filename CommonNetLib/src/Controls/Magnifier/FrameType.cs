namespace CommonNetLib.Controls.Magnifier
{
    /// <summary>
    /// shape type for the Magnifier and Magnifier frame.
    /// </summary>
    public enum FrameType
    {
        /// <summary>
        /// Circle/Ellipse shape.
        /// </summary>
        Circle = 0,

        /// <summary>
        /// Rectangle shape
        /// </summary>
        Rectangle = 1,
    }
}
