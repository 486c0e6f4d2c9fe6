using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class represents the data that is needed to support an embedded process.  
    /// This class inherits the base node.
    /// </summary>
    [DataContract(Name = "EmbeddedProcessNode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EmbeddedProcessNode : Node, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Member variables 

        /// <summary>
        /// Identity of the process this node runs.
        /// </summary>
        private ProcessIdentity processIdentity;

        #endregion

        #region Public methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EmbeddedProcessNode()
        {
            // Only this constructor creates a ProcessIdentity; the ProcessSummary constructor does
            // not set one.
            this.ProcessIdentity = new ProcessIdentity();
            // Both constructors use colour group 14, while EndNode uses 0.
            this.NodeColorGroup = 14;
            this.IsDynamicProcess = false;
        }

        /// <summary>
        /// Default constructor, initializes the process.
        /// </summary>
        /// <param name="process">Process.</param>
        public EmbeddedProcessNode(ProcessSummary process)
            : base(process)
        {
            this.NodeColorGroup = 14;
        }

        /// <summary>
        /// Constructor that allows a base node, presumably of NodeType EmbeddedProcess,
        /// to be converted to an EmbeddedProcessNode
        /// </summary>
        /// <param name="node">Node.</param>
        public EmbeddedProcessNode(Node node)
            : this()
        {
            // A null node yields a plain default instance.
            if (node != null)
            {
                this.Identity = node.Identity;
                // The name is cleared, and NodeType is taken from the source node's identity
                // rather than from its NodeType property.
                this.Identity.Name = string.Empty;
                this.NodeType = node.Identity.NodeType;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        /// <value>
        /// The process identity identifier.
        /// </value>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ProcessIdentity
        {
            get { return this.processIdentity; }
            set { this.processIdentity = value; this.OnPropertyChanged("ProcessIdentity"); }
        }

        /// <summary>
        /// Gets or sets the embedded process id variable.
        /// </summary>
        /// <value>
        /// The embedded process id variable.
        /// </value>
        [DataMember(Name = "EmbeddedProcessIdVariable", Order = 2, IsRequired = false)]
        public VariableIdentity EmbeddedProcessIdVariable { get; set; }

        /// <summary>
        /// Embeded process Name variable
        /// </summary>
        /// <value>
        /// This variable stores the embedded process name from Runtime(from link) when Process is selected as Dynamic in Link Activity.
        /// </value>
        [DataMember(Name = "EmbeddedProcessNameVariable", Order = 3, IsRequired = false)]
        public VariableIdentity EmbeddedProcessNameVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dynamic process.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dynamic process; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IsDynamicProcess", Order = 4, IsRequired = false)]
        public bool IsDynamicProcess { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <param name="nodeToMap">The node to map.</param>
        public void MapProperties(Node nodeToMap)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // NodeType is cast through int to the server enumeration, so both enumerations must
            // share numeric values. The base overload then fills in the common node fields.
            DalsaTix.Core.Model.Nodes.Node coreModelObject = DalsaTix.Core.Model.Factories.NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)(int)NodeType, Process.ConvertToCoreModel());
            coreModelObject = ConvertToCoreModel(coreModelObject);

            // Throws InvalidCastException if NodeType maps to a node class other than the server's
            // EmbeddedProcessNode.
            DalsaTix.Core.Model.Nodes.EmbeddedProcessNode embeddedProcessNode = (DalsaTix.Core.Model.Nodes.EmbeddedProcessNode)coreModelObject;

            // This Id assignment only lasts when ProcessIdentity is null. Otherwise the whole
            // identity is replaced just below.
            embeddedProcessNode.ProcessIdentity.Id = EmbeddedName;

            if (this.ProcessIdentity != null)
            {
                embeddedProcessNode.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }

            // Null variables leave the factory's values on the core node.
            if (this.EmbeddedProcessIdVariable != null)
            {
                embeddedProcessNode.EmbeddedProcessIdVariable = this.EmbeddedProcessIdVariable.ConvertToCoreModel();
            }

            if (this.EmbeddedProcessNameVariable != null)
            {
                embeddedProcessNode.EmbeddedProcessNameVariable = this.EmbeddedProcessNameVariable.ConvertToCoreModel();
            }

            embeddedProcessNode.IsDynamicProcess = this.IsDynamicProcess;

            return embeddedProcessNode;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Base fields are read first. coreModelObject must be a server EmbeddedProcessNode;
            // any other node type leaves embeddedProcessNode null.
            base.ConvertFromCoreModel(coreModelObject);

            DalsaTix.Core.Model.Nodes.EmbeddedProcessNode embeddedProcessNode = coreModelObject as DalsaTix.Core.Model.Nodes.EmbeddedProcessNode;

            // EmbeddedName mirrors the process identity Id, matching what ConvertToCoreModel
            // writes.
            if (embeddedProcessNode.ProcessIdentity != null)
            {
                EmbeddedName = embeddedProcessNode.ProcessIdentity.Id;
                if (ProcessIdentity == null)
                {
                    ProcessIdentity = new ProcessIdentity();
                }
                ProcessIdentity.ConvertFromCoreModel(embeddedProcessNode.ProcessIdentity);
            }

            // Variables are recreated only when present; null core values keep the current ones.
            if (embeddedProcessNode.EmbeddedProcessIdVariable != null)
            {
                EmbeddedProcessIdVariable = new VariableIdentity();
                EmbeddedProcessIdVariable.ConvertFromCoreModel(embeddedProcessNode.EmbeddedProcessIdVariable);
            }

            if (embeddedProcessNode.EmbeddedProcessNameVariable != null)
            {
                EmbeddedProcessNameVariable = new VariableIdentity();
                EmbeddedProcessNameVariable.ConvertFromCoreModel(embeddedProcessNode.EmbeddedProcessNameVariable);
            }

            IsDynamicProcess = embeddedProcessNode.IsDynamicProcess;
        }
        #endregion
    }
}
