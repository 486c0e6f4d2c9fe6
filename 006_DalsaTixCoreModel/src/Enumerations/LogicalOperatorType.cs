/*
 * Joins conditions with And, which is 0 and the default, or with Or, which is 1.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LogicalOperatorType
    {
        [EnumMember]
        And,
        [EnumMember]
        Or
    }

    
}
