/*
 * Names the value type a JSON expression returns, numbered by position from None at 0 to Single at
 * 16. Pairs that look alike are separate values: Bool and Boolean, Long and Int64, Short and
 * Int16, Float and Single.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;


    /// <summary>
    /// Return type of the Json Expression
    /// </summary>
    [DataContract]
    public enum JsonExpressionVarReturnType
    {
        [EnumMember]
        None,
        [EnumMember]
        Bool,
        [EnumMember]
        Byte,
        [EnumMember]
        Currency,
        [EnumMember]
        Date,
        [EnumMember]
        Decimal,
        [EnumMember]
        Double,
        [EnumMember]
        Float,
        [EnumMember]
        Long,
        [EnumMember]
        Short,
        [EnumMember]
        String,
        [EnumMember]
        Boolean,
        [EnumMember]
        DateTimeYear,
        [EnumMember]
        Int16,
        [EnumMember]
        Int64,
        [EnumMember]
        MonetaryCurrency,
        [EnumMember]
        Single,
        
    }
}
