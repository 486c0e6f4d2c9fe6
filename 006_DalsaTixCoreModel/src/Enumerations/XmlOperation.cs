namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Operation.
    /// </summary>
    [DataContract]
    public enum XmlOperation
    {
        /// <summary>
        /// The add node.
        /// </summary>
        [EnumMember]
        AddNode,

        /// <summary>
        /// The add XML.
        /// </summary>
        [EnumMember]
        AddXML,

        /// <summary>
        /// The add attribute.
        /// </summary>
        [EnumMember]
        AddAttribute,

        /// <summary>
        /// The delete node.
        /// </summary>
        [EnumMember]
        DeleteNode,

        /// <summary>
        /// The delete attribute.
        /// </summary>
        [EnumMember]
        DeleteAttribute,

        /// <summary>
        /// The modify node.
        /// </summary>
        [EnumMember]
        ModifyNode,

        /// <summary>
        /// The modify attribute.
        /// </summary>
        [EnumMember]
        ModifyAttribute
    }
}
