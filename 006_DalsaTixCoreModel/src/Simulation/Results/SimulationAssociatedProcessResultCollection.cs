/*
 * A data-contract collection of SimulationAssociatedProcessResult items; it adds no members beyond
 * those of BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [CollectionDataContract]
    public class SimulationAssociatedProcessResultCollection : BaseCollection<SimulationAssociatedProcessResult>
    {
        public SimulationAssociatedProcessResultCollection()
        {}
    }
}
