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
    }
}
