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
        XMLString
    }
}
