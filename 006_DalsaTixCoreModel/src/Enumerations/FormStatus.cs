namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents a form status.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormStatus
    {
        /// <summary>
        /// Saved.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Saved,
        /// <summary>
        /// Released.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Released,
        Active = 2,
        // Members the repositories (017, 037, 054) name.
        Approved = 3,
        Ready = 4,
        Assigned = Released,
        CheckedOut = 6,
        Draft = 7,
        Editing = Saved,
        New = Saved,
        UnReleased = 11,
        UnderConstruction = 12,

        /// <summary>
        /// Enabled (name of the legacy form upgrade).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Enabled = 13,
    }
}
