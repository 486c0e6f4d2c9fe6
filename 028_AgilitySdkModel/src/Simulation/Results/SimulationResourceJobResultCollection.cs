/*
 * Declares the serializable list of SimulationResourceJobResult items under its own collection
 * contract name; BaseCollection's type arguments pair it with the core-model type, and
 * SimulationResults fills it through ConvertFromCoreModel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Simulation.Results;

namespace Agility.Sdk.Model.Simulation.Results
{
    [CollectionDataContract(Name = "SimulationResourceJobResultCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationResourceJobResultCollection : BaseCollection<SimulationResourceJobResult, DalsaTix.Core.Model.Simulation.Results.SimulationResourceJobResult>
    {
        public SimulationResourceJobResultCollection() { }
    }
}
