using System.Runtime.Serialization;
using CoreSimulationIdentity = DalsaTix.Core.Model.Simulation.SimulationIdentity;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// Simulation Identity Collection.
    /// </summary>
    [CollectionDataContract(Name = "SimulationIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationIdentityCollection : BaseCollection<SimulationIdentity, CoreSimulationIdentity>
    {
    }
}
