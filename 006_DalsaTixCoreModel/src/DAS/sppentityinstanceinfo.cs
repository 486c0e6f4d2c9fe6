namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Galtarix.TaldeRo.Common;
    using Galtarix.TaldeRo.DocumentServices;

    /// <summary>
    /// SPP entity instance information.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class sppentityinstanceinfo
    {
        /// <summary>
        /// Gets or sets entity id
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string entityid { get; set; }

        /// <summary>
        /// Gets or sets mapping details
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public mappingdetails entityInstanceid { get; set; }

        /// <summary>
        /// Gets or sets forecolor
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string forecolor { get; set; }

        /// <summary>
        /// Gets or sets backcolor
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string backcolor { get; set; }

        /// <summary>
        /// Gets or sets readonlyinstance
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool readonlyinstance { get; set; }

        /// <summary>
        /// Gets or sets readonlyfields
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool readonlyfields { get; set; }

        /// <summary>
        /// Gets or sets AllowAdd
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public bool AllowAdd { get; set; }

        /// <summary>
        /// Gets or sets AllowUpdate
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool AllowUpdate { get; set; }

        /// <summary>
        /// Gets or sets AllowDelete
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool AllowDelete { get; set; }
    }

    /// <summary>
    /// define margin
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class margin
    {
        /// <summary>
        /// Gets or sets left
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double left { get; set; }

        /// <summary>
        /// Gets or sets right
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double right { get; set; }

        /// <summary>
        /// Gets or sets top
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double top { get; set; }

        /// <summary>
        /// Gets or sets bottom
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public double bottom { get; set; }
    }

    /// <summary>
    /// define sectionheader
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class sectionheader
    {
        /// <summary>
        /// Gets or sets font
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public font font { get; set; }

        /// <summary>
        /// Gets or sets forecolour
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string forecolour { get; set; }

        /// <summary>
        /// Gets or sets backgroundcolour
        /// </summary>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string backgroundcolour { get; set; }
    }
}
