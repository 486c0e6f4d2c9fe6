using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

using CoreModel=DalsaTix.Core.Model.JobSchedulers;


namespace Agility.Sdk.Model.JobSchedulers
{
    /// <summary>
    /// Contains high level summary information about an instance of a JobSchedule.  This object
    /// is the return type of the <see cref="JobScheduler.GetList"/> method.
    /// </summary>
    [DataContract(Name="JobScheduleSummary")]
    public class JobScheduleSummary : IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobScheduleSummary>
    {
		/// <summary>
		/// The unique identity of the scheduled task.
		/// </summary>
		[DataMember(Name="Identity", Order=1, IsRequired=false)]
		public JobScheduleIdentity Identity{get;set;}

		/// <summary>
		/// The name of the scheduled task.
		/// </summary>
		[DataMember(Name="Name", Order=2, IsRequired=false)]
		public string Name{get;set;}

		/// <summary>
		/// A description of the scheduled task.
		/// </summary>
		[DataMember(Name="Description", Order=3, IsRequired=false)]
		public string Description{get;set;}

		/// <summary>
		/// The scheduled start time and date for the first occurrence of the task.
		/// </summary>
		[DataMember(Name="Schedule", Order=4, IsRequired=false)]
		public DateTime Schedule{get;set;}

		/// <summary>
		/// Provides information about the scheduling of the occurrences of the task.
		/// </summary>
		[DataMember(Name="SchedulingOptions", Order=5, IsRequired=false)]
		public JobSchedulingOptions SchedulingOptions{get;set;}

		/// <summary>
		/// The recurrence options indicate how long the job schedule will recur for.
		/// </summary>
		[DataMember(Name="RecurOptions", Order=6, IsRequired=false)]
		public JobScheduleRecurOptions RecurOptions{get;set;}
		
		/// <summary>
		/// The job templates which is collection of template that is associated with a specific JobSchedule.
		/// </summary>
		[DataMember(Name="JobTemplateCollection", Order=7, IsRequired=false)]
		public JobTemplateCollection JobTemplateCollection {get;set;}
        
        /// <summary>
        /// Get  / Set The DestinationPath in which documents are stored.
        /// </summary>
        [DataMember(Name="ArchivePath", Order=8, IsRequired=false)]
        public string ArchivePath { get; set; }
        
        /// <summary>
        /// Get / Set DestinationStorageType where in documents are stored.,Local or AWS or Azure.
        /// </summary>
        [DataMember(Name="ArchiveStorageType", Order=9, IsRequired=false)]
        public DocumentStorageType ArchiveStorageType { get; set; }
        
        /// <summary>
        /// Get / Set deletion of documents
        /// </summary>
        [DataMember(Name="DeleteDocuments", Order=10, IsRequired=false)]
        public bool DeleteDocuments { get; set; }

		/// <summary>
		/// Add Unique History Id of JobScheduler.
		/// </summary>
		[DataMember(Name = "UniqueHistoryId", Order = 11, IsRequired = false)]
		public Guid UniqueHistoryId { get; set; }

		/// <summary>
		/// Info related to a failed job id.
		/// </summary>
		[DataMember(Name = "JobCreationInfo", Order = 12, IsRequired = false)]
		public string JobCreationInfo { get; set; }

		/// <summary>
		/// Parent Resource ID of this Schedule
		/// </summary>
		[DataMember(Name = "ParentResourceId", Order = 13, IsRequired = false)]
		public int ParentResourceId { get; set; }

		/// <summary>
		/// TimeZone information for this Schedule
		/// </summary>
		[DataMember(Name = "TimeZone", Order = 14, IsRequired = false)]
		public string TimeZone { get; set; }

		/// <summary>
		/// The extension data for this object as required by .NET 4.0
		/// extensible data objects.
		/// </summary>        
		public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert to the Core Model representation.
        /// </summary>
        /// <returns>Converted JobScheduleSummary instance.</returns>
        public CoreModel.JobScheduleSummary ConvertToCoreModel()
        {
            // Identity is dereferenced without a null check, so it must be set before this
            // conversion is called.
            CoreModel.JobScheduleSummary coreSummary = new CoreModel.JobScheduleSummary
                                                       {
                                                           Identity = Identity.ConvertToCoreModel(),
                                                           Name = Name,
                                                           Description = Description,
                                                           Schedule = Schedule,
                                                           ParentResourceId = ParentResourceId,
														   TimeZone = TimeZone
                                                       };
            // When SchedulingOptions or RecurOptions is null, the core summary keeps its own
            // default for that member.
            if(SchedulingOptions != null)
            {
                coreSummary.SchedulingOptions = SchedulingOptions.ConvertToCoreModel();
            }
            if(RecurOptions != null)
            {
                coreSummary.RecurOptions = RecurOptions.ConvertToCoreModel();
            }

            // The SDK enum value is checked against the core DocumentStorageType by its numeric
            // value. This means the two enums must keep the same numbers for matching storage
            // types.
            if (Enum.IsDefined(typeof(DalsaTix.Core.Model.Enumerations.DocumentStorageType),
                               (int)ArchiveStorageType))
            {
                coreSummary.ArchiveStorageType = (DalsaTix.Core.Model.Enumerations.DocumentStorageType)ArchiveStorageType;
            }
            else
            {
                // A number with no matching core member falls back to Local rather than failing.
                // For example, a value sent by a newer client that this server does not define is
                // stored as Local.
                coreSummary.ArchiveStorageType = DalsaTix.Core.Model.Enumerations.DocumentStorageType.Local;
            }

            // Copied as is. The path is not checked against the storage type.
            coreSummary.ArchivePath = ArchivePath;
            coreSummary.DeleteDocuments = DeleteDocuments;
			// A default Guid (all zeros) is passed through unchanged.
			coreSummary.UniqueHistoryId = UniqueHistoryId;
			coreSummary.JobCreationInfo = JobCreationInfo;
			return coreSummary;
        }

        /// <summary>
        /// Converts a <see cref="CoreModel.JobScheduleSummary"/> instance into its WCF/SDK
        /// model representation.
        /// </summary>
        /// <param name="coreModelObject">A <see cref="CoreModel.JobScheduleSummary"/> instance to convert.</param>
        public void ConvertFromCoreModel(CoreModel.JobScheduleSummary coreModelObject)
        {
            // Rejected when null before any member is replaced.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // Identity is always replaced with a new instance. The identity converter then rejects
            // a null core Identity.
            Identity = new JobScheduleIdentity();
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            Name = coreModelObject.Name;
            Description = coreModelObject.Description;
            Schedule = coreModelObject.Schedule;
            ParentResourceId = coreModelObject.ParentResourceId;
            TimeZone = coreModelObject.TimeZone;

            // New option objects are always created, so earlier option instances held by callers
            // are not modified. Each nested converter receives the core value, including null, and
            // applies its own null handling.
            SchedulingOptions = new JobSchedulingOptions();
            SchedulingOptions.ConvertFromCoreModel(coreModelObject.SchedulingOptions);

            RecurOptions = new JobScheduleRecurOptions();
            RecurOptions.ConvertFromCoreModel(coreModelObject.RecurOptions);

			// Copied last. No field depends on another, so the order here carries no meaning.
			UniqueHistoryId = coreModelObject.UniqueHistoryId;
			JobCreationInfo = coreModelObject.JobCreationInfo;
		}
	}
    
}
