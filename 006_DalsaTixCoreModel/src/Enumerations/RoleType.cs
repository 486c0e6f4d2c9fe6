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
        Administrator = 2,
        Automatic = 3,
        DeveloperRole = 4,
        Dynamic = Floating,
        DynamicRole = Floating,
        OnTheFlyRole = Floating,
        Standard = 8,
        StaticRole = Fixed,
        [EnumMember]
        General = Fixed,
        [EnumMember]
        Static = Fixed,
    }
}
