using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// None is -1, so default(DynamicResourceFilterType) is Resource (0), not None. Callers must
    /// set None explicitly. Every value is pinned, so new members need a fresh number above 13.
    /// </summary>
    [DataContract]
    public enum DynamicResourceFilterType
    {
        /// <summary>
        /// The only negative value. It is excluded from a plain range check that starts at 0.
        /// </summary>
        [EnumMember]
        None = -1,
        [EnumMember]
        Resource = 0,
        [EnumMember]
        ResourceAndGroups = 1, 
        [EnumMember]
        DirectSubordinates = 2, 
        [EnumMember]
        ResourceAndDirectSubordinates = 3, 
        [EnumMember]
        IndirectSubordinates = 4,
        [EnumMember]
        ResourceAndIndirectSubordinates = 5,
        [EnumMember]
        CoreWorkerService = 6, 
        [EnumMember]
        TransformationServerService = 7,
        [EnumMember]
        ExportService = 8,
        [EnumMember]
        System = 9,
        [EnumMember]
        AssignedResource = 10,
        [EnumMember]
        Anyone = 11,
        [EnumMember]
        ResourceAndOwnGroups = 12,
        [EnumMember]
        All = 13,
        Any = 14,
        Decision = 15,
        LoggedInResource = 16,
        NONE = 17,
        Start = 18,
    }
}
