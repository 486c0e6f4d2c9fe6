/*
 * Declares the serializable list of SimulationResourceActivityResult items, tied through
 * BaseCollection's type arguments to the core-model type; SimulationResults fills it through
 * ConvertFromCoreModel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Simulation.Results;

namespace Agility.Sdk.Model.Simulation.Results
{
    [CollectionDataContract(Name = "SimulationResourceActivityResultCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationResourceActivityResultCollection : BaseCollection<SimulationResourceActivityResult, DalsaTix.Core.Model.Simulation.Results.SimulationResourceActivityResult>
    {
        public SimulationResourceActivityResultCollection() { }
    }
}
