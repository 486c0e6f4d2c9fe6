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
        Full = 11,
        Granted = 12,
        InformallyShared = 13,
        List = 14,
        ModifyAny = 15,
        NotSet = 16,
        OnlineLearning = 17,
        Owner = 18,
        Promote = 19,
        Readonly = 20,
        Revoke = 21,
        SubscriberAccess = 22,
        SuperUser = 23,
        [EnumMember]
        Execute = 24,
    }

   
}
