/*
 * Data-contract node type that adds nothing of its own to Node and converts to and from a core
 * simulation node by reusing Node's conversions. A serializable collection of such nodes is
 * declared alongside.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using CoreModel = DalsaTix.Core.Model.Nodes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Nodes
{
    [DataContract(Name = "SimulationNode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationNode : Node, INotifyPropertyChanged, ICoreModelConvertible<CoreModel::SimulationNode>
    {
        public SimulationNode()
        {
            // This c'tor is needed for serialization
        }

        public SimulationNode(ProcessSummary process)
            : base(process)
        {
        }

        /// <summary>
        /// This method is declared with new rather than override, so a call through a Node
        /// reference runs the base method and yields a plain core Node. Here the base result is
        /// passed to the core SimulationNode constructor.
        /// </summary>
        public new CoreModel.SimulationNode ConvertToCoreModel()
        {
            CoreModel.Node coreNode = base.ConvertToCoreModel();

            CoreModel.SimulationNode result = new CoreModel.SimulationNode(coreNode);
            return result;
        }

        public new void ConvertFromCoreModel(CoreModel.SimulationNode coreModelObject)
        {
            // Null is rejected here, before any base conversion runs.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert properties of the base class
            base.ConvertFromCoreModel(coreModelObject);
        }
    }

    [CollectionDataContract(Name = "SimulationNodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationNodeCollection : BaseCollection<SimulationNode, CoreModel.SimulationNode>
    {
        public SimulationNodeCollection()
        {
        }
    }
}
