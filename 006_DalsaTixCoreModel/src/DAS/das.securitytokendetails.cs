/*
 * Wraps a single string, securitytokenid, in a data object with no checks or behaviour of its own.
 * Both DataContractSerializer and XmlSerializer can read and write it.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The contract name and the XmlSerializer root element take the class name unchanged, so
    /// renaming the class changes both.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class securitytokendetails
    {
        /// <summary>
        /// The id is stored and returned exactly as given. It stays null when the element is
        /// missing, and no length or format rule is applied.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string securitytokenid { get; set; }
    }
}
