namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Xml Action On.
    /// </summary>
    [DataContract]
    public enum XmlActionOn
    {
        /// <summary>
        /// The node.
        /// </summary>
        [EnumMember]
        Node,

        /// <summary>
        /// The attribute.
        /// </summary>
        [EnumMember]
        Attribute,

        /// <summary>
        /// The original XML.
        /// </summary>
        [EnumMember]
        XMLString,


        /// <summary>
        /// The current node (the activity's name).
        /// </summary>
        [EnumMember]
        CurrentNode = Node,

        /// <summary>
        /// The attribute value (the activity's name).
        /// </summary>
        [EnumMember]
        AttributeValue = Attribute,

        /// <summary>
        /// The source value as XML (the activity's name).
        /// </summary>
        [EnumMember]
        SourceValueAsXml = XMLString
    }
}
