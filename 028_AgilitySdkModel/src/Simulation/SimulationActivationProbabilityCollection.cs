/*
 * Declares the serializable list of SimulationActivationProbability items, tied through
 * BaseCollection's type arguments to the core SimActProb type that each item converts to and from.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Simulation
{
    [CollectionDataContract(Name = "SimulationActivationProbabilityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationActivationProbabilityCollection : BaseCollection<SimulationActivationProbability, DalsaTix.Core.Model.Simulation.SimActProb>
    {
        public SimulationActivationProbabilityCollection() { }
    }
}
