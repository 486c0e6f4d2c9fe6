#pragma warning disable 1591

namespace Agility.Sdk.Model.Simulation.Results
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Interfaces.CoreModelConversion;
    using Processes;

    /// <summary>
    ///   Represents the identity of the SimulationAssociatedProcessResult. This contains data that identifies an instance of this
    ///   class.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public partial class SimulationAssociatedProcessResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationAssociatedProcessResult>
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="SimulationAssociatedProcessResult" /> class.
        /// </summary>
        public SimulationAssociatedProcessResult()
        {
            // Both process identities are created up front so that ConvertFromCoreModel can fill
            // them in place. A null core identity therefore leaves an empty identity, not null.
            this.ParentProcess = new ProcessIdentity();
            this.AssociatedProcess = new ProcessIdentity();
        }

        /// <summary>
        ///   Gets or sets the SimulationAssociatedProcessResult's ParentProcess.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ParentProcess", Order = 1)]
        public ProcessIdentity ParentProcess { get; set; }

        /// <summary>
        ///   Gets or sets the SimulationAssociatedProcessResult's AssociatedProcess.
        /// </summary>
        [DataMember(IsRequired = true, Name = "AssociatedProcess", Order = 2)]
        public ProcessIdentity AssociatedProcess { get; set; }

        /// <summary>
        ///   Gets or sets the SimulationAssociatedProcessResult's AssociatedProcessType.
        /// </summary>
        [DataMember(IsRequired = true, Name = "AssociatedProcessType", Order = 3)]
        public short AssociatedProcessType { get; set; }

        /// <summary>
        ///   Gets or sets the SimulationAssociatedProcessResult's NumberOfJobs.
        /// </summary>
        [DataMember(IsRequired = true, Name = "NumberOfJobs", Order = 4)]
        public int NumberOfJobs { get; set; }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets the <seealso cref="ExtensionDataObject"/> that stores any extra information supplied by data contract extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        ///   Converts the core model to Sdk object.
        /// </summary>
        /// <param name="coreModelObject"> The core model SimulationAssociatedProcessResult. </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationAssociatedProcessResult coreModelObject)
        {
            // Throws on a null argument before any property is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.ParentProcess != null)
            {
                this.ParentProcess.ConvertFromCoreModel(coreModelObject.ParentProcess);
            }

            if (coreModelObject.AssociatedProcess != null)
            {
                this.AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);
            }

            // AssociatedProcessType is a short code that passes through unchanged. No range check
            // is made here.
            this.AssociatedProcessType = coreModelObject.AssociatedProcessType;
            this.NumberOfJobs = coreModelObject.NumberOfJobs;
        }

        /// <summary>
        ///   Converts this Sdk object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Simulation.Results.SimulationAssociatedProcessResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Simulation.Results.SimulationAssociatedProcessResult();
            if (this.ParentProcess != null)
            {
                coreModelObject.ParentProcess = this.ParentProcess.ConvertToCoreModel();
            }

            if (this.AssociatedProcess != null)
            {
                coreModelObject.AssociatedProcess = this.AssociatedProcess.ConvertToCoreModel();
            }

            coreModelObject.AssociatedProcessType = this.AssociatedProcessType;
            coreModelObject.NumberOfJobs = this.NumberOfJobs;
            return coreModelObject;
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of SimulationAssociatedProcessResult.
    /// </summary>
    [CollectionDataContract(Name = "SimulationAssociatedProcessResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationAssociatedProcessResultCollection : BaseCollection<SimulationAssociatedProcessResult,DalsaTix.Core.Model.Simulation.Results.SimulationAssociatedProcessResult>
    {
    }
}
#pragma warning restore 1591
