using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Explicit values keep the stored mapping kind stable.
    /// </summary>
    [DataContract]
    public enum ResponseMappingType
    {
        [EnumMember]
        Variable=0,
        [EnumMember]
        Expression=1,
        // Other names of the members above, which callers use.
        ExpressionEvaluator = Expression,
        Field = Variable
    }
}
