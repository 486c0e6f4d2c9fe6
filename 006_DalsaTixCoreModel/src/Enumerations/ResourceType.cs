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
        User = 2097,
        // Members the repositories (017, 037, 054) name.
        AdminManager = 2098,
        Administrator = 2099,
        AllResourceTypes = 2100,
        Any = 2101,
        AnyGroup = 2102,
        ApplicationComputerGroup = 2103,
        ApplicationGroup = 2104,
        Auditor = 2105,
        ClientLWSWorker = 2106,
        ClientWorker = 2107,
        ComputerGroup = 2108,
        DataView = 2109,
        Debug = 2110,
        DesktopClient = 2111,
        EveryoneWorkgroup = 2112,
        ExternalResource = 2113,
        ExternalResourceRemoteUser = 2114,
        ExternalWorker = 2115,
        FloatingRole = RoleFloating,
        Group = GroupOfWorkers,
        HumanResource = 2118,
        HumanResourceRemoteUser = 2119,
        JobRole = 2120,
        LWSWorker = 2121,
        LocalServerAdministratorGroup = 2122,
        Machine = 2123,
        MachineResource = 2124,
        MachineResourceRemoteUser = 2125,
        Manager = 2126,
        None = 2127,
        Person = 2128,
        Process = 2129,
        Project = 2130,
        Referrable = 2131,
        ReferrableAndSG = 2132,
        Report = 2133,
        Resource = 2134,
        ResourceGroup = 2135,
        ResourceServerAdministratorGroup = 2136,
        RobotLWSWorker = 2137,
        RobotWorker = 2138,
        RoleType = Role,
        SecurityGroup = 2140,
        ServerGroup = 2141,
        Session = 2142,
        SimpleResource = 2143,
        SiteAdministratorGroup = 2144,
        Supervisor = 2145,
        Undefined = 2146,
        Unknown = 2147,
        UserWorkgroup = 2148,
        WorkQueue = 2149,
        WorkerGroup = 2150,
        WorkerResource = 2151,
        WorkerWinNtGroup = 2152,
        WorldGroup = 2153,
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
