/*
 * Data-contract permission levels plus many named rights. FullControl to LimitedToOnlineLearning
 * (0 to 5) carry Description text and None is 6. The remaining members mix aliases of those levels
 * with pinned values up to 79, plus Execute at -1. Because many names share a number, a stored
 * integer keeps only the level, and converting it back to a name may return any of its aliases.
 */
using System.Runtime.Serialization;
using System.Resources;
using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PermissionType
    {
        /// <summary>
        /// FullControl's 0 is also the value of All, Allow, ALLOW_ACCESS, Full, SuperUser,
        /// CheckedOut and Delete, so a test for FullControl is true for each of them.
        /// </summary>
        [EnumMember]
        [Description("full control")]
        FullControl = 0,

        [EnumMember]
        [Description("read write")]
        ReadWrite = 1,

        [EnumMember]
        [Description("read only")]
        ReadOnly = 2,

        [EnumMember]
        [Description("no access")]
        NoAccess = 3,

        [EnumMember]
        [Description("has access")]
        HasAccess = 4,

        [EnumMember]
        [Description("limited to online learning")]
        LimitedToOnlineLearning = 5,
        [EnumMember]
        None = 6,
        /// <summary>
        /// Read aliases ReadOnly (2), as List and View do, while READ further down is a separate
        /// value, 58.
        /// </summary>
        [EnumMember]
        Read = ReadOnly,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ALLOW_ACCESS = Allow,
        [EnumMember]
        All = FullControl,
        /// <summary>
        /// ALLOW_ACCESS above refers forward to Allow, which C# resolves within an enum, so both
        /// are FullControl's 0.
        /// </summary>
        [EnumMember]
        Allow = FullControl,
        /// <summary>
        /// Deny aliases NoAccess (3), while DENY further down is a separate value, 39.
        /// </summary>
        [EnumMember]
        Deny = NoAccess,
        [EnumMember]
        Full = FullControl,
        [EnumMember]
        Granted = 12,
        [EnumMember]
        InformallyShared = 13,
        [EnumMember]
        List = ReadOnly,
        [EnumMember]
        ModifyAny = 15,
        [EnumMember]
        NotSet = 16,
        [EnumMember]
        OnlineLearning = LimitedToOnlineLearning,
        [EnumMember]
        Owner = 18,
        /// <summary>
        /// Promote, Change, Modify and Write all alias ReadWrite (1).
        /// </summary>
        [EnumMember]
        Promote = ReadWrite,
        [EnumMember]
        Revoke = 21,
        [EnumMember]
        SubscriberAccess = 22,
        [EnumMember]
        SuperUser = FullControl,
        /// <summary>
        /// From Access at 24, new values are pinned one apart, and aliases among them take no
        /// number of their own, which leaves gaps such as 33 and 34, where Change and CheckedOut
        /// stand.
        /// </summary>
        [EnumMember]
        Access = 24,
        [EnumMember]
        Add = 25,
        [EnumMember]
        Admin = 26,
        [EnumMember]
        Administer = 27,
        [EnumMember]
        AllowFullControl = 28,
        [EnumMember]
        AllowWithOverride = 29,
        [EnumMember]
        Allowed = 30,
        [EnumMember]
        Authenticate = 31,
        [EnumMember]
        BrowseContent = 32,
        [EnumMember]
        Change = ReadWrite,
        [EnumMember]
        CheckedOut = FullControl,
        [EnumMember]
        Checkin = 35,
        [EnumMember]
        CommitChange = 36,
        [EnumMember]
        Configure = 37,
        [EnumMember]
        Create = 38,
        /// <summary>
        /// DENY (39) differs from Deny (3) only by case, and Enum.Parse is case-sensitive by
        /// default, so the two strings parse to different rights. The same holds for EXECUTE (43)
        /// and Execute (-1), NONE (56) and None (6), READ (58) and Read (2), and create (71) and
        /// Create (38).
        /// </summary>
        [EnumMember]
        DENY = 39,
        [EnumMember]
        Default = 40,
        /// <summary>
        /// Delete aliases FullControl, so the value 0 compares equal to Delete, and 41 has no
        /// member.
        /// </summary>
        [EnumMember]
        Delete = FullControl,
        [EnumMember]
        Designer = 42,
        [EnumMember]
        EXECUTE = 43,
        [EnumMember]
        Edit = 44,
        // The system resource's rights (SessionValidator.GetArtifactAccess), ahead of any token's as the first commit orders
        // them (QuickAppService.GetQuickApp refuses what follows Read); asked where any right will do (SessionValidator).
        [EnumMember]
        Execute = -1,
        /// <summary>
        /// Export resumes at 46 and 45 has no member, while Execute above, at -1, is the only
        /// negative value and sits below FullControl's 0 in any numeric comparison.
        /// </summary>
        [EnumMember]
        Export = 46,
        [EnumMember]
        GeneralUsage = 47,
        [EnumMember]
        InitialValue = 48,
        [EnumMember]
        Invalid = 49,
        [EnumMember]
        LogOn = 50,
        [EnumMember]
        LoggedOnResources = 51,
        [EnumMember]
        Manage = 52,
        [EnumMember]
        ManageSystemConfiguration = 53,
        [EnumMember]
        Minimum = 54,
        [EnumMember]
        Modify = ReadWrite,
        [EnumMember]
        NONE = 56,
        [EnumMember]
        NonAccess = 57,
        [EnumMember]
        READ = 58,
        /// <summary>
        /// ReadAccessEntry is pinned to 61, leaving 59 and 60 without a member after READ (58).
        /// </summary>
        [EnumMember]
        ReadAccessEntry = 61,
        [EnumMember]
        Save = 62,
        [EnumMember]
        See = 63,
        [EnumMember]
        Set = 64,
        [EnumMember]
        Undefined = 65,
        [EnumMember]
        Unknown = 66,
        [EnumMember]
        Update = 67,
        [EnumMember]
        View = ReadOnly,
        [EnumMember]
        Write = ReadWrite,
        [EnumMember]
        WritePermission = 70,
        [EnumMember]
        create = 71,
        [EnumMember]
        AssignedOnly = 72,
        [EnumMember]
        Denied = 73,
        [EnumMember]
        Grant = 74,
        [EnumMember]
        Noneset = 75,
        [EnumMember]
        Public = 76,
        [EnumMember]
        RoleInherited = 77,
        [EnumMember]
        TakePermission = 78,
        /// <summary>
        /// ViewAndModify, at 79, is the highest value, so a new member added here without an
        /// initializer would take 80.
        /// </summary>
        [EnumMember]
        ViewAndModify = 79,
    }

   
}
