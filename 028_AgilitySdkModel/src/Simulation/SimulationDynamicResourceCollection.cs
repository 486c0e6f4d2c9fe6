using System.Runtime.Serialization;
using CoreSimDynResource = DalsaTix.Core.Model.Simulation.SimDynResource;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// The SimulationDynamicResource Collection.
    /// </summary>
    [CollectionDataContract(Name = "SimulationDynamicResourceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationDynamicResourceCollection : BaseCollection<SimulationDynamicResource, CoreSimDynResource>
    {
    }
}
