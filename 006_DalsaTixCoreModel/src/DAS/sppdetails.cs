/*
 * Holds one record of process and node details as a serializable data class with no behaviour.
 * Text, int, double and bool values are written as unqualified child elements. Each of the three
 * value-type fields (nodeid, updateassocfile and islibitem) has a bool companion with the
 * Specified suffix, and version has one as well. XmlSerializer's naming convention uses that
 * companion to decide whether the paired field is written, and it sets the companion when the
 * field was present on read. DataContractSerializer has no such convention and writes every
 * DataMember, so it emits nodeid or version as 0 even when the matching flag is false.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Contains sppdetails object.
    /// </summary>
    /// <remarks>
    /// Class sppdetails.
    /// </remarks>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class sppdetails
    {
        /// <summary>
        /// Gets or sets processid.
        /// </summary>
        /// <remarks>
        /// Property processid.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string processid
        {
            // processid is a string, not a number, so any text is accepted on read. A missing
            // element leaves it null, and a null value is left out on write.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets processname.
        /// </summary>
        /// <remarks>
        /// Property processname.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string processname
        {
            // No link to processid is enforced: either one can be set without the other, and
            // neither is checked against anything.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets nodeid.
        /// </summary>
        /// <remarks>
        /// Property nodeid.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int nodeid
        {
            // Because int cannot be null, a missing nodeid element leaves 0, which looks the same
            // as a real 0 unless nodeidSpecified is checked. Text that is not a valid integer
            // makes deserialization fail with an exception.
            get;
            // Setting nodeid alone does not make it appear in XmlSerializer output;
            // nodeidSpecified must also be true.
            set;
        }

        /// <summary>
        /// Gets or sets nodeidSpecified.
        /// </summary>
        /// <remarks>
        /// Property nodeidSpecified.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public bool nodeidSpecified
        {
            // This is the presence flag for nodeid. For example, nodeid = 7 with nodeidSpecified =
            // false is written with no nodeid element, and reading that XML back gives 0.
            get;
            // When XmlSerializer reads a nodeid element it sets this to true. Otherwise the flag
            // keeps its default of false.
            set;
        }

        /// <summary>
        /// Gets or sets updateassocfile.
        /// </summary>
        /// <remarks>
        /// Property updateassocfile.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool updateassocfile
        {
            // The element accepts the xs:boolean forms true, false, 1 and 0. A missing element
            // leaves false, so absence and an explicit false look the same here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets updateassocfileSpecified.
        /// </summary>
        /// <remarks>
        /// Property updateassocfileSpecified.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public bool updateassocfileSpecified
        {
            // Keep this in step with updateassocfile: writing updateassocfile = true with this
            // flag false leaves the element out, and the reader then sees false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets version.
        /// </summary>
        /// <remarks>
        /// Property version.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public double version
        {
            // XmlSerializer writes the double in a culture-independent form: for example, 1.5 is
            // written as 1.5 even where the local decimal separator is a comma. A value written
            // with a comma fails to parse.
            get;
            // The value is held as a binary double, so a version written as 1.10 reads back as
            // 1.1. Code that compares versions as text cannot rely on trailing zeros surviving.
            set;
        }

        /// <summary>
        /// Gets or sets versionSpecified.
        /// </summary>
        /// <remarks>
        /// Property versionSpecified.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public bool versionSpecified
        {
            // Without this flag, a missing version element and an explicit 0 both give 0. Test
            // this flag rather than version == 0 to tell the two apart.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets islibitem.
        /// </summary>
        /// <remarks>
        /// Property islibitem.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool islibitem
        {
            // Like updateassocfile, a missing element leaves false, and it is written only when
            // islibitemSpecified is true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets islibitemSpecified.
        /// </summary>
        /// <remarks>
        /// Property islibitemSpecified.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public bool islibitemSpecified
        {
            // This flag follows the same pairing rule as the others: islibitem is written only
            // when it is true, and it becomes true on read only when an islibitem element was
            // present.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets assocfilename.
        /// </summary>
        /// <remarks>
        /// Property assocfilename.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string assocfilename
        {
            // The file name is stored as plain text with no path check. Nothing in this class
            // relates it to updateassocfile, so the flag and the name can disagree.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets nodename.
        /// </summary>
        /// <remarks>
        /// Property nodename.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string nodename
        {
            // nodename is a separate string from the numeric nodeid and is not checked against it.
            // Being a string, it needs no Specified partner: null is left out on write and stays
            // null when the element is missing.
            get;
            set;
        }
    }
}
