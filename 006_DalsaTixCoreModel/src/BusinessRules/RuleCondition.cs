namespace DalsaTix.Core.Model.BusinessRules {
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.Serialization;
  using System.Xml.Serialization;

  /// <summary>
  /// This class is used for storing rule condition info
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
  ///public RuleCondition GetRuleCondition()
  ///     {
  ///       RuleCondition ruleCondition = new RuleCondition();
  ///       //Logic to fill Rule Condition goes here
  ///       return ruleCondition;
  ///     }
  /// ]]>
  /// </code>
  /// </example>

  [XmlRoot(ElementName = "rulecondition")]
  [DataContract]
  public class RuleCondition {

    #region Public Properties

    /// <summary>
    /// Gets or Sets StartParenthesis property used for storing RuleCondition StartParenthesis .
    /// </summary>
    [System.Xml.Serialization.XmlElement("startparenthesis", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string StartParenthesis { get; set; }

    /// <summary>
    /// Gets or Sets Id property used for storing RuleCondition Id .
    /// </summary>
    [System.Xml.Serialization.XmlElement("id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public object Id { get; set; }

    /// <summary>
    /// Gets or Sets Operator property used for storing RuleCondition Operator .
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Operator", Justification = "@Operator is valid for us")]
    [System.Xml.Serialization.XmlElement("operator", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string Operator { get; set; }

    /// <summary>
    /// Gets or Sets Value property used for storing RuleCondition Value .
    /// </summary>
    [System.Xml.Serialization.XmlElement("value", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public object Value { get; set; }

    /// <summary>
    /// Gets or Sets Source property used for storing RuleCondition Source .
    /// </summary>
    [System.Xml.Serialization.XmlElement("source", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string Source { get; set; }

    /// <summary>
    /// Gets or Sets EndParenthesis property used for storing RuleCondition EndParenthesis .
    /// </summary>
    [System.Xml.Serialization.XmlElement("endparenthesis", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string EndParenthesis { get; set; }

    /// <summary>
    /// Gets or Sets Logicalop property used for storing RuleCondition Logicalop .
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Logicalop", Justification = "This is a valid term for us")]
    [System.Xml.Serialization.XmlElement("logicalop", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string Logicalop { get; set; }

    /// <summary>
    /// Gets or Sets Sourceip property used for storing RuleCondition Sourceip .
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sourceip", Justification = "This is a valid term for us")]
    [System.Xml.Serialization.XmlElement("sourceip", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [DataMember]
    public string Sourceip { get; set; }

    #endregion
  }
}
