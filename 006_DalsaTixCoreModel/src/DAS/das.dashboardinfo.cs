/*
 * Holds one dashboard record as a plain data object with three string values and one int, and no
 * logic of its own. It is shaped for two serializers at once. DataContractSerializer picks up only
 * the DataMember properties, while XmlSerializer reads the public properties and honours the
 * XmlElement forms. Each serializer ignores the other's attributes. Property names are used
 * unchanged as element names in both, so a rename changes the wire format on both paths.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// No Name is given on DataContract, so the contract name is the class name and its namespace
    /// comes from the CLR namespace. Renaming or moving the class therefore changes what the other
    /// side must send. The SuppressMessage attributes only silence code analysis and have no
    /// run-time effect.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class dashboardinfo
    {
        /// <summary>
        /// The Unqualified form makes XmlSerializer write this element with no namespace;
        /// DataContractSerializer ignores that setting. If the element is absent, the string stays
        /// null.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string dashboardid { get; set; }

        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string dashboardname { get; set; }

        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sessionid { get; set; }

        /// <summary>
        /// If incoming data leaves this out, it stays 0. Its element name is refreshinternval
        /// exactly as spelled here, which differs from the RefreshInterval element in
        /// reportviewerinfo, so values do not carry between the two by name.
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int refreshinternval { get; set; }
    }
}
