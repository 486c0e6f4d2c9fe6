namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines work queuetypesettingsclass.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class workqueuetypesettings
    {
        /// <summary>
        /// Gets or sets userchangeable.
        /// </summary>
        /// <value>The userchangeable.</value>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string userchangeable { get; set; }

        /// <summary>
        /// Gets or sets work queuetype.
        /// </summary>
        /// <value>The work queuetype.</value>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string workqueuetype { get; set; }
    }
}
