/*
 * Defines a container and its record type for a list of string mappings, to be read from and
 * written to XML by XmlSerializer or DataContractSerializer. Each stringmapping record carries
 * four independent string attributes: ControlId, Property, StringId and VarId.
 * localisedstringmappings holds these records as an array, and XmlSerializer writes each one as a
 * repeated child element with no wrapper. No code here looks entries up, removes duplicates or
 * checks that an id refers to anything, so all such rules belong to the consumer.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Contains stringmapping object.
    /// </summary>
    /// <remarks>
    /// Class stringmapping.
    /// </remarks>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class stringmapping
    {
        /// <summary>
        /// Gets or sets ControlId.
        /// </summary>
        /// <remarks>
        /// Property ControlId.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string ControlId
        {
            // All four members are XML attributes on a stringmapping element. Matching is
            // case-sensitive, and an attribute missing from the XML leaves its property null.
            get;
            // A null ControlId is simply left out on write, so a record written with it unset
            // reads back with it still null.
            set;
        }

        /// <summary>
        /// Gets or sets Property.
        /// </summary>
        /// <remarks>
        /// Property Property.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string Property
        {
            // A property named Property is legal C#. In XML it appears as an attribute named
            // Property on each mapping element.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets StringId.
        /// </summary>
        /// <remarks>
        /// Property StringId.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string StringId
        {
            // Nothing requires StringId to be unique. Two entries with the same value, or with the
            // same ControlId and Property, are both kept in the array in document order.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets VarId.
        /// </summary>
        /// <remarks>
        /// Property VarId.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlAttribute]
        public string VarId
        {
            // VarId can be present or absent independently of the others. The class has no rule
            // that a mapping needs both StringId and VarId.
            get;
            set;
        }
    }

    /// <summary>
    /// This container's only member is the stringmapping array. When XmlSerializer writes it
    /// without an XmlRoot override, the lowercase class name is also the root element name.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class localisedstringmappings
    {
        /// <summary>
        /// Gets or sets stringmapping.
        /// </summary>
        /// <remarks>
        /// Property stringmapping.
        /// </remarks>
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public stringmapping[] stringmapping
        {
            // XmlElement on an array flattens it: items appear as repeated stringmapping elements
            // directly inside the container, with no wrapper element. The element name comes from
            // the property name, which here matches the item type name.
            get;
            // The property has no initializer, so a new container starts with a null array.
            // Callers that iterate over it must allow for null, and a null array writes no child
            // elements.
            set;
        }
    }
}
