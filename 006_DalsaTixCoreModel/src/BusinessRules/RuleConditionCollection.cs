namespace DalsaTix.Core.Model.BusinessRules {
  using System.Runtime.Serialization;

  /// <summary>
  /// This class is used for storing a collection of RuleCondition objects
  /// and consists of Add, Remove, Count and Contains methods etc.,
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
  ///public RuleConditionCollection GetRuleConditions()
  ///     {
  ///     RuleConditionCollection ruleConditions= new RuleConditionCollection();
  ///     //Logic to fill ruleConditions goes here
  ///     return ruleConditions;
  ///     }
  /// ]]>
  /// </code>
  /// </example>
  [CollectionDataContract]
  public class RuleConditionCollection : BaseCollection<RuleCondition> {
  }
}
