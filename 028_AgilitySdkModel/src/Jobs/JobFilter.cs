using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Represents a set of criteria used to filter the list of job information returned.
    /// </summary>
    [DataContract(Name = "JobFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobFilter : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<CoreModel.JobFilter> 
    {
        /// <summary>
        /// Backing store for ExtensionData. It holds members received from a newer or older
        /// contract version so that they survive a round trip through this type.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobFilter()
        {
        }

        /// <summary>
        /// The job identity to speficy when retrieving job information.
        /// </summary>
        [DataMember(Name = "Job", Order = 1, IsRequired = false)]
        public JobIdentity Job { get; set; }
        
        /// <summary>
        /// Job's Sub Job Id.
        /// </summary>
        [DataMember(Name = "SubJobId", Order = 2, IsRequired = false)]
        public String SubJobId { get; set; }
        
        /// <summary>
        /// The case identity.
        /// </summary>
        [DataMember(Name = "Case", Order = 3, IsRequired = false)]
        public CaseProcesses.CaseIdentity Case { get; set; }
        
        /// <summary>
        /// Job's Start time lower bound.
        /// </summary>
        [DataMember(Name = "StartTimeFrom", Order = 4, IsRequired = false)]
        public DateTime? StartTimeFrom { get; set; }
        
        /// <summary>
        /// Job's Start Time upper bound.
        /// </summary>
        [DataMember(Name = "StartTimeTo", Order = 5, IsRequired = false)]
        public DateTime? StartTimeTo { get; set; }
        
        /// <summary>
        /// Job's Finish time lower bound.
        /// </summary>
        [DataMember(Name = "FinishTimeFrom", Order = 6, IsRequired = false)]
        public DateTime? FinishTimeFrom { get; set; }
        
        /// <summary>
        /// Job's finish time upper bound.
        /// </summary>
        [DataMember(Name = "FinishTimeTo", Order = 7, IsRequired = false)]
        public DateTime? FinishTimeTo { get; set; }
        
        /// <summary>
        /// Creator of the job.
        /// </summary>
        [DataMember(Name = "Creator", Order = 8, IsRequired = false)]
        public Resources.ResourceIdentity Creator { get; set; }
        
        /// <summary>
        /// Whether or not this job was assigned to a Worker Resource.
        /// </summary>
        [DataMember(Name = "IsWorkerResource", Order = 9, IsRequired = false)]
        public bool IsWorkerResource { get; set; }
        
        /// <summary>
        /// Process associated with the job.
        /// </summary>
        [DataMember(Name = "Process", Order = 10, IsRequired = false)]
        public Processes.ProcessIdentity Process { get; set; }
        
        /// <summary>
        /// Job's status. 
        /// </summary>
        [DataMember(Name = "JobStatus", Order = 11, IsRequired = false)]
        public short JobStatus { get; set; }
        
        /// <summary>
        /// Originating Server for the job.
        /// </summary>
        [DataMember(Name = "OriginServer", Order = 12, IsRequired = false)]
        public Server.ServerIdentity OriginServer { get; set; }
        
        /// <summary>
        /// Limit the number of results to this value.
        /// </summary>.
        [DataMember(Name = "MaxNumberToRetrieve", Order = 13, IsRequired = false)]
        public int MaxNumberToRetrieve { get; set; }
        
        /// <summary>
        /// The category identity.
        /// </summary>
        [DataMember(Name = "Category", Order = 14, IsRequired = false)]
        public Categories.CategoryIdentity Category { get; set; }
        
        /// <summary>
        /// A boolean value that when true
        /// indicates that the category hierarchy
        /// is to be considered when searching
        /// for jobs by category.
        /// </summary>
        [DataMember(Name = "SearchInSubcategories", Order = 15, IsRequired = false)]
        public bool SearchInSubcategories { get; set; }
        
        /// <summary>
        /// A boolean value that when true
        /// indicates that the job priority value specified
        /// is to be taken into account when searching
        /// for jobs.
        /// </summary>
        [DataMember(Name = "UseJobPriority", Order = 16, IsRequired = false)]
        public bool UseJobPriority { get; set; }
        
        /// <summary>
        /// The job priority to be used as a search filter if
        /// <see langword="true" /> has been specified for the 
        /// <see cref="JobFilter.UseJobPriority"/> property.
        /// </summary>
        [DataMember(Name = "JobPriority", Order = 17, IsRequired = false)]
        public int JobPriority { get; set; }
        
        /// <summary>
        /// The job's due date lower bound.
        /// </summary>
        [DataMember(Name = "DueDateFrom", Order = 18, IsRequired = false)]
        public DateTime? DueDateFrom { get; set; }
        
        /// <summary>
        /// The job's due date upper bound.
        /// </summary>
        [DataMember(Name = "DueDateTo", Order = 19, IsRequired = false)]
        public DateTime? DueDateTo { get; set; }
        
        /// <summary>
        /// The work queue definition identity.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 20, IsRequired = false)]
        public WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }
        
        /// <summary>
        /// The job's metadata fields to be used as filtering search criteria.
        /// </summary>
        [DataMember(Name = "FieldFilter", Order = 21, IsRequired = false)]
        public WorkQueueDefinitions.FieldFilter FieldFilter { get; set; }
        
        /// <summary>
        /// The owner of the job.
        /// </summary>
        [DataMember(Name = "JobOwner", Order = 22, IsRequired = false)]
        public Resources.ResourceIdentity JobOwner { get; set; }
        
        /// <summary>
        /// The job state to use as a search filter.
        /// </summary>
        [DataMember(Name = "JobState", Order = 23, IsRequired = false)]
        public String JobState { get; set; }
        
        /// <summary>
        /// A boolean value that when true
        /// indicates that the job type value specified for the 
        /// <see cref="Agility.Sdk.Model.Jobs.JobFilter.JobType"/> property
        /// is to be taken into account when searching
        /// for jobs.
        /// </summary>
        [DataMember(Name = "UseJobType", Order = 24, IsRequired = false)]
        public bool UseJobType { get; set; }
        
        /// <summary>
        /// The job type to be used as a search filter if 
        /// <see langword="true" /> has been specified for the property
        /// <see cref="Agility.Sdk.Model.Jobs.JobFilter.UseJobType"/> that
        /// can be set in this parameter.
        /// </summary>
        [DataMember(Name = "JobType", Order = 25, IsRequired = false)]
        public short JobType { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns priority
        /// information for jobs.
        /// </summary>
        [DataMember(Name = "ReturnPriority", Order = 26, IsRequired = false)]
        public bool ReturnPriority { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns advanced
        /// details about jobs.
        /// </summary>
        [DataMember(Name = "ReturnAdvancedJobDetails", Order = 27, IsRequired = false)]
        public bool ReturnAdvancedJobDetails { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns extra SLA
        /// data about jobs.
        /// </summary>
        [DataMember(Name = "ReturnExtraSlaData", Order = 28, IsRequired = false)]
        public bool ReturnExtraSlaData { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns the 
        /// due date for jobs.
        /// </summary>
        [DataMember(Name = "ReturnDueDate", Order = 29, IsRequired = false)]
        public bool ReturnDueDate { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns
        /// total jobs count instead of job details.
        /// </summary>
        [DataMember(Name = "ReturnTotalJobCount", Order = 30, IsRequired = false)]
        public bool ReturnTotalJobCount { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns
        /// only non archived jobs.
        /// </summary>
        [DataMember(Name = "OnlyReturnNonArchivedJobs", Order = 31, IsRequired = false)]
        public bool OnlyReturnNonArchivedJobs { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns
        /// job owner details.
        /// </summary>
        [DataMember(Name = "ReturnOwnerDetails", Order = 32, IsRequired = false)]
        public bool ReturnOwnerDetails { get; set; }
        
        /// <summary>
        /// A boolean value that when true returns the
        /// null value in the creation time if the 
        /// job is finished.
        /// </summary>
        [DataMember(Name = "ReturnNullForFinishedTime", Order = 33, IsRequired = false)]
        public bool ReturnNullForFinishedTime { get; set; }
        
        /// <summary>
        /// A boolean property that when true
        /// checks to see whether the requesting
        /// user has permission to view the given job.
        /// </summary>
        [DataMember(Name = "JobViewAccess", Order = 34, IsRequired = false)]
        public bool JobViewAccess { get; set; }
        
        /// <summary>
        /// A boolean value that when true
        /// indicates that the job status value specified
        /// for the <see cref="Agility.Sdk.Model.Jobs.JobFilter.JobStatusFilter"/>
        /// property is to be taken into account when
        /// searching for jobs.
        /// </summary>
        [DataMember(Name = "UseJobStatus", Order = 35, IsRequired = false)]
        public bool UseJobStatus { get; set; }
        
        /// <summary>
        /// An integer value that indicates which subsets of job status
        /// are allowed.
        /// </summary>
        [DataMember(Name = "JobStatusFilter", Order = 36, IsRequired = false)]
        public short JobStatusFilter { get; set; }
        
        /// <summary>
        /// A boolean value that indicates whether the 
        /// score filter will be utilized in the query.
        /// </summary>
        [DataMember(Name = "UseScoreFilter", Order = 37, IsRequired = false)]
        public bool UseScoreFilter { get; set; }
        
        /// <summary>
        /// The score filter.
        /// </summary>
        [DataMember(Name = "ScoreFilter", Order = 38, IsRequired = false)]
        public Sdk.Model.Activities.ScoreFilter ScoreFilter { get; set; }
        
        /// <summary>
        /// A boolean value indicating whether score
        /// should be returned in the query.
        /// </summary>
        [DataMember(Name = "ReturnScore", Order = 39, IsRequired = false)]
        public bool ReturnScore { get; set; }
        
        /// <summary>
        /// Optional list of job id values that will filter for
        /// to only return information for the specified
        /// jobs. If this property holds a subset of values
        /// (ie.. not empty) the job query will only
        /// obtain information about these jobs.
        /// </summary>
        [DataMember(Name = "JobIdsFilter", Order = 40, IsRequired = false)]
        public JobIdentityCollection JobIdsFilter { get; set; }
        
        /// <summary>
        /// Holds an instance of <see cref="JobSortOptionsCollection"/> to
        /// determine how to sort the collection of job information returned.
        /// </summary>
        [DataMember(Name = "SortOptions", Order = 41, IsRequired = false)]
        public Queries.JobSortOptionsCollection SortOptions { get; set; }

        /// <summary>
        /// Part of the <see cref="IExtensibleDataObject"/> interface.  Allows us to add
        /// additional information to the SDK object to support backward and forward 
        /// compatibility with the WCF data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Returns whatever the serializer stored. It is null when the incoming message had no
            // unknown members.
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; } 
        }

        /// <summary>
        /// Convert to the Core Model representation.
        /// </summary>
        /// <returns>Converted JobFilter instance.</returns>
        public CoreModel.JobFilter ConvertToCoreModel()
        {
            // A fresh core filter is built on every call. Repeated conversions therefore never
            // share or accumulate state, including the JobIdsFilter and SortOptions lists filled
            // below.
            CoreModel.JobFilter coreJobFilter = new DalsaTix.Core.Model.Jobs.JobFilter();

            // A null Job leaves the core Id at its default, which means no filter by job id. Only
            // the Id string is carried over, not a full core identity.
            if (Job != null)
            {
                // JobIdentity converts to a core identity first, and only its Id is kept. A
                // JobIdentity built with the default constructor sends an empty string here, not
                // null.
                coreJobFilter.Id = Job.ConvertToCoreModel().Id;
            }
            
            // Copied as is, including null, because the core filter stores a plain string.
            coreJobFilter.SubJobId = SubJobId;

            // Optional identity criteria are converted only when present. Otherwise the core
            // filter keeps its own default for that member.
            if (Case != null)
            {
                coreJobFilter.Case = Case.ConvertToCoreModel();
            }
            
            // Range bounds are nullable. Null means that side of the range is open, so each bound
            // is copied independently and either can be set alone.
            coreJobFilter.StartTimeFrom = StartTimeFrom;
            coreJobFilter.StartTimeTo = StartTimeTo;
            coreJobFilter.FinishTimeFrom = FinishTimeFrom;
            coreJobFilter.FinishTimeTo = FinishTimeTo;

            if (Creator != null)
            {
                coreJobFilter.Creator = Creator.ConvertToCoreModel();
            }
            
            // Plain value copy. A bool that was not supplied arrives as false and is sent as
            // false.
            coreJobFilter.IsWorkerResource = IsWorkerResource;

            if (Process != null)
            {
                coreJobFilter.Process = Process.ConvertToCoreModel();
            }
            
            // Numeric cast with no range check. A short that matches no member of the core
            // JobStatus enum still passes through as that raw number.
            coreJobFilter.JobStatus = (DalsaTix.Core.Model.Enumerations.JobStatus) JobStatus;

            if (OriginServer != null)
            {
                coreJobFilter.OriginServer = OriginServer.ConvertToCoreModel();
            }
            
            // Copied unchanged. Zero or negative values reach the core filter as they are, with no
            // clamping at this layer.
            coreJobFilter.MaxNumberToRetrieve = MaxNumberToRetrieve;

            if (Category != null)
            {
                coreJobFilter.Category = Category.ConvertToCoreModel();
            }
            
            // The Use* flags are copied next to their values. The value fields are always sent,
            // even when their flag is false.
            coreJobFilter.SearchInSubcategories = SearchInSubcategories;
            coreJobFilter.UseJobPriority = UseJobPriority;
            coreJobFilter.JobPriority = JobPriority;
            coreJobFilter.DueDateFrom = DueDateFrom;
            coreJobFilter.DueDateTo = DueDateTo;

            if (WorkQueueDefinition != null)
            {
                // The core filter expects a whole WorkQueueDefinition, so the SDK identity is
                // wrapped in a new definition that carries only its Identity. Any other member of
                // that definition stays at its default.
                coreJobFilter.WorkQueueDefinition = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition { Identity = WorkQueueDefinition.ConvertToCoreModel() };
            }

            if (FieldFilter != null)
            {
                coreJobFilter.FieldFilter = FieldFilter.ConvertToCoreModel();
            }
            
            if (JobOwner != null)
            {
                coreJobFilter.JobOwner = JobOwner.ConvertToCoreModel();
            }
            
            // JobState is a free-form string and is copied without validation.
            coreJobFilter.JobState = JobState;
            // Same unchecked cast as JobStatus. UseJobType, set just after, decides whether the
            // core filter honours this value.
            coreJobFilter.JobType = (DalsaTix.Core.Model.Enumerations.JobType) JobType;
            coreJobFilter.UseJobType = UseJobType;
            coreJobFilter.ReturnPriority = ReturnPriority;
            coreJobFilter.ReturnAdvancedJobDetails = ReturnAdvancedJobDetails;
            coreJobFilter.ReturnExtraSlaData = ReturnExtraSlaData;
            coreJobFilter.ReturnDueDate = ReturnDueDate;
            coreJobFilter.ReturnTotalJobCount = ReturnTotalJobCount;
            coreJobFilter.OnlyReturnNonArchivedJobs = OnlyReturnNonArchivedJobs;
            coreJobFilter.ReturnOwnerDetails = ReturnOwnerDetails;
            coreJobFilter.ReturnNullForFinishedTime = ReturnNullForFinishedTime;
            coreJobFilter.JobViewAccess = JobViewAccess;
            coreJobFilter.UseJobStatus = UseJobStatus;
            // Casts to JobCriteriaStatus, a different enum from JobStatus. The short is treated as
            // a set of allowed status subsets and is not checked against defined values.
            coreJobFilter.JobStatusFilter = (DalsaTix.Core.Model.Enumerations.JobCriteriaStatus) JobStatusFilter;
            coreJobFilter.UseScoreFilter = UseScoreFilter;

            if (ScoreFilter != null)
            {
                coreJobFilter.ScoreFilter = ScoreFilter.ConvertToCoreModel();
            }
            
            coreJobFilter.ReturnScore = ReturnScore;

            // The core filter's JobIdsFilter is appended to rather than replaced, so it must
            // already exist on a new core JobFilter. A null or empty SDK list adds nothing, and
            // duplicates are kept.
            if (JobIdsFilter != null)
            {
                // ConvertToCoreModel on the collection yields core identities one per element, in
                // the collection's order.
                foreach (var job in JobIdsFilter.ConvertToCoreModel())
                {
                    coreJobFilter.JobIdsFilter.Add(job);
                }
            }

            // Sort options are appended in their original order, which keeps the precedence the
            // caller gave them.
            if (SortOptions != null)
            {
                foreach (var item in SortOptions.ConvertToCoreModel())
                {
                    coreJobFilter.SortOptions.Add(item);
                }
            }
           
            // Every field has been copied or left at the core default, so the returned filter is
            // independent of this instance apart from shared string and date values.
            return coreJobFilter;
        }

        /// <summary>
        /// Converts a <see cref="CoreModel.JobFilter"/> instance into its WCF/SDK
        /// model representation.
        /// </summary>
        /// <param name="coreModelObject">A <see cref="CoreModel.JobFilter"/> instance to convert.</param>
        public void ConvertFromCoreModel(CoreModel.JobFilter coreModelObject)
        {
            // A null source is rejected before any field is touched, so a failed call leaves this
            // instance unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Job is always replaced with a new identity, even when the core Id is null or empty.
            // After this call Job is never null.
            Job = new Agility.Sdk.Model.Jobs.JobIdentity{ Id = coreModelObject.Id };
            
            // Copied unchanged, including null.
            SubJobId = coreModelObject.SubJobId;

            // The nested converters fill the existing SDK objects in place. New ones are created
            // only when none exist yet.
            if(coreModelObject.Case != null)
                (Case = Case ?? new CaseProcesses.CaseIdentity()).ConvertFromCoreModel(coreModelObject.Case);
            
            StartTimeFrom = coreModelObject.StartTimeFrom;
            StartTimeTo = coreModelObject.StartTimeTo;
            FinishTimeFrom = coreModelObject.FinishTimeFrom;
            FinishTimeTo = coreModelObject.FinishTimeTo;

            if(coreModelObject.Creator != null)
                (Creator = Creator ?? new Resources.ResourceIdentity()).ConvertFromCoreModel(coreModelObject.Creator);
            
            IsWorkerResource = coreModelObject.IsWorkerResource;

            if(coreModelObject.Process != null)
                (Process = Process ?? new Processes.ProcessIdentity()).ConvertFromCoreModel(coreModelObject.Process);
            
            // Enum-to-short casts reverse the casts in ConvertToCoreModel. A core value outside
            // short range would wrap silently.
            JobStatus = (short) coreModelObject.JobStatus;

            if(coreModelObject.OriginServer != null)
                (OriginServer = OriginServer ?? new Server.ServerIdentity()).ConvertFromCoreModel(coreModelObject.OriginServer);
            
            MaxNumberToRetrieve = coreModelObject.MaxNumberToRetrieve;

            if(coreModelObject.Category != null)
                (Category = Category ?? new Categories.CategoryIdentity()).ConvertFromCoreModel(coreModelObject.Category);
            
            SearchInSubcategories = coreModelObject.SearchInSubcategories;
            UseJobPriority = coreModelObject.UseJobPriority;
            JobPriority = coreModelObject.JobPriority;
            DueDateFrom = coreModelObject.DueDateFrom;
            DueDateTo = coreModelObject.DueDateTo;

            if(coreModelObject.WorkQueueDefinition != null)
                (WorkQueueDefinition = WorkQueueDefinition ?? new WorkQueueDefinitions.WorkQueueDefinitionIdentity()).ConvertFromCoreModel(coreModelObject.WorkQueueDefinition.Identity);
            
            if(coreModelObject.FieldFilter != null)
                (FieldFilter = FieldFilter ?? new WorkQueueDefinitions.FieldFilter()).ConvertFromCoreModel(coreModelObject.FieldFilter);
            
            if(coreModelObject.JobOwner != null)
                (JobOwner = JobOwner ?? new Resources.ResourceIdentity()).ConvertFromCoreModel(coreModelObject.JobOwner);
            
            JobState = coreModelObject.JobState;
            // Uses the same short encoding that ConvertToCoreModel casts back.
            JobType = (short) coreModelObject.JobType;
            ReturnPriority = coreModelObject.ReturnPriority;
            ReturnAdvancedJobDetails = coreModelObject.ReturnAdvancedJobDetails;
            ReturnExtraSlaData = coreModelObject.ReturnExtraSlaData;
            ReturnDueDate = coreModelObject.ReturnDueDate;
            ReturnTotalJobCount = coreModelObject.ReturnTotalJobCount;
            OnlyReturnNonArchivedJobs = coreModelObject.OnlyReturnNonArchivedJobs;
            ReturnOwnerDetails = coreModelObject.ReturnOwnerDetails;
            ReturnNullForFinishedTime = coreModelObject.ReturnNullForFinishedTime;
            JobViewAccess = coreModelObject.JobViewAccess;
            UseJobStatus = coreModelObject.UseJobStatus;

            // UseJobType is set here, after the return flags, but the order has no effect because
            // every assignment is independent.
            UseJobType = coreModelObject.UseJobType;

            // The JobCriteriaStatus value goes back to its short form, mirroring the cast on the
            // way in.
            JobStatusFilter = (short) coreModelObject.JobStatusFilter;
            UseScoreFilter = coreModelObject.UseScoreFilter;

            if(coreModelObject.ScoreFilter != null)
                (ScoreFilter = ScoreFilter ?? new Sdk.Model.Activities.ScoreFilter()).ConvertFromCoreModel(coreModelObject.ScoreFilter);
            
            ReturnScore = coreModelObject.ReturnScore;
            
            // Collections are filled through the existing SDK instances, created only when absent.
            if (coreModelObject.JobIdsFilter != null)
                (JobIdsFilter = JobIdsFilter ?? new JobIdentityCollection()).ConvertFromCoreModel(coreModelObject.JobIdsFilter);

            if(coreModelObject.SortOptions != null)
                (SortOptions = SortOptions ?? new Queries.JobSortOptionsCollection()).ConvertFromCoreModel(coreModelObject.SortOptions);
        }

        /// <summary>
        /// Raised when a filter property that reports its changes is set.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
