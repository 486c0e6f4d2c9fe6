/*
 * Supervisor levels in which One to Ten equal their numbers 1 to 10; All is 0, the default value,
 * and None comes after Ten as 11.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SupervisorLevel
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        One = 1,
        [EnumMember]
        Two = 2,
        [EnumMember]
        Three = 3,
        [EnumMember]
        Four = 4,
        [EnumMember]
        Five = 5,
        [EnumMember]
        Six = 6,
        [EnumMember]
        Seven = 7,
        [EnumMember]
        Eight = 8,
        [EnumMember]
        Nine = 9,
        [EnumMember]
        Ten = 10,
        [EnumMember] None = 11,
    }
}
