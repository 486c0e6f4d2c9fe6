namespace DalsaTix.Core.Model.BusinessRules {
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;
  using System.Xml.Serialization;

  /// <summary>
  /// This class is used for storing variable details info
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
  ///public VariableDetails GetVariableDetails()
  ///     {
  ///     VariableDetails variableDetails= new VariableDetails();
  ///     //Logic to fill Variable goes here
  ///     return variableDetails;
  ///     }
  /// ]]>
  /// </code>
  /// </example>

  [XmlRoot(ElementName = "variabledetails")]
  [DataContract]
  public class VariableDetails {

    #region Public Properties

    /// <summary>
    /// Gets or Sets VariableDetailsName property used for storing Variable details name .
    /// </summary>
    [System.Xml.Serialization.XmlElement("name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Gets or Sets VariableType property used for storing Variable details type .
    /// </summary>
    [System.Xml.Serialization.XmlElement("type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public short VariableDetailsType { get; set; }

    /// <summary>
    /// Gets or Sets Description property used for storing Variable details Description .
    /// </summary>
    [System.Xml.Serialization.XmlElement("description", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string Description { get; set; }

    /// <summary>
    /// Gets or Sets VariableDefaultValue property used for storing Variable details Default Value .
    /// </summary>
    [System.Xml.Serialization.XmlElement("defaultvalue", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public object DefaultValue { get; set; }

    #endregion
  }
}
