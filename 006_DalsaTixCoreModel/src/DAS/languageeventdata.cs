/*
 * Wraps an array of eventdata items. With the XmlElement marker, XmlSerializer writes each item as
 * its own eventdata element directly inside languageeventdata with no wrapper, so two items appear
 * as two sibling eventdata elements; DataContractSerializer instead writes one eventdata element
 * that holds the items.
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
    public class languageeventdata
    {
        /// <summary>
        /// The property returns the stored array itself, so changing an element through it changes
        /// this object.
        /// </summary>
        [XmlElement]
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public eventdata[] eventdata { get; set; }
    }
}
