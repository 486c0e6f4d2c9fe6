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
        Active = Released,
        // Members the repositories (017, 037, 054) name.
        Approved = Released,
        Ready = Released,
        Assigned = Released,
        CheckedOut = Saved,
        Draft = Saved,
        Editing = Saved,
        New = Saved,
        UnReleased = Saved,
        UnderConstruction = Saved,

        /// <summary>
        /// Enabled (name of the legacy form upgrade).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Enabled = 13,
    }
}
