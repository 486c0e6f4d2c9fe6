namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies data model scope.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DataModelScope
    {
        /// <summary>
        /// Scope when data model is visible to the case.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Public,

        /// <summary>
        /// Scope when data model is visible only to the parent case.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Private,

        /// <summary>
        /// Scope when data model is visible to the parent case and all child cases.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Protected,
        [System.Runtime.Serialization.EnumMember]
        Process,
        [System.Runtime.Serialization.EnumMember]
        Global,
        [System.Runtime.Serialization.EnumMember]
        Local,
        [System.Runtime.Serialization.EnumMember]
        LocalGroup,
    }
}
