using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using CoreSimulationDynamicData = DalsaTix.Core.Model.Simulation.SimulationDynamicData;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// The Simulation dynamic data object
    /// </summary>
    [DataContract(Name = "SimulationDynamicData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationDynamicData : IExtensibleDataObject, ICoreModelConvertible<CoreSimulationDynamicData>
    {
        /// <summary>
        /// Constructor for SimulationDynamicData, initialize the properties
        /// </summary>
        public SimulationDynamicData()
        {
            // Initialize object properties
            this.AssociatedProcess = new ProcessIdentity();
            // These instances are filled in place by ConvertFromCoreModel, so they must stay
            // non-null for that method to work.
            this.DynamicServiceNodes = new NodeIdentityCollection();
            this.DynamicResourceAllocationNodes = new NodeIdentityCollection();
            this.ActivationProbabilities = new SimulationActivationProbabilityCollection();
        }

        /// <summary>
        /// Gets or sets the AssociatedProcess
        /// </summary>
        [DataMember(Name = "AssociatedProcess", Order = 1, IsRequired = true)]
        public ProcessIdentity AssociatedProcess { get; set; }

        /// <summary>
        /// Gets or sets the DynamicServiceNodes
        /// </summary>
        [DataMember(Name = "DynamicServiceNodes", Order = 2, IsRequired = true)]
        public NodeIdentityCollection DynamicServiceNodes { get; set; }

        /// <summary>
        /// Gets or sets the DynamicResourceAllocationNodes
        /// </summary>
        [DataMember(Name = "DynamicResourceAllocationNodes", Order = 3, IsRequired = true)]
        public NodeIdentityCollection DynamicResourceAllocationNodes { get; set; }

        /// <summary>
        /// Gets or sets the ActivationProbabilities
        /// </summary>
        [DataMember(Name = "ActivationProbabilities", Order = 4, IsRequired = true)]
        public SimulationActivationProbabilityCollection ActivationProbabilities { get; set; }

        /// <summary>
        /// Extension data is the proposed way to handle serialization compatibility between versions
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Conversion to the Core model is not supported for this object.
        /// </summary>
        /// <returns>Never returns.</returns>
        public CoreSimulationDynamicData ConvertToCoreModel()
        {
            // This type only travels from server to client. Any conversion back to the core model
            // ends here with NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Conversion.
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public void ConvertFromCoreModel(CoreSimulationDynamicData coreModelObject)
        {
            // AssociatedProcess is converted unconditionally. Each collection is skipped when its
            // core value is null and then keeps whatever it held before, so a reused object can
            // carry node lists from an earlier conversion.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);

            // Dynamic Service Nodes
            if (coreModelObject.DynamicServiceNodes != null)
            {
                DynamicServiceNodes.ConvertFromCoreModel(coreModelObject.DynamicServiceNodes);
            }

            // Dynamic Resource Allocation Nodes
            if (coreModelObject.DynamicResourceAllocationNodes != null)
            {
                this.DynamicResourceAllocationNodes.ConvertFromCoreModel(coreModelObject.DynamicResourceAllocationNodes);
            }

            // Activation Probabilities
            if (coreModelObject.ActivationProbabilities != null)
            {
                this.ActivationProbabilities.ConvertFromCoreModel(coreModelObject.ActivationProbabilities);
            }
        }
    }
}
