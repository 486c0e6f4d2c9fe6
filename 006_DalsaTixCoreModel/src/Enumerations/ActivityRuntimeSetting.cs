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
        AllocateToGroup = Allocate,
        AllowReallocation = Allocate,
        CanResume = 512,
        CanStart = 1024,
        CanSuspend = 2048,
        ConsolidatedSingleJob = SupportPartialCompletion,
        ExportConnector = 8192,
        IsMFPReady = 16384,
        IsMFPReadyAssignment = 32768,
        IsMFPReadyUI = 65536,
        ManualMFPEnterUntilValid = 131072,
        ManualMFPValidateUntilExit = 262144,
        ManualMFPWatchAndWait = 524288,
        PhoneReady = 4194304,
        TabletReady = 8388608,
        WatchReady = 16777216,
        [EnumMember]
        AllowUpdateStatus = 33554432,
    }
}
