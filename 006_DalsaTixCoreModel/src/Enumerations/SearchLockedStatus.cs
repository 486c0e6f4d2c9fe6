namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Search locked status
    /// </summary>
    [DataContract]
    public enum SearchLockedStatus
    {
        /// <summary>
        /// All status
        /// </summary>
        [EnumMember]
        All,

        /// <summary>
        /// Locked
        /// </summary>
        [EnumMember]
        Locked,

        /// <summary>
        /// Unlocked
        /// </summary>
        [EnumMember]
        Unlocked,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        LockedByAnyResource = 5,
    }
}
