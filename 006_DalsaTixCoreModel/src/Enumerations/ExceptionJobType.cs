/*
 * Kind of exception job (none, server or process) as a data contract enum fixed at 0 to 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExceptionJobType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Server = 1,
        [EnumMember]
        Process = 2
    }
}
