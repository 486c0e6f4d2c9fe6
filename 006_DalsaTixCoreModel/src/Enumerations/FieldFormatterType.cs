/*
 * Field formatter kinds Date 0, Amount 1, Percentage 2 and BusinessRule 3. Custom is another name
 * for BusinessRule, and None is 7, not 0.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum FieldFormatterType
    {
        [EnumMember]
        Date = 0,
        [EnumMember]
        Amount,
        [EnumMember]
        Percentage,
        [EnumMember]
        BusinessRule,
        [EnumMember]
        Custom = BusinessRule,
        [EnumMember]
        None = 7,
    }
}
