using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class represents the data that is needed to support an end node.  
    /// This class inherits the base node.
    /// </summary>
    [DataContract(Name = "EndNode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EndNode : Node, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Public methods
        /// <summary>
        /// Default constructor.
        /// </summary>
        public EndNode()
        {
            // Both constructors use colour group 0, while EmbeddedProcessNode uses 14.
            this.NodeColorGroup = 0;
        }

        /// <summary>
        /// Initializes the process and sets the NodeType.
        /// </summary>
        /// <param name="process">Process.</param>
        public EndNode(ProcessSummary process)
            : base(process)
        {
            this.NodeColorGroup = 0;
        }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <param name="nodeToMap">The node to map.</param>
        public void MapProperties(Node nodeToMap)
        {
            // Only adds a null check before the base mapping.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // NodeType goes through int into the server enumeration, so numeric values must match.
            // The base overload fills in the common fields.
            DalsaTix.Core.Model.Nodes.Node coreModelObject = DalsaTix.Core.Model.Factories.NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)(int)NodeType, Process.ConvertToCoreModel());
            coreModelObject = ConvertToCoreModel(coreModelObject);

            // The cast throws InvalidCastException when NodeType maps to anything other than the
            // server's EndNode.
            DalsaTix.Core.Model.Nodes.EndNode endNode = (DalsaTix.Core.Model.Nodes.EndNode)coreModelObject;

            return endNode;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804: Remove unused locals", Scope = "class", Justification = "Need to declare member")]
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // An end node has no fields of its own, so the base conversion is all that runs.
            base.ConvertFromCoreModel(coreModelObject);
        }

        #endregion
    }
}
