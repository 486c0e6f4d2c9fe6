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
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Active = 5,
        [EnumMember]
        All = 6,
        [EnumMember]
        Available = 7,
        [EnumMember]
        AwaitingApproval = Awaiting,
        [EnumMember]
        Baseline = 9,
        [EnumMember]
        CheckedIn = 10,
        [EnumMember]
        Checkin = 11,
        [EnumMember]
        Checkout = 12,
        [EnumMember]
        Completed = 13,
        [EnumMember]
        Created = 14,
        [EnumMember]
        Current = 15,
        [EnumMember]
        Deployed = 16,
        [EnumMember]
        Designer = 17,
        [EnumMember]
        Development = 18,
        [EnumMember]
        Disabled = 19,
        [EnumMember]
        Edited = 20,
        [EnumMember]
        Enabled = 21,
        [EnumMember]
        Exported = 22,
        [EnumMember]
        Finalized = 23,
        [EnumMember]
        InDevelopment = 24,
        [EnumMember]
        InEdit = 25,
        [EnumMember]
        InProgress = 26,
        [EnumMember]
        Latest = 27,
        [EnumMember]
        Live = 28,
        [EnumMember]
        Ongoing = 30,
        [EnumMember]
        Pending = 31,
        [EnumMember]
        Prod = 32,
        [EnumMember]
        ProdActive = 33,
        [EnumMember]
        Production = 34,
        [EnumMember]
        Published = 35,
        [EnumMember]
        Ready = 36,
        [EnumMember]
        Realtime = 37,
        [EnumMember]
        Saved_Or_Released = 39,
        [EnumMember]
        Unknown = 40,
        [EnumMember]
        Unreleased = 41,
        [EnumMember]
        WorkInProgress = 42,
        [EnumMember]
        Both = 43,
        [EnumMember]
        Invalid = 44,
        [EnumMember]
        Modified = 45,
        [EnumMember]
        NeedsUpdating = 46,
        [EnumMember]
        Official = 47,
        [EnumMember]
        Open = 48,
        [EnumMember]
        Publish = 49,
        [EnumMember]
        Working = 50,
        [EnumMember]
        ACTIVE = Active,
        [EnumMember]
        Any = 51,
        [EnumMember]
        Authored = 52,
        [EnumMember]
        CheckedOut = 53,
        [EnumMember]
        Draft = 54,
        [EnumMember]
        Staged = 55,
        [EnumMember]
        Status_Current = 56,
        [EnumMember]
        Test = 57,
        [EnumMember]
        Undefined = 58,
        [EnumMember]
        UnderConstruction = 59,
        [EnumMember]
        Uploaded = 60,
    }
}
