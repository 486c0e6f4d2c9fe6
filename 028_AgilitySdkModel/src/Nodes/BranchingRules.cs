using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class inherits the base rule class to support a collection of branching rules,
    /// with the ability to support a default rule and a collection of outcome nodes to branch down
    /// once all the rules have been evaluated.
    /// </summary>
    [DataContract(Name = "BranchingRules", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BranchingRules : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.BranchingRules>
    {
        #region Member variables 
        private ExtensionDataObject extensionDataObjectvalue;
        private BranchingRuleCollection rules;
        private NodeIdentity defaultNode;
        private NodeSummaryCollection outcomeNodes;
        private bool isXOR;
        #endregion

        /// <summary>
        /// All three members start non-null, so a new instance converts to the core model without
        /// null references.
        /// </summary>
        public BranchingRules()
        {
            this.DefaultNode = new NodeIdentity();
            this.OutcomeNodes = new NodeSummaryCollection();
            this.Rules = new BranchingRuleCollection();
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Occurs when a  property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties 
        /// <summary>
        /// The collection of rule objects that represent possible outcomes from the node
        /// </summary>
        [DataMember(Name = "Rules", Order = 1, IsRequired = false)]
        public BranchingRuleCollection Rules
        {
            get { return rules; }
            set { rules = value; OnPropertyChanged("Rules"); }
        }

        /// <summary>
        /// Gets or sets the default node.
        /// </summary>
        /// <value>
        /// The default node.
        /// </value>
        [DataMember(Name = "DefaultNode", Order = 2, IsRequired = false)]
        public NodeIdentity DefaultNode
        {
            get { return this.defaultNode; }
            set { this.defaultNode = value; this.OnPropertyChanged("DefaultNode"); }
        }

        /// <summary>
        /// Gets or sets the outcome nodes.
        /// </summary>
        /// <value>
        /// The outcome nodes.
        /// </value>
        [DataMember(Name = "OutcomeNodes", Order = 3, IsRequired = false)]
        public NodeSummaryCollection OutcomeNodes
        {
            get { return this.outcomeNodes; }
            set { this.outcomeNodes = value; this.OnPropertyChanged("OutcomeNodes"); }
        }

        /// <summary>
        /// The flag that represents if this is an XOR branching node
        /// </summary>
        [DataMember(Name = "IsXor", Order = 4, IsRequired = false)]
        public bool IsXor
        {
            get { return isXOR; }
            set { isXOR = value; OnPropertyChanged("IsXor"); }
        }

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Returns an object that represents the core model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Nodes.BranchingRules ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Nodes.BranchingRules coreModelObject = new DalsaTix.Core.Model.Nodes.BranchingRules();

            // Unlike DefaultNode and OutcomeNodes, Rules is not null-checked here, so it must be
            // set before conversion.
            foreach (DalsaTix.Core.Model.Nodes.BranchingRule item in this.Rules.ConvertToCoreModel())
            {
                coreModelObject.Rules.Add(item);
            }

            // A null DefaultNode or OutcomeNodes is skipped, leaving whatever the core object
            // holds by default.
            if (this.DefaultNode != null)
                coreModelObject.DefaultNode = this.DefaultNode.ConvertToCoreModel();

            if (this.OutcomeNodes != null)
            {
                foreach (DalsaTix.Core.Model.Nodes.NodeSummary item in this.OutcomeNodes.ConvertToCoreModel())
                {
                    coreModelObject.OutcomeNodes.Add(item);
                }
            }

            // The SDK name IsXor maps to BranchingRuleXor on the server side.
            coreModelObject.BranchingRuleXor = this.IsXor;

            return coreModelObject;
        }

        /// <summary>
        /// Given an object that represents the core model, sets its properties
        /// to the core model object's properties
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.BranchingRules coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Rules is filled in place, so the existing collection instance is kept and no Rules
            // change notification fires.
            this.Rules.ConvertFromCoreModel(coreModelObject.Rules);

            // DefaultNode and OutcomeNodes are replaced with new instances, which raises change
            // notifications. When the core value is null, the current value is kept.
            if (coreModelObject.DefaultNode != null)
            {
                DefaultNode = new NodeIdentity();
                DefaultNode.ConvertFromCoreModel(coreModelObject.DefaultNode);
            }


            if (coreModelObject.OutcomeNodes != null)
            {
                OutcomeNodes = new NodeSummaryCollection();
                OutcomeNodes.ConvertFromCoreModel(coreModelObject.OutcomeNodes);
            }

            IsXor = coreModelObject.BranchingRuleXor;
        }
        #endregion

        #region Notification methods
        /// <summary>
        /// This method is public, unlike in the other classes here, so callers can raise
        /// notifications for this object themselves. The handler is copied to a local before the
        /// null check so it cannot become null between the check and the call.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var tmp = PropertyChanged;
            if (tmp != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

                tmp(this, e);
            }
        }
        #endregion
    }
}
