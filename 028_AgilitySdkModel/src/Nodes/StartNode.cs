namespace Agility.Sdk.Model.Nodes
{
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using DalsaTix.Core.Model.Enumerations;
    using NodeFactory = DalsaTix.Core.Model.Factories.NodeFactory;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Nodes;

    /// <summary>
    /// The start node.
    /// </summary>
    [DataContract(
        Name = "StartNode",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StartNode : Node, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartNode" /> class.
        /// </summary>
        public StartNode()
        {
            // Both constructors set the standard colour group, so keep them in step.
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.StandardNodes;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StartNode"/> class with a specified process.
        /// </summary>
        /// <param name="process">The process</param>
        public StartNode(ProcessSummary process)
            : base(process)
        {
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.StandardNodes;
        }

        /// <summary>
        /// Maps the values of all properties from the provided nodeToMap onto this instance.
        /// </summary>
        /// <param name="nodeToMap">The <see cref="Node"/> used to map the properties from.</param>
        public void MapProperties(Node nodeToMap)
        {
            // Null is rejected here before the base mapping runs.
            ArgumentValidator.ValidateForNotNull(nameof(nodeToMap), nodeToMap);

            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>returns <see cref="DalsaTix.Core.Model.Nodes.Node"/></returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // Process must be set, because it is converted without a null check. NodeType must
            // hold the start node value: the factory builds the entity from it, and the cast below
            // throws InvalidCastException for any other node kind.
            var startNode = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
            // Shared node properties are applied by the base overload, and this class adds nothing
            // of its own.
            startNode = this.ConvertToCoreModel(startNode);

            return (DalsaTix.Core.Model.Nodes.StartNode)startNode;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="System.ArgumentNullException">If the input parameter is null.</exception>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1804: Remove unused locals",
            Scope = "class",
            Justification = "Need to declare member")]
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
        }
    }
}
