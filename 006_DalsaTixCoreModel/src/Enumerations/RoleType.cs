using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the role type.
    /// </summary>
    [DataContract]
    public enum RoleType
    {
        /// <summary>
        /// Represents fixed role 
        /// </summary>
        [EnumMember]
        Fixed = 0,

        /// <summary>
        /// Represents floating role
        /// </summary>
        [EnumMember]
        Floating = 1
    }
}
