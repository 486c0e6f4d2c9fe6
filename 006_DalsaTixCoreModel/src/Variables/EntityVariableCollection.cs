/*
 * Serializable collection of EntityVariable items, all behavior inherited from BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
  [CollectionDataContract]
  public class EntityVariableCollection : BaseCollection<EntityVariable>
  {
  }
}
