namespace Agility.Sdk.Model.CaseProcesses
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.CaseProcesses.LinkedCase"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LinkedCase", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LinkedCase : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaseProcesses.LinkedCase>
    {
        /// <summary>
        /// Gets or sets the source case id.
        /// </summary>
        [DataMember(Name = "SourceCaseId", Order = 1, IsRequired = false)]
        public string SourceCaseId { get; set; }

        /// <summary>
        /// Gets or sets the target case id.
        /// </summary>
        [DataMember(Name = "TargetCaseId", Order = 2, IsRequired = false)]
        public string TargetCaseId { get; set; }

        /// <summary>
        /// Gets or sets the source case reference.
        /// </summary>
        [DataMember(Name = "SourceCaseReference", Order = 3, IsRequired = false)]
        public string SourceCaseReference { get; set; }

        /// <summary>
        /// Gets or sets the target case reference.
        /// </summary>
        [DataMember(Name = "TargetCaseReference", Order = 4, IsRequired = false)]
        public string TargetCaseReference { get; set; }

        /// <summary>
        /// Gets or sets the link description.
        /// </summary>
        [DataMember(Name = "LinkDescription", Order = 5, IsRequired = false)]
        public string LinkDescription { get; set; }

        /// <summary>
        /// Gets or sets the linked date.
        /// </summary>
        [DataMember(Name = "LinkedDate", Order = 6, IsRequired = false)]
        public System.DateTime LinkedDate { get; set; }

        /// <summary>
        /// Gets or sets the linked by.
        /// </summary>
        [DataMember(Name = "LinkedBy", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LinkedBy { get; set; }

        /// <summary>
        /// Gets or sets the source process identity.
        /// </summary>
        [DataMember(Name = "SourceProcessIdentity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity SourceProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the target process identity.
        /// </summary>
        [DataMember(Name = "TargetProcessIdentity", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity TargetProcessIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets or sets the source case as an identity; it reads and writes SourceCaseId and SourceCaseReference.
        /// </summary>
        public CaseIdentity SourceCase
        {
            get { return new CaseIdentity { CaseId = this.SourceCaseId, CaseReference = this.SourceCaseReference }; }
            set
            {
                this.SourceCaseId = value != null ? value.CaseId : null;
                this.SourceCaseReference = value != null ? value.CaseReference : null;
            }
        }

        /// <summary>
        /// Gets or sets the target case as an identity; it reads and writes TargetCaseId and TargetCaseReference.
        /// </summary>
        public CaseIdentity TargetCase
        {
            get { return new CaseIdentity { CaseId = this.TargetCaseId, CaseReference = this.TargetCaseReference }; }
            set
            {
                this.TargetCaseId = value != null ? value.CaseId : null;
                this.TargetCaseReference = value != null ? value.CaseReference : null;
            }
        }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.CaseProcesses.LinkedCase ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.CaseProcesses.LinkedCase();
            coreModelObject.SourceCaseId = this.SourceCaseId;
            coreModelObject.TargetCaseId = this.TargetCaseId;
            coreModelObject.SourceCaseReference = this.SourceCaseReference;
            coreModelObject.TargetCaseReference = this.TargetCaseReference;
            coreModelObject.LinkDescription = this.LinkDescription;
            coreModelObject.LinkedDate = this.LinkedDate;
            if (this.LinkedBy != null)
            {
                coreModelObject.LinkedBy = this.LinkedBy.ConvertToCoreModel();
            }
            if (this.SourceProcessIdentity != null)
            {
                coreModelObject.SourceProcessIdentity = this.SourceProcessIdentity.ConvertToCoreModel();
            }
            if (this.TargetProcessIdentity != null)
            {
                coreModelObject.TargetProcessIdentity = this.TargetProcessIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaseProcesses.LinkedCase coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SourceCaseId = coreModelObject.SourceCaseId;
            this.TargetCaseId = coreModelObject.TargetCaseId;
            this.SourceCaseReference = coreModelObject.SourceCaseReference;
            this.TargetCaseReference = coreModelObject.TargetCaseReference;
            this.LinkDescription = coreModelObject.LinkDescription;
            this.LinkedDate = coreModelObject.LinkedDate;
            if (coreModelObject.LinkedBy != null)
            {
                this.LinkedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LinkedBy.ConvertFromCoreModel(coreModelObject.LinkedBy);
            }
            if (coreModelObject.SourceProcessIdentity != null)
            {
                this.SourceProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.SourceProcessIdentity.ConvertFromCoreModel(coreModelObject.SourceProcessIdentity);
            }
            if (coreModelObject.TargetProcessIdentity != null)
            {
                this.TargetProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.TargetProcessIdentity.ConvertFromCoreModel(coreModelObject.TargetProcessIdentity);
            }
        }
    }
}
