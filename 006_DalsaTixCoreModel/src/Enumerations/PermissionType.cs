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
        [EnumMember]
        Execute = 7
    }

   
}
