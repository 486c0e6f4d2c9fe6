/*
 * Defines the status values a process can carry, as a data-contract enum. The six documented
 * states, None through New (-1 to 4), come first. Each member after them either takes a new number
 * or aliases an earlier member, so several names share one value and compare equal. Because None
 * is -1, default(ProcessStatusType) is Saved (0), not None.
 */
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
        Active = Released,
        /// <summary>
        /// All equals None (-1), as do Created, Live, Pending, Saved_Or_Released, Unknown, Both and
        /// Undefined below, so a check against any one of these names is true for all of them.
        /// </summary>
        [EnumMember]
        All = None,
        [EnumMember]
        Available = Released,
        [EnumMember]
        AwaitingApproval = Awaiting,
        /// <summary>
        /// Baseline takes 9, a value of its own. Members with their own numbers, such as Completed
        /// (13) or Current (15), match none of the first six states.
        /// </summary>
        [EnumMember]
        Baseline = 9,
        [EnumMember]
        CheckedIn = Saved,
        [EnumMember]
        Checkin = Saved,
        /// <summary>
        /// Checkout equals Released (2), like Active, Available, Prod and Published. A switch can
        /// hold only one case label per value, so labels for two of these names will not compile,
        /// and ToString on 2 may return any of them.
        /// </summary>
        [EnumMember]
        Checkout = Released,
        [EnumMember]
        Completed = 13,
        [EnumMember]
        Created = None,
        [EnumMember]
        Current = 15,
        [EnumMember]
        Deployed = 16,
        [EnumMember]
        Designer = Saved,
        [EnumMember]
        Development = Saved,
        [EnumMember]
        Disabled = 19,
        [EnumMember]
        Edited = Saved,
        [EnumMember]
        Enabled = 21,
        [EnumMember]
        Exported = 22,
        [EnumMember]
        Finalized = Awaiting,
        [EnumMember]
        InDevelopment = Saved,
        [EnumMember]
        InEdit = 25,
        [EnumMember]
        InProgress = Saved,
        [EnumMember]
        Latest = 27,
        [EnumMember]
        Live = None,
        [EnumMember]
        Ongoing = 30,
        [EnumMember]
        Pending = None,
        [EnumMember]
        Prod = Released,
        [EnumMember]
        ProdActive = Released,
        [EnumMember]
        Production = Released,
        [EnumMember]
        Published = Released,
        [EnumMember]
        Ready = 36,
        [EnumMember]
        Realtime = 37,
        /// <summary>
        /// Saved_Or_Released is -1, the same as None. It is not Saved (0) combined with Released
        /// (2), and the enum has no Flags attribute.
        /// </summary>
        [EnumMember]
        Saved_Or_Released = None,
        [EnumMember]
        Unknown = None,
        [EnumMember]
        Unreleased = Saved,
        [EnumMember]
        WorkInProgress = Saved,
        [EnumMember]
        Both = None,
        [EnumMember]
        Invalid = 44,
        [EnumMember]
        Modified = 45,
        [EnumMember]
        NeedsUpdating = 46,
        [EnumMember]
        Official = Released,
        [EnumMember]
        Open = 48,
        [EnumMember]
        Publish = Released,
        [EnumMember]
        Working = Saved,
        /// <summary>
        /// ACTIVE aliases Active, which aliases Released, so ACTIVE, Active and Released are all 2.
        /// ACTIVE differs from Active only in case.
        /// </summary>
        [EnumMember]
        ACTIVE = Active,
        [EnumMember]
        Any = 51,
        /// <summary>
        /// Authored takes Latest's value, 27, so the two compare equal.
        /// </summary>
        [EnumMember]
        Authored = Latest,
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
        Undefined = None,
        [EnumMember]
        UnderConstruction = 59,
        [EnumMember]
        Uploaded = 60,
    }
}
