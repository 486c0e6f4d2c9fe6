using System.Runtime.Serialization;
using CoreSimDynServStandard = DalsaTix.Core.Model.Simulation.SimDynServStandard;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// Collection of SimulationDynamicServiceStandard.
    /// </summary>
    [CollectionDataContract(Name = "SimulationDynamicServiceStandardCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationDynamicServiceStandardCollection : BaseCollection<SimulationDynamicServiceStandard, CoreSimDynServStandard>
    {
    }
}
