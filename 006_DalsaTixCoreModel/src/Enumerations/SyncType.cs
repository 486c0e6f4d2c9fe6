/*
 * Synchronisation modes numbered 0 to 10 without gaps. CreateNewJobSync is 0 and so the default
 * value; No (5) and Nosync (7) are separate values, not aliases.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SyncType
    {
        [EnumMember]
        CreateNewJobSync = 0,
        [EnumMember]
        CreateNewJobAsync = 1,
        [EnumMember]
        EmbeddedSTNode = 2,
        [EnumMember]
        NonSTEvaluate = 3,
        [EnumMember]
        CreateSubJobSync = 4,
        [EnumMember]
        No = 5,
        [EnumMember]
        Node = 6,
        [EnumMember]
        Nosync = 7,
        [EnumMember]
        PreSynchronous = 8,
        [EnumMember]
        Prototype = 9,
        [EnumMember]
        SynchronousProcess = 10,
    }
}
