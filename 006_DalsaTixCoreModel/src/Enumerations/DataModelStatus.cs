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
        Complete,
        CheckedOut,
        Disabled,
        Locked,
        New,
        Published,
        Temporary,
    }
}
