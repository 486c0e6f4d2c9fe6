using System.Runtime.Serialization;
using System.Resources;
using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Explicit values 0 to 5 run from most to least access by number; the descriptions are
    /// lowercase display text.
    /// </summary>
    [DataContract]
    public enum PermissionType
    {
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
        Read = ReadOnly,
        // Members the repositories (017, 037, 054) name.
        ALLOW_ACCESS = 7,
        All = 8,
        Allow = 9,
        Deny = 10,
        Full = FullControl,
        Granted = 12,
        InformallyShared = 13,
        List = 14,
        ModifyAny = 15,
        NotSet = 16,
        OnlineLearning = 17,
        Owner = 18,
        Promote = 19,
        Revoke = 21,
        SubscriberAccess = 22,
        SuperUser = 23,
        Access = 24,
        Add = 25,
        Admin = 26,
        Administer = 27,
        AllowFullControl = 28,
        AllowWithOverride = 29,
        Allowed = 30,
        Authenticate = 31,
        BrowseContent = 32,
        Change = 33,
        CheckedOut = 34,
        Checkin = 35,
        CommitChange = 36,
        Configure = 37,
        Create = 38,
        DENY = 39,
        Default = 40,
        Delete = 41,
        Designer = 42,
        EXECUTE = 43,
        Edit = 44,
        Execute = 45,
        Export = 46,
        GeneralUsage = 47,
        InitialValue = 48,
        Invalid = 49,
        LogOn = 50,
        LoggedOnResources = 51,
        Manage = 52,
        ManageSystemConfiguration = 53,
        Minimum = 54,
        Modify = 55,
        NONE = 56,
        NonAccess = 57,
        READ = 58,
        ReadAccessEntry = 61,
        Save = 62,
        See = 63,
        Set = 64,
        Undefined = 65,
        Unknown = 66,
        Update = 67,
        View = 68,
        Write = 69,
        WritePermission = 70,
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
        [EnumMember]
        ViewAndModify = 79,
    }

   
}
