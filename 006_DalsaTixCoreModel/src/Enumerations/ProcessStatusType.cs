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
        Active = 5,
        All = 6,
        Available = 7,
        AwaitingApproval = Awaiting,
        Baseline = 9,
        CheckedIn = 10,
        Checkin = 11,
        Checkout = 12,
        Completed = 13,
        Created = 14,
        Current = 15,
        Deployed = 16,
        Designer = 17,
        Development = 18,
        Disabled = 19,
        Edited = 20,
        Enabled = 21,
        Exported = 22,
        Finalized = 23,
        InDevelopment = 24,
        InEdit = 25,
        InProgress = 26,
        Latest = 27,
        Live = 28,
        Ongoing = 30,
        Pending = 31,
        Prod = 32,
        ProdActive = 33,
        Production = 34,
        Published = 35,
        Ready = 36,
        Realtime = 37,
        Saved_Or_Released = 39,
        Unknown = 40,
        Unreleased = 41,
        WorkInProgress = 42,
        Both = 43,
        Invalid = 44,
        Modified = 45,
        NeedsUpdating = 46,
        Official = 47,
        Open = 48,
        Publish = 49,
        Working = 50,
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
