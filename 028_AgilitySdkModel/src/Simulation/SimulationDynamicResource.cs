using System.Runtime.Serialization;
using Agility.Common.Validation;
using CoreSimDynResource = DalsaTix.Core.Model.Simulation.SimDynResource;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// The Simulation Dynamic Resource object.
    /// </summary>
    [DataContract(Name = "SimulationDynamicResource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationDynamicResource : IExtensibleDataObject, ICoreModelConvertible<CoreSimDynResource>
    {
        /// <summary>
        /// Constructor for SimulationDynamicResource, initialize the properties
        /// </summary>
        public SimulationDynamicResource()
        {
            this.Node = new ProcessNodeIdentity();
            this.Resource = new ResourceIdentity();
        }

        /// <summary>
        /// Gets or sets the Node
        /// </summary>
        [DataMember(Name = "Node", Order = 1, IsRequired = true)]
        public ProcessNodeIdentity Node { get; set; }

        /// <summary>
        /// Gets or sets the Resource
        /// </summary>
        [DataMember(Name = "Resource", Order = 2, IsRequired = true)]
        public ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Extension data is the proposed way to handle serialization compatibility between versions
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible

        /// <summary>
        /// The Conversion method from the SDK Model to the Core model
        /// </summary>
        /// <returns>Core Simulation Dynamic Resource</returns>
        public CoreSimDynResource ConvertToCoreModel()
        {
            // A null Node or Resource is skipped rather than failing, and the core member stays at
            // its default.
            CoreSimDynResource coreSimDynResource = new CoreSimDynResource();

            // Node
            if (this.Node != null)
            {
                coreSimDynResource.Node = this.Node.ConvertToCoreModel();
            }

            // Resource
            if (this.Resource != null)
            {
                coreSimDynResource.Resource = this.Resource.ConvertToCoreModel();
            }

            return coreSimDynResource;
        }

        /// <summary>
        /// Conversion from Core model to SDK Model
        /// </summary>
        /// <param name="coreModelObject">Core Simulation Dynamic Resource</param>
        public void ConvertFromCoreModel(CoreSimDynResource coreModelObject)
        {
            // This converts into the existing Node and Resource instances, so both must be
            // non-null. A null core member is skipped and the SDK member keeps its previous value,
            // which after construction is an empty identity rather than null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Node
            if (coreModelObject.Node != null)
            {
                Node.ConvertFromCoreModel(coreModelObject.Node);
            }

            // Resource
            if (coreModelObject.Resource != null)
            {
                Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
        }

        #endregion
    }
}
