namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Data access rights of a report user; None means no data ACL applies.
    /// </summary>
    [DataContract]
    public enum DataAccessLevel
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Category = 1,

        [EnumMember]
        Subordinate = 2,
    }
}
