using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
	/// Class that represents a summary of a job's information.
	/// </summary>
	[DataContract(Name="JobSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class JobSummary : IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobSummary> 
    {
		/// <summary>
		/// The default constructor.
		/// </summary>
        public JobSummary()
        {
            // Every nested object is created up front because ConvertFromCoreModel fills them in
            // place by setting members or calling their converters. It never assigns new
            // instances.
            Identity = new JobIdentity();
            Status = new JobStatus();
            Process = new Processes.ProcessIdentity();
            WorkQueueDefinition = new WorkQueueDefinitions.WorkQueueDefinitionIdentity();
            AssociatedCase = new CaseProcesses.CaseIdentity();
            Creator = new Resources.ResourceIdentity();
            // Fields starts as an empty collection. It stays empty when the core summary has no
            // WorkQueueDefinitionField.
            Fields = new Activities.MetaDataFieldCollection();
            SlaStatus = new Activities.RuntimeSlaStatus();
            JobType = new Agility.Sdk.Model.Jobs.JobType();
            Owner = new Resources.ResourceIdentity();
        }

		/// <summary>
		/// The Identity of the job.
		/// </summary>
		[DataMember(Name="Identity", Order=1, IsRequired=false)]
		public JobIdentity Identity{get;set;}

		/// <summary>
		/// The current <see cref="JobStatus"/> of the job.
		/// </summary>
		[DataMember(Name="Status", Order=2, IsRequired=false)]
		public JobStatus Status{get;set;}

		/// <summary>
		/// The <see cref="Processes.ProcessIdentity"/> of the process which created the job.
		/// </summary>
		[DataMember(Name="Process", Order=3, IsRequired=false)]
		public Processes.ProcessIdentity Process{get;set;}

		/// <summary>
		/// The <see cref="WorkQueueDefinitions.WorkQueueDefinitionIdentity"/> of the work queue which the job came from.
		/// </summary>
		[DataMember(Name="WorkQueueDefinition", Order=4, IsRequired=false)]
		public WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkQueueDefinition{get;set;}

		/// <summary>
		/// The <see cref="CaseIdentity"/> identity of the case that this job is a part of.
		/// </summary>
		[DataMember(Name="AssociatedCase", Order=5, IsRequired=false)]
		public CaseProcesses.CaseIdentity AssociatedCase {get;set;}

		/// <summary>
		/// This is custom data which can be attached to the job.
		/// </summary>
		[DataMember(Name="CustomData", Order=6, IsRequired=false)]
		public string CustomData {get;set;}

		/// <summary>
		/// The <see cref="ResourceIdentity"/> of the creator of the job.
		/// </summary>
		[DataMember(Name="Creator", Order=7, IsRequired=false)]
		public Resources.ResourceIdentity Creator {get;set;}

		/// <summary>
		/// The date and time at which the job was created.
		/// </summary>
		[DataMember(Name="CreationDateTime", Order=8, IsRequired=false)]
		public DateTime CreationDateTime {get;set;}

		/// <summary>
		/// The date and time at which the job finished.
		/// </summary>
		[DataMember(Name="FinishDateTime", Order=9, IsRequired=false)]
		public DateTime? FinishDateTime {get;set;}

		/// <summary>
		/// The priority of the job, -1000 being the lowest priority, and 1000 being the highest priority.
		/// </summary>
		[DataMember(Name="Priority", Order=10, IsRequired=false)]
		public short Priority {get;set;}

		/// <summary>
		/// The specific execution status of the service level agreement associated with this job.
		/// </summary>
		[DataMember(Name="SlaStatus", Order=11, IsRequired=false)]
		public Sdk.Model.Activities.RuntimeSlaStatus SlaStatus {get;set;}

		/// <summary>
		/// The state of a job while it is in the <see cref="JobStatus.Active"/> state.
		/// </summary>
		[DataMember(Name="JobState", Order=12, IsRequired=false)]
		public string JobState {get;set;}

		/// <summary>
		/// A collection of <see cref="MetaDataField"/> objects which are the metadata values associated with thie job.
		/// </summary>
		[DataMember(Name="Fields", Order=13, IsRequired=false)]
		public Sdk.Model.Activities.MetaDataFieldCollection Fields{get;set;}

		/// <summary>
		/// Indicates the type of the job (i.e. standard, child, etc).
		/// </summary>
		[DataMember(Name="JobType", Order=14, IsRequired=false)]
		public JobType JobType { get; set; }

        /// <summary>
        /// Indicates the due date of the job.
        /// </summary>
        [DataMember(Name = "DueDateTime", Order = 15, IsRequired = false)]
        public DateTime DueDateTime { get; set; }

        /// <summary>
        /// Indicates the start date of the job.
        /// </summary>
        [DataMember(Name = "StartDateTime", Order = 16, IsRequired = false)]
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Indicates the owner (assigned user) of the job.
        /// </summary>
        [DataMember(Name = "Owner", Order = 17, IsRequired = false)]
        public Resources.ResourceIdentity Owner { get; set; }

        /// <summary>
        /// Indicates the job score.
        /// </summary>
        [DataMember(Name = "Score", Order = 18, IsRequired = false)]
        public short Score { get; set; }

        /// <summary>
        /// Language of the job.
        /// </summary>
        [DataMember(Name = "Language", Order = 19, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// Budget of the job.
        /// </summary>
        [DataMember(Name = "Budget", Order = 20, IsRequired = false)]
        public double Budget { get; set; }

        /// <summary>
        /// Expected cost of the job.
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 21, IsRequired = false)]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// Amount spent on the job.
        /// </summary>
        [DataMember(Name = "Spend", Order = 22, IsRequired = false)]
        public double Spend { get; set; }

        /// <summary>
        /// An optional case reference for grouping jobs.
        /// </summary>
        [DataMember(Name = "CaseRef", Order = 23, IsRequired = false)]
        public String CaseRef { get; set; }

        /// <summary>
        /// The state percentage, where 100 indicates that 
        /// this job is at the end of its process.
        /// </summary>
        [DataMember(Name = "StatePercentage", Order = 24, IsRequired = false)]
        public short StatePercentage { get; set; }

		/// <summary>
		/// The suspend reason given for this job.
		/// </summary>
		[DataMember(Name = "SuspendReason", Order = 25, IsRequired = false)]
		public String SuspendReason { get; set; }

        /// <summary>
        /// The profile picture stored for job's owner.
        /// </summary>
        [DataMember(Name = "OwnerProfilePictureName", Order = 26, IsRequired = false)]
        public String OwnerProfilePictureName { get; set; }

        /// <summary>
        /// The profile picture stored for job's creator.
        /// </summary>
        [DataMember(Name = "CreatorProfilePictureName", Order = 27, IsRequired = false)]
        public String CreatorProfilePictureName { get; set; }

        /// <summary>
        /// The extension data for this object as required by .NET 4.0
        /// extensible data objects.
        /// </summary>        
        public ExtensionDataObject ExtensionData {get;set;}
        #region ICoreModelConvertible Members

        /// <summary>
        /// Conversion to the Core Model representation is not supported.
        /// </summary>
        /// <returns>Never returns.</returns>
        public CoreModel.JobSummary ConvertToCoreModel()
        {
             // A summary is output only. It flows from server to client, and any attempt to
             // convert it back always throws NotSupportedException.
             throw new NotSupportedException();
         }

        /// <summary>
        /// Converts a <see cref="CoreModel.JobSummary"/> instance into its WCF/SDK
        /// model representation.
        /// </summary>
        /// <param name="coreModelObject">A <see cref="CoreModel.JobSummary"/> instance to convert.</param>
        public void ConvertFromCoreModel(CoreModel.JobSummary coreModelObject)
        {
            // Rejected when null. Everything after this writes into objects created by the
            // constructor.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Only the Id of the existing identity is overwritten. Any other state on it is kept.
            Identity.Id = coreModelObject.Id;
            // JobStatus is converted unconditionally, with no null check, unlike Creator or Owner.
            Status.ConvertFromCoreModel(coreModelObject.JobStatus);
            // The process identity is assembled from three separate flat core fields: id, name and
            // version.
            Process.Id = coreModelObject.ParentProcessId;
            Process.Name = coreModelObject.ProcessName;
            Process.Version = coreModelObject.ParentProcessVersion;
            // The flat core ids fill single members of the pre-built identity objects.
            WorkQueueDefinition.Id = coreModelObject.WorkQueueDefinitionId;
            AssociatedCase.CaseId = coreModelObject.AssociatedCaseId;
            CustomData = coreModelObject.CustomData;

            // When the core Creator is null, Creator keeps whatever identity it already held. On a
            // new instance that is the empty default.
            if(coreModelObject.Creator != null)
                Creator.ConvertFromCoreModel(coreModelObject.Creator);
            
            CreationDateTime = coreModelObject.CreationTime;
            FinishDateTime = coreModelObject.FinishTime;
            // Narrowing cast to short. The documented range of -1000 to 1000 fits, but values
            // outside short range would wrap silently.
            Priority = (short) coreModelObject.Priority;
            // SLA status is converted unconditionally, with no null check.
            SlaStatus.ConvertFromCoreModel(coreModelObject.SlaStatus);
            JobState = coreModelObject.JobState;

            // Metadata fields are converted only when present. Otherwise Fields keeps its prior
            // contents.
            if(coreModelObject.WorkQueueDefinitionField != null)
                Fields.ConvertFromCoreModel(coreModelObject.WorkQueueDefinitionField);

            // JobType is converted unconditionally, with no null check.
            JobType.ConvertFromCoreModel(coreModelObject.JobType);
            // DueDateTime is not nullable, so the core value is copied as is.
            DueDateTime = coreModelObject.DueDate;
            StartDateTime = coreModelObject.StartTime;

            if(coreModelObject.Owner != null)
                Owner.ConvertFromCoreModel(coreModelObject.Owner);
            
            // Score and the cost figures are copied without conversion.
            Score = coreModelObject.Score;
            Language = coreModelObject.Language;
            Budget = coreModelObject.Budget;
            ExpectedCost = coreModelObject.ExpectedCost;
            Spend = coreModelObject.Spend;
            CaseRef = coreModelObject.CaseRef;
            // Narrowing cast to short. 100 means the job is at the end of its process.
            StatePercentage = (short) coreModelObject.StatePercentage;
            SuspendReason = coreModelObject.SuspendReason;
            OwnerProfilePictureName = coreModelObject.OwnerProfilePictureName;
            CreatorProfilePictureName = coreModelObject.CreatorProfilePictureName;
        }
		#endregion


	}

    /// <summary>
	/// A collection of <see cref="JobSummary"/> objects.
	/// </summary>
	[CollectionDataContract(Name="JobSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class JobSummaryCollection : BaseCollection<JobSummary, CoreModel.JobSummary>
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
        public JobSummaryCollection()
        {
        }
    }
}
