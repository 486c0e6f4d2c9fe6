/*
 * A data-contract collection of SimulationActivityResult items that adds nothing beyond
 * BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [CollectionDataContract]
    public class SimulationActivityResultCollection : BaseCollection<SimulationActivityResult>
    {
        public SimulationActivityResultCollection()
        {}
    }
}
