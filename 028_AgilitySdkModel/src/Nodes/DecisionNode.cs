namespace Agility.Sdk.Model.Nodes
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Rules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Variables;
    using NodeFactory = DalsaTix.Core.Model.Factories.NodeFactory;
    using RuleModel = Agility.Sdk.Model.Rules;
    using NodeEntity = DalsaTix.Core.Model.Nodes;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// A node used for decisions. The decision node has a single incoming link and two
    /// outgoing links of Yes or No. Represents an adapter that maps SDK Decision Node to
    /// Decision Node entity.
    /// </summary>
    [DataContract(
     Name = "DecisionNode",
     Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DecisionNode : Node, INotifyPropertyChanged, ICoreModelConvertible<NodeEntity.Node>
    {
        private NodeIdentity truePath;

        private string decisionText;

        private NodeIdentity outcome;

        private bool caseSensitive;

        private bool needsValidated;

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionNode" /> class.
        /// </summary>
        public DecisionNode()
        {
            // TruePath starts as an empty identity, while Outcome starts null; ConvertFromCoreModel
            // creates either one on demand.
            // Deserialization skips constructors, so a received instance may have no TruePath.
            this.truePath = new NodeIdentity();
            // New decisions start marked as needing validation.
            this.NeedsValidated = true;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.StandardNodes;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecisionNode"/> class with a specified process.
        /// </summary>
        /// <param name="process">The process</param>
        public DecisionNode(ProcessSummary process)
            : base(process)
        {
            this.truePath = new NodeIdentity();
            this.NeedsValidated = true;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.StandardNodes;
        }

        /// <summary>
        /// Gets or sets the text of the decision node's <see cref="Rule" />.
        /// </summary>
        [DataMember(
        Name = "DecisionText",
        Order = 1,
        IsRequired = false)]
        public string DecisionText 
        {
            get
            {
                return this.decisionText;
            }

            set
            {
                // Change notification is raised on every set, even when the value is unchanged.
                // The names passed must match the property names for bound clients to update.
                this.decisionText = value;
                this.OnPropertyChanged("DecisionText");
            }
        }

        /// <summary>
        /// Gets or sets the node to take an action on if the rule evaluates to true.
        /// </summary>
        /// <seealso cref="NodeIdentity" />
        [DataMember(
        Name = "TruePath",
        Order = 2,
        IsRequired = false)]
        public NodeIdentity TruePath
        {
            get
            {
                return this.truePath;
            }

            set
            {
                this.truePath = value;
                this.OnPropertyChanged("TruePath");
            }
        }

        /// <summary>
        /// Gets or sets the outcome of the decision.
        /// </summary>
        /// <seealso cref="NodeIdentity" />
        [DataMember(
        Name = "Outcome",
        Order = 3,
        IsRequired = false)]
        public NodeIdentity Outcome
        {
            get
            {
                return this.outcome;
            }

            set
            {
                this.outcome = value;
                this.OnPropertyChanged("Outcome");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the decision is case sensitive.
        /// </summary>
        [DataMember(
        Name = "CaseSensitive",
        Order = 4,
        IsRequired = false)]
        public bool CaseSensitive
        {
            get
            {
                return this.caseSensitive;
            }

            set
            {
                this.caseSensitive = value;
                this.OnPropertyChanged("CaseSensitive");
            }
        }

        /// <summary>
        /// Gets or sets the description for a decision node.
        /// This is actually the description of a process node
        /// but we display it on decision nodes to make the modeling
        /// experience better.
        /// </summary>
        [DataMember(
        Name = "Description",
        Order = 5,
        IsRequired = false)]
        public string Description 
        {
            get
            {
                // The value is stored in the base class's NodeDescription, so Description and
                // NodeDescription are one value under two names.
                return this.NodeDescription;
            }

            set
            {
                this.NodeDescription = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether needs validated.
        /// </summary>
        [DataMember(
        Name = "NeedsValidated",
        Order = 6,
        IsRequired = false)]
        public bool NeedsValidated
        {
            get
            {
                return this.needsValidated;
            }

            set
            {
                this.needsValidated = value;
                this.OnPropertyChanged("NeedsValidated");
            }
        }

        /// <summary>
        /// Maps the values of all properties from the provided nodeToMap onto this instance.
        /// </summary>
        /// <param name="nodeToMap">The <see cref="Node"/> used to map the properties from.</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull(nameof(nodeToMap), nodeToMap);
            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>returns <see cref="NodeEntity.Node"/></returns>
        public override NodeEntity.Node ConvertToCoreModel()
        {
            // Process must be set and NodeType must hold the decision value, or the cast below
            // throws InvalidCastException.
            var decisionNode = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
            decisionNode = this.ConvertToCoreModel(decisionNode);

            var node = (NodeEntity.DecisionNode)decisionNode;
            // we dont want blank rules
            if (!string.IsNullOrEmpty(this.DecisionText))
            {
                // The new Rule is always replaced through the out argument. When parsing succeeds
                // the script is rewritten in the new format. Either way the entity gets
                // rule.Script rather than the raw DecisionText, and each rule input is added as a
                // variable carrying only its Id.
                Rule rule = new Rule();
                if (RuleModel.Rule.TryParseRuleText(this.DecisionText, ref rule)) 
                {
                    rule.Script = rule.SerializeRuleToNewFormat(rule); 
                }
                node.DecisionText = rule.Script;
                foreach (var variable in rule.RuleInputs)
                {
                    // There is no duplicate check, so an input listed twice becomes two variables.
                    node.InputVariables.Add(new DalsaTix.Core.Model.Variables.Variable { Identity = new VariableIdentity { Id = variable.Id } });
                }
            }

            if (this.TruePath != null)
            {
                node.TruePath = this.TruePath.ConvertToCoreModel();
            }

            if (this.Outcome != null)
            {
                node.Outcome = this.Outcome.ConvertToCoreModel();
            }

            node.CaseSensitive = this.CaseSensitive;
            node.Description = this.Description;
            node.NeedsValidated = this.NeedsValidated;
            return decisionNode;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="System.ArgumentNullException">If the input parameter is null.</exception>
        public override void ConvertFromCoreModel(NodeEntity.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // coreModelObject must be a decision node: the as operator yields null for any other
            // kind, and decisionNode is dereferenced below without a check.
            var decisionNode = coreModelObject as NodeEntity.DecisionNode;
            // Shared members are converted first, and Description is set again at the end from the
            // decision entity.
            base.ConvertFromCoreModel(coreModelObject);

            try
            {
                RuleModel.Rule sdkRule = new RuleModel.Rule();
                DalsaTix.Core.Model.Rules.Rule coreRule = new DalsaTix.Core.Model.Rules.Rule();

                // The entity stores the rule as XML while the SDK holds it as JSON. The XML is
                // deserialized to the core rule, converted to the SDK rule and serialized with
                // Json.NET. Empty text leaves this DecisionText unchanged, and malformed XML
                // surfaces as an InvalidOperationException from XmlSerializer.
                if (!(string.IsNullOrEmpty(decisionNode.DecisionText)))
                {
                    using (TextReader reader = new StringReader(decisionNode.DecisionText))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(coreRule.GetType());
                        coreRule = (DalsaTix.Core.Model.Rules.Rule)xmlSerializer.Deserialize(reader);
                    }
                    sdkRule.ConvertFromCoreModel(coreRule);
                    this.DecisionText = JsonConvert.SerializeObject(sdkRule);
                }
            }
            catch (Exception)
            {
                throw;
            }

            if (decisionNode.TruePath != null)
            {
                // This converts into the existing TruePath, creating one first if it is null. A missing
                // path on the entity clears TruePath, whereas a missing Outcome below leaves the
                // current one in place.
                if (this.TruePath == null)
                {
                    this.TruePath = new NodeIdentity();
                }

                this.TruePath.ConvertFromCoreModel(decisionNode.TruePath);
            }
            else
            {
                this.TruePath = null;
            }

            if (decisionNode.Outcome != null)
            {
                if (this.Outcome == null)
                {
                    this.Outcome = new NodeIdentity();
                }

                this.Outcome.ConvertFromCoreModel(decisionNode.Outcome);
            }

            this.CaseSensitive = decisionNode.CaseSensitive;
            this.Description = decisionNode.Description;
            this.NeedsValidated = decisionNode.NeedsValidated;
        }
    }
}
