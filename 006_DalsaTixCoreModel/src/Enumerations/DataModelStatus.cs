namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies data model status.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DataModelStatus
    {
        /// <summary>
        /// Data Model status is saved.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Saved,

        /// <summary>
        /// Data Model status is released.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Released,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        Complete,
        [System.Runtime.Serialization.EnumMember]
        CheckedOut,
        [System.Runtime.Serialization.EnumMember]
        Disabled,
        [System.Runtime.Serialization.EnumMember]
        Locked,
        [System.Runtime.Serialization.EnumMember]
        New,
        [System.Runtime.Serialization.EnumMember]
        Published,
        [System.Runtime.Serialization.EnumMember]
        Temporary,
    }
}
