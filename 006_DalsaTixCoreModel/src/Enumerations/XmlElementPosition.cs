namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Element Position.
    /// </summary>
    [DataContract]
    public enum XmlElementPosition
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
        /// The node value.
        /// </summary>
        [EnumMember]
        NodeValue = 2,

        /// <summary>
        /// The expression type.
        /// </summary>
        [EnumMember]
        ExpressionType = 3,

        /// <summary>
        /// The namespace.
        /// </summary>
        [EnumMember]
        Namespace = 4,

        /// <summary>
        /// The use schema.
        /// </summary>
        [EnumMember]
        UseSchema = 5,

        /// <summary>
        /// The schema.
        /// </summary>
        [EnumMember]
        Schema = 6,

        /// <summary>
        /// The original xml.
        /// </summary>
        [EnumMember]
        OriginalXml = 7
    }
}
