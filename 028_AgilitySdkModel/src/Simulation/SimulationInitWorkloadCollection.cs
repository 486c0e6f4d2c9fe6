using System.Runtime.Serialization;
using CoreSimInitNodeWorkload = DalsaTix.Core.Model.Simulation.SimInitNodeWorkload;

namespace Agility.Sdk.Model.Simulation
{    
    /// <summary>
    /// The Init Workload Collection for Simulation.
    /// </summary>
    [CollectionDataContract(Name = "SimulationInitWorkloadCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationInitWorkloadCollection : BaseCollection<SimulationInitWorkload, CoreSimInitNodeWorkload>
    {
    }
}
