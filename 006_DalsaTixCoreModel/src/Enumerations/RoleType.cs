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
        Dynamic = 5,
        DynamicRole = 6,
        OnTheFlyRole = 7,
        Standard = 8,
        StaticRole = 9,
        [EnumMember]
        General = 10,
        [EnumMember]
        Static = 11,
    }
}
