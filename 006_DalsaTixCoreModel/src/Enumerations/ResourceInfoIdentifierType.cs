using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Data contract of resource information identifier type
    /// </summary>
    /// <remarks>
    /// This enumeration used only internally to resource API service.
    /// </remarks>
    [DataContract]
    public enum ResourceInfoIdentifierType
    {
        /// <summary>
        /// Resource internal id
        /// </summary>
        [EnumMember]
        InternalId = ResInfoIdType.InternalID,

        /// <summary>
        /// Resource email address
        /// </summary>
        [EnumMember]
        EmailAddress = ResInfoIdType.EmailAddress,

        /// <summary>
        /// Resource name
        /// </summary>
        [EnumMember]
        Username = ResInfoIdType.Name
    }
}
