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
        // Members the repositories (017, 037, 054) name.
        AcceptedByResource = 14,
        ActivityPrimaryAndSecondaryUsers = 15,
        AllActiveDomains = 16,
        AllActiveGroups = 17,
        AllAssigned = 18,
        AllAvailableUsers = 19,
        AllDomains = 20,
        AllGroups = 21,
        AllGroupsAndUsers = 22,
        AllSubordinates = IndirectSubordinates,
        AllSubordinatesInclusive = ResourceAndIndirectSubordinates,
        App = 25,
        AssignedResources = 26,
        AssignedToResource = 27,
        BASIC_SERVICE = 28,
        BPMRunAs = 29,
        CombinedWorkQueue = ResourceAndGroups,
        Creator = 31,
        CurrentResourceWithLoan = 32,
        CurrentResourceWorkBoxWithOrganization = 33,
        DirectSubordinatesInclusive = ResourceAndDirectSubordinates,
        DynamicDropDown = 35,
        DynamicDropDownBasedOnResource = 36,
        DynamicOfferList = 37,
        DynamicText = 38,
        DynamicTextBasedOnResource = 39,
        ExactResource = 40,
        INTEGRATION_SERVICE_EXISTING_SDK = 41,
        INTERACTIVE_SERVICE = 42,
        IWQResource = 43,
        IntegrationUsers = 44,
        ItemNotAssigned = 45,
        Machine = 46,
        MyItems = 47,
        MyPasses = 48,
        NA = 49,
        OfferedToResource = 50,
        OrganizationWorkBox = 51,
        OrganizationWorkBoxWithLoan = 52,
        OwnGroups = ResourceAndOwnGroups,
        ParallelResource = 54,
        Parent = 55,
        ParentResource = 56,
        ResourceCreatedTheJob = 57,
        ResourceGroup = 58,
        ResourceHierarchy = 59,
        ResourcePool = 60,
        ResultFromAutomatic = 61,
        ServiceType = 62,
        UsersFromGroupsWorkbasket = 63,
        WorkType = 64,
        Worklist = 65,
        WorklistForResource = 66,
        Any = Anyone,
        Decision = 68,
        LoggedInResource = 69,
        NONE = 70,
        Start = 71,
        [EnumMember]
        ResourcesInHierarchy = 72,
        [EnumMember]
        SpecialUsers = 73,
        [EnumMember]
        Sharepoint = 74,
    }
}
