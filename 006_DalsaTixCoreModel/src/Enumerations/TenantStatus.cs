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
        Available = 23,
        CoolTenantNotReady = 24,
        CreationConfirmed = 25,
        Disabled = 26,
        Enabled = 27,
        Inactive = 28,
        Initializing = 29,
        Live = 30,
        Locked = 31,
        New = 32,
        NewCoolTenantRequested = 33,
        NewTenantRequested = 34,
        Offline = 35,
        OnHold = 36,
        Pending = 37,
        Preload = 38,
        Succeeded = 39,
        SucceededForStarter = 40,
        TenantCreated = 41,
        TenantCreating = 42,
        TenantCreationFailed = 43,
        TenantNotReady = 44,
        Test = 45,
        Upgrade = 46,
        UpgradeError = 47,
        UpgradeForStarterQueued = 48,
        UpgradeInProgress = 49,
        UpgradeQueued = 50,
        Valid = 51,
        ZipComponentConnected = 52,
        ZipComponentConnecting = 53,
        ZipComponentConnectionFailure = 54,
        ZipComponentFailure = 55,
    }
}
