namespace DalsaTix.Core.Model.Enumerations
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Bitmap enum specifying activity processing state.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames", Justification = "The name will not be modified")]
    [Flags]
    public enum ActivityRuntimeSetting
    {
        /// <summary>
        /// Default processing state.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// User can launch the activity.
        /// </summary>
        [EnumMember]
        Allocate = 1,

        /// <summary>
        /// User can launch the activity on mobile devices.
        /// </summary>
        [EnumMember]
        MobileFriendly = 2,

        /// <summary>
        /// User can partially save the activity.
        /// </summary>
        [EnumMember]
        SupportPartialCompletion = 4,

        /// <summary>
        /// User can export the activity.
        /// </summary>
        [EnumMember]
        ExportActivity = 8,

        /// <summary>
        /// User can launch the activity on a Multi-Function Printer.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        [EnumMember]
        MFPFriendly = 16,

        /// <summary>
        /// User can launch the activity only on a Multi-Function Printer.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        [EnumMember]
        MFPOnly = 32,

        /// <summary>
        /// User can launch the activity only on a Multi-Function Printer without requiring a password.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        [EnumMember]
        MFPOnlyNoPasswordRequired = 64,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AllocateToGroup = Allocate,
        [EnumMember]
        AllowReallocation = Allocate,
        [EnumMember]
        CanResume = 512,
        [EnumMember]
        CanStart = 1024,
        [EnumMember]
        CanSuspend = 2048,
        [EnumMember]
        ConsolidatedSingleJob = SupportPartialCompletion,
        [EnumMember]
        ExportConnector = 8192,
        [EnumMember]
        IsMFPReady = 16384,
        [EnumMember]
        IsMFPReadyAssignment = 32768,
        [EnumMember]
        IsMFPReadyUI = 65536,
        [EnumMember]
        ManualMFPEnterUntilValid = 131072,
        [EnumMember]
        ManualMFPValidateUntilExit = 262144,
        [EnumMember]
        ManualMFPWatchAndWait = 524288,
        [EnumMember]
        PhoneReady = 4194304,
        [EnumMember]
        TabletReady = 8388608,
        [EnumMember]
        WatchReady = 16777216,
        [EnumMember]
        AllowUpdateStatus = 33554432,
    }
}
