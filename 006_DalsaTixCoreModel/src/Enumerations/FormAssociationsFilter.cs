namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the form filter.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormAssociationsFilter
    {
        /// <summary>
        /// All.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        All,
        /// <summary>
        /// Queries.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Queries,
        /// <summary>
        /// Global variables.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        GlobalVariables,
        /// <summary>
        /// Processes.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processes,
        /// <summary>
        /// Integrations.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Integrations,
        /// <summary>
        /// Data models.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DataModels
    }
}
