using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using CoreSimDynServStandard = DalsaTix.Core.Model.Simulation.SimDynServStandard;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// The Simulation Dynamic Service Standard object.
    /// </summary>
    [DataContract(Name = "SimulationDynamicServiceStandard", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationDynamicServiceStandard : IExtensibleDataObject, ICoreModelConvertible<CoreSimDynServStandard>
    {
        /// <summary>
        /// DurationInMins is backed by a plain field and raises no change notification. No range is
        /// enforced, so zero or negative minutes pass to the core model unchanged.
        /// </summary>
        private int durationInMins;

        /// <summary>
        /// Constructor for SimulationDynamicServiceStandard, initialize the properties
        /// </summary>
        public SimulationDynamicServiceStandard()
        {
            this.Node = new ProcessNodeIdentity();
        }

        /// <summary>
        /// Gets or sets the Node
        /// </summary>
        [DataMember(Name = "Node", Order = 1, IsRequired = true)]
        public ProcessNodeIdentity Node { get; set; }

        /// <summary>
        /// Gets or sets the duration in minutes
        /// </summary>
        [DataMember(Name = "DurationInMins", Order = 2, IsRequired = true)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public int DurationInMins
        {
            get
            {
                return durationInMins;
            }

            set
            {
                durationInMins = value;
            }
        }

        /// <summary>
        /// Extension data is the proposed way to handle serialization compatibility between versions
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible

        /// <summary>
        /// The Conversion method from the SDK Model to the Core model
        /// </summary>
        /// <returns>Core Simulation Dynamic Service Standard</returns>
        public CoreSimDynServStandard ConvertToCoreModel()
        {
            // A null Node is skipped and the core Node stays at its default, but the duration is
            // always copied.
            CoreSimDynServStandard coreSimDynServStandard = new CoreSimDynServStandard();

            // Node
            if (this.Node != null)
            {
                coreSimDynServStandard.Node = this.Node.ConvertToCoreModel();
            }

            coreSimDynServStandard.DurationInMins = DurationInMins;

            return coreSimDynServStandard;
        }

        /// <summary>
        /// Conversion from Core model to SDK Model
        /// </summary>
        /// <param name="coreModelObject">Core Simulation Dynamic Service Standard</param>
        public void ConvertFromCoreModel(CoreSimDynServStandard coreModelObject)
        {
            // Node is filled in place and must be non-null. A null core Node keeps the current
            // one, while DurationInMins is always overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Node
            if (coreModelObject.Node != null)
            {
                Node.ConvertFromCoreModel(coreModelObject.Node);
            }

            DurationInMins = coreModelObject.DurationInMins;
        }

        #endregion
    }
}
