namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Element Position4.
    /// </summary>
    [DataContract]
    public enum XmlElementPosition4
    {
        /// <summary>
        /// The expression.
        /// </summary>
        [EnumMember]
        Expression = 0,

        /// <summary>
        /// The node name.
        /// </summary>
        [EnumMember]
        NodeName = 1,

        /// <summary>
        /// The expression type.
        /// </summary>
        [EnumMember]
        ExpressionType = 2,

        /// <summary>
        /// The namespace.
        /// </summary>
        [EnumMember]
        Namespace = 3,

        /// <summary>
        /// The use schema.
        /// </summary>
        [EnumMember]
        UseSchema = 4,

        /// <summary>
        /// The schema.
        /// </summary>
        [EnumMember]
        Schema = 5,

        /// <summary>
        /// The original xml.
        /// </summary>
        [EnumMember]
        OriginalXml = 6
    }
}
