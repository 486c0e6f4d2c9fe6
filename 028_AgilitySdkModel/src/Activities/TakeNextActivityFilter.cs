using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreTakeNextActivityFilter = DalsaTix.Core.Model.Activities.TakeNextActivityFilter;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.WorkQueueDefinitions;
using System.Windows.Media.TextFormatting;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains the TakeNextActivityFilter properties
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TakeNextActivityFilter : ICoreModelConvertible<CoreTakeNextActivityFilter>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TakeNextActivityFilter()
        {
            // These defaults keep the reference members non-null; the strings start empty so an
            // unset UserFilterData skips JSON parsing in ConvertToCoreModel.
            this.MetadataFilter = new FieldFilter();
            this.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            this.ActivityName = string.Empty;
            this.JobState = string.Empty;
            this.UserFilterData = string.Empty;
        }

        /// <summary>
        /// Set or get MaxActivitiesCount
        /// Identifies the maximum no. of Activities to be taken
        /// </summary>
        [DataMember(Name = "MaxActivitiesCount", Order = 1, IsRequired = false)]
        public Int32 MaxActivitiesCount { get; set; }

        /// <summary>
        /// Set or get StartDueDate
        /// Identifies the Due date for the Activity to be taken
        /// Used for SLA based allocation
        /// </summary>
        [DataMember(Name = "StartDueDate", Order = 2, IsRequired = false)]
        public Nullable<DateTime> StartDueDate { get; set; }

        /// <summary>
        /// Set or get StartPendingTime
        /// Identifies the pending time for the Activity to be taken
        /// </summary>
        [DataMember(Name = "StartPendingTime", Order = 3, IsRequired = false)]
        public Nullable<DateTime> StartPendingTime { get; set; }

        /// <summary>
        /// Set or get ActivityTypeFilters
        /// Identifies the types of the Activities to be taken
        /// </summary>
        [DataMember(Name = "ActivityTypeFilters", Order = 4, IsRequired = false)]
        public Int16 ActivityTypeFilters { get; set; }

        /// <summary>
        /// Set or get WorkQueueDefinition
        /// Work Queue to be searched for
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 5, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        /// <summary>
        /// Set or get MetadataFilter
        /// Identifies the meta data filters for job metadata
        /// </summary>
        [DataMember(Name = "MetadataFilter", Order = 6, IsRequired = false)]
        public FieldFilter MetadataFilter { get; set; }

        /// <summary>
        /// Set or get UsePriority
        /// Identifies the precedence to be given to the Priority filter
        /// </summary>
        [DataMember(Name = "UsePriority", Order = 7, IsRequired = false)]
        public Int16 UsePriority { get; set; }

        /// <summary>
        /// Set or get Priority
        /// Priority of the Activity to be taken
        /// </summary>
        [DataMember(Name = "Priority", Order = 8, IsRequired = false)]
        public Int16 Priority { get; set; }

        /// <summary>
        /// Set or get ActivityName
        /// Name of the Activity to be taken
        /// Supports wild cards
        /// </summary>
        [DataMember(Name = "ActivityName", Order = 9, IsRequired = false)]
        public string ActivityName { get; set; }

        /// <summary>
        /// Set or get UseJobSlaStatus
        /// Sets if Job SLA status filter is to be applied
        /// </summary>
        [DataMember(Name = "UseJobSlaStatus", Order = 10, IsRequired = false)]
        public bool UseJobSlaStatus { get; set; }

        /// <summary>
        /// Set or get JobSlaStatus
        /// Job SLA status to be applied
        /// This applies only when the flag is set to true. Otherwise it’s a No-OP
        /// </summary>
        [DataMember(Name = "JobSlaStatus", Order = 11, IsRequired = false)]
        public Int16 JobSlaStatus { get; set; }

        /// <summary>
        /// Set or get JobState
        /// Job State to be applied
        /// </summary>
        [DataMember(Name = "JobState", Order = 12, IsRequired = false)]
        public string JobState { get; set; }

        /// <summary>
        /// Set or get UseActivitySlaStatus
        /// Identifies if Activity SLA status filter is to be applied
        /// </summary>
        [DataMember(Name = "UseActivitySlaStatus", Order = 13, IsRequired = false)]
        public bool UseActivitySlaStatus { get; set; }

        /// <summary>
        /// Set or get ActivitySlaStatus
        /// Identifies the Activity SLA status to be applied
        /// This applies only when the flag is set to true. Otherwise it’s a No-OP
        /// </summary>
        [DataMember(Name = "ActivitySlaStatus", Order = 14, IsRequired = false)]
        public Int16 ActivitySlaStatus { get; set; }

        /// <summary>
        /// Set or get UseCombinedWorkQueue
        /// Identifies if Combined work queue is to be searched for
        /// Affects how the other filters such as State are applied
        /// </summary>
        [DataMember(Name = "UseCombinedWorkQueue", Order = 15, IsRequired = false)]
        public bool UseCombinedWorkQueue { get; set; }

        /// <summary>
        /// Set or get UseWorkAllocationRules
        /// Identifies if the Work allocation rules are to be applied while TakeNext is done
        /// </summary>
        [DataMember(Name = "UseWorkAllocationRules", Order = 16, IsRequired = false)]
        public bool UseWorkAllocationRules { get; set; }

        /// <summary>
        /// Set or get UserFilterData
        /// Set or get UserFilterData which is JobActivityQueryFilter in TakeNext call
        /// </summary>
        [DataMember(Name = "UserFilterData", Order = 17, IsRequired = false)]
        public string UserFilterData { get; set; }

        /// <summary>
        /// Converts SDK objects to Core objects
        /// </summary>
        /// <returns>CoreModel object</returns>
        public CoreTakeNextActivityFilter ConvertToCoreModel()
        {
            CoreTakeNextActivityFilter returnObject = new CoreTakeNextActivityFilter();
            returnObject.ActivityName = this.ActivityName;
            // The Int16 status and type codes are cast straight to the core enums with no check
            // that each number is defined.
            returnObject.ActivitySlaStatus = (SlaStatusMode)this.ActivitySlaStatus;
            returnObject.ActivityTypeFilters = (DalsaTix.Core.Model.Enumerations.ActivityTypeFilters)this.ActivityTypeFilters;
            returnObject.JobSlaStatus = (SlaStatusMode)this.JobSlaStatus;
            returnObject.JobState = this.JobState;
            // Zero passes this check; only a negative count is rejected, and it throws before
            // MetadataFilter, UserFilterData or WorkQueueDefinition are converted.
            if (this.MaxActivitiesCount < 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidMaxActivityCount, null);
            }
            returnObject.MaxActivitiesCount = this.MaxActivitiesCount;
            if (this.MetadataFilter != null)
            {
                returnObject.MetadataFilter = this.MetadataFilter.ConvertToCoreModel();
            }
            returnObject.Priority = this.Priority;
            returnObject.StartDueDate = this.StartDueDate;
            returnObject.StartPendingTime = this.StartPendingTime;
            returnObject.UseActivitySlaStatus = this.UseActivitySlaStatus;
            returnObject.UseCombinedWorkQueue = this.UseCombinedWorkQueue;
            returnObject.UseJobSlaStatus = this.UseJobSlaStatus;
            returnObject.UsePriority = (UsePrioritySetting)this.UsePriority;
            returnObject.UseWorkAllocationRules = this.UseWorkAllocationRules;

            // Null and empty strings both leave the core UserFilterData unset instead of being
            // parsed.
            if (!string.IsNullOrEmpty(this.UserFilterData))
            {
                try
                {
                    // UserFilterData must be JSON for a JobActivityQueryFilter; it is parsed here
                    // and then converted to its core form.
                    var userActivityQueryFilter = JsonConverter.ConvertFromJson<JobActivityQueryFilter>(this.UserFilterData, false, false, false);
                    returnObject.UserFilterData = userActivityQueryFilter.ConvertToCoreModel();
                }
                catch (UserException userEx)
                {
                    // Only a UserException from the parse is rewrapped under
                    // InvalidUserFilterData, keeping it as the inner exception; any other
                    // exception type passes through as thrown.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidUserFilterData, userEx);
                }
            }
            if (this.WorkQueueDefinition != null)
            {
                returnObject.WorkQueueDefinition = this.WorkQueueDefinition.ConvertToCoreModel();
            }

            return returnObject;
        }

        /// <summary>
        /// Convert core model properties to sdk instance
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(CoreTakeNextActivityFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ActivityName = coreModelObject.ActivityName;
            this.ActivitySlaStatus = (Int16)coreModelObject.ActivitySlaStatus;
            this.ActivityTypeFilters = (Int16)coreModelObject.ActivityTypeFilters;
            this.JobSlaStatus = (Int16)coreModelObject.JobSlaStatus;
            this.JobState = coreModelObject.JobState;
            this.MaxActivitiesCount = coreModelObject.MaxActivitiesCount;
            if (coreModelObject.MetadataFilter != null)
            {
                // Filled in place, so this throws if MetadataFilter was set to null on this
                // instance.
                this.MetadataFilter.ConvertFromCoreModel(coreModelObject.MetadataFilter);
            }
            this.Priority = coreModelObject.Priority;
            this.StartDueDate = coreModelObject.StartDueDate;
            this.StartPendingTime = coreModelObject.StartPendingTime;
            this.UseActivitySlaStatus = coreModelObject.UseActivitySlaStatus;
            this.UseCombinedWorkQueue = coreModelObject.UseCombinedWorkQueue;
            this.UseJobSlaStatus = coreModelObject.UseJobSlaStatus;
            this.UsePriority = (Int16)coreModelObject.UsePriority;
            this.UseWorkAllocationRules = coreModelObject.UseWorkAllocationRules;
            // A null core filter leaves UserFilterData as it was, not emptied; otherwise it is
            // turned back into the same JSON form that ConvertToCoreModel parses.
            if (coreModelObject.UserFilterData != null)
            {
                var jobActivityQueryFilter = new JobActivityQueryFilter();
                jobActivityQueryFilter.ConvertFromCoreModel(coreModelObject.UserFilterData);
                this.UserFilterData = JsonConverter.ConvertToJson(jobActivityQueryFilter, false, false, false);
            }
            if (coreModelObject.WorkQueueDefinition != null)
            {
                // Filled in place, so this throws if WorkQueueDefinition was set to null on this
                // instance.
                this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            }
        }
    }
}
