using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
  /// <summary>
  /// Represents a collection of process exceptions
  /// </summary>
  [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ProcessExceptionCollection : BaseCollection<ProcessException, DalsaTix.Core.Model.Processes.ProcessException>
  {
  }
}
