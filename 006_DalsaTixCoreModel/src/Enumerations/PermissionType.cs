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
        Access = 7,
        Add = 8,
        Admin = 9,
        Administer = 10,
        Allow = 11,
        AllowFullControl = 12,
        AllowWithOverride = 13,
        Allowed = 14,
        Authenticate = 15,
        BrowseContent = 16,
        Change = 17,
        CheckedOut = 18,
        Checkin = 19,
        CommitChange = 20,
        Configure = 21,
        Create = 22,
        DENY = 23,
        Default = 24,
        Delete = 25,
        Deny = 26,
        Designer = 27,
        EXECUTE = 28,
        Edit = 29,
        Execute = 30,
        Export = 31,
        GeneralUsage = 32,
        InitialValue = 33,
        Invalid = 34,
        LogOn = 35,
        LoggedOnResources = 36,
        Manage = 37,
        ManageSystemConfiguration = 38,
        Minimum = 39,
        Modify = 40,
        NONE = 41,
        NonAccess = 42,
        NotSet = 43,
        READ = 44,
        READ_ONLY = 45,
        READ_WRITE = 46,
        ReadAccessEntry = 47,
        Save = 48,
        See = 49,
        Set = 50,
        Undefined = 51,
        Unknown = 52,
        Update = 53,
        View = 54,
        Write = 55,
        WritePermission = 56,
        create = 57,
    }

   
}
