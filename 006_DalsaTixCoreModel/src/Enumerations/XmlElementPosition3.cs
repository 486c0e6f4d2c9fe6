namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Element Position3.
    /// </summary>
    [DataContract]
    public enum XmlElementPosition3
    {
        /// <summary>
        /// The expression.
        /// </summary>
        [EnumMember]
        Expression = 0,

        /// <summary>
        /// The node value.
        /// </summary>
        [EnumMember]
        NodeValue = 1,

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
