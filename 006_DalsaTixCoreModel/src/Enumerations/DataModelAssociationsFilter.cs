namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    ///  Denotes the data model association filters.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DataModelAssociationsFilter
    {
        /// <summary>
        /// Denotes the processes filter.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Processes,

        /// <summary>
        /// Denotes the businessrules filter.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BusinessRules,

        /// <summary>
        /// Denotes the forms filter.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Forms,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        FormsTemplates,
        [System.Runtime.Serialization.EnumMember]
        ProcessesAndForms,
    }
}
