using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the options available for 
    /// user to while passing resource ids to the service.
    /// </summary>
    [DataContract]
    public enum ResInfoIdType
    {
        /// <summary>
        /// To represent user can pass internal id.
        /// </summary>
        [EnumMember]
        InternalID = 0,

        /// <summary>
        /// To represent user can pass email id.
        /// </summary>
        [EnumMember]
        EmailAddress = 1,

        /// <summary>
        /// To represent user can pass resource name.
        /// </summary>
        [EnumMember]
        Name = 2,

        /// <summary>
        /// The internal id (the resource info activity's name).
        /// </summary>
        [EnumMember]
        Id = InternalID,

        /// <summary>
        /// The email id (the resource info activity's name).
        /// </summary>
        [EnumMember]
        Email = EmailAddress
    }
}
