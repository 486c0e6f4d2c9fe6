using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the resource type.
    /// </summary>
    [DataContract]
    public enum ResourceType
    {
        /// <summary>
        /// To represent worker resource type.
        /// </summary>
        [EnumMember]
        Worker = 0,

        /// <summary>
        /// To represent hardware resource type.
        /// </summary>
        [EnumMember]
        Hardware = 1,

        /// <summary>
        /// To represent software resource type.
        /// </summary>
        [EnumMember]
        Software = 2,

        /// <summary>
        /// To represent Group of Worker resource type.
        /// </summary>
        [EnumMember]
        GroupOfWorkers = 3,

        /// <summary>
        /// To represent group of software resource type.
        /// </summary>
        [EnumMember]
        GroupOfSoftware = 4,

        /// <summary>
        /// To represent group of hardware resource type.
        /// </summary>
        [EnumMember]
        GroupOfHardware = 5,

        /// <summary>
        /// To represent All Roles
        /// </summary>
        [EnumMember]
        Role = 6,

        /// <summary>
        /// To represent Fixed Roles
        /// </summary>
        [EnumMember]
        RoleFixed = 7,

        /// <summary>
        /// To represent Floating Roles
        /// </summary>
        [EnumMember]
        RoleFloating = 8,

        /// <summary>
        /// To represent Human Only Resource Type
        /// </summary>
        [EnumMember]
        HumanOnly = 0x0400,

        /// <summary>
        /// To represent NonHuman Only Resource Type
        /// </summary>
        [EnumMember]
        NonhumanOnly = 0x0800,

        /// <summary>
        /// To represent an External User Type
        /// </summary>
        [EnumMember]
        ExternalUser = 0x0020,

        /// <summary>
        /// To represent a Worker or Group of Workers Type
        /// </summary>
        [EnumMember]
        WorkerOrGroup = 0x0021,

        /// <summary>
        /// To represent All Resource Types while creating/updating rules.
        /// </summary>
        [EnumMember]
        AllResources = 0x0830,
        [EnumMember]
        User = Worker,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AdminManager = 2098,
        [EnumMember]
        Administrator = 2099,
        [EnumMember]
        AllResourceTypes = 2100,
        [EnumMember]
        Any = -1,
        [EnumMember]
        AnyGroup = 2102,
        [EnumMember]
        ApplicationComputerGroup = 2103,
        [EnumMember]
        ApplicationGroup = 2104,
        [EnumMember]
        Auditor = 2105,
        [EnumMember]
        ClientLWSWorker = 2106,
        [EnumMember]
        ClientWorker = Worker,
        [EnumMember]
        ComputerGroup = 2108,
        [EnumMember]
        DataView = 2109,
        [EnumMember]
        Debug = 2110,
        [EnumMember]
        DesktopClient = 2111,
        [EnumMember]
        EveryoneWorkgroup = 2112,
        [EnumMember]
        ExternalResource = 2113,
        [EnumMember]
        ExternalResourceRemoteUser = 2114,
        [EnumMember]
        ExternalWorker = 2115,
        [EnumMember]
        FloatingRole = RoleFloating,
        [EnumMember]
        Group = GroupOfWorkers,
        [EnumMember]
        HumanResource = 2118,
        [EnumMember]
        HumanResourceRemoteUser = 2119,
        [EnumMember]
        JobRole = 2120,
        [EnumMember]
        LWSWorker = 2121,
        [EnumMember]
        LocalServerAdministratorGroup = 2122,
        [EnumMember]
        Machine = 2123,
        [EnumMember]
        MachineResource = 2124,
        [EnumMember]
        MachineResourceRemoteUser = 2125,
        [EnumMember]
        Manager = 2126,
        [EnumMember]
        None = 2127,
        [EnumMember]
        Person = 2128,
        [EnumMember]
        Process = 2129,
        [EnumMember]
        Project = 2130,
        [EnumMember]
        Referrable = 2131,
        [EnumMember]
        ReferrableAndSG = 2132,
        [EnumMember]
        Report = 2133,
        [EnumMember]
        Resource = Worker,
        [EnumMember]
        ResourceGroup = 2135,
        [EnumMember]
        ResourceServerAdministratorGroup = 2136,
        [EnumMember]
        RobotLWSWorker = 2137,
        [EnumMember]
        RobotWorker = 2138,
        [EnumMember]
        RoleType = Role,
        [EnumMember]
        SecurityGroup = 2140,
        [EnumMember]
        ServerGroup = GroupOfWorkers,
        [EnumMember]
        Session = 2142,
        [EnumMember]
        SimpleResource = 2143,
        [EnumMember]
        SiteAdministratorGroup = 2144,
        [EnumMember]
        Supervisor = 2145,
        [EnumMember]
        Undefined = 2146,
        [EnumMember]
        Unknown = 2147,
        [EnumMember]
        UserWorkgroup = 2148,
        [EnumMember]
        WorkQueue = GroupOfWorkers,
        [EnumMember]
        WorkerGroup = GroupOfWorkers,
        [EnumMember]
        WorkerResource = 2151,
        [EnumMember]
        WorkerWinNtGroup = 2152,
        [EnumMember]
        WorldGroup = 2153,
        [EnumMember]
        InternalUser = 2154,
        [EnumMember]
        AccessRole = 2155,
        [EnumMember]
        CaseParticipant = 2156,
        [EnumMember]
        CaseType = 2157,
        [EnumMember]
        Department = 2158,
        [EnumMember]
        GlobalWorkgroup = 2159,
        [EnumMember]
        GroupOrRole = 2160,
        [EnumMember]
        GroupResource = 2161,
        [EnumMember]
        Office = 2162,
        [EnumMember]
        ResTpGroup = 2163,
        [EnumMember]
        Server = 2164,
        [EnumMember]
        Site = 2165,
        [EnumMember]
        UserGroup = 2166,
        [EnumMember]
        WorkerGroupResource = 2167,
        [EnumMember]
        JobSchedule = 2168,
        [EnumMember]
        WorklistItemInstance = 2169,
        [EnumMember]
        TaskInstance = 2170,
    }
}
