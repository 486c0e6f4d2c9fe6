/*
 * Resource choices for a specific activity; Resource and ResourceSupervisor are second names for
 * PreviousUser (0) and PreviousSupervisor (2).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SpecificActivityResourceType
    {
        [EnumMember]
        PreviousUser = 0,
        [EnumMember]
        PreviousGroup = 1,
        [EnumMember]
        PreviousSupervisor = 2,
        [EnumMember]
        Resource = PreviousUser,
        [EnumMember]
        ResourceSupervisor = PreviousSupervisor,
    }
}
