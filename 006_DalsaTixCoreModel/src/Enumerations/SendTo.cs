namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides send to
    /// </summary>
    [DataContract]
    public enum SendTo
    {
        /// <summary>
        /// Value representing group address
        /// </summary>
        [EnumMember]
        GroupAddress,

        /// <summary>
        /// Value representing group member address
        /// </summary>
        [EnumMember]
        GroupMemberAddress
    }
}
