/*
 * Defines two data classes with no behaviour that XmlSerializer and DataContractSerializer map to
 * and from XML holding default style names for tables and tabs, plus one nested section entry.
 * controlstyles carries seven free-text style names as attributes on its own element and holds one
 * section object, written as a child element; section carries Header and Panel as attributes of
 * that child. For XmlSerializer the XML shape is controlstyles with attributes, containing one
 * section element with its two attributes. No member has an initializer or a check, so every value
 * starts as null, and any attribute or element missing from the XML stays null after reading.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Contains controlstyles object.
    /// </summary>
    /// <remarks>
    /// Class controlstyles.
    /// </remarks>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class controlstyles
    {
        /// <summary>
        /// Gets or sets section.
        /// </summary>
        /// <remarks>
        /// Property section.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public section section
        {
            // The XmlElement attribute with Unqualified form makes this a child element named
            // section that carries no namespace prefix. The string members below differ: they
            // become attributes on the controlstyles element itself.
            get;
            // Assigning null leaves the section child out of the next XmlSerializer write. Reading
            // XML that has no section element leaves this null, so code that reaches
            // section.Header or section.Panel must test for null first.
            set;
        }

        /// <summary>
        /// Gets or sets TableHeaderStyleDefault.
        /// </summary>
        /// <remarks>
        /// Property TableHeaderStyleDefault.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TableHeaderStyleDefault
        {
            // As an XmlAttribute this maps to an attribute named TableHeaderStyleDefault on the
            // controlstyles element. The match is by exact, case-sensitive name, so renaming the
            // property stops existing XML from filling it and changes what is written.
            get;
            // XmlSerializer does not write a null value as an attribute at all, but it writes an
            // empty string as an empty attribute. Null and empty therefore round-trip as different
            // values.
            set;
        }

        /// <summary>
        /// Gets or sets TableFrameStyleDefault.
        /// </summary>
        /// <remarks>
        /// Property TableFrameStyleDefault.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TableFrameStyleDefault
        {
            // No format is enforced here: any text, including text that names no known style, is
            // stored as given and left to the consumer to interpret. Under DataContractSerializer
            // the XmlAttribute marks are ignored, so the same members are written as child
            // elements instead, in alphabetical order because no DataMember Order is set.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TableSelectedRowStyleDefault.
        /// </summary>
        /// <remarks>
        /// Property TableSelectedRowStyleDefault.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TableSelectedRowStyleDefault
        {
            // Each style name here is independent of the others. Nothing in the class ties the
            // selected-row, alternate-row and default-row styles together or supplies a fallback
            // when one of them is missing.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TableRowAlternateStyleDefault.
        /// </summary>
        /// <remarks>
        /// Property TableRowAlternateStyleDefault.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TableRowAlternateStyleDefault
        {
            // Reading XML without this attribute leaves the property null rather than copying any
            // other row style, so a caller that wants a fallback must supply it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TableRowDefaultStyle.
        /// </summary>
        /// <remarks>
        /// Property TableRowDefaultStyle.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TableRowDefaultStyle
        {
            // Unlike its neighbours, this name ends in Style rather than StyleDefault. The XML
            // attribute uses exactly that spelling, so XML must write TableRowDefaultStyle for the
            // value to be read.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TabSelectedTabStyle.
        /// </summary>
        /// <remarks>
        /// Property TabSelectedTabStyle.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TabSelectedTabStyle
        {
            // The three Tab members follow the same pattern as the Table members: separate
            // attribute strings that XmlSerializer fills only when the matching attribute appears.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TabDefaultTabStyle.
        /// </summary>
        /// <remarks>
        /// Property TabDefaultTabStyle.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TabDefaultTabStyle
        {
            // Because there is no default value or validation, a controlstyles element that has
            // only some tab attributes yields an object where the missing ones are null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TabHoverTabStyle.
        /// </summary>
        /// <remarks>
        /// Property TabHoverTabStyle.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string TabHoverTabStyle
        {
            // The hover style is stored on its own. Nothing here makes it fall back to
            // TabDefaultTabStyle when it is absent.
            get;
            // Setting this to null removes the TabHoverTabStyle attribute from the next
            // XmlSerializer write.
            set;
        }
    }

    /// <summary>
    /// Contains section object.
    /// </summary>
    /// <remarks>
    /// Class section.
    /// </remarks>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class section
    {
        /// <summary>
        /// Gets or sets Header.
        /// </summary>
        /// <remarks>
        /// Property Header.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string Header
        {
            // Header becomes an attribute of the section child element, not of controlstyles, and
            // it is matched by the same case-sensitive name.
            get;
            // An empty string is written as an empty Header attribute, while null leaves the
            // attribute out entirely.
            set;
        }

        /// <summary>
        /// Gets or sets Panel.
        /// </summary>
        /// <remarks>
        /// Property Panel.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string Panel
        {
            // Panel, like Header, is free text with no check. A section element that has neither
            // attribute still produces a section object, just with both values null.
            get;
            set;
        }
    }
}
