using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;

using DalsaTix.Common.ErrorHandling;


namespace DalsaTix.Core.Model.Variables
{
  /// <summary>
  /// Represents a value of an entity variable
  /// </summary>
  [DataContract]
  public class EntityVariableValue
  {
    /// <summary>
    /// Initializes a new instance of <see cref="EntityVariableValue"/> class.
    /// </summary>
    public EntityVariableValue()
    {
      // Initialize is shared with OnDeserializing so that any default set there applies on both
      // paths.
      Initialize();
    }

    /// <summary>
    /// Initializes a new instance of <see cref="EntityVariableValue"/> class.
    /// </summary>
    /// <param name="entityVarValue">Entity variable value to copy from.</param>
    public EntityVariableValue(EntityVariableValue entityVarValue)
    {
      ArgumentValidator.ValidateForNotNull("entityVarValue", entityVarValue);

      DefinitionID = entityVarValue.DefinitionID;
      InstanceID = entityVarValue.InstanceID;
      IsPreviousValue = entityVarValue.IsPreviousValue;
    }

    /// <summary>
    /// Definition ID of the entity variable.
    /// </summary>
    [DataMember]
    public string DefinitionID
    {
      get;
      set;
    }

    /// <summary>
    /// Instance ID of the entity variable.
    /// </summary>
    [DataMember]
    public string InstanceID
    {
      get;
      set;
    }

    /// <summary>
    /// Flag indicating whether this is a previous value.
    /// </summary>
    [DataMember]
    public bool IsPreviousValue
    {
      get;
      set;
    }

    /// <summary>
    /// Gets the value in XML or JSON format.
    /// </summary>
    /// <param name="dataFormat">Gets the value in the given format.</param>
    /// <returns>A <see cref="System.String"/> value of entity variable value.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
    public String GetValue(DataFormat dataFormat)
    {
      // Serializes a copy made with the copy constructor. Only DefinitionID, InstanceID and
      // IsPreviousValue reach the output.
      var xml = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(new EntityVariableValue(this));

      // JSON is produced by converting the XML form, so both formats carry the same fields.
      if (dataFormat == DataFormat.Json)
      {
        xml = DalsaTix.Common.Xml.JsonConverter.ConvertToJson(xml);
      }

      return xml;
    }

    /// <summary>
    /// Sets the entity variable field value from the given XML or JSON string.
    /// </summary>
    /// <param name="entityVariableXml">XML or JSON representation of entity variable value.</param>
    /// <param name="dataFormat">Format of the <paramref name="entityVariableXml"/> parameter.</param>
    public void SetValue(String entityVariableXml, DataFormat dataFormat)
    {
      if (dataFormat == DataFormat.Json)
      {
        // Convert the JSON to XML representation
        entityVariableXml = DalsaTix.Common.Xml.JsonConverter.ConvertToXml(entityVariableXml);
      }

      // The whole string is parsed into a separate instance before any field is assigned. A parse
      // failure therefore leaves this value unchanged.
      EntityVariableValue newValue = (EntityVariableValue)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(entityVariableXml, typeof(EntityVariableValue));

      DefinitionID = newValue.DefinitionID;
      InstanceID = newValue.InstanceID;
      IsPreviousValue = newValue.IsPreviousValue;
    }

    #region Private methods

    private void Initialize()
    {
      // Nothing to initialize by default
    }

    /// <summary>
    /// DataContractSerializer does not run constructors, so Initialize runs here to keep
    /// deserialized instances set up like constructed ones.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }

    #endregion
  }

  /// <summary>
  /// Represents an XML Expression that has been set for an XML Variable
  /// </summary>
  [DataContract]
  public class XmlExpression
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the XML expression
    /// </summary>
    public XmlExpression()
    {
      Initialize();
    }

    #endregion
    #region Public Methods
    /// <summary>
    /// Validates Schema
    /// </summary>
    /// <param name="xmlDocument">The xml document to validate</param>
    /// <exception cref="ArgumentNullException" />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "StringReader handles multiples dispose calls as instructed by IDispose")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "need to access InnerXml")]
    public void ValidateSchema(XmlDocument xmlDocument)
    {
      ArgumentValidator.ValidateForNotNull("xmlDocument", xmlDocument);

      XmlReaderSettings schemaValidator = new XmlReaderSettings();
      //Check if Schema is Inline which will start with a '<' or comes from a file
      if (!String.IsNullOrEmpty(SchemaText) && SchemaText.StartsWith("<", StringComparison.OrdinalIgnoreCase))
      {
        //Validate the schema text
        using (StringReader xsdReader = new StringReader(SchemaText))
        {
          using (XmlReader validatingReader = XmlReader.Create(xsdReader))
          {
            // A null target namespace makes the schema set take the targetNamespace declared in
            // the schema itself.
            schemaValidator.Schemas.Add(null, validatingReader);
          }
        }
      }
      else
      {
        // Second parameter is a URL for the schema that we know is relative.
        // Schema payload will actually be available for validation data when the service resolves this in External Resolver
        schemaValidator.Schemas.Add(null, SchemaText);
      }

      // The default ValidationType is None, under which the added schemas would not be applied
      // while reading.
      schemaValidator.ValidationType = ValidationType.Schema;

      //Validate the xml doucment here
      using (StringReader reader = new StringReader(xmlDocument.InnerXml))
      {
        using (XmlReader outerReader = XmlReader.Create(reader, schemaValidator))
        {
          XmlDocument documentToValidate = new XmlDocument();
          documentToValidate.Load(outerReader);
          // Validate runs a second pass that reports through XmlValidationCallBack. The first
          // error or warning it raises ends validation with a user exception.
          documentToValidate.Validate(new ValidationEventHandler(XmlValidationCallBack));
        }
      }
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// Gets or sets the SourceVariable
    /// </summary>
    [DataMember]
    public VariableIdentity SourceVariable
    {

      get
      {
        return sourceVariable;

      }
      set
      {
        sourceVariable = value;

      }

    }

    /// <summary>
    /// Gets or sets the SourcePath
    /// </summary>
    [DataMember]
    public String SourcePath
    {

      get
      {
        return sourcePath;

      }
      set
      {
        sourcePath = value;

      }

    }

    /// <summary>
    /// Gets or sets the ExpressionText
    /// </summary>
    [DataMember]
    public String ExpressionText
    {

      get
      {
        return expressionText;

      }
      set
      {
        expressionText = value;

      }

    }

    /// <summary>
    /// Gets or sets the expressionType
    /// </summary>
    [DataMember]
    public short ExpressionType
    {

      get
      {
        return expressionType;

      }
      set
      {
        expressionType = value;

      }

    }

    /// <summary>
    /// Gets or sets the ResultFormat
    /// </summary>
    [DataMember]
    public short ResultFormat
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the ExpressionId
    /// </summary>
    [DataMember]
    public String ExpressionId
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the NamespaceBindings
    /// </summary>
    [DataMember]
    public String NamespaceBindings
    {

      get
      {
        return namespaceBindings;

      }
      set
      {
        namespaceBindings = value;

      }

    }

    /// <summary>
    /// Gets or sets whether to use the schema
    /// </summary>
    [DataMember]
    public bool UseSchema
    {

      get
      {
        return useSchema;

      }
      set
      {
        useSchema = value;

      }

    }

    /// <summary>
    /// Gets or sets the SchemaText
    /// </summary>
    [DataMember]
    public String SchemaText
    {

      get
      {
        return schemaText;

      }
      set
      {
        schemaText = value;

      }

    }

    /// <summary>
    /// Gets or sets the SchemaVariable
    /// </summary>
    [DataMember]
    public VariableIdentity SchemaVariable
    {

      get
      {
        return schemaVariable;

      }
      set
      {
        schemaVariable = value;

      }

    }

    #endregion
    #region Private Methods

    /// <summary>
    /// Event handler for XML validation
    /// </summary>
    /// <param name="sender">The event sender</param>
    /// <param name="args">The validation event arguments list</param>
    private static void XmlValidationCallBack(object sender, ValidationEventArgs args)
    {
      // Every validation event throws, whatever its severity, and the event's message is not
      // passed on with the error code.
      throw ExceptionHandler.CreateUserException(ErrorCode.XmlValidationFailedError, null);
    }
    #endregion
    #region Helpers
    /// <summary>
    /// Initialize the data structures
    /// </summary>
    private void Initialize()
    {
      // Both identities start as fresh instances so the comparison code can read their Id without
      // a null check on the identity itself.
      sourceVariable = new VariableIdentity();
      schemaVariable = new VariableIdentity();
    }
    /// <summary>
    /// Does initialization
    /// </summary>
    /// <param name="context">Context for deserializing</param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // DataContractSerializer does not run constructors. This gives SourceVariable and
      // SchemaVariable non-null defaults for when the payload omits them.
      Initialize();

    }
    #endregion Helpers
    #region Private Fields

    VariableIdentity sourceVariable;							//holds the source variable
    String sourcePath;											//the first item path
    String expressionText;										//holds the XML expression
    short expressionType;										//Attribtue, Element or Expression
    String namespaceBindings;									//holds the Namespace bindings
    bool useSchema;												//should we use schema for Intellisense
    String schemaText;											//holds the schema Text
    VariableIdentity schemaVariable;							//holds the schema variable
    #endregion Private Fields
    #region Public Methods
    /// <summary>
    /// Compares this instance with the base and populates the ArtefactCompareResult
    /// </summary>
    /// <param name="properties">ArtefactCompareResult that needs to be filled with compare results</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "We are adding up all the compare artefacts so properties has to be a ref param")]
    public void CompareWith(ref ArtefactCompareResult properties, XmlExpression xmlExpressionToCompareWith, VariableCollection variables, VariableCollection variablesToCompare)
    {
      // The order of these calls sets the order of the entries added to ChildArtefacts.
      CompareSourceVariable(ref properties, xmlExpressionToCompareWith, variables, variablesToCompare);
      CompareNameSpaceBinding(ref properties, xmlExpressionToCompareWith);
      CompareSchema(ref properties, xmlExpressionToCompareWith, variables, variablesToCompare);
    }

    private void CompareSourceVariable(ref ArtefactCompareResult properties, XmlExpression xmlExpressionToCompareWith, VariableCollection variables, VariableCollection variablesToCompare)
    {
      // Ids are compared case-insensitively. Each side's display name is looked up in that side's
      // own variable collection.
      if (!SourceVariable.Id.Equals(xmlExpressionToCompareWith.SourceVariable.Id, StringComparison.OrdinalIgnoreCase))
      {
        properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CompareRule_PropName_SourceVariable),
                                                        variables.FindVariable(SourceVariable.Id).Identity.Name,
                                                        variablesToCompare.FindVariable(xmlExpressionToCompareWith.SourceVariable.Id).Identity.Name,
                                                        ArtefactCompareResultStatus.Changed);
      }
    }

    private void CompareNameSpaceBinding(ref ArtefactCompareResult properties, XmlExpression xmlExpressionToCompareWith)
    {
      // Null equals null, but null and an empty string count as different.
      if (!String.Equals(NamespaceBindings, xmlExpressionToCompareWith.NamespaceBindings, StringComparison.OrdinalIgnoreCase))
      {
        properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CompareRule_PropName_NamespaceBindings),
                                                        NamespaceBindings,
                                                        xmlExpressionToCompareWith.NamespaceBindings,
                                                        ArtefactCompareResultStatus.Changed);
      }
    }

    private void CompareSchema(ref ArtefactCompareResult properties, XmlExpression xmlExpressionToCompareWith, VariableCollection variables, VariableCollection variablesToCompare)
    {
      if (UseSchema != xmlExpressionToCompareWith.UseSchema)
      {
        // Booleans are written with the invariant culture, so the recorded values are "True" or
        // "False".
        properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CompareRule_PropName_UseSchema),
                                                        UseSchema.ToString(CultureInfo.InvariantCulture),
                                                        xmlExpressionToCompareWith.UseSchema.ToString(CultureInfo.InvariantCulture),
                                                        ArtefactCompareResultStatus.Changed);
      }

      // Picks the schema value shown in the comparison. If UseSchema is false it is empty. If
      // SchemaText is empty it is the schema variable's name, otherwise the inline text. For
      // example, UseSchema true with empty SchemaText and a schema variable named OrderSchema
      // gives "OrderSchema".
      String schemaText = UseSchema ? String.IsNullOrEmpty(SchemaText) ? variables.FindVariable(SchemaVariable.Id).Identity.Name : SchemaText : string.Empty;
      String schemaTextToCompare = xmlExpressionToCompareWith.UseSchema ? String.IsNullOrEmpty(xmlExpressionToCompareWith.SchemaText) ? variablesToCompare.FindVariable(xmlExpressionToCompareWith.SchemaVariable.Id).Identity.Name : xmlExpressionToCompareWith.SchemaText : string.Empty;

      // Switching from inline text to a schema variable counts as a change. Turning UseSchema off,
      // when the other side has a schema, adds a row here as well as the UseSchema row.
      if (!schemaText.Equals(schemaTextToCompare, StringComparison.OrdinalIgnoreCase))
      {
        properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.CompareRule_PropName_SchemaText), schemaText, schemaTextToCompare, ArtefactCompareResultStatus.Changed);
      }
    }

    #endregion Public Methods
  }

  /// <summary>
  /// Holds a collection of XML expressions
  /// </summary>
  [CollectionDataContract]
  public class XmlExpressionCollection : BaseCollection<XmlExpression>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="XmlExpressionCollection"/> class.
    /// </summary>
    public XmlExpressionCollection()
    {
    }

  }
}
