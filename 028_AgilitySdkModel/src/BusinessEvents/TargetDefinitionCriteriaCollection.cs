namespace Agility.Sdk.Model.BusinessEvents
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a collection of <see cref="TargetDefinitionCriteria"/>.
  /// </summary>
  [CollectionDataContract(Name = "TargetDefinitionCriteriaCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class TargetDefinitionCriteriaCollection : BaseCollection<TargetDefinitionCriteria, DalsaTix.Core.Model.BusinessEvents.TargetDefinitionCriteria>
  {

  }
}
