using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using CoreNode = DalsaTix.Core.Model.Nodes.Node;
using Agility.Sdk.Model.Resources;
using CoreResourceInfoActivity = DalsaTix.Core.Model.Activities.ResourceInfoActivity;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains the ResourceInfoActivity properties
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceInfoActivity : ActivityNode, ICoreModelConvertible<CoreNode>
    {
        /// <summary>
        /// Backing fields exist so the setters can raise OnPropertyChanged; the auto-properties
        /// below raise no change notice.
        /// </summary>
        private VariableIdentity resourceIdentifier;
        private Int16 identifierType;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public ResourceInfoActivity()
        {
            // Only this parameterless constructor also creates ResourceIdentifier and
            // InputOutputVariables; the ProcessSummary constructor leaves both null.
            this.ResourceInfoMappings = new ResourceInfoMappingCollection();
            this.NodeType = (Int16)Enumerations.NodeType.ResourceInfoActivity;
            this.ResourceIdentifier = new VariableIdentity{};
            this.InputOutputVariables = new VariableCollection();
            base.NodeColorGroup = 3;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process">Process Instance</param>
        public ResourceInfoActivity(ProcessSummary process) : base(process)
        {
            this.ResourceInfoMappings = new ResourceInfoMappingCollection();
            this.NodeType = (Int16)Enumerations.NodeType.ResourceInfoActivity;
            base.NodeColorGroup = 3;
        }

        /// <summary>
        /// Set or get ResourceIdentifier
        /// Sets or get the VariableName with combination of project id and variable id which holds the resource ID
        /// </summary>
        [DataMember(Name = "ResourceIdentifier", Order = 1, IsRequired = false)]
        public VariableIdentity ResourceIdentifier
        {
            get
            {
                return resourceIdentifier;
            }
            set
            {
                resourceIdentifier = value;
                OnPropertyChanged("ResourceIdentifier");
            }
        }

        /// <summary>
        /// Set or get IdentifierType
        /// Identifies ResourceId type in ResourceIdentifier variable
        /// </summary>
        [DataMember(Name = "IdentifierType", Order = 2, IsRequired = false)]
        public Int16 IdentifierType
        {
            get
            {
                return identifierType;
            }
            set
            {
                identifierType = value;
                OnPropertyChanged("IdentifierType");
            }
        }

        /// <summary>
        /// Set or get ResourceInfoMappings
        /// Set or get the collection of resource info mappings
        /// </summary>
        [DataMember(Name = "ResourceInfoMappings", Order = 3, IsRequired = false)]
        public ResourceInfoMappingCollection ResourceInfoMappings { get; set; }

        /// <summary>
        /// Set or get InputOutputVariables
        /// Set or get input output variables
        /// </summary>
        [DataMember(Name = "InputOutputVariables", Order = 4, IsRequired = false)]
        public VariableCollection InputOutputVariables { get; set; }
        
        /// <summary>
        /// Maps node properties.
        /// </summary>
        /// <param name="nodeToMap">Node to map properties</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            base.MapProperties(nodeToMap);
        }

        /// <summary>
        /// Converts SDK objects to Core objects
        /// </summary>
        /// <returns>CoreModel object</returns>
        public override CoreNode ConvertToCoreModel()
        {
            // NodeFactory builds a core node of the type held in NodeType, and the base conversion
            // fills it; the cast two lines down holds only while NodeType stays
            // ResourceInfoActivity.
            CoreNode coreNode = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
            // This instance is replaced on the next line, so only the factory-built node is
            // returned.
            var returnObject = new CoreResourceInfoActivity(this.Process.ConvertToCoreModel());
            returnObject = (CoreResourceInfoActivity)this.ConvertToCoreModel(coreNode);
            // ResourceIdentifier is wrapped in a new core Variable that carries only its identity;
            // if ResourceIdentifier is null, as after the ProcessSummary constructor, this throws.
            returnObject.ResourceIdentifier = new DalsaTix.Core.Model.Variables.Variable() { 
                Identity = this.ResourceIdentifier.ConvertToCoreModel() };
            returnObject.IdentifierType = this.IdentifierType;

            // Mappings are appended to the core collection, not assigned, so any entries the core
            // object already holds are kept.
            foreach (var resourceInfoMapping in this.ResourceInfoMappings.ConvertToCoreModel())
            {
                returnObject.ResourceInfoMappings.Add(resourceInfoMapping);
            }

            // InputOutputVariables is read without a null check, so an instance built with the
            // ProcessSummary constructor needs it set before conversion.
            foreach (var variable in this.InputOutputVariables.ConvertToCoreModel())
            {
                returnObject.InputOutputVariables.Add(variable);
            }

            return returnObject;
        }

        /// <summary>
        /// Convert core model properties to sdk instance
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public override void ConvertFromCoreModel(CoreNode coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The "as" cast gives null rather than throwing when the node is of another type; the
            // later reads of its members then throw.
            var coreResourceInfoActivity = coreModelObject as CoreResourceInfoActivity;
            // The base members are filled before the activity-specific ones.
            base.ConvertFromCoreModel(coreModelObject);
            // The identifier is filled in place only when both sides exist; otherwise the current
            // value is left as is, not cleared.
            if (this.ResourceIdentifier != null && coreResourceInfoActivity.ResourceIdentifier != null && coreResourceInfoActivity.ResourceIdentifier.Identity != null)
            {
                this.ResourceIdentifier.ConvertFromCoreModel(coreResourceInfoActivity.ResourceIdentifier.Identity);
            }
            this.IdentifierType = coreResourceInfoActivity.IdentifierType;

            // A null mappings collection here is skipped rather than created, so nothing from the
            // core object is read into it.
            if (this.ResourceInfoMappings != null)
            {
                this.ResourceInfoMappings.ConvertFromCoreModel(coreResourceInfoActivity.ResourceInfoMappings);
            }

            if (this.InputOutputVariables != null)
            {
                InputOutputVariables.ConvertFromCoreModel(coreResourceInfoActivity.InputOutputVariables);
            }
        }
    }
}
