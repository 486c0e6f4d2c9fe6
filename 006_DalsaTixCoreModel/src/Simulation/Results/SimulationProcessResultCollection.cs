/*
 * A data-contract collection of SimulationProcessResult items that adds nothing beyond
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [CollectionDataContract]
    public class SimulationProcessResultCollection : BaseCollection<SimulationProcessResult>
    {
        public SimulationProcessResultCollection()
        {}
    }
}
