/*
 * Holds one group of mapping entries tagged with a source string and a target string. Its shape
 * lets it round-trip through both XmlSerializer, which reads the Xml attributes, and
 * DataContractSerializer, which reads DataContract and DataMember. The class has no logic of its
 * own; processreturndata carries an array of these.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// No constructor is declared, so the implicit public parameterless one is what XmlSerializer
    /// uses to create instances. The lowercase class name is also the default root element name
    /// when an instance is serialized on its own.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    public class datatocontrols
    {
        /// <summary>
        /// With an explicit element name on an array, XmlSerializer writes each entry as a sibling
        /// mapping element directly inside this element, with no wrapping array element. A null
        /// array writes nothing.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("mapping", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        public mapping[] mapping { get; set; }

        /// <summary>
        /// Written as a source attribute; a null value is left out of the XML rather than written
        /// empty, and an absent attribute reads back as null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        public string source { get; set; }

        /// <summary>
        /// Handled the same way as source. No explicit name is given, so renaming either property
        /// also renames its XML attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        public string target { get; set; }
    }
}
