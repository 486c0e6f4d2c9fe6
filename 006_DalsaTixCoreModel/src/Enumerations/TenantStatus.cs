using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// InValid is -1, so Active, at 0, is the default when unset. The Active and Inactive variants
    /// of each upgrade and update state are paired, with Active always on the even number.
    /// </summary>
    [DataContract]
    public enum TenantStatus
    {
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
        /// Values 12 to 21 come in Active/Inactive pairs for each upgrade and update stage. Keep
        /// that pairing when adding states.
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
        /// <summary>
        /// Inaccessible is the highest value, at 22; the next state would take 23.
        /// </summary>
        [EnumMember]
        Inaccessible = 22,
        // Members the repositories (017, 037, 054) name.
        Provisioned = 23,
        ReScheduled = 24,
        TimedOut = 25,
        Unknown = 26,
        Available = 27,
        CoolTenantNotReady = 28,
        CreationConfirmed = 29,
        Disabled = 30,
        Enabled = 31,
        Initializing = 33,
        Live = 34,
        Locked = 35,
        New = 36,
        NewCoolTenantRequested = 37,
        NewTenantRequested = 38,
        Offline = 39,
        OnHold = 40,
        Pending = 41,
        Preload = 42,
        Succeeded = 43,
        SucceededForStarter = 44,
        TenantCreated = 45,
        TenantCreating = 46,
        TenantCreationFailed = 47,
        TenantNotReady = 48,
        Test = 49,
        Upgrade = Upgrading,
        UpgradeError = UpgradeFailed,
        UpgradeForStarterQueued = 52,
        UpgradeInProgress = Upgrading,
        UpgradeQueued = 54,
        Valid = 55,
        ZipComponentConnected = 56,
        ZipComponentConnecting = 57,
        ZipComponentConnectionFailure = 58,
        ZipComponentFailure = 59,
    }
}
