namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// This class represents the model for option.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class option
    {
        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// Gets or sets the text of the control.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string text { get; set; }

        /// <summary>
        /// Gets or sets the value of the control.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is selected.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public bool selected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the selected is specified.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public bool selectedSpecified { get; set; }

        /// <summary>
        /// Gets or sets the id of the control.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string id { get; set; }
    }
}
