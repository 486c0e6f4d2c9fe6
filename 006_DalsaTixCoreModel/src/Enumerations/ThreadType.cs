/*
 * Thread kinds; AutoActivityThread is 0, the default value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ThreadType
    {
        [EnumMember]
        AutoActivityThread = 0,
        [EnumMember]
        JobThread = 1
    }
}
