/*
 * Email priority values: Normal is 0 and so the default, followed by Low 1, High 2 and Dynamic 3.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EmailPriority
    {
        [EnumMember]
        Normal = 0,
        [EnumMember]
        Low = 1, 
        [EnumMember]
        High = 2, 
        [EnumMember]
        Dynamic = 3,
    }
}
