namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// General active directory object type
    /// </summary>
    [DataContract]
    public enum ActiveDirectoryObjectType
    {
        /// <summary>
        /// A person
        /// </summary>
        [EnumMember]
        [Description("Person")]
        Person,

        /// <summary>
        /// A group
        /// </summary>
        [EnumMember]
        [Description("Group")]
        Group,

        /// <summary>
        /// An organizational unit
        /// </summary>
        [EnumMember]
        [Description("Organizational Unit")]
        OrganizationalUnit,

        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        [Description("None")]
        None,
        [EnumMember]
        Role,
        [EnumMember]
        User,
    }
}
