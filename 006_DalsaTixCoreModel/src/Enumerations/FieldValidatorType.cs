using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// RegularExpression = 0 is the default; the other members number implicitly up to Standard =
    /// 3.
    /// </summary>
    [DataContract]
    public enum FieldValidatorType
    {
        [EnumMember]
        RegularExpression = 0, 
        [EnumMember]
        BusinessRule, 
        [EnumMember]
        Date, 
        [EnumMember]
        Standard,
        // Names the repositories (017, 037, 054) give the date and the standard (number range) validator.
        [EnumMember]
        DateRange = Date,
        [EnumMember]
        NumberRange = Standard,
    }
}
