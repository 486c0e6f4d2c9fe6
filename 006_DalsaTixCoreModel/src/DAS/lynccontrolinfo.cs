/*
 * Holds five display settings for one control, a sipaddress string, two color strings and two
 * integers, mapped for both XmlSerializer and DataContractSerializer. Form = Unqualified makes
 * XmlSerializer write each element without a namespace, even when the parent element has one.
 * XmlSerializer follows declaration order, while DataContractSerializer, with no Order set, sorts
 * alphabetically: backcolor, forecolor, lynccontroltype, lyncphotoimagemode, sipaddress. Because
 * the two orders differ, XML written by one serializer does not match the element order the other
 * expects.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.DAS
{
   [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class lynccontrolinfo
    {
        /// <summary>
        /// Stored as given; nothing here checks the string's format, and null is allowed.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public string sipaddress { get; set; }

        /// <summary>
        /// A plain int rather than an enum, so any integer round-trips unchecked; an absent element
        /// deserializes to 0.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public int lynccontroltype { get; set; }

        /// <summary>
        /// Colors are free-form strings; no parsing or format check happens in this class.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public string forecolor { get; set; }

        /// <summary>
        /// Handled the same way as forecolor; the two are independent, so setting one leaves the
        /// other null.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public string backcolor { get; set; }

        /// <summary>
        /// Like lynccontroltype, any int is accepted, and a missing value reads back as 0.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public int lyncphotoimagemode { get; set; }
    }
}
