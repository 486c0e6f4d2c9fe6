using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using CoreSimInitNodeWorkload = DalsaTix.Core.Model.Simulation.SimInitNodeWorkload;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// The Simulation Initial Workload Object
    /// </summary>
    [DataContract(Name = "SimulationInitWorkload", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationInitWorkload : IExtensibleDataObject, ICoreModelConvertible<CoreSimInitNodeWorkload>
    {
        /// <summary>
        /// Constructors for InitWorkload, initialize the properties
        /// </summary>
        public SimulationInitWorkload()
        {
            // Node is created up front because ConvertFromCoreModel fills it in place rather than
            // replacing it.
            this.Node = new ProcessNodeIdentity();
        }

        /// <summary>
        /// The Node
        /// </summary>
        [DataMember(Name = "Node", Order = 1, IsRequired = true)]
        public ProcessNodeIdentity Node { get; set; }

        /// <summary>
        /// Quantity
        /// </summary>
        [DataMember(Name = "NoPending", Order = 2, IsRequired = true)]
        public int NoPending { get; set; }

        /// <summary>
        /// Use historical
        /// </summary>
        [DataMember(Name = "UseHistorical", Order = 3, IsRequired = true)]
        public bool UseHistorical { get; set; }

        /// <summary>
        /// Extension data is the proposed way to handle serialization compatibility between versions
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible

        /// <summary>
        /// The Conversion method from the SDK Model to the Core model
        /// </summary>
        /// <returns>Core Simulation</returns>
        public CoreSimInitNodeWorkload ConvertToCoreModel()
        {
            CoreSimInitNodeWorkload coreSimInitNodeWorkload = new CoreSimInitNodeWorkload();

            // Node
            if (this.Node != null)
            {
                // A null Node is skipped and the core Node stays at its default.
                coreSimInitNodeWorkload.Node = this.Node.ConvertToCoreModel();
            }

            coreSimInitNodeWorkload.NoPending = NoPending;
            // The SDK UseHistorical maps to the core member Historical. Because the names differ,
            // a rename on either side must keep this pairing in both directions.
            coreSimInitNodeWorkload.Historical = UseHistorical;

            return coreSimInitNodeWorkload;
        }

        /// <summary>
        /// Conversion from Core model to SDK Model
        /// </summary>
        /// <param name="coreModelObject">Core Simulation</param>
        public void ConvertFromCoreModel(CoreSimInitNodeWorkload coreModelObject)
        {
            // A null core Node keeps the existing SDK Node, while NoPending and UseHistorical are
            // always overwritten. NoPending is copied without a range check.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Node
            if (coreModelObject.Node != null)
            {
                Node.ConvertFromCoreModel(coreModelObject.Node);
            }

            NoPending = coreModelObject.NoPending;
            UseHistorical = coreModelObject.Historical;
        }

        #endregion
    }
}
