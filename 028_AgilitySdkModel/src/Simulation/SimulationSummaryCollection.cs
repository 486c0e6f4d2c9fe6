using System.Runtime.Serialization;
using DalsaTix.Core.Model.Simulation;

namespace Agility.Sdk.Model.Simulation
{
  /// <summary>
  /// Represents a <see cref="SimulationSummary"/> objects collection.
  /// </summary>
  [CollectionDataContract(Name = "SimulationSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SimulationSummaryCollection : BaseCollection<SimulationSummary, SimSummary>
  {
  }
}
