namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for debugging a Business Process/Business Rule
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DebugOption
    {
        /// <summary>
        /// No value
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None,

        /// <summary>
        /// To stop execution at current activity
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StopAtCurrentActivity,

        /// <summary>
        /// To perform step over operation
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StepOver,

        /// <summary>
        /// To perform step into operation
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StepInto,

        /// <summary>
        /// To execute all workflow steps
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ExecuteAll,
        [System.Runtime.Serialization.EnumMember]
        NextActivity,
        [System.Runtime.Serialization.EnumMember]
        NextActivityInNewJob,
        [System.Runtime.Serialization.EnumMember]
        SkipToActivity,
        [System.Runtime.Serialization.EnumMember]
        SkipToActivityInNewJob,
    }
}
