/*
 * Holds six strings describing a custom property: assembly name, namespace, tag prefix, title
 * text, add-in name and assembly file path. It has no logic of its own and only stores what
 * callers assign, with no validation, trimming or path checks. Each property is exposed to two
 * serializers at once. The data contract serializer picks them up through DataMember, and the
 * XmlSerializer writes each one as an XML attribute named exactly like the property.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// DataContract with no Name or Namespace takes the contract name from the class name and the
    /// contract namespace from the CLR namespace, so renaming or moving the class changes the
    /// serialized contract. The SuppressMessage attributes only silence code analysis and do
    /// nothing at run time.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class custompropertyinfo
    {
        /// <summary>
        /// No member sets an Order, so the data contract serializer writes them alphabetically:
        /// addinname, assemblyname, assemfilepath, customnamespace, tagprefix, titletext.
        /// XmlAttribute with no name uses the property name as the attribute name, and a null value
        /// makes the XmlSerializer omit the attribute, which reads back as null.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string assemblyname { get; set; }

        /// <summary>
        /// Only simple types such as string can be mapped to an XML attribute, so changing this to
        /// a complex type would make the XmlSerializer fail when it builds its mapping for the
        /// class.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string customnamespace { get; set; }

        /// <summary>
        /// The prefix is stored as given; nothing here checks that it is a legal XML prefix or that
        /// it is non-empty.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tagprefix { get; set; }

        /// <summary>
        /// Attribute values are escaped on write, so title text containing quotes, angle brackets
        /// or ampersands round-trips unchanged through the XmlSerializer.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string titletext { get; set; }

        /// <summary>
        /// The data contract serializer ignores XmlAttribute and writes this as a child element, so
        /// the same object produces differently shaped XML depending on which serializer is used.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string addinname { get; set; }

        /// <summary>
        /// The path is plain text; nothing resolves, normalises or checks it, so relative and
        /// absolute forms pass through exactly as assigned.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string assemfilepath { get; set; }
    }
}
