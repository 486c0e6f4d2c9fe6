/*
 * Holds one flat set of settings that DataContractSerializer and XmlSerializer can both turn into
 * XML and read back. DataMember marks the properties for the data-contract path, while XmlElement,
 * XmlArray and XmlAttribute shape the XmlSerializer output with unqualified, lower-case child
 * names. The type has no constructor, logic or validation, so strings that hold numbers, flags or
 * patterns are stored exactly as read, and any meaning is applied elsewhere. The two paths differ:
 * data-contract output orders members by ordinal name, writes null references as nil elements and
 * ignores the Xml attributes, whereas XmlSerializer follows declaration order, omits null
 * references and matches elements by name. The SuppressMessage attributes only affect code
 * analysis and change nothing at run time.
 */
namespace DalsaTix.Core.Model.DAS
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The Class properties.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "maxlength",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "allowmodify",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "StyleCop.CSharp.NamingRules",
        "SA1300:ElementMustBeginWithUpperCaseLetter",
        Justification = "arrayelement is a proper name for us.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1724:TypeNamesShouldNotMatchNamespaces",
        MessageId = "DalsaTix.Core.Model.DAS.properties",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "visible",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "tabname",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "regexpression",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "fieldtype",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "zindex",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "tooltip",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "staticdata",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "resizetofit",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "panelid",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "noshade",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "repeats",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "taborder",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "percentagewidth",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "maxvalue",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "minvalue",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "maxdate",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "mindate",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "checked",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "collapsed",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "collapsible",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "sectiontitle",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "minvalue",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "maxvalue",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "fieldformat",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "defaultvalue",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "cardinality",
        Justification = "we need to port Old code as it is, Hence no changes required.")]
    public class properties
    {
        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "type",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "type",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string type
        {
            // The auto-property has no backing logic, so the getter returns null until a value is
            // assigned or read in. XmlSerializer skips a null string on write and leaves it null
            // when the element is absent on read, while the data-contract path writes a nil
            // element. Casing and spacing are kept exactly as read, so comparisons against this
            // text depend entirely on the caller.
            get;
            // Any string is accepted, including empty text, which is a different stored state from
            // null and is written as an empty element rather than omitted.
            set;
        }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "format",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "format",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string format
        {
            // The value is kept as free text and checked against no list of formats. Under
            // XmlSerializer an empty element reads back as an empty string, not null, so "no
            // format" has two distinct stored forms. The element name is the lower-case property
            // name because neither attribute supplies a Name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maxlength.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "maxlength",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "maxlength",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int maxlength
        {
            // This is a value type, so an unset length is 0 and cannot be told apart from an
            // explicit 0; unlike autofitlastcol there is no companion Specified flag.
            // XmlSerializer always writes it, for example as a maxlength element holding 0, and
            // reading text outside Int32 range, such as 2147483648, makes deserialization throw
            // rather than clamp.
            get;
            // Negative values are stored as given, because the setter applies no lower bound.
            set;
        }

        /// <summary>
        /// Gets or sets the Cardinality.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "cardinality",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "cardinality",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string cardinality
        {
            // The value is held as text rather than a number, so whatever form it takes is kept
            // verbatim, and nothing here parses or range-checks it. If compared as text, "10"
            // sorts before "9", so any numeric ordering needs parsing first.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Repeats.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "repeats",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "repeats",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int repeats
        {
            // This is an Int32 with default 0, and negative values pass through both serializers
            // because nothing bounds the range. XmlSerializer reads it with xs:int rules, so text
            // with a decimal point such as "2.0" fails to parse and makes deserialization throw.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tab order.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "taborder",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "taborder",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int taborder
        {
            // The default is 0, so each newly created instance starts with the same tab order
            // until one is assigned. Two instances holding equal values carry no tie-break here,
            // so any ordering between them rests with the code that sorts them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the field.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "fieldtype",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "fieldtype",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string fieldtype
        {
            // This is stored separately from type above. The class never copies one into the
            // other, so setting fieldtype leaves type unchanged, and each is serialized as its own
            // element.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "defaultvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "defaultvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string defaultvalue
        {
            // The value is kept as a string whatever it stands for, so a numeric default survives
            // a round trip exactly as typed: "007" stays "007" instead of becoming 7. An absent
            // element leaves it null, which differs from an explicit empty default.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the behaviour of the control when the referenced data item is null.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "nullvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "nullvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public nullsupport nullvalue
        {
            // The default and XML form follow the nullsupport type. This class only stores what is
            // assigned, applies no fallback of its own, and writes it under the unqualified
            // element name nullvalue.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the field format.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "fieldformat",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "fieldformat",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string fieldformat
        {
            // This is independent of format above: they are two separate elements with nothing
            // linking them, so a value placed in one is never seen when reading the other.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the regex expression.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "regexpression",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "regexpression",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string regexpression
        {
            // The pattern is stored as a plain string and never compiled here, so an invalid
            // pattern such as an unclosed "(" is accepted and round-trips without error; any
            // failure appears only where a Regex is built from it. Characters such as < and & are
            // escaped by the serializer on write and restored on read, so the pattern text comes
            // back unchanged.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the perform validation.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "causesvalidation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "causesvalidation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string causesvalidation
        {
            // This is typed as string, not bool, so text such as "yes", "True" or "1" is stored
            // unchanged and the reader must decide which spellings mean true. By contrast, the
            // bool members below reject anything outside xs:boolean's true, false, 1 and 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the allow modify.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "allowmodify",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "allowmodify",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool allowmodify
        {
            // The default is false, so a document that omits this element reads back with
            // modification off. XmlSerializer accepts "true", "false", "1" and "0". A capitalised
            // "True" is not valid xs:boolean and makes deserialization throw instead of being read
            // as true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the allow add.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "allowadd",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "allowadd",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool allowadd
        {
            // This is independent of allowmodify and allowdelete, and nothing enforces
            // combinations, so adding can be on while modifying is off. As a value type it is
            // always emitted, so a fresh instance writes an allowadd element holding false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the allow delete.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "allowdelete",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "allowdelete",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool allowdelete
        {
            // Data-contract deserialization expects members in ordinal name order, which puts
            // allowadd, allowdelete and allowmodify next to one another after ajaxenabled. An
            // element that appears out of that expected order is skipped and leaves the default
            // false, whereas XmlSerializer matches it by name wherever it appears.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "errormessage",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "errormessage",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string errormessage
        {
            // The text is kept exactly as assigned. Markup characters are escaped when written, so
            // "a < b" appears as "a &lt; b" in the XML and reads back as the original string.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "tooltip",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "tooltip",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string tooltip
        {
            // This is null by default, so an instance built in code without setting it produces no
            // tooltip element under XmlSerializer, while the data-contract form writes a nil
            // element. Both paths read it back as null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "imagepath",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "imagepath",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string imagepath
        {
            // The path is stored as a string with no check or normalisation. Relative and absolute
            // forms are both accepted, and "a/b" and "a\b" stay two different values because no
            // separator is rewritten.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Resize To Fit.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "resizetofit",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "resizetofit",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool resizetofit
        {
            // The default is false. Unlike autofitlastcol there is no Specified companion, so
            // XmlSerializer output always carries this element, and on read a document that set it
            // to false cannot be told apart from one that left it out.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tab id.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "tabid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "tabid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int tabid
        {
            // This is a numeric identifier with default 0, while tabname beside it is text. The
            // two are not kept in step, so changing one leaves the other as it was. Text above
            // Int32.MaxValue, 2147483647, cannot be read in and makes XmlSerializer throw.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tab name.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "tabname",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "tabname",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string tabname
        {
            // The name is kept as free text with no uniqueness check, so two instances may carry
            // the same tabname with different tabid values, or the reverse; nothing here
            // reconciles them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the panelid.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "panelid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "panelid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string panelid
        {
            // This is held as text even though tabid is an int, so "01" and "1" are different
            // panel identifiers here. No trimming or case folding is applied on set or after
            // reading.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the checked.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "checked",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "checked",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool @checked
        {
            // The @ prefix lets the C# keyword checked serve as a property name. The prefix is not
            // part of the member's name, so both serializers write and expect an element called
            // checked. The default is false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the noshade.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "noshade",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "noshade",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool NoShade
        {
            // This property name begins with a capital letter, and neither attribute renames it,
            // so the element is written as NoShade. XML names are case-sensitive, so an element
            // spelled noshade would not bind and the value would stay false. Under ordinal
            // data-contract ordering, NoShade sorts ahead of every lower-case member name because
            // 'N' precedes 'a'.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the staticdata.
        /// </summary>
        [DataMember]
        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "staticdata",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "staticdata",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1819:PropertiesShouldNotReturnArrays",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public staticdataitem[] staticdata
        {
            // XmlArray makes XmlSerializer write a wrapper element named staticdata with one child
            // per entry, each named after the staticdataitem type. IsNullable = false on the item
            // means null entries are not written as nil elements. A null array omits the wrapper,
            // while an empty array writes an empty wrapper that reads back as a zero-length array.
            // The getter returns the stored array itself, so element changes made through it are
            // seen by this instance.
            get;
            // The setter keeps the reference it is given without copying, so later edits to the
            // caller's array also show here, and the array's length is fixed by whoever built it.
            set;
        }

        /// <summary>
        /// Gets or sets the Lookup ID.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "lookupid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "lookupid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string lookupid
        {
            // The lookup identifier is kept as text and checked against nothing, so any value,
            // including an empty string, is stored and serialized as its own unqualified element.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Category ID.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "categoryid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "categoryid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string categoryid
        {
            // This is independent of lookupid: the two are separate strings, so setting one never
            // fills in or clears the other, and either can be null while the other holds a value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultSelection.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "defaultselection",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "defaultselection",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string defaultselection
        {
            // No check ties this value to the entries in staticdata, so a selection naming no
            // entry is still stored and serialized. It stays a string whatever the selection
            // represents, with its exact text preserved.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "font",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "font",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public font font
        {
            // The property and its type share the name font, which C# permits. The same font type
            // is reused by headerfont, so the two settings have the same XML shape but remain
            // separate elements that change independently.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "colour",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "colour",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string colour
        {
            // The colour is kept as free text with no parsing, so a name or a hex code is stored
            // verbatim and nothing here checks that it describes a real colour. The element name
            // keeps the spelling colour, which must match exactly on read.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the gradient.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "gradient",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "gradient",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool gradient
        {
            // The default is false, and the value is written on every XmlSerializer pass. Nothing
            // links it to colour, so a gradient can be switched on while colour is still null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SelectionBar.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "selectionbar",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "selectionbar",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string selectionbar
        {
            // This is kept as a string rather than a flag, so any text is accepted. A null value
            // is left out of XmlSerializer output, while an empty string writes an empty
            // selectionbar element.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether multi-select.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "multiselect",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "multiselect",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool multiselect
        {
            // The default is false. Nothing limits defaultselection to a single value when this is
            // false, or requires several when it is true, because the class holds both without
            // cross-checks.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the auto-fit last column.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "autofitlastcol",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "autofitlastcol",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool autofitlastcol
        {
            // This is paired with autofitlastcolSpecified below. Under XmlSerializer's Specified
            // naming convention, that flag decides whether this element is written, so with the
            // flag false even a value of true is left out. When the element is present on read,
            // the serializer sets the flag to true.
            get;
            // Setting this alone does not mark it as specified, so the flag must also be set to
            // true for XmlSerializer to emit the new value.
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether autofitlastcol is specified.
        /// </summary>
        [DataMember]
        [XmlAttribute]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "autofitlastcol",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "autofitlastcol",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool autofitlastcolSpecified
        {
            // The default is false, so a new instance omits autofitlastcol from XmlSerializer
            // output until this is set. The data-contract path has no Specified convention and
            // treats both members as ordinary elements, writing them regardless of this flag.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Bamchart.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "bamchart",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "bamchart",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bamchartinfo bamchart
        {
            // The XML content comes from the bamchartinfo type's own members; this class adds only
            // the unqualified element name bamchart around it and applies no defaults or checks to
            // what is stored.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether radiobutton.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "radiobutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "radiobutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public radiobutton radiobutton
        {
            // The property shares its name with its type radiobutton, which C# resolves by
            // context. The serialized element is named radiobutton, and its inner shape is defined
            // by that type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Confirmation.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "confirmation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "confirmation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public confirmationdetails confirmation
        {
            // The element is named confirmation, not after its confirmationdetails type, because
            // the element name comes from the property when no ElementName is given.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the header font.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "headerfont",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "headerfont",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public font headerfont
        {
            // This uses the same font type as font above but is a separate element, so setting one
            // never changes the other. Both can carry different settings on one instance.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the header fore color.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "headerforecolour",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "headerforecolour",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string headerforecolour
        {
            // The header colour is held as free text like colour, with no format enforced. The two
            // are independent, so a null here does not fall back to colour within this class.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the header text align.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "headertextalign",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "headertextalign",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string headertextalign
        {
            // The alignment is kept as text, so "Left" and "left" are different stored values.
            // Nothing maps it to an enumeration or rejects unknown words.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Url.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "url",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1056:UriPropertiesShouldNotBeStrings",
            MessageId = "Url",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string url
        {
            // This is held as a string instead of Uri, so relative or malformed addresses are
            // accepted unchecked and round-trip unchanged. An & in a query string is escaped to
            // &amp; in the XML and restored on read.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the url type.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "urltype",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "urltype",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string urltype
        {
            // The URL type is free text with no link to the content of url, so either may be set
            // without the other.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the border, Used along with URL Property.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "border",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "border",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string border
        {
            // The border is kept as text with no numeric parsing, so "1px" and "1" are both stored
            // as given and compare as different strings.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Custom Type.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "customtype",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "customtype",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string customtype
        {
            // This is a plain string, independent of custominfo. Setting one leaves the other
            // untouched, so both, either or neither can be present in the output.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Custom Info.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "custominfo",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "custominfo",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public custompropertyinfo custominfo
        {
            // The XML shape comes from custompropertyinfo, wrapped in an unqualified custominfo
            // element. This class stores the value as assigned and adds no checks.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is visible.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "visible",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "visible",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool visible
        {
            // The default is false, so an instance created in code and never configured serializes
            // as not visible. A document that omits the element also reads back false, because no
            // Specified flag or initializer supplies true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ajax enabled setting.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "ajaxenabled",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "ajaxenabled",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string ajaxenabled
        {
            // This is held as a string despite its on/off meaning in the summary, so values such
            // as "true", "1" or "yes" are all kept literally. It is not parsed on read, so
            // malformed text never makes deserialization fail here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is progressindicatorenabled.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "progressindicatorenabled",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "progressindicatorenabled",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool progressindicatorenabled
        {
            // This is a bool with default false, unlike ajaxenabled above, which is a string. Text
            // such as "yes" is therefore rejected on read for this member but accepted for that
            // one.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ProgressImagePath.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "progressimagepath",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "progressimagepath",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string progressimagepath
        {
            // The path is stored unchecked and may be null even when progressindicatorenabled is
            // true, since the class enforces no dependency between them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ProgressMessageText.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "progressmessagetext",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "progressmessagetext",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string progressmessagetext
        {
            // The message text is kept as given. Line breaks inside it are carried as text content
            // in the XML element, and characters such as & are escaped on write and restored on
            // read.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the onloadexecutebutton.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "onloadexecutebutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "onloadexecutebutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string onloadexecutebutton
        {
            // This is held as a string, so it names or refers to its target only as text. Nothing
            // checks that the value matches any other member of this instance.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the zindex.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "zindex",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "zindex",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int zindex
        {
            // The default is 0, and negative values are accepted because the setter applies no
            // bound. For example, -1 and 0 both round-trip unchanged through either serializer.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Section Type.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "section",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "section",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool section
        {
            // The default is false. This bool is separate from sectiontitle, sectionheader and
            // sectionheaderstyle, and the class never sets one from another.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is collapsible.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "collapsible",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "collapsible",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool collapsible
        {
            // This is independent of collapsed below, so collapsed may be true while collapsible
            // is false. The class stores both without enforcing that combination.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SectionTitle.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "sectiontitle",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "sectiontitle",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string sectiontitle
        {
            // The title is free text and may be null or empty whatever section and sectionheader
            // hold, since no rule ties them together here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "percentagewidth",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "percentagewidth",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int percentagewidth
        {
            // This is an Int32 with no 0 to 100 bound, so values such as 150 or -5 are stored and
            // serialized unchanged. The default of 0 is indistinguishable from an explicit 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maxvalue.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "maxvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "maxvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string maxvalue
        {
            // This is held as text, so no numeric parsing takes place and nothing checks it
            // against minvalue. If compared as text, "100" sorts before "20", so a range test
            // needs both values parsed first.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the minvalue.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "minvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "minvalue",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string minvalue
        {
            // This is stored independently of maxvalue, so a minvalue larger than maxvalue is
            // accepted. A null here is left out of XmlSerializer output rather than treated as
            // zero.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the max date.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "maxdate",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "maxdate",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public System.DateTime maxdate
        {
            // DataType = "date" makes XmlSerializer write only the year-month-day part, so any
            // time of day is dropped, and a read value comes back at midnight. The data-contract
            // path ignores this attribute and writes the full DateTime. An unset value is
            // DateTime.MinValue, and it is still written because DateTime is a value type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the mindate.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "mindate",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "mindate",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public System.DateTime mindate
        {
            // This uses the same date-only XmlSerializer form as maxdate, and no check keeps
            // mindate at or before maxdate. Two unset instances both hold DateTime.MinValue for
            // each bound.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether collapsed.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "collapsed",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "collapsed",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool collapsed
        {
            // The default is false, which a document that omits the element also yields. It can be
            // stored as true even while collapsible is false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether sectionheader.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "sectionheader",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "sectionheader",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool sectionheader
        {
            // This bool is not the type used by sectionheaderstyle. In a type position, C# looks
            // up only types, so the sectionheader in that declaration resolves to the type, not to
            // this property.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the stylesource.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "stylesource",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "stylesource",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public short stylesource
        {
            // This is an Int16, so valid values run from -32768 to 32767. A document carrying
            // 40000 makes XmlSerializer throw on read instead of truncating.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pagingstyle.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "pagingstyle",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "pagingstyle",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int pagingstyle
        {
            // This is an Int32 with default 0. Nothing limits it to a known set of styles, so any
            // integer round-trips as given.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tablereadonly.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "tablereadonly",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "tablereadonly",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int tablereadonly
        {
            // This is stored as an int rather than a bool, so values beyond 0 and 1, such as 2,
            // are accepted. The text "true" in the XML fails xs:int parsing and makes
            // deserialization throw.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tablesortingalgorithm.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "tablesortingalgorithm",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "tablesortingalgorithm",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public int tablesortingalgorithm
        {
            // This is an integer code with default 0. The class attaches no meaning to it and
            // accepts any Int32, including negatives.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sectionheaderstyle.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "sectionheaderstyle",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "sectionheaderstyle",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public sectionheader sectionheaderstyle
        {
            // The element is named sectionheaderstyle, and its content follows the sectionheader
            // type. It is unrelated at run time to the bool property of the same name as that
            // type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sppentity.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "sppentity",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "sppentity",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public sppentityinfo sppentity
        {
            // The content is defined by sppentityinfo and wrapped in an unqualified sppentity
            // element. It is stored without checks or defaults from this class.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SPP Entity Instance.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "sppentityInstance",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "sppentityInstance",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public sppentityinstanceinfo sppentityInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Spp Entity Session Id.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "sppentitysessionid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "sppentitysessionid",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public mappingdetails sppentitysessionid
        {
            // Although the name ends in id, the value is a mappingdetails instance, so its XML
            // content comes from that type's members rather than a single text value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the AlternateText.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "alternatetext",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "alternatetext",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string alternatetext
        {
            // The alternate text is kept as free text and may be null. Under XmlSerializer a null
            // omits the element, and an empty string writes an empty one.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style optimisation.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "styleoptimisation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "styleoptimisation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool styleoptimisation
        {
            // The default is false. The element name keeps the spelling styleoptimisation, which
            // must match exactly for the value to be read.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Tab Orientation.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "taborientation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "taborientation",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public string taborientation
        {
            // The orientation is stored as a string, so any word is accepted, with casing
            // preserved and no mapping to fixed values.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Report Viewer Name.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "reportviewer",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "reportviewer",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public reportviewerinfo reportviewer
        {
            // The content follows reportviewerinfo inside an unqualified reportviewer element.
            // This class neither creates nor checks the value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the dashboard.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "dashboard",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "dashboard",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public dashboardinfo dashboard
        {
            // The content follows dashboardinfo inside an unqualified dashboard element. It is
            // stored and returned as assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets NoSpacing.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "nospacing",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "nospacing",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool nospacing
        {
            // The default is false, and the value is written on each pass. An omitted element on
            // read leaves it false, with no Specified flag to record absence.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the security token.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "securitytoken",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "securitytoken",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public securitytokendetails securitytoken
        {
            // This member has DataMember and XmlElement like the others, with no exclusion
            // attribute, so whatever the securitytokendetails value holds is written by both
            // serializers along with the rest of the instance.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the dotnetbutton.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "dotnetbutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "dotnetbutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool dotnetbutton
        {
            // The default is false. This is independent of defaultbutton, so an instance may hold
            // either, both or neither as true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets defaultbutton.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "defaultbutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "defaultbutton",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool defaultbutton
        {
            // This is a bool with default false. If several instances are set to true, nothing
            // here picks one, because the class sees only itself.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets lynccontrol.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "lynccontrol",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "lynccontrol",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public lynccontrolinfo lynccontrol
        {
            // The content follows lynccontrolinfo inside an unqualified lynccontrol element. This
            // class adds no defaults or checks of its own.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets margin.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "margin",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "margin",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public margin margin
        {
            // The property shares its name with its type margin, which C# permits. The element is
            // named margin, and its inner structure comes from that type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the cell wrap.
        /// </summary>
        [DataMember]
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "cellwrap",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "cellwrap",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1623:PropertySummaryDocumentationMustMatchAccessors",
            Justification = "it is a proper for us.")]
        public bool cellwrap
        {
            // This is the last member in declaration order, so XmlSerializer writes it last. Under
            // ordinal data-contract ordering it falls between causesvalidation and checked, since
            // "cau" < "cel" < "che". The default is false.
            get;
            set;
        }
    }
}
