/*
 * Defines plain data classes for calculation rules, display settings and event-firing conditions,
 * shaped to be written and read by both XmlSerializer and DataContractSerializer. A
 * calculationrule holds an ordered array of calculationelement items plus identifying attributes,
 * and an eventfiringrule holds an ordered array of condition items; displaysetting stands on its
 * own. Every member is an auto-property with no checks, so any string, including null, passes
 * through unchanged and its meaning is left to whatever code reads these objects. CODE_ANALYSIS is
 * defined so the compiler keeps the SuppressMessage attributes, which are conditional on that
 * symbol and would otherwise be dropped.
 */
#define CODE_ANALYSIS

namespace DalsaTix.Core.Model.DAS
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// One step of a calculation, with each of its parts kept as a separate string. The
    /// DataContract attribute gives no Name, Namespace or member Order. DataContractSerializer
    /// therefore names the contract calculationelement, in a namespace derived from
    /// DalsaTix.Core.Model.DAS, and writes members alphabetically: endparenthesis, fieldtype,
    /// operator, source, startparenthesis, type, value. Renaming a property changes its XML element
    /// name and its place in that order, so documents already stored would no longer map onto it.
    /// </summary>
    [DataContractAttribute]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class calculationelement
    {
        /// <summary>
        /// Unqualified form makes XmlSerializer write this element without a namespace prefix, even
        /// when the parent element carries one. IsNullable is not set, so a null value is left out
        /// of XmlSerializer output, and reading a document without the element leaves the property
        /// null.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string startparenthesis
        {
            // Both accessors must stay public, because XmlSerializer only handles public
            // read-write properties like this one; a private setter would silently drop the member
            // from XML.
            get;
            set;
        }

        /// <summary>
        /// Both this class and condition declare members called source, value, operator, type,
        /// fieldtype and the two parenthesis fields, but the classes share no base type, so a
        /// change made to one is not picked up by the other.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string source
        {
            get;
            set;
        }

        /// <summary>
        /// Held as text. The class does no parsing, so a numeric-looking value such as 12.5 stays
        /// the string "12.5" until a consumer converts it, and an invalid number is only noticed at
        /// that point.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string value
        {
            get;
            set;
        }

        /// <summary>
        /// The @ prefix only lets the C# keyword serve as an identifier; the serialized XML element
        /// and the data member are both named operator, without the @.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string @operator
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing in this class checks that start and end parenthesis values balance across the
        /// elements of a rule; an unbalanced array serializes and deserializes without error.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string endparenthesis
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string type
        {
            get;
            set;
        }

        /// <summary>
        /// Kept apart from type as a second free-text field; neither value is checked against a
        /// fixed list here.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string fieldtype
        {
            get;
            set;
        }
    }

    [DataContractAttribute]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class calculationrule
    {
        /// <summary>
        /// With an explicit element name on an array, XmlSerializer writes each item as its own
        /// calculationelements element directly under the rule, with no wrapping element. For
        /// example, two items produce two sibling calculationelements elements, each holding that
        /// item's child elements. A null array writes nothing. Items are written and read back in
        /// array order, which keeps the sequence of parentheses and operators intact.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute("calculationelements", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public calculationelement[] calculationelements
        {
            get;
            set;
        }

        /// <summary>
        /// A non-nullable bool, so it starts as false and XmlSerializer always writes it, as false
        /// when never set. When reading, a missing element leaves false. Present text must be a
        /// valid XML Schema boolean such as true, false, 1 or 0, or deserialization fails.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public bool autogenerated
        {
            get;
            set;
        }

        /// <summary>
        /// Written as an attribute by XmlSerializer; a null string omits the attribute entirely
        /// rather than writing an empty one.
        /// </summary>
        [DataMemberAttribute()]
        [XmlAttributeAttribute()]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string calculatedfieldid
        {
            get;
            set;
        }

        /// <summary>
        /// In calculationrule, id is an XML attribute, whereas displaysetting and condition write
        /// their id as a child element. The same name therefore maps to different XML shapes
        /// depending on the class.
        /// </summary>
        [DataMemberAttribute()]
        [XmlAttributeAttribute()]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string id
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlAttributeAttribute()]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string description
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds one setting identified by id, with all three members written as child elements. It has
    /// no reference to the rule classes in this file, so nothing here ties a display setting to a
    /// rule. Like every class here, it relies on the implicit public parameterless constructor,
    /// which XmlSerializer requires. Adding a constructor with parameters and no parameterless one
    /// would stop XmlSerializer from handling the type.
    /// </summary>
    [DataContractAttribute]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class displaysetting
    {
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string id
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as a single string whatever the setting is, so structured values must be encoded
        /// into and decoded from text by the caller.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string setting
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string controltype
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One entry of an event-firing rule. It carries the same expression parts as
    /// calculationelement plus id and logicalop. Its DataContractSerializer order is alphabetical:
    /// endparenthesis, fieldtype, id, logicalop, operator, source, startparenthesis, type, value.
    /// DataContractSerializer does not run constructors when it reads, so any field initializer or
    /// constructor logic added here would be skipped for deserialized instances.
    /// </summary>
    [DataContractAttribute]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class condition
    {
        /// <summary>
        /// Same unqualified, null-omitting element mapping as the other string members here. A
        /// document that omits the element yields null rather than an empty string, so readers must
        /// handle both.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string startparenthesis
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string id
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string @operator
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string value
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string source
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string endparenthesis
        {
            get;
            set;
        }

        /// <summary>
        /// Free text with no restriction to a fixed set of operators. Nothing here requires it to
        /// be empty on the last condition of an array or set on the others.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string logicalop
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string type
        {
            // type and fieldtype are separate strings, and this class does not check that they
            // agree with each other.
            get;
            set;
        }

        [DataMemberAttribute()]
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string fieldtype
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Only wraps an ordered array of condition objects. Because it defines no other members, an
    /// instance with a null array serializes under XmlSerializer to an empty eventfiringrule
    /// element.
    /// </summary>
    [DataContractAttribute]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class eventfiringrule
    {
        /// <summary>
        /// The explicit name condition matches the property name, so each item becomes a repeated
        /// condition element directly under eventfiringrule with no wrapper. The property shares
        /// its name with its element type, which C# allows: in type positions the name resolves to
        /// the class, and in expressions it resolves to this property. Renaming either one alters
        /// XML element names, which breaks existing documents.
        /// </summary>
        [DataMemberAttribute()]
        [XmlElementAttribute("condition", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public condition[] condition
        {
            get;
            set;
        }
    }
}
