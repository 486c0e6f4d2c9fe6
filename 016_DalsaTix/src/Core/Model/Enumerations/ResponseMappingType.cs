/*
 * Chooses whether a response maps to a Variable (0) or an Expression (1).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ResponseMappingType
    {
        [EnumMember]
        Variable=0,
        [EnumMember]
        Expression=1,
    }
}
