using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Describes resource information to be returned.
    /// </summary>
    [DataContract]
    public enum ResourceInfo
    {
        /// <summary>
        /// Resource Name
        /// </summary>
        [EnumMember]
        ResName = 0,

        /// <summary>
        /// Resource External Id
        /// </summary>
        [EnumMember]
        ResId = 1,

        /// <summary>
        /// Resource Type
        /// </summary>
        [EnumMember]
        Type = 2,

        /// <summary>
        /// Resource User Id
        /// </summary>
        [EnumMember]
        UserId = 3,

        /// <summary>
        /// Resource Email Id
        /// </summary>
        [EnumMember]
        Email = 4,

        /// <summary>
        /// Resource Supervisor External Id
        /// </summary>
        [EnumMember]
        SupervisorId = 5,

        /// <summary>
        /// Resource Supervisor Name
        /// </summary>
        [EnumMember]
        SupervisorName = 6,

        /// <summary>
        /// Resource Internal Id
        /// </summary>
        [EnumMember]
        ResInternalId = 7,

        /// <summary>
        /// Resource Process Id
        /// </summary>
        [EnumMember]
        ProcessId = 8,

        /// <summary>
        /// Resource Supervisor Email
        /// </summary>
        [EnumMember]
        SupervisorEmail = 9,

        /// <summary>
        /// Resource Supervisor Internal Id
        /// </summary>
        [EnumMember]
        SupervisorInternalId = 10
    }
}
