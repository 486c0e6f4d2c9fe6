namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration to maintain the Breakpoint status
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DebugBreakpointStatus
    {
        /// <summary>
        /// Breakpoint has been disabled
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Disabled,

        /// <summary>
        /// Breakpoint has been enabled for use
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Enabled,

        /// <summary>
        /// Breakpoint is in all mode
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        All,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        BreakpointPending,
    }
}
