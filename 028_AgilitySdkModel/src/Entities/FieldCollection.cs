using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace Agility.Sdk.Model.Entities
{
  /// <summary>
  /// Represents a field list. 
  /// </summary>
  [CollectionDataContract(Name = "FieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class FieldCollection : BaseCollection<EntityField, DalsaTix.Core.Model.Entities.EntityField>
  {
  }
}
