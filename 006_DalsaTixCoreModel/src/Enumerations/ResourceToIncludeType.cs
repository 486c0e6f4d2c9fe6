using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Represents Resource to get included from Call Home Facility.
    /// </summary>
    [DataContract]
    public enum ResourceToIncludeType
    {
        /// <summary>
        /// Includes individual resource(s) from Call Home facility
        /// </summary>
        [EnumMember]
        IndividualOnly = 0,

        /// <summary>
        /// Includes resource group(s) from Call Home facility
        /// </summary>
        [EnumMember]
        GroupOnly = 1,

        /// <summary>
        /// Includes both individual & group resources Call Home facility
        /// </summary>
        [EnumMember]
        Both = 2,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AssignedResources = 3,
        [EnumMember]
        AssignedResourcesAndUser = 4,
        [EnumMember]
        CurrentResource = 5,
        [EnumMember]
        SeperateDynamicRoles = 6,
        [EnumMember]
        Resource = 7,
        [EnumMember]
        ResourceIdTypeProcessTitle = 8,
    }
}
