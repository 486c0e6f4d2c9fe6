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
        AssignedResources = 3,
        AssignedResourcesAndUser = 4,
        CurrentResource = 5,
        SeperateDynamicRoles = 6,
        Resource = 7,
        ResourceIdTypeProcessTitle = 8,
    }
}
