using System.Xml.Schema;
using System.Runtime.Serialization;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
	/// <summary>
	/// Defines a set of variable associations for all of the nodes involved in a process map.
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessVariableAssociations 
        : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessVariableAssociations>
    {
        /// <summary>
        /// Initializes a new instance of the ProcessVariableAssociations class.
        /// </summary>
        public ProcessVariableAssociations()
        {
            // Both collections start non-null so the conversion methods can call into them
            // directly. The data contract serializer does not run this constructor, so a
            // deserialized instance gets any omitted member created after deserialization.
            MapAssociations = new VariableAssociationCollection();
            NodeAssociations = new VariableAssociationCollection();
        }

        /// <summary>
        /// MapAssociations
        /// </summary>
        [DataMember(
            Name="MapAssociations",
            Order = 1,
            IsRequired = false)]
       public VariableAssociationCollection MapAssociations { get; set; }
        
        /// <summary>
        /// NodeAssociations
        /// </summary>
        [DataMember(
            Name="NodeAssociations",
            Order = 2,
            IsRequired = false)]
       public VariableAssociationCollection NodeAssociations { get; set; }
    
            
        /// <summary>
        /// The extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (MapAssociations == null)
            {
                MapAssociations = new VariableAssociationCollection();
            }
            if (NodeAssociations == null)
            {
                NodeAssociations = new VariableAssociationCollection();
            }
        }

        /// <summary>
        /// Converts ProcessVariableAssociations to a Core Model ProcessVariableAssociations object.
        /// </summary>
        /// <returns>Returns a Core Model ProcessVariableAssociations object.</returns>
        public DalsaTix.Core.Model.Processes.ProcessVariableAssociations ConvertToCoreModel()
        {
            // Entries are written into the collections the new core object exposes, which are
            // passed as targets, not assigned.
            DalsaTix.Core.Model.Processes.ProcessVariableAssociations coreProcessVariableAssociations 
                = new DalsaTix.Core.Model.Processes.ProcessVariableAssociations();

            // Map associations are converted before node associations. The two collections are
            // independent, so the order carries no dependency.
            this.MapAssociations.ConvertCollectionToCoreModel(coreProcessVariableAssociations.MapAssociations);
            this.NodeAssociations.ConvertCollectionToCoreModel(coreProcessVariableAssociations.NodeAssociations);      

            return coreProcessVariableAssociations;
        }    

        /// <summary>
        /// A null core collection leaves the matching collection here exactly as it was, rather
        /// than clearing it.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessVariableAssociations coreModelObject)
        {
            // A null argument is rejected before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
                if (coreModelObject.MapAssociations != null) {
                    this.MapAssociations.ConvertFromCoreModel(coreModelObject.MapAssociations);
                }
                if (coreModelObject.NodeAssociations != null) {
                    this.NodeAssociations.ConvertFromCoreModel(coreModelObject.NodeAssociations);
                }
        }
    }
}
