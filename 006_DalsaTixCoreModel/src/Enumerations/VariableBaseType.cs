using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration type for variable base type
    /// </summary>
    [DataContract]
    public enum VariableBaseType
    {
        /// <summary>
        /// Simple variable type
        /// </summary>
        [EnumMember]
        Simple,

        /// <summary>
        /// Complex variable type
        /// </summary>
        [EnumMember]
        Complex,

        /// <summary>
        /// XmlExpression variable type
        /// </summary>
        [EnumMember]
        XmlExpression,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        NormalVariable,
        [EnumMember]
        StringVariable,
        [EnumMember]
        XmlDocVariable,
        [EnumMember]
        Parameter,
    }
}
