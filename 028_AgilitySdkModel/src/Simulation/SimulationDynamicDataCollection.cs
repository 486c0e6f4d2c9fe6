using System.Runtime.Serialization;
using CoreSimulationDynamicData = DalsaTix.Core.Model.Simulation.SimulationDynamicData;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// The Dynamic Data collection for Simulation.
    /// </summary>
    [CollectionDataContract(Name = "SimulationDynamicDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationDynamicDataCollection : BaseCollection<SimulationDynamicData, CoreSimulationDynamicData>
    {
    }
}
