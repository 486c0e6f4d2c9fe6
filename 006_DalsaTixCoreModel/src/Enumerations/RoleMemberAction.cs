using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ComponentModel;

    /// <summary>
    /// This enum defines the types of action to do on role member.
    /// </summary>
    [DataContract]
    public enum RoleMemberAction
    {
        /// <summary>
        /// Represents add role member
        /// </summary>
        [Description("Add Role Member")]
        [EnumMember]
        AddRoleMember = 0,

        /// <summary>
        /// Represents delete role member
        /// </summary>
        [Description("Delete Role Member")]
        [EnumMember]
        DeleteRoleMember = 1,

        /// <summary>
        /// Represents replace role members
        /// </summary>
        [Description("Replace Role Members")]
        [EnumMember]
        ReplaceRoleMembers = 2
    }
}
