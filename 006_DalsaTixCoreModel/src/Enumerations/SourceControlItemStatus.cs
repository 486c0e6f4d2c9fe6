namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Source control item status
    /// </summary>
    [DataContract]
    public enum SourceControlItemStatus
    {
        /// <summary>
        /// Value representing item not in source control
        /// </summary>
        [EnumMember]
        NotInSourceControl,

        /// <summary>
        /// Value representing item in source control
        /// </summary>
        [EnumMember]
        InSourceControl,

        /// <summary>
        /// Value representing item checked out
        /// </summary>
        [EnumMember]
        CheckedOut,
        [EnumMember]
        CheckedIn = InSourceControl,
        [EnumMember]
        ForCheckOut = 5,
        [EnumMember]
        Local = 6,
    }
}
