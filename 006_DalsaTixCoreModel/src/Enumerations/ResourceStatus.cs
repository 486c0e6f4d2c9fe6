using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the resource status.
    /// </summary>
    [DataContract]
    public enum ResourceStatus
    {
        /// <summary>
        /// To indicate resource status as active.
        /// </summary>
        [EnumMember]
        Active = 0,

        /// <summary>
        /// To indicate resource status as suspended.
        /// </summary>
        [EnumMember]
        Excluded = 1,

        /// <summary>
        /// To indicate resource status as inactive.
        /// </summary>
        [EnumMember]
        Inactive = 2,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Assigned = Active,
        [EnumMember]
        Completed = 4,
        [EnumMember]
        Delegated = 5,
        [EnumMember]
        Disabled = Inactive,
        [EnumMember]
        Enabled = Active,
        [EnumMember]
        Loan = Excluded,
        [EnumMember]
        Queued = 10,
    }
}
