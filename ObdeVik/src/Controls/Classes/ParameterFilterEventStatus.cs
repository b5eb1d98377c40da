namespace ObdeVik.Controls.Classes
{
    /// <summary>
    /// 
    /// <para>This enum lists the possible event status of the parameter filter.</para>
    /// 
    /// </summary>
    public enum ParameterFilterEventStatus
    {
        /// <summary>
        /// Undefined is 0, the default value of an unset field of this type.
        /// </summary>
        Undefined,
        CurrentModified,
        SelectionChanged,
    }
}
