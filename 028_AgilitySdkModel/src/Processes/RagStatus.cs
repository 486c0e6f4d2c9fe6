namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.RagStatus"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RagStatus", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagStatus : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.RagStatus>
    {
        /// <summary>
        /// Initializes a RAG status of zero thresholds, which 028's SkinPropertyData converts and fills in place.
        /// </summary>
        public RagStatus()
        {
            this.SlaStatus2Threshold = new Agility.Sdk.Model.Targets.Duration();
            this.SlaStatus3Threshold = new Agility.Sdk.Model.Targets.Duration();
            this.SlaStatus4Threshold = new Agility.Sdk.Model.Targets.Duration();
            this.SlaStatus5Threshold = new Agility.Sdk.Model.Targets.Duration();
        }

        /// <summary>
        /// Gets or sets the sla status2 threshold.
        /// </summary>
        [DataMember(Name = "SlaStatus2Threshold", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration SlaStatus2Threshold { get; set; }

        /// <summary>
        /// Gets or sets the sla status3 threshold.
        /// </summary>
        [DataMember(Name = "SlaStatus3Threshold", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration SlaStatus3Threshold { get; set; }

        /// <summary>
        /// Gets or sets the sla status4 threshold.
        /// </summary>
        [DataMember(Name = "SlaStatus4Threshold", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration SlaStatus4Threshold { get; set; }

        /// <summary>
        /// Gets or sets the sla status5 threshold.
        /// </summary>
        [DataMember(Name = "SlaStatus5Threshold", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration SlaStatus5Threshold { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.RagStatus ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.RagStatus();
            if (this.SlaStatus2Threshold != null)
            {
                coreModelObject.SlaStatus2Threshold = this.SlaStatus2Threshold.ConvertToCoreModel();
            }
            if (this.SlaStatus3Threshold != null)
            {
                coreModelObject.SlaStatus3Threshold = this.SlaStatus3Threshold.ConvertToCoreModel();
            }
            if (this.SlaStatus4Threshold != null)
            {
                coreModelObject.SlaStatus4Threshold = this.SlaStatus4Threshold.ConvertToCoreModel();
            }
            if (this.SlaStatus5Threshold != null)
            {
                coreModelObject.SlaStatus5Threshold = this.SlaStatus5Threshold.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.RagStatus coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SlaStatus2Threshold != null)
            {
                this.SlaStatus2Threshold = new Agility.Sdk.Model.Targets.Duration();
                this.SlaStatus2Threshold.ConvertFromCoreModel(coreModelObject.SlaStatus2Threshold);
            }
            if (coreModelObject.SlaStatus3Threshold != null)
            {
                this.SlaStatus3Threshold = new Agility.Sdk.Model.Targets.Duration();
                this.SlaStatus3Threshold.ConvertFromCoreModel(coreModelObject.SlaStatus3Threshold);
            }
            if (coreModelObject.SlaStatus4Threshold != null)
            {
                this.SlaStatus4Threshold = new Agility.Sdk.Model.Targets.Duration();
                this.SlaStatus4Threshold.ConvertFromCoreModel(coreModelObject.SlaStatus4Threshold);
            }
            if (coreModelObject.SlaStatus5Threshold != null)
            {
                this.SlaStatus5Threshold = new Agility.Sdk.Model.Targets.Duration();
                this.SlaStatus5Threshold.ConvertFromCoreModel(coreModelObject.SlaStatus5Threshold);
            }
        }
    }
}
