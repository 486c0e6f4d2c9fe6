/*
 * Current or a specific supervisor; an unset value reads as Current.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SupervisorType
    {
        [EnumMember]
        Current = 0,
        [EnumMember]
        Specific = 1
    }
}
