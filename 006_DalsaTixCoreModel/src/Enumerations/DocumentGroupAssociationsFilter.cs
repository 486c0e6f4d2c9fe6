namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the Item Associations Filters
    /// </summary>
    public enum DocumentGroupAssociationsFilter
    {
        /// <summary>
        /// Denotes all the forms and process
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        All,

        /// <summary>
        /// Denotes the forms
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Forms,

        /// <summary>
        /// Denotes the processes
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processes,

        /// <summary>
        /// Denotes the BusinessRules(Extraction)
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BusinessRules,

        /// <summary>
        /// Denotes the formatters.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Formatters,

        /// <summary>
        /// Denotes the classification groups.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ClassificationGroups,
        AssociatedFormProcessRules,
    }
}
