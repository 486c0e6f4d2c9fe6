namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Element Position2.
    /// </summary>
    [DataContract]
    public enum XmlElementPosition2
    {
        /// <summary>
        /// The expression.
        /// </summary>
        [EnumMember]
        Expression = 0,

        /// <summary>
        /// The expression type.
        /// </summary>
        [EnumMember]
        ExpressionType = 1,

        /// <summary>
        /// The namespace.
        /// </summary>
        [EnumMember]
        Namespace = 2,

        /// <summary>
        /// The use schema.
        /// </summary>
        [EnumMember]
        UseSchema = 3,

        /// <summary>
        /// The schema.
        /// </summary>
        [EnumMember]
        Schema = 4,

        /// <summary>
        /// The original xml.
        /// </summary>
        [EnumMember]
        OriginalXml = 5
    }
}
