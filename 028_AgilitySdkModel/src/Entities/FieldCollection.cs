using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace Agility.Sdk.Model.Entities
{
  /// <summary>
  /// Represents a field list. 
  /// </summary>
  [CollectionDataContract(Name = "FieldCollection", Namespace = AgilitySdkConstants.Namespace)]
  public class FieldCollection : BaseCollection<EntityField, Server.Core.Model.Entities.EntityField>
  {
  }
}
