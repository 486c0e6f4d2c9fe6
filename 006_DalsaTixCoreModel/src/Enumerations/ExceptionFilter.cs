/*
 * Exception scope values, ProcessOnly 0, ServerOnly 1 and Both 2, each with a DescriptionAttribute
 * equal to its name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExceptionFilter
    {
        [EnumMember]
        [Description("ProcessOnly")]
        ProcessOnly = 0,
        [EnumMember]
        [Description("ServerOnly")]
        ServerOnly = 1,
        [EnumMember]
        [Description("Both")]
        Both = 2,
        
    }
}
