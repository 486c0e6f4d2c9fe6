/*
 * Declares the serializable list of SimulationResourceResult items; SimulationResults holds one
 * and fills it from the core model through ConvertFromCoreModel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.Simulation.Results
{
    [CollectionDataContract(Name = "SimulationResourceResultCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationResourceResultCollection : BaseCollection<SimulationResourceResult, DalsaTix.Core.Model.Simulation.Results.SimulationResourceResult>
    {
        public SimulationResourceResultCollection() { }
    }
}
