/*
 * Comparison operators sent by name; GreaterThan is 0, the default.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    [System.Runtime.Serialization.DataContract]
    public enum DocumentConversionOperatorType
    {
        [System.Runtime.Serialization.EnumMember]
        GreaterThan,

        [System.Runtime.Serialization.EnumMember]
        LessThan,
        /// <summary>
        /// A case-sensitive parse needs EQUALS in capitals.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        EQUALS,
    }
}
