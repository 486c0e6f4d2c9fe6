namespace Agility.Sdk.Model.Activities {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.CaseProcesses;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Queries;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Targets;
    using Agility.Sdk.Model.WorkQueueDefinitions;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// The JobActivityFilter is used to pass activity selection criteria between the client and the server.
    /// </summary>
    [DataContract(Name = "JobActivityFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityFilter : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityFilter> {
        private bool caseActivitiesOnly;
        private CaseIdentity caseIdentity;
        private DateTime? startPendingTime;
        private DateTime? startDueDateTime;
        private string activityName;
        private short activitySlaStatus;
        private ProcessIdentity process;
        private int maxActivitiesCount;
        private CategoryIdentity category;
        private short priority;
        private WorkQueueDefinitionIdentity workQueueDefinition;
        private short jobSlaStatus;
        private string jobState;
        private int activityType;
        private ScoreFilter scoreFilter;
        private short priorityType;
        private short dueDateType;
        private ActivitySortOptionsCollection sortOptions;
        private JobIdentity jobIdentity;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityFilter"/> class.
        /// </summary>
        public JobActivityFilter() {
            // All nested criteria except Job, TimePending and TimeSpent are created here so that
            // ConvertFromCoreModel can fill them in place without null checks.
            // DataContractSerializer does not run this constructor when it deserializes, so a
            // received instance can still carry nulls, and ConvertToCoreModel checks each one.
            this.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            this.Resource = new ResourceIdentity();
            this.MetaDataFilter = new MetaDataFilter();
            this.Process = new ProcessIdentity();
            this.Case = new CaseIdentity();
            this.Category = new CategoryIdentity();
            this.ScoreFilter = new ScoreFilter();
            this.SortOptions = new ActivitySortOptionsCollection();

            this.DueDateType = 0;
            this.PriorityType = 0;
            this.DocumentCount = 0;
            this.PageCount = 0;
        }

        /// <summary>
        /// Property Change event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Maximum number of activities to retrieve.
        /// </summary>
        [DataMember(Name = "MaxActivitiesCount", Order = 1, IsRequired = false)]
        public int MaxActivitiesCount {
            get {
                return this.maxActivitiesCount;
            }

            set {
                // PropertyChanged is raised on every set, even when the value does not change. The
                // auto-properties in this class raise no notification at all.
                this.maxActivitiesCount = value;
                this.OnPropertyChanged("MaxActivitiesCount");
            }
        }

        /// <summary>
        /// Get or sets the StartDueDateTime.
        /// </summary>
        [DataMember(Name = "StartDueDateTime", Order = 3, IsRequired = false)]
        public DateTime? StartDueDateTime {
            get {
                return this.startDueDateTime;
            }
            set {
                this.startDueDateTime = value;
                this.OnPropertyChanged("StartDueDateTime");
            }
        }

        /// <summary>
        /// Get or sets the StartPendingTime.
        /// </summary>
        [DataMember(Name = "StartPendingTime", Order = 4, IsRequired = false)]
        public DateTime? StartPendingTime {
            get {
                return this.startPendingTime;
            }
            set {
                this.startPendingTime = value;
                this.OnPropertyChanged("StartPendingTime");
            }
        }

        /// <summary>
        /// Gets or sets a filter for the types of activities to return.<br />
        /// See <see cref="ActivityTypeFilters"/> for a description of available options.
        /// </summary>
        [DataMember(Name = "ActivityTypeFilters", Order = 5, IsRequired = false)]
        public int ActivityTypeFilters {
            get {
                return this.activityType;
            }
            set {
                this.activityType = value;
                this.OnPropertyChanged("ActivityTypeFilters");
            }
        }

        /// <summary>
        /// Gets or sets the work queue definition to select the activities from.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 6, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition {
            get {
                return this.workQueueDefinition;
            }
            set {
                this.workQueueDefinition = value;
                this.OnPropertyChanged("WorkQueueDefinition");
            }
        }

        /// <summary>
        /// Gets or sets the meta data filter.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1702:Compound words should be cased correctly",
            Justification = "This is a valid term for us")]
        [DataMember(Name = "MetaDataFilter", Order = 7, IsRequired = false)]
        public MetaDataFilter MetaDataFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to return job ids with the Activity Query Results.
        /// </summary>
        [DataMember(Name = "ReturnJobIds", Order = 8, IsRequired = false)]
        public bool ReturnJobIds { get; set; }

        /// <summary>
        /// Gets or sets how the active process priority should be used when determining activities to retrieve.
        /// </summary>
        [DataMember(Name = "UsePrioritySetting", Order = 9, IsRequired = false)]
        public short UsePrioritySetting { get; set; }

        /// <summary>
        /// Gets or sets the priority value to filter on.
        /// </summary>
        [DataMember(Name = "Priority", Order = 10, IsRequired = false)]
        public short Priority {
            get {
                return this.priority;
            }
            set {
                this.priority = value;
                this.OnPropertyChanged("Priority");
            }
        }

        /// <summary>
        /// Gets or sets the name of the activity to filter on.
        /// </summary>
        [DataMember(Name = "ActivityName", Order = 11, IsRequired = false)]
        public string ActivityName {
            get {
                return this.activityName;
            }
            set {
                this.activityName = value;
                this.OnPropertyChanged("ActivityName");
            }
        }

        /// <summary>
        /// Gets or sets the resource to retrieve activities for.
        /// </summary>
        [DataMember(Name = "Resource", Order = 2, IsRequired = false)]
        public ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the combined work queue of the specified resource/WorkQueueDefinition should be used.
        /// </summary>
        [DataMember(Name = "UseCombinedWorkQueue", Order = 12, IsRequired = false)]
        public bool UseCombinedWorkQueue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether make use of the Job RAG Status setting.
        /// </summary>
        [DataMember(Name = "UseJobSlaStatus", Order = 13, IsRequired = false)]
        public bool UseJobSlaStatus { get; set; }

        /// <summary>
        /// Gets or sets the Job RAG Status of the job.
        /// </summary>
        [DataMember(Name = "JobSlaStatus", Order = 14, IsRequired = false)]
        public short JobSlaStatus {
            get {
                return this.jobSlaStatus;
            }
            set {
                this.jobSlaStatus = value;
                this.OnPropertyChanged("JobSlaStatus");
            }
        }

        /// <summary>
        /// Gets or sets the job state which job will be in to have it's activities retrieved.
        /// </summary>
        [DataMember(Name = "JobState", Order = 16, IsRequired = false)]
        public string JobState {
            get {
                return this.jobState;
            }
            set {
                this.jobState = value;
                this.OnPropertyChanged("JobState");
            }
        }

        /// <summary>
        /// Gets or sets the direction to sort pages for a job.
        /// </summary>
        [DataMember(Name = "PageDirection", Order = 17, IsRequired = false)]
        public short PageDirection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether make use of the Activity RAG setting.
        /// </summary>
        [DataMember(Name = "UseActivitySlaStatus", Order = 18, IsRequired = false)]
        public bool UseActivitySlaStatus { get; set; }

        /// <summary>
        /// Gets or sets the Activity RAG Status of the job's activity.
        /// </summary>
        [DataMember(Name = "ActivitySlaStatus", Order = 19, IsRequired = false)]
        public short ActivitySlaStatus {
            get {
                return this.activitySlaStatus;
            }
            set {
                this.activitySlaStatus = value;
                this.OnPropertyChanged("ActivitySlaStatus");
            }
        }

        /// <summary>
        /// Gets or sets a flag specifing we'll only operate on case activities
        /// </summary>
        [DataMember(Name = "CaseActivitiesOnly", Order = 20, IsRequired = false)]
        public bool CaseActivitiesOnly {
            get {
                return this.caseActivitiesOnly;
            }
            set {
                this.caseActivitiesOnly = value;
                this.OnPropertyChanged("CaseActivitiesOnly");
            }
        }

        /// <summary>
        /// Gets or sets the process
        /// </summary>
        [DataMember(Name = "Process", Order = 21, IsRequired = false)]
        public ProcessIdentity Process {
            get {
                return this.process;
            }
            set {
                this.process = value;
                this.OnPropertyChanged("Process");
            }
        }

        /// <summary>
        /// Gets or sets the case
        /// </summary>
        [DataMember(Name = "Case", Order = 22, IsRequired = false)]
        public CaseIdentity Case {
            get {
                return this.caseIdentity;
            }
            set {
                this.caseIdentity = value;
                this.OnPropertyChanged("Case");
            }
        }

        /// <summary>
        /// Gets or sets the category
        /// </summary>
        [DataMember(Name = "Category", Order = 23, IsRequired = false)]
        public CategoryIdentity Category {
            get {
                return this.category;
            }
            set {
                this.category = value;
                this.OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Gets or sets the job score criteria filter to use.
        /// </summary>
        [DataMember(Name = "ScoreFilter", Order = 24, IsRequired = false)]
        public ScoreFilter ScoreFilter {
            get {
                return this.scoreFilter;
            }
            set {
                this.scoreFilter = value;
                this.OnPropertyChanged("ScoreFilter");
            }
        }

        /// <summary>
        /// Gets or sets the controls what priority will be returned on activities.
        /// </summary>
        [DataMember(Name = "PriorityType", Order = 25, IsRequired = false)]
        public short PriorityType {
            get {
                return this.priorityType;
            }
            set {
                this.priorityType = value;
                this.OnPropertyChanged("PriorityType");
            }
        }

        /// <summary>
        /// Gets or sets the controls what due date will be returned on activities.
        /// </summary>
        [DataMember(Name = "DueDateType", Order = 26, IsRequired = false)]
        public short DueDateType {
            get {
                return this.dueDateType;
            }
            set {
                this.dueDateType = value;
                this.OnPropertyChanged("DueDateType");
            }
        }

        /// <summary>
        /// <br />
        /// Gets or sets the criteria to used when filtering by an associated MFP.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Needed")]
        [DataMember(Name = "MFPFilterCriteria", Order = 27, IsRequired = false)]
        public short MFPFilterCriteria {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sorting options collection. See <see cref="ActivitySortOptionsCollection"/> for a description of
        /// available options.
        /// </summary>
        /// <value>
        /// The collection of sorting options.
        /// </value>
        [DataMember(Name = "SortOptions", Order = 28, IsRequired = false)]
        public ActivitySortOptionsCollection SortOptions {
            get {
                return this.sortOptions;
            }
            set {
                this.sortOptions = value;
                this.OnPropertyChanged("SortOptions");
            }
        }

        /// <summary>
        /// Gets or sets the job identifier.
        /// </summary>
        [DataMember(Name = "Job", Order = 29, IsRequired = false)]
        public JobIdentity Job {
            get {
                return this.jobIdentity;
            }
            set {
                this.jobIdentity = value;
                this.OnPropertyChanged("Job");
            }
        }

        /// <summary>
        /// Gets or sets the start due date time expression.
        /// It is only used when Start due date time is not set.
        /// </summary>
        /// <value>
        /// The start due date time expression.
        /// </value>
        [DataMember(Name = "StartDueDateTimeExpression", Order = 30, IsRequired = false)]
        public string StartDueDateTimeExpression { get; set; }

        /// <summary>
        /// Gets or sets the end due date time expression.
        /// It is only used when Due date time is not set.
        /// </summary>
        /// <value>
        /// The end due date time expression.
        /// </value>
        [DataMember(Name = "EndDueDateTimeExpression", Order = 31, IsRequired = false)]
        public string EndDueDateTimeExpression { get; set; }

        /// <summary>
        /// Gets or sets the time pending.
        /// </summary>
        /// <value>
        /// The time pending.
        /// </value>
        [DataMember(Name = "TimePending", Order = 32, IsRequired = false)]
        public Duration TimePending { get; set; }

        /// <summary>
        /// Gets or sets the time spent.
        /// </summary>
        /// <value>
        /// The time spent.
        /// </value>
        [DataMember(Name = "TimeSpent", Order = 33, IsRequired = false)]
        public Duration TimeSpent { get; set; }

        /// <summary>
        /// Gets or sets the time pending filter operator type.
        /// </summary>
        /// <value>
        /// The time pending filter operator type.
        /// </value>
        [DataMember(Name = "TimePendingFilterOperator", Order = 34, IsRequired = false)]
        public short TimePendingFilterOperator {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time spent filter operator type.
        /// </summary>
        /// <value>
        /// The time spent filter operator type.
        /// </value>
        [DataMember(Name = "TimeSpentFilterOperator", Order = 35, IsRequired = false)]
        public short TimeSpentFilterOperator {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the flag for returning only Digital Assistant activities when true. Only non-Digital Assistant activities when false.
        /// </summary>
        [DataMember(Name = "DigitalAssistantActivitiesOnly", Order = 36, IsRequired = false)]
        public bool DigitalAssistantActivitiesOnly {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of documents to return
        /// </summary>
        [DataMember(Name = "DocumentCount", Order = 37, IsRequired = false)]
        public short DocumentCount {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of pages to return
        /// </summary>
        [DataMember(Name = "PageCount", Order = 38, IsRequired = false)]
        public short PageCount {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the object to its corresponding core model object.
        /// </summary>
        /// <returns>Returns the core model object.</returns>
        /// <exception cref="FaultException">The fault exception will contain information based on the following error code:<br />
        /// <see cref="T:ErrorCode.PageDirectionIsInvalid"/> - The page direction is invalid<br />
        /// </exception>
        public DalsaTix.Core.Model.Activities.JobActivityFilter ConvertToCoreModel() {
            // This method changes this object as well as building the result. When UseJobSlaStatus
            // or UseActivitySlaStatus is false, the matching status property here is reset to 0
            // and PropertyChanged fires.
            var result = new DalsaTix.Core.Model.Activities.JobActivityFilter();

            result.MaxActivitiesCount = this.MaxActivitiesCount;

            if (this.Resource != null) {
                result.ResourceId = this.Resource.ConvertToCoreModel();
            }

            result.StartDateTime = this.StartDueDateTime;
            result.StartPendingTime = this.StartPendingTime;
            // The enum casts in this method do not check their values. An int or short that is not
            // a defined member, such as 99, passes through unchanged, and the only value checked
            // is PageDirection.
            result.ActivityTypeFilters = (DalsaTix.Core.Model.Enumerations.ActivityTypeFilters)this.ActivityTypeFilters;

            if (this.WorkQueueDefinition != null) {
                // The identity is written into the WorkQueueDefinition object that result already
                // holds; that object is not replaced.
                result.WorkQueueDefinition.Identity = this.WorkQueueDefinition.ConvertToCoreModel();
            }

            if (this.MetaDataFilter != null) {
                result.FieldFilter = this.MetaDataFilter.ConvertToCoreModel();
            }

            result.ReturnJobIds = this.ReturnJobIds;
            result.UsePrioritySetting = (DalsaTix.Core.Model.Enumerations.UsePrioritySetting)this.UsePrioritySetting;
            result.Priority = this.Priority;
            // The activity name goes to both ActivityName and NodeName on the core filter.
            result.ActivityName = this.ActivityName;
            result.NodeName = this.ActivityName;
            result.UseCombinedWorkQueue = this.UseCombinedWorkQueue;
            result.UseJobRagStatus = this.UseJobSlaStatus;

            // A status is sent only when its Use flag is set. Otherwise 0 goes to the core filter,
            // whatever value the caller chose.
            if (!this.UseJobSlaStatus) {
                this.JobSlaStatus = 0;
            }

            result.JobRagStatus = (SlaStatusMode)this.JobSlaStatus;
            result.JobState = this.JobState;

            // Only 0 and 1 are accepted; -1 or 2 throws a PageDirectionIsInvalid fault. The check
            // runs after the JobSlaStatus reset above, so that reset stays on this object even
            // when the conversion throws.
            if (this.PageDirection == 0 || this.PageDirection == 1) {
                result.PageDirection = (DalsaTix.Core.Model.Enumerations.PageDirection)this.PageDirection;
            }
            else {
                throw ExceptionHandler.CreateUserException(ErrorCode.PageDirectionIsInvalid, null);
            }

            // This has the same rule as the job status: without UseActivitySlaStatus, 0 is sent
            // and this property is reset to 0 before the copy.
            if (!this.UseActivitySlaStatus) {
                this.ActivitySlaStatus = 0;
            }

            result.UseActivityRagStatus = this.UseActivitySlaStatus;
            result.ActivityRagStatus = (SlaStatusMode)this.ActivitySlaStatus;
            result.CaseTasksOnly = this.CaseActivitiesOnly;
            result.DueDateType = (PriorityDueDateType)this.DueDateType;
            result.PriorityType = (PriorityDueDateType)this.PriorityType;
            result.MFPFilterCriteria = (MFPFilterCriteriaType)this.MFPFilterCriteria;

            if (this.Job != null) {
                result.Job = this.Job.ConvertToCoreModel();
            }

            if (this.Process != null) {
                result.Process = this.Process.ConvertToCoreModel();
            }

            if (this.Case != null) {
                result.Case = this.Case.ConvertToCoreModel();
            }

            if (this.Category != null) {
                result.Category = this.Category.ConvertToCoreModel();
            }

            result.NodeName = this.ActivityName;

            if (this.ScoreFilter != null) {
                result.ScoreFilter = this.ScoreFilter.ConvertToCoreModel();
            }

            if (this.SortOptions != null) {
                // Converted options are appended to the collection result already holds, in the
                // order ConvertToCoreModel returns them.
                foreach (var sortOption in this.SortOptions.ConvertToCoreModel()) {
                    result.SortOptions.Add(sortOption);
                }
            }

            result.StartDueDateTimeExpression = this.StartDueDateTimeExpression;
            result.EndDueDateTimeExpression = this.EndDueDateTimeExpression;

            // When TimePending or TimeSpent is null, result keeps its own value for it. The filter
            // operators below are copied either way.
            if (this.TimePending != null) {
                result.TimePending = this.TimePending.ConvertToCoreModel();
            }

            if (this.TimeSpent != null) {
                result.TimeSpent = this.TimeSpent.ConvertToCoreModel();
            }

            result.TimeSpentFilterOperator = (OperatorType)this.TimeSpentFilterOperator;
            result.TimePendingFilterOperator = (OperatorType)this.TimePendingFilterOperator;
            result.DigitalAssistantActivitiesOnly = this.DigitalAssistantActivitiesOnly;
            result.DocumentCount = this.DocumentCount;
            result.PageCount = this.PageCount;
            return result;
        }

        /// <summary>
        /// Converts the object from its corresponding core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">The coreModelObject parameter cannot be null.</exception>
        /// <exception cref="FaultException">A fault exception with a different code may be thrown.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityFilter coreModelObject) {
            // A null argument throws ArgumentNullException before any property is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.MaxActivitiesCount = coreModelObject.MaxActivitiesCount;
            this.StartDueDateTime = coreModelObject.StartDateTime;
            this.StartPendingTime = coreModelObject.StartPendingTime;
            this.ActivityTypeFilters = (int)coreModelObject.ActivityTypeFilters;
            // WorkQueueDefinition, MetaDataFilter, Resource and Category are dereferenced without
            // a check. They rely on the constructor having created them, so a null one here throws
            // NullReferenceException.
            this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition.Identity);
            this.MetaDataFilter.ConvertFromCoreModel(coreModelObject.FieldFilter);
            this.ReturnJobIds = coreModelObject.ReturnJobIds;
            this.UsePrioritySetting = (short)coreModelObject.UsePrioritySetting;
            this.Priority = coreModelObject.Priority;
            this.ActivityName = coreModelObject.ActivityName;
            this.UseCombinedWorkQueue = coreModelObject.UseCombinedWorkQueue;
            this.Resource.ConvertFromCoreModel(coreModelObject.ResourceId);
            this.UseJobSlaStatus = coreModelObject.UseJobRagStatus;
            this.JobSlaStatus = (short)coreModelObject.JobRagStatus;
            this.JobState = coreModelObject.JobState;
            // The value is copied without the 0 or 1 check that ConvertToCoreModel applies, so an
            // out-of-range direction only fails when converting back.
            this.PageDirection = (short)coreModelObject.PageDirection;
            this.UseActivitySlaStatus = coreModelObject.UseActivityRagStatus;
            this.ActivitySlaStatus = (short)coreModelObject.ActivityRagStatus;
            this.CaseActivitiesOnly = coreModelObject.CaseTasksOnly;
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            this.DueDateType = (short)coreModelObject.DueDateType;
            this.PriorityType = (short)coreModelObject.PriorityType;
            this.MFPFilterCriteria = (short)coreModelObject.MFPFilterCriteria;
            this.StartDueDateTimeExpression = coreModelObject.StartDueDateTimeExpression;
            this.EndDueDateTimeExpression = coreModelObject.EndDueDateTimeExpression;

            // Job always gets a new instance. Process, Case, ScoreFilter and SortOptions are
            // filled in place, so a null core value leaves whatever they held before.
            if (coreModelObject.Job != null) {
                this.Job = new JobIdentity();
                this.Job.ConvertFromCoreModel(coreModelObject.Job);
            }

            if (coreModelObject.Process != null) {
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }

            if (coreModelObject.Case != null) {
                // Only the RVMCaseNotFoundInDbId fault is swallowed, and it is matched by
                // comparing the fault code name with that error number as text. Any other fault is
                // rethrown by "throw;", which keeps its stack trace.
                try {
                    this.Case.ConvertFromCoreModel(coreModelObject.Case);
                }
                catch (FaultException ex) {
                    // let this one fall through to a valid
                    //  request, the case may just have been deleted while
                    //  we were working with it. This does affect the consumer
                    //  in that reformatting the case identity will no longer
                    //  include the ProcessInfo or DB info.
                    if (ex.Code.Name != ((int)ErrorCode.RVMCaseNotFoundInDbId).ToString(CultureInfo.CurrentCulture)) {
                        throw;
                    }
                }
            }

            if (coreModelObject.ScoreFilter != null) {
                this.ScoreFilter.ConvertFromCoreModel(coreModelObject.ScoreFilter);
            }

            if (coreModelObject.SortOptions != null) {
                this.SortOptions.ConvertFromCoreModel(coreModelObject.SortOptions);
            }

            if (coreModelObject.TimePending != null) {
                // A new Duration is created before filling, so an earlier TimePending instance is
                // never changed. A null core value leaves the old one in place.
                this.TimePending = new Duration(0);
                this.TimePending.ConvertFromCoreModel(coreModelObject.TimePending);
            }

            if (coreModelObject.TimeSpent != null) {
                this.TimeSpent = new Duration(0);
                this.TimeSpent.ConvertFromCoreModel(coreModelObject.TimeSpent);
            }

            this.TimePendingFilterOperator = (short)coreModelObject.TimePendingFilterOperator;
            this.TimeSpentFilterOperator = (short)coreModelObject.TimeSpentFilterOperator;
            this.DigitalAssistantActivitiesOnly = coreModelObject.DigitalAssistantActivitiesOnly;
            this.DocumentCount = coreModelObject.DocumentCount;
            this.PageCount = coreModelObject.PageCount;
        }

        /// <summary>
        /// Called when the property is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName) {
            // The handler is copied to a local first, so a subscriber removed after the null check
            // cannot cause a null reference during the call.
            var handler = this.PropertyChanged;

            if (handler != null) {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
