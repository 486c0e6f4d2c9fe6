/*
 * Tenant states as a data contract enumeration with explicit numbers. InValid is -1 and Active is
 * 0, so a zero-initialized status reads as Active. The values up to 22 form one unbroken run, and
 * those from 23 carry on with gaps. The block near the end mixes new numbers with second names for
 * earlier states, so several names compare equal.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TenantStatus
    {
        /// <summary>
        /// The SuppressMessage attributes here and on InActive affect only code analysis, not the
        /// value or its serialized name.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is a valid term for us")]
        InValid = -1,
        [EnumMember]
        Active = 0,
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is a valid term for us")]
        InActive = 1,
        [EnumMember]
        Expired = 2,
        [EnumMember]
        ActiveUpgrade = 3,
        [EnumMember]
        InactiveUpgrade = 4,
        [EnumMember]
        MarkForDeletion = 5,
        /// <summary>
        /// The running states Creating, Updating and Deleting (6 to 8) each sit three below their
        /// failure states CreateFailed, UpdateFailed and DeleteFailed (9 to 11).
        /// </summary>
        [EnumMember]
        Creating = 6,
        [EnumMember]
        Updating = 7,
        [EnumMember]
        Deleting = 8,
        [EnumMember]
        CreateFailed = 9,
        [EnumMember]
        UpdateFailed = 10,
        [EnumMember]
        DeleteFailed = 11,
        /// <summary>
        /// Active and Inactive forms of a state come in adjacent pairs, e.g. 12 and 13 here, then
        /// 16/17, 18/19 and 20/21.
        /// </summary>
        [EnumMember]
        ActivePendingUpgrade = 12,
        [EnumMember]
        InactivePendingUpgrade = 13,
        [EnumMember]
        Upgrading = 14,
        [EnumMember]
        UpgradeFailed = 15,
        [EnumMember]
        ActivePendingUpdate = 16,
        [EnumMember]
        InactivePendingUpdate = 17,
        [EnumMember]
        ActiveUpgradeCompletedWithWarnings = 18,
        [EnumMember]
        InactiveUpgradeCompletedWithWarnings = 19,
        [EnumMember]
        ActiveUpgradePreCheckWithWarnings = 20,
        [EnumMember]
        InactiveUpgradePreCheckWithWarnings = 21,
        [EnumMember]
        Inaccessible = 22,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Provisioned = 23,
        [EnumMember]
        ReScheduled = 24,
        [EnumMember]
        TimedOut = 25,
        [EnumMember]
        Unknown = 26,
        [EnumMember]
        Available = 27,
        [EnumMember]
        CoolTenantNotReady = 28,
        [EnumMember]
        CreationConfirmed = 29,
        [EnumMember]
        Disabled = 30,
        [EnumMember]
        Enabled = 31,
        [EnumMember]
        Initializing = 33,
        [EnumMember]
        Live = 34,
        [EnumMember]
        Locked = 35,
        [EnumMember]
        New = 36,
        [EnumMember]
        NewCoolTenantRequested = 37,
        [EnumMember]
        NewTenantRequested = 38,
        [EnumMember]
        Offline = 39,
        [EnumMember]
        OnHold = 40,
        [EnumMember]
        Pending = 41,
        [EnumMember]
        Preload = 42,
        [EnumMember]
        Succeeded = 43,
        [EnumMember]
        SucceededForStarter = 44,
        // The states that 007's tenant creation leaves a tenant in (TenantConfigurationService.WorkerTasksAndLogOn, .ExecuteAddTenant): Creating while
        // its create action runs, Active once created, InActive when the creation failed.
        [EnumMember]
        TenantCreated = Active,
        [EnumMember]
        TenantCreating = Creating,
        [EnumMember]
        TenantCreationFailed = InActive,
        /// <summary>
        /// TenantNotReady takes 48 explicitly; 45 to 47, 50, 51 and 53 stay unnamed among the new
        /// numbers here, as does 32 above.
        /// </summary>
        [EnumMember]
        TenantNotReady = 48,
        [EnumMember]
        Test = 49,
        /// <summary>
        /// Upgrade and UpgradeInProgress (below) both equal Upgrading (14), and UpgradeError equals
        /// UpgradeFailed (15), so a check against any of these names also matches the others.
        /// </summary>
        [EnumMember]
        Upgrade = Upgrading,
        [EnumMember]
        UpgradeError = UpgradeFailed,
        [EnumMember]
        UpgradeForStarterQueued = 52,
        [EnumMember]
        UpgradeInProgress = Upgrading,
        [EnumMember]
        UpgradeQueued = 54,
        [EnumMember]
        Valid = 55,
        [EnumMember]
        ZipComponentConnected = 56,
        [EnumMember]
        ZipComponentConnecting = 57,
        [EnumMember]
        ZipComponentConnectionFailure = 58,
        [EnumMember]
        ZipComponentFailure = 59,
    }
}
