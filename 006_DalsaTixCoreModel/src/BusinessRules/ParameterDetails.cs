namespace DalsaTix.Core.Model.BusinessRules {
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using System.Runtime.Serialization;
  using System.Xml.Serialization;
  using DalsaTix.Core.Model.Enumerations;

  /// <summary>
  /// This class is used for storing parameter details info
  /// </summary>
  /// <remarks>
  /// Service Contract(IServiceInterface) should know all the types which are used in this class.
  /// These belong to Model component,so make sure the ServiceContracts gets these KnownTypes
  /// by specifying the attribute [ServiceKnownType("Method name",typeof(CoreServerModelAssemblyInfo))]
  /// Developer should take care while specifying the method which has known types
  /// Because this KnownType mechanism will work only at server side but not at client side
  /// </remarks>
  /// <example>
  /// <code>
  /// <![CDATA[
  ///public ParameterDetails GetParameterDetails()
  ///     {
  ///       ParameterDetails parameterDetails= new ParameterDetails();
  ///       //Write the logic to fill the parameterDetails here
  ///       return parameterDetails;
  ///     }
  /// ]]>
  /// </code>
  /// </example>
  [XmlRoot(ElementName = "parameterdetails")]
  [DataContract]
  public class ParameterDetails {

    #region Public Properties

    /// <summary>
    /// Gets or Sets ParameterDetailsName property used for storing Parameter details name .
    /// </summary>
    [System.Xml.Serialization.XmlElement("name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Gets or Sets ParameterDetailsType property used for storing Parameter details type .
    /// </summary>
    [System.Xml.Serialization.XmlElement("type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public short ParameterDetailsType { get; set; }

    /// <summary>
    ///  Gets or Sets ParameterDetailsDescription property used for storing Parameter details Description .
    /// </summary>
    [DataMember]
    [System.Xml.Serialization.XmlElement("description", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Description { get; set; }

    /// <summary>
    /// Gets or Sets ParameterDetailsDefaultValue property used for storing Parameter details Default Value .
    /// </summary>
    [System.Xml.Serialization.XmlElement("defaultvalue", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public object DefaultValue { get; set; }

    /// <summary>
    /// Gets or Sets ErrorCode mapping type for Parameter
    /// </summary>
    [System.Xml.Serialization.XmlElement("errorCodeMappingType", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public ErrorCodeMappingType ErrorCodeMappingType { get; set; }

    /// <summary>
    /// Gets or Sets variable access scope for Parameter
    /// </summary>
    [System.Xml.Serialization.XmlElement("variableAccessScope", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public VariableAccessScope VariableAccessScope { get; set; }

    #endregion
  }
}
