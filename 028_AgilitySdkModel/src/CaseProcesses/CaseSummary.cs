namespace Agility.Sdk.Model.CaseProcesses
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.CaseProcesses.CaseSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaseSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaseProcesses.CaseSummary>
    {
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the open for.
        /// </summary>
        [DataMember(Name = "OpenFor", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod OpenFor { get; set; }

        /// <summary>
        /// Gets or sets the time spent.
        /// </summary>
        [DataMember(Name = "TimeSpent", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod TimeSpent { get; set; }

        /// <summary>
        /// Gets or sets the number of linked cases.
        /// </summary>
        [DataMember(Name = "NumberOfLinkedCases", Order = 4, IsRequired = false)]
        public int NumberOfLinkedCases { get; set; }

        /// <summary>
        /// Gets or sets the number of milestones.
        /// </summary>
        [DataMember(Name = "NumberOfMilestones", Order = 5, IsRequired = false)]
        public int NumberOfMilestones { get; set; }

        /// <summary>
        /// Gets or sets the number of case notes.
        /// </summary>
        [DataMember(Name = "NumberOfCaseNotes", Order = 6, IsRequired = false)]
        public int NumberOfCaseNotes { get; set; }

        /// <summary>
        /// Gets or sets the number of activities.
        /// </summary>
        [DataMember(Name = "NumberOfActivities", Order = 7, IsRequired = false)]
        public int NumberOfActivities { get; set; }

        /// <summary>
        /// Gets or sets the number of documents.
        /// </summary>
        [DataMember(Name = "NumberOfDocuments", Order = 8, IsRequired = false)]
        public int NumberOfDocuments { get; set; }

        /// <summary>
        /// Gets or sets the process identity.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        [DataMember(Name = "State", Order = 10, IsRequired = false)]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the rag status.
        /// </summary>
        [DataMember(Name = "RagStatus", Order = 11, IsRequired = false)]
        public short RagStatus { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.CaseProcesses.CaseSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.CaseProcesses.CaseSummary();
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.JobStatus)this.Status;
            if (this.OpenFor != null)
            {
                coreModelObject.OpenFor = this.OpenFor.ConvertToCoreModel();
            }
            if (this.TimeSpent != null)
            {
                coreModelObject.TimeSpent = this.TimeSpent.ConvertToCoreModel();
            }
            coreModelObject.NumberOfLinkedCases = this.NumberOfLinkedCases;
            coreModelObject.NumberOfMilestones = this.NumberOfMilestones;
            coreModelObject.NumberOfCaseNotes = this.NumberOfCaseNotes;
            coreModelObject.NumberOfActivities = this.NumberOfActivities;
            coreModelObject.NumberOfDocuments = this.NumberOfDocuments;
            if (this.ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            }
            coreModelObject.State = this.State;
            coreModelObject.RagStatus = this.RagStatus;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaseProcesses.CaseSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Status = (Int16)coreModelObject.Status;
            if (coreModelObject.OpenFor != null)
            {
                this.OpenFor = new Agility.Sdk.Model.TimePeriod();
                this.OpenFor.ConvertFromCoreModel(coreModelObject.OpenFor);
            }
            if (coreModelObject.TimeSpent != null)
            {
                this.TimeSpent = new Agility.Sdk.Model.TimePeriod();
                this.TimeSpent.ConvertFromCoreModel(coreModelObject.TimeSpent);
            }
            this.NumberOfLinkedCases = coreModelObject.NumberOfLinkedCases;
            this.NumberOfMilestones = coreModelObject.NumberOfMilestones;
            this.NumberOfCaseNotes = coreModelObject.NumberOfCaseNotes;
            this.NumberOfActivities = coreModelObject.NumberOfActivities;
            this.NumberOfDocuments = coreModelObject.NumberOfDocuments;
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
            this.State = coreModelObject.State;
            this.RagStatus = coreModelObject.RagStatus;
        }
    }
}
