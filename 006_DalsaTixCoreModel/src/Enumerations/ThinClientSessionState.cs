/*
 * How a thin client session ended; Completed is 0, the default value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ThinClientSessionState
    {
        [EnumMember]
        Completed = 0,
        [EnumMember]
        Canceled = 1,
        [EnumMember]
        TimedOut = 2
    }
}
