/*
 * Data-contract collection of SimulationIdentity entries built on BaseCollection with no added
 * members.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation
{
    [CollectionDataContract]
    public class SimulationIdentityCollection : BaseCollection<SimulationIdentity>
    {
    }
}
