/*
 * Carries the SDK-side filter for job activity summary queries and maps it to and from the core
 * filter. ConvertToCoreModel copies the plain Int16, string and bool fields and casts the Int16
 * codes to core enumerations. For each optional reference or nullable field, it sets the matching
 * core Use flag only when the value is non-null, so a null field means that criterion is not
 * applied. ConvertFromCoreModel copies the values back and fills the nested objects in place, so
 * those objects must already exist before it runs.
 */
namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Interfaces;
    using CoreModelEnumerations = DalsaTix.Core.Model.Enumerations;
    using CoreModel = DalsaTix.Core.Model.Activities;
    using CoreModelJobs = DalsaTix.Core.Model.Jobs;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Resources;
    using Sdk.Model.Variables;
    
    [DataContract(Name = "JobActivitySummaryFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivitySummaryFilter : IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobActivitySummaryFilter>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobActivitySummaryFilter()
        {
        }

        /// <summary>
        /// Gets or sets status IDs  filter.
        /// </summary>
		[DataMember(Name = "StatusFilter", Order = 1, IsRequired = false)]
		public Int16 StatusFilter 
		{
			// Cast to ActivityStatusFilters in ConvertToCoreModel; an integer-to-enum cast does no
			// range check, so any Int16 passes through as an enum value.
			get; set; 
		}
		
        /// <summary>
        /// Gets or sets resource identity.
        /// </summary>
        [DataMember(Name = "Resource", Order = 2, IsRequired = false)]
        public ResourceIdentity Resource
        {
            // When non-null, ConvertToCoreModel converts it and sets UseResourceId to true; left
            // null, the query has no resource criterion.
            get;
            set;
        }
        
		/// <summary>
        /// Gets or sets grouping.
        /// </summary>
		[DataMember(Name="Grouping", Order=4, IsRequired=false)]
		public Int16 Grouping 
		{
			// Copied as a raw Int16 in both directions, with no enumeration cast.
			get; set; 
		}
		
        /// <summary>
        /// Gets or sets process identity.
        /// </summary>
        [DataMember(Name = "Process", Order = 5, IsRequired = false)]
        public ProcessIdentity Process
        {
            // When non-null, ConvertToCoreModel converts it and sets UseProcessDetails to true.
            get; set; 
        }
		
		/// <summary>
		/// Gets or sets node name identity.
		/// </summary>
		[DataMember(Name = "NodeName", Order = 6, IsRequired = false)]
		public System.String NodeName 
		{
			// Any non-null string, including an empty one, turns on UseNodeName, so the criterion
			// is switched off only by leaving this null.
			get; set; 
		}

		/// <summary>
		/// Gets or sets start date time identity.
		/// </summary>
		[DataMember(Name = "StartDateTime", Order = 7, IsRequired = false)]
		public Nullable<DateTime> StartDateTime 
		{
			// A value turns on UseStartDate. For example, with StartDateTime set and EndDateTime
			// null, only UseStartDate becomes true and UseEndDate keeps the core object's default.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets end date time identity.
		/// </summary>
		[DataMember(Name = "EndDateTime", Order = 8, IsRequired = false)]
		public Nullable<DateTime> EndDateTime 
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets category identity.
        /// </summary>
        [DataMember(Name = "Category", Order = 9, IsRequired = false)]
        public Categories.CategoryIdentity Category
        {
            // When non-null, ConvertToCoreModel converts it and sets UseCategory to true.
            get;
            set;
        }

        [DataMember(Name = "WorkQueueDefinition", Order = 10, IsRequired = false)]
        public Sdk.Model.WorkQueueDefinitions.WorkQueueDefinition WorkQueueDefinition
        {
            // Converted only when both this object and its Identity are non-null; otherwise the
            // core filter's WorkQueueDefinition is not assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets FieldFilter.
        /// </summary>
        [DataMember(Name = "FieldFilter", Order = 11, IsRequired = false)]
        public WorkQueueDefinitions.FieldFilter FieldFilter
        {
            // Unlike the other optional criteria, this has no Use flag; it is converted whenever
            // it is non-null.
            get;
            set;
        }
        [DataMember(Name = "UsePrioritySetting", Order = 12, IsRequired = false)]
        public Int16 UsePrioritySetting
        {
            // Cast to the core UsePrioritySetting enumeration, while Priority is copied
            // unconditionally, whatever this setting holds.
            get;
            set;
        }

        [DataMember(Name = "Priority", Order = 13, IsRequired = false)]
        public Int16 Priority
        {
            get;
            set;
        }

        [DataMember(Name = "JobIdsFilter", Order = 14, IsRequired = false)]
        public Sdk.Model.Jobs.JobIdentityCollection JobIdsFilter
        {
            // The converted identities are added one by one to the JobIdsFilter collection that
            // the new core filter already holds; when null, nothing is added.
            get; 
            set;
        }

        [DataMember(Name = "UseActivityRagStatus", Order = 25, IsRequired = false)]
        public bool UseActivityRagStatus
        {
            // Order 25 and 26 make these two members serialize after ActivityStatus (Order 24)
            // even though they are declared earlier, because the data contract serializer sorts
            // members by Order. Both flags are copied directly to the core filter rather than
            // derived from a null check.
            get;
            set;
        }

        [DataMember(Name = "UseJobRagStatus", Order = 26, IsRequired = false)]
        public bool UseJobRagStatus
        {
            get;
            set;
        }
        [DataMember(Name = "JobRagStatus", Order = 15, IsRequired = false)]
        public Int16 JobRagStatus
        {
            // Cast to SlaStatusMode in ConvertToCoreModel; ActivityRagStatus is cast the same way.
            get;
            set;
        }
        [DataMember(Name = "ActivityRagStatus", Order = 16, IsRequired = false)]
        public Int16 ActivityRagStatus
        {
            get;
            set;
        }
        [DataMember(Name = "JobState", Order = 17, IsRequired = false)]
        public string JobState
        {
            // A non-null value, even an empty string, turns on UseJobState.
            get;
            set;
        }

        [DataMember(Name = "LoanResource", Order = 18, IsRequired = false)]
        public ResourceIdentity LoanResource
        {
            // When non-null, ConvertToCoreModel converts it and sets UseLoanResource to true.
            get;
            set;
        }

        [DataMember(Name = "GroupByStandardField", Order = 19, IsRequired = false)]
        public Int16 GroupByStandardField
        {
            get;
            set;
        }

        [DataMember(Name = "GroupByMetadataField", Order = 20, IsRequired = false)]
        public string GroupByMetadataField
        {
            get;
            set;
        }

        [DataMember(Name = "AggregateStandardField", Order = 21, IsRequired = false)]
        public Int16 AggregateStandardField
        {
            get;
            set;
        }

        [DataMember(Name = "AggregateMetadataField", Order = 22, IsRequired = false)]
        public string AggregateMetadataField
        {
            get;
            set;
        }

        [DataMember(Name = "AggregateType", Order = 23, IsRequired = false)]
        public Int16 AggregateType
        {
            // Copied as a raw Int16 with no enumeration cast, as are AggregateStandardField and
            // GroupByStandardField.
            get;
            set;
        }

        [DataMember(Name = "ActivityStatus", Order = 24, IsRequired = false)]
        public Int16 ActivityStatus
        {
            // Cast to LiveActivityStatus in ConvertToCoreModel and back to Int16 in
            // ConvertFromCoreModel.
            get;
            set;
        }

        /// <summary>
        /// Holds data members that arrive during deserialization but are unknown to this contract,
        /// so they are written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a new core filter in two stages: first the unconditional scalar and enumeration
        /// copies, then the optional criteria, each of which sets its Use flag only when present.
        /// </summary>
        public CoreModel.JobActivitySummaryFilter ConvertToCoreModel()
        {
            var coreModel = new CoreModel.JobActivitySummaryFilter();

            coreModel.ActivityRagStatus = (CoreModelEnumerations.SlaStatusMode)this.ActivityRagStatus;
            coreModel.UseActivityRagStatus = this.UseActivityRagStatus;
            coreModel.ActivityStatus = (CoreModelEnumerations.LiveActivityStatus)this.ActivityStatus;
            coreModel.AggregateMetadataField = this.AggregateMetadataField;
            coreModel.AggregateStandardField = this.AggregateStandardField;
            coreModel.AggregateType = this.AggregateType;
            coreModel.UseJobRagStatus = this.UseJobRagStatus;
            coreModel.JobRagStatus = (CoreModelEnumerations.SlaStatusMode)this.JobRagStatus;
            coreModel.UsePrioritySetting = (CoreModelEnumerations.UsePrioritySetting)this.UsePrioritySetting;
            coreModel.Priority = this.Priority;
            coreModel.GroupByMetadataField = this.GroupByMetadataField;
            coreModel.GroupByStandardField = this.GroupByStandardField;
            coreModel.Grouping = this.Grouping;
            // Both checks are needed because ConvertToCoreModel is called on the definition only
            // when it has an Identity.
            if (this.WorkQueueDefinition != null && this.WorkQueueDefinition.Identity != null)
            {
                coreModel.WorkQueueDefinition = this.WorkQueueDefinition.ConvertToCoreModel();
            }

            coreModel.StatusFilter = (CoreModelEnumerations.ActivityStatusFilters)this.StatusFilter;

            if (this.JobIdsFilter != null)
            {
                foreach (var jobId in this.JobIdsFilter.ConvertToCoreModel())
                {
                    coreModel.JobIdsFilter.Add(jobId);
                }
            }

            // The null checks below are the only places that set the Use flags, so a field left
            // null leaves its core flag at the core object's default.
            if (this.Category != null)
            {
                coreModel.UseCategory = true;
                coreModel.Category = this.Category.ConvertToCoreModel();
            }
            if (this.EndDateTime != null)
            {
                coreModel.UseEndDate = true;
                coreModel.EndDateTime = this.EndDateTime;
            }
            if (this.StartDateTime != null)
            {
                coreModel.UseStartDate = true;
                coreModel.StartDateTime = this.StartDateTime;
            }

            if (this.Resource != null)
            {
                coreModel.UseResourceId = true;
                coreModel.Resource = this.Resource.ConvertToCoreModel();
            }
            if (this.EndDateTime != null)
            {
                coreModel.UseEndDate = true;
                coreModel.EndDateTime = this.EndDateTime;
            }
            if (this.Process != null)
            {
                coreModel.UseProcessDetails = true;
                coreModel.Process = this.Process.ConvertToCoreModel();
            }
            // This is a null check only, so an empty NodeName still counts as a criterion.
            if (NodeName != null)
            {
                coreModel.UseNodeName = true;
                coreModel.NodeName = this.NodeName;
            }

            if (LoanResource != null)
            {
                coreModel.UseLoanResource = true;
                coreModel.LoanResource = LoanResource.ConvertToCoreModel();
            }

            if (JobState != null)
            {
                coreModel.UseJobState = true;
                coreModel.JobState = JobState;
            }


            if (FieldFilter != null)
            {
                coreModel.FieldFilter = FieldFilter.ConvertToCoreModel();
            }

            // Always set to None, because this class has no member for choosing another time
            // series type.
            coreModel.TimeSeriesType = CoreModelEnumerations.TimeSeriesType.None;

            return coreModel;
        }

        /// <summary>
        /// The validator rejects a null coreModelObject before any field changes. Every nested
        /// object is filled in place through its own ConvertFromCoreModel, so WorkQueueDefinition,
        /// Resource, Process, LoanResource, JobIdsFilter, FieldFilter and Category must all be
        /// assigned beforehand; the constructor assigns none of them.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.JobActivitySummaryFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Steps run in this order, so if a nested conversion throws, the fields assigned
            // before it keep their new values.
            this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            // These Int16 casts reverse the enumeration casts in ConvertToCoreModel, so numeric
            // codes survive a round trip unchanged.
            this.UsePrioritySetting = (Int16)coreModelObject.UsePrioritySetting;
            this.StatusFilter = (Int16)coreModelObject.StatusFilter;
            this.StartDateTime = coreModelObject.StartDateTime;
            this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
            this.Process.ConvertFromCoreModel(coreModelObject.Process);
            this.Priority = coreModelObject.Priority;
            this.NodeName = coreModelObject.NodeName;
            this.LoanResource.ConvertFromCoreModel(coreModelObject.LoanResource);
            this.JobState = coreModelObject.JobState;
            this.JobRagStatus = (Int16)coreModelObject.JobRagStatus;
            this.JobIdsFilter.ConvertFromCoreModel(coreModelObject.JobIdsFilter);
            this.Grouping = coreModelObject.Grouping;
            this.GroupByStandardField = coreModelObject.GroupByStandardField;
            this.GroupByMetadataField = coreModelObject.GroupByMetadataField;
            this.FieldFilter.ConvertFromCoreModel(coreModelObject.FieldFilter);
            this.EndDateTime = coreModelObject.EndDateTime;
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            this.AggregateType = coreModelObject.AggregateType;
            this.AggregateStandardField = coreModelObject.AggregateStandardField;
            this.AggregateMetadataField = coreModelObject.AggregateMetadataField;
            this.ActivityStatus = (Int16)coreModelObject.ActivityStatus;
            this.ActivityRagStatus = (Int16)coreModelObject.ActivityRagStatus;
        }
    }
}
