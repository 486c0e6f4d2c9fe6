/*
 * Filter values for selecting resources. Resource through All hold explicit numbers 0 to 13, with
 * None at -1. The members after them run from 14 to 74, and some of them are aliases that reuse an
 * earlier member's number. Within that range, 18, 23, 24, 26, 30, 34, 49, 53 and 67 belong to no
 * member.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum DynamicResourceFilterType
    {
        /// <summary>
        /// None is -1, so default(DynamicResourceFilterType) is Resource (0), not None.
        /// Enum.GetValues sorts by unsigned magnitude, so it lists None and its alias NA last.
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
        [EnumMember]
        AcceptedByResource = 14,
        [EnumMember]
        ActivityPrimaryAndSecondaryUsers = 15,
        [EnumMember]
        AllActiveDomains = 16,
        [EnumMember]
        AllActiveGroups = 17,
        /// <summary>
        /// C# lets an enum member refer to one declared later, so AllAssigned resolves through
        /// CombinedWorkQueue to ResourceAndGroups and equals 1.
        /// </summary>
        [EnumMember]
        AllAssigned = CombinedWorkQueue,
        [EnumMember]
        AllAvailableUsers = 19,
        [EnumMember]
        AllDomains = 20,
        [EnumMember]
        AllGroups = 21,
        [EnumMember]
        AllGroupsAndUsers = 22,
        /// <summary>
        /// AllSubordinates and AllSubordinatesInclusive take the values 4 and 5 of
        /// IndirectSubordinates and ResourceAndIndirectSubordinates. For a value with several
        /// names, Enum.ToString may return any of them, so compare values rather than names.
        /// </summary>
        [EnumMember]
        AllSubordinates = IndirectSubordinates,
        [EnumMember]
        AllSubordinatesInclusive = ResourceAndIndirectSubordinates,
        [EnumMember]
        App = 25,
        [EnumMember]
        AssignedResources = AssignedResource,
        [EnumMember]
        AssignedToResource = 27,
        [EnumMember]
        BASIC_SERVICE = 28,
        [EnumMember]
        BPMRunAs = 29,
        [EnumMember]
        CombinedWorkQueue = ResourceAndGroups,
        [EnumMember]
        Creator = 31,
        [EnumMember]
        CurrentResourceWithLoan = 32,
        [EnumMember]
        CurrentResourceWorkBoxWithOrganization = 33,
        [EnumMember]
        DirectSubordinatesInclusive = ResourceAndDirectSubordinates,
        [EnumMember]
        DynamicDropDown = 35,
        [EnumMember]
        DynamicDropDownBasedOnResource = 36,
        [EnumMember]
        DynamicOfferList = 37,
        [EnumMember]
        DynamicText = 38,
        [EnumMember]
        DynamicTextBasedOnResource = 39,
        [EnumMember]
        ExactResource = 40,
        [EnumMember]
        INTEGRATION_SERVICE_EXISTING_SDK = 41,
        [EnumMember]
        INTERACTIVE_SERVICE = 42,
        [EnumMember]
        IWQResource = 43,
        [EnumMember]
        IntegrationUsers = 44,
        [EnumMember]
        ItemNotAssigned = 45,
        [EnumMember]
        Machine = 46,
        [EnumMember]
        MyItems = 47,
        [EnumMember]
        MyPasses = 48,
        /// <summary>
        /// NA equals None (-1), while the upper-case NONE further down is a separate member with
        /// value 70.
        /// </summary>
        [EnumMember]
        NA = None,
        [EnumMember]
        OfferedToResource = 50,
        [EnumMember]
        OrganizationWorkBox = 51,
        [EnumMember]
        OrganizationWorkBoxWithLoan = 52,
        [EnumMember]
        OwnGroups = ResourceAndOwnGroups,
        [EnumMember]
        ParallelResource = 54,
        [EnumMember]
        Parent = 55,
        [EnumMember]
        ParentResource = 56,
        [EnumMember]
        ResourceCreatedTheJob = 57,
        [EnumMember]
        ResourceGroup = 58,
        [EnumMember]
        ResourceHierarchy = 59,
        [EnumMember]
        ResourcePool = 60,
        [EnumMember]
        ResultFromAutomatic = 61,
        [EnumMember]
        ServiceType = 62,
        [EnumMember]
        UsersFromGroupsWorkbasket = 63,
        [EnumMember]
        WorkType = 64,
        [EnumMember]
        Worklist = 65,
        [EnumMember]
        WorklistForResource = 66,
        /// <summary>
        /// Any is another name for Anyone (11) and is a different value from All (13).
        /// </summary>
        [EnumMember]
        Any = Anyone,
        [EnumMember]
        Decision = 68,
        [EnumMember]
        LoggedInResource = 69,
        [EnumMember]
        NONE = 70,
        [EnumMember]
        Start = 71,
        [EnumMember]
        ResourcesInHierarchy = 72,
        [EnumMember]
        SpecialUsers = 73,
        /// <summary>
        /// Sharepoint at 74 is the highest value, so a new explicit member needs a number that no
        /// other member uses, such as 75.
        /// </summary>
        [EnumMember]
        Sharepoint = 74,
    }
}
