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
        Floating = 1,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Administrator = 2,
        [EnumMember]
        Automatic = 3,
        [EnumMember]
        DeveloperRole = 4,
        [EnumMember]
        Dynamic = Floating,
        [EnumMember]
        DynamicRole = Floating,
        [EnumMember]
        OnTheFlyRole = Floating,
        [EnumMember]
        Standard = 8,
        [EnumMember]
        StaticRole = Fixed,
        [EnumMember]
        General = Fixed,
        [EnumMember]
        Static = Fixed,
    }
}
