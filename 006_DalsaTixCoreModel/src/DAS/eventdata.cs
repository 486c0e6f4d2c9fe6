/*
 * Holds an id and a language string, shaped for two serializers at once: XmlSerializer reads the
 * XmlAttribute markers and writes both values as attributes of one eventdata element, while
 * DataContractSerializer ignores those markers and writes them as child elements. The class
 * declares no constructor, so the compiler's public parameterless one serves both serializers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    using System.Runtime.Serialization;

    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class eventdata
    {
        /// <summary>
        /// A null id is left out of XmlSerializer output entirely, whereas DataContractSerializer
        /// writes it as a nil element.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string id { get; set; }

        /// <summary>
        /// Same dual mapping as id; renaming either property changes the attribute and element
        /// names on the wire.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string language { get; set; }
    }
}
