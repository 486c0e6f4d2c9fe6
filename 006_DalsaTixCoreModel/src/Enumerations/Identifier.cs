namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of identifier by which a resource is named to the resource reader. The numbers are those
    /// of the resource info activity's identifier type (ResInfoIdType), which the activity passes:
    /// internal id, email address, user name (looked up by NT name).
    /// </summary>
    [DataContract]
    public enum Identifier
    {
        [EnumMember]
        ResourceID = 0,

        [EnumMember]
        BinaryResourceID = 2,

        [EnumMember]
        EmailAddress = 1,
    }
}
