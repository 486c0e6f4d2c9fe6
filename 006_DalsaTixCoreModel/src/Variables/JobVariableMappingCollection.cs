/*
 * Serializable collection of JobVariableMapping items, adding nothing to BaseCollection.
 */
using System.Runtime.Serialization;

using Agility.Common;

namespace DalsaTix.Core.Model.Variables
{
  [CollectionDataContract]
  public class JobVariableMappingCollection : BaseCollection<JobVariableMapping>
  {
  }
}
