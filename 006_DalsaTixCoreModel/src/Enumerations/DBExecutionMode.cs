namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the database execution modes
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "None is not required")]
    [System.Runtime.Serialization.DataContract]
    public enum DBExecutionMode
    {
        /// <summary>
        /// Execution for validation
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DBValidation = 1,

        /// <summary>
        /// Execution for extraction
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DBExtraction = 2,

        /// <summary>
        /// Any execution mode
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DBAny = 255,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        Exclusive = 256,
        [System.Runtime.Serialization.EnumMember]
        Shared = 257,
        [System.Runtime.Serialization.EnumMember]
        _both = 258,
    }
}
