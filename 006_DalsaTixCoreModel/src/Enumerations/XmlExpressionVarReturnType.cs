namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Variable Return Type.
    /// </summary>
    [DataContract]
    public enum XmlExpressionVarReturnType
    {
        /// <summary>
        /// The none.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// The bool.
        /// </summary>
        [EnumMember]
        Bool = 1,

        /// <summary>
        /// The byte.
        /// </summary>
        [EnumMember]
        Byte = 2,

        /// <summary>
        /// The currency.
        /// </summary>
        [EnumMember]
        Currency = 3,

        /// <summary>
        /// The date.
        /// </summary>
        [EnumMember]
        Date = 4,

        /// <summary>
        /// The decimal.
        /// </summary>
        [EnumMember]
        Decimal = 5,

        /// <summary>
        /// The double.
        /// </summary>
        [EnumMember]
        Double = 6,

        /// <summary>
        /// The float.
        /// </summary>
        [EnumMember]
        Float = 7,

        /// <summary>
        /// The long.
        /// </summary>
        [EnumMember]
        Long = 8,

        /// <summary>
        /// The short.
        /// </summary>
        [EnumMember]
        Short = 9,

        /// <summary>
        /// The string.
        /// </summary>
        [EnumMember]
        String = 10,

        /// <summary>
        /// The text.
        /// </summary>
        [EnumMember]
        Text = 19,

        /// <summary>
        /// The XML
        /// </summary>
        [EnumMember]
        Xml = 11,
    }
}
