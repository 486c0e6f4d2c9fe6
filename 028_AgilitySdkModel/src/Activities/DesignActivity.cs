using System.Runtime.Serialization;

using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;

using Node = DalsaTix.Core.Model.Nodes.Node;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents a design activity node
    /// </summary>
    [DataContract(Name = "DesignActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DesignActivity : ActivityNode
    {
        /// <summary>
        /// Backing field for DesignInfo. Its setter raises the change notification.
        /// </summary>
        private string designInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        public DesignActivity()
        {
            // ConvertToCoreModel relies on NodeType to make the factory build a core
            // DesignActivity, because its cast expects that type.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DesignActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.DesignActivity;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process">Parent process</param>
        public DesignActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DesignActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.DesignActivity;
        }

        /// <summary>
        /// String containing information about the design activity
        /// </summary>
        [DataMember(Name = "DesignInfo", Order = 1, IsRequired = false)]
        public string DesignInfo
        {
            get
            {
                return this.designInfo;
            }
            set
            {
                this.designInfo = value;
                this.OnPropertyChanged("DesignInfo");
            }
        }

        /// <summary>
        /// Maps node properties from the specified node to the current.
        /// </summary>
        /// <param name="nodeToMap">Node to map</param>
        public void MapProperties(Nodes.Node nodeToMap)
        {
            // Only the base node fields are copied here.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts the model object to the core model equivalent
        /// </summary>
        /// <returns>Returns the converted core object</returns>
        public override Node ConvertToCoreModel()
        {
            // The factory-built node gets the common fields through the base
            // ConvertToCoreModel(node). DesignInfo is then set on the cast result.
            Node node = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel());

            DalsaTix.Core.Model.Activities.DesignActivity designActivity = new DalsaTix.Core.Model.Activities.DesignActivity(this.Process.ConvertToCoreModel());

            designActivity = (DalsaTix.Core.Model.Activities.DesignActivity)this.ConvertToCoreModel(node);

            designActivity.DesignInfo = this.DesignInfo;

            return designActivity;
        }

        /// <summary>
        /// Converts core model object to the model equivalent
        /// </summary>
        /// <param name="coreModelObject">Core model object to convert</param>
        public override void ConvertFromCoreModel(Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Activities.DesignActivity design = coreModelObject as DalsaTix.Core.Model.Activities.DesignActivity;

            // Base fields first, then DesignInfo from the cast core node. The cast gives null if
            // coreModelObject is a different node type.
            base.ConvertFromCoreModel(coreModelObject);

            this.DesignInfo = design.DesignInfo;
        }
    }
}
