using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Defines the values of process status.
    /// </summary>
    [DataContract]
    public enum ProcessStatusType
    {
        /// <summary>
        /// Represents none of the values.
        /// </summary>
        [EnumMember]
        None = -1,

        /// <summary>
        /// Process is in saved state.
        /// </summary>
        [EnumMember]
        Saved = 0,

        /// <summary>
        /// Process is deleted
        /// </summary>
        [EnumMember]
        Deleted = 1,

        /// <summary>
        /// Process is released
        /// </summary>
        [EnumMember]
        Released = 2,

        /// <summary>
        /// Awaiting for approval
        /// </summary>
        [EnumMember]
        Awaiting = 3,

        /// <summary>
        /// New process
        /// </summary>
        [EnumMember]
        New = 4,
        All = 5,
        Both = 6,
        Disabled = 7,
        InDevelopment = 8,
        Invalid = 9,
        Live = 10,
        Modified = 11,
        NeedsUpdating = 12,
        Official = 13,
        Open = 14,
        Production = 15,
        Publish = 16,
        Published = 17,
        Release = 18,
        Unreleased = 19,
        Working = 20,
    }
}
