/*
 * Serializable collection of ProcessVariableWeight items, adding nothing to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
  [CollectionDataContract]
  public class ProcessVariableWeightCollection : BaseCollection<ProcessVariableWeight>
  {
  }
}
