/*
 * Declares serializable data shapes with no behaviour of their own: DAS field, object and
 * information records for DataContract serialization, plus a form definition and a security
 * setting that carry both XmlSerializer and DataContract attributes, so one instance can go
 * through either serializer. DASFieldInfo fixes its member order and marks Name and Type required,
 * so a payload missing either fails to deserialize; the other contracts use the serializer's
 * default alphabetical order. DASInformation registers DASFieldInfoCollection as a known type so
 * it may travel in members declared as object. Element and member names come straight from the
 * property names, so renaming a property changes the wire format.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.DAS
{
  /// <summary>
  ///   Manages the DAS Field Info properties
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
  [DataContract]
  public class DASFieldInfo
  {
    /// <summary>
    ///   Initializes a new instance of the DASFieldInfo class
    /// </summary>
    public DASFieldInfo()
    {
    }
    /// <summary>
    ///   Gets or sets the field name property
    /// </summary>
    [DataMember(Name = "Name", Order = 1, IsRequired = true)]
    public string Name { get; set; }

    /// <summary>
    ///   Gets or sets the field data type property
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [DataMember(Name = "Type", Order = 2, IsRequired = true)]
    public string Type { get; set; }
  }

  /// <summary>
  ///   Manages the DAS Field information collections
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
  [CollectionDataContract]
  public class DASFieldInfoCollection : BaseCollection<DASFieldInfo>
  {
    /// <summary>
    ///   Initializes a new instance of the DASFieldInfoCollection class
    /// </summary>
    public DASFieldInfoCollection()
    {
    }
  }

  /// <summary>
  /// Manages the DAS Object collections
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
  [CollectionDataContract]
  public class DASObjectCollection : BaseCollection<DASObject>
  {
    /// <summary>
    ///   Initializes a new instance of the DASObjectCollection class
    /// </summary>
    public DASObjectCollection()
    {
    }
  }

  /// <summary>
  ///   Manages the DAS Objects properties
  /// </summary>
  [DataContract]
  public class DASObject
  {
    /// <summary>
    ///   Initializes a new instance of the DASObject class
    /// </summary>
    public DASObject()
    {
    }

    /// <summary>
    ///   Gets or sets the object name property
    /// </summary>
    [DataMember]
    public string Name { get; set; }
  }

  /// <summary>
  ///   Manages the DAS Information properties
  /// </summary>
  [KnownType(typeof(DASFieldInfoCollection))]
  [XmlInclude(typeof(DASFieldInfoCollection))]  
  [DataContract]
  public class DASInformation
  {
    /// <summary>
    ///   Initializes a new instance of the DASInformation class
    /// </summary>
    public DASInformation()
    {
    }

    /// <summary>
    ///   Gets or sets SQL statement property
    /// </summary>
    [DataMember]
    public string SqlStatement { get; set; }

    /// <summary>
    ///   Gets or sets Connection property
    /// </summary>
    [DataMember]
    public string Connection { get; set; }

    /// <summary>
    ///   Gets or sets DAS XML property
    /// </summary>
    [DataMember]
    public string DasXml { get; set; }

    /// <summary>
    ///   Gets or sets Field Information property
    /// </summary>
    [DataMember]
    public DASFieldInfoCollection FieldInformation { get; set; }

    /// <summary>
    ///   Gets or sets Table names
    /// </summary>
    [DataMember]
    public object TableNames { get; set; }

    /// <summary>
    ///   Gets or sets View names
    /// </summary>
    [DataMember]
    public object ViewNames { get; set; }

    /// <summary>
    ///   Gets or sets Stored procedure names
    /// </summary>
    [DataMember]
    public object StoredProcedureNames { get; set; }
  }

  /// <summary>
  /// Sfdl form entity definition.
  /// </summary>
  [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
  [DataContract]
  [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "it is a proper for us.")]
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
  public class SfdlEntity
  {
    /// <remarks/>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public string formversion
    {
      // XmlSerializer writes this as an unqualified formversion element in declaration order.
      // DataContractSerializer, given no Order, sorts members alphabetically, so the two formats
      // place this value at different positions in the output.
      get;
      // A null value is left out of the XmlSerializer output, and a document without the element
      // deserializes to null; nothing here checks the version text, so callers must handle both
      // null and unexpected values.
      set;
    }

    /// <remarks/>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public string formtype
    {
      // Stored as free text: no set of allowed values is enforced, so any string is accepted on
      // set and written out by both serializers as given.
      get;
      set;
    }

    /// <remarks/>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public string formsubtype
    {
      // Same handling as formtype: an unqualified element named formsubtype, null when absent from
      // the document, with no check tying it to formtype.
      get;
      set;
    }

    /// <remarks/>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public string formname
    {
      // The element name and the data member name both equal the property name, so renaming this
      // property would change the wire name and leave documents already written with formname
      // unreadable into it.
      get;
      set;
    }

    /// <remarks/>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public formproperties formproperties
    {
      // The property and its type share the name formproperties; the nested object becomes one
      // child element whose content is defined by that type's own attributes, and a null value
      // writes no element at all.
      get;
      set;
    }

    /// <remarks/>
    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public @event[] events
    {
      // XmlSerializer writes an events wrapper holding one element per entry; the verbatim @event
      // type name maps to the element name event, since event is a C# keyword. A null entry
      // produces no element, and a document without the wrapper leaves the array null, so code
      // iterating it must check for null first.
      get;
      set;
    }

    /// <remarks/>
    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public fieldgroup[] dataelements
    {
      // The wrapper element is dataelements, but because XmlArrayItem gives no name, each item is
      // named after its type; for example, two entries serialize as a dataelements element
      // containing two fieldgroup elements.
      get;
      set;
    }

    /// <remarks/>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public workqueuesettings workqueuesettings
    {
      // A single nested element named workqueuesettings; like formproperties it is null when
      // absent, so reading its members requires a null check.
      get;
      set;
    }

    /// <remarks/>
    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public displayrule[] displayrules
    {
      // Items inside the displayrules wrapper are written as displayrule elements, one per
      // non-null entry, in array order; XmlSerializer reads them back in document order.
      get;
      set;
    }

    /// <remarks/>
    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public calculationrule[] calculationrules
    {
      // Items inside the calculationrules wrapper are written as calculationrule elements; the
      // differing order of the suppression attributes here has no effect on serialization.
      get;
      set;
    }
    
    /// <remarks/>
    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [XmlArrayItem(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public stringmapping[] localisedstringmappings
    {
      // Items are written as stringmapping elements inside a localisedstringmappings wrapper; the
      // British spelling is part of both the XML element name and the data member name, so it must
      // be kept as is.
      get;
      set;
    }
  }

  /// <summary>
  /// SecuritySetting entity class in SfdlEntity
  /// </summary>
  [DataContract]
  [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "it is a proper for us.")]
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
  public class SecuritySetting
  {
    /// <summary>
    /// Backing field for allowbydefault; it starts as false, so an XML document or data contract
    /// without this member yields false, meaning the default is to not allow.
    /// </summary>
    private bool _allowByDefault;

    /// <remarks/>
    [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]    
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public bool allowbydefault
    {
      // Plain pass-through with no validation or side effect; both serializers read and write the
      // flag through these accessors, so any logic added here would also run during serialization.
      get
      {
        return this._allowByDefault;
      }

      set
      {
        this._allowByDefault = value;
      }
    }

    /// <remarks/>
    [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [XmlArrayItem("resourceid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    [DataMember]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
    public string[] resources
    {
      // Each string is written as a resourceid element inside a resources wrapper because
      // XmlArrayItem names the item explicitly; a null string in the array produces no element, so
      // an array of three entries with one null writes two resourceid elements.
      get;
      set;
    }
  }
}
