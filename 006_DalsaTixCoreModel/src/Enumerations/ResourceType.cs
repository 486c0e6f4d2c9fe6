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
        Group = 2098,
        InternalUser = 2099,
        SecurityGroup = 2100,
        Unknown = 2101,
        WorkerGroup = 2102,
    }
}
