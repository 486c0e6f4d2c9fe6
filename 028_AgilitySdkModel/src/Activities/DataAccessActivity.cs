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
    /// Represents a data access activity node
    /// </summary>
    [DataContract(Name = "DataAccessActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DataAccessActivity : ActivityNode
    {
        /// <summary>
        /// Backing fields for the query text and its action type. Each setter raises a change
        /// notification.
        /// </summary>
        private string queryStatement;
        private short actionType;

        /// <summary>
        /// Constructor
        /// </summary>
        public DataAccessActivity()
        {
            // NodeType decides which core class NodeFactory creates, and ConvertToCoreModel casts
            // the result to the core DataAccessActivity.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DataAccessActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.DataAccessActivity;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process">Parent process</param>
        public DataAccessActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.DataAccessActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.DataAccessActivity;
        }

        /// <summary>
        /// The query statement to execute.
        /// </summary>
        [DataMember(Name = "QueryStatement", Order = 1, IsRequired = false)]
        public string QueryStatement
        {
            get
            {
                return this.queryStatement;
            }
            set
            {
                this.queryStatement = value;
                this.OnPropertyChanged("QueryStatement");
            }
        }

        /// <summary>
        /// The type of query to execute.
        /// </summary>
        [DataMember(Name = "ActionType", Order = 2, IsRequired = false)]
        public short ActionType
        {
            get { return actionType; }
            set
            {
                this.actionType = value;
                this.OnPropertyChanged("ActionType");
            }
        }

        /// <summary>
        /// Maps node properties from the specified node to the current.
        /// </summary>
        /// <param name="nodeToMap">Node to map</param>
        public void MapProperties(Nodes.Node nodeToMap)
        {
            // QueryStatement and ActionType are not copied here; only the base node fields are
            // mapped.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts the model object to the core model equivalent
        /// </summary>
        /// <returns>Node</returns>
        public override Node ConvertToCoreModel()
        {
            // The common fields come from the base conversion of the factory node. The query and
            // action type are then copied onto it.
            Node node = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel());

            DalsaTix.Core.Model.Activities.DataAccessActivity dataAccessActivity = new DalsaTix.Core.Model.Activities.DataAccessActivity(this.Process.ConvertToCoreModel());

            dataAccessActivity = (DalsaTix.Core.Model.Activities.DataAccessActivity)this.ConvertToCoreModel(node);

            dataAccessActivity.QueryStatement = this.QueryStatement;
            dataAccessActivity.ActionType = this.ActionType;

            return dataAccessActivity;
        }

        /// <summary>
        /// Converts core model object to the model equivalent
        /// </summary>
        /// <param name="coreModelObject">Core model object to convert</param>
        public override void ConvertFromCoreModel(Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Activities.DataAccessActivity dataAccess = coreModelObject as DalsaTix.Core.Model.Activities.DataAccessActivity;

            // Base fields first. The cast above gives null if coreModelObject is not a core
            // DataAccessActivity.
            base.ConvertFromCoreModel(coreModelObject);

            this.QueryStatement = dataAccess.QueryStatement;
            this.ActionType = dataAccess.ActionType;
        }
    }
}
