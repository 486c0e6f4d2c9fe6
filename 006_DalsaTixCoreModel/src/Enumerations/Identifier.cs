namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of identifier by which a resource is named to the resource reader.
    /// </summary>
    [DataContract]
    public enum Identifier
    {
        [EnumMember]
        ResourceID = 0,

        [EnumMember]
        BinaryResourceID = 1,

        [EnumMember]
        EmailAddress = 2,
    }
}
