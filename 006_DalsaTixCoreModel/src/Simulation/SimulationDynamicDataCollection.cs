/*
 * Serializable collection of SimulationDynamicData items, adding no members to BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimulationDynamicDataCollection

    [CollectionDataContract]
    public class SimulationDynamicDataCollection : BaseCollection<SimulationDynamicData>
    {
    }

    #endregion
}
