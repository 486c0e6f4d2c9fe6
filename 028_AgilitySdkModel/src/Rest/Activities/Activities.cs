/*
 * These are the REST data contracts for job activities, filled from SDK activity and query objects
 * or turned back into SDK output objects. For query results, ActivityQueryResult and
 * WorkQueueQueryResult hand their SDK lists to ActivitySummaryCollection. That collection builds
 * one ActivitySummary per entry, and each entry gets its composite JobActivityId from
 * RestActivityId. In the other direction, SavedActivity and CompletedActivity copy posted
 * variables, cost, logging data and documents into new SDK output objects. Several constructors
 * create nested collections up front, so the populate methods can append to them without null
 * checks.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Rest.Capture;
using Agility.Sdk.Model.Rest.Jobs;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest.Activities
{
    /// <summary>
    /// Builds the REST form of a job activity id: JobId-EmbeddedProcessCount-NodeId.
    /// </summary>
    internal static class RestActivityId
    {
        /// <summary>
        /// Joins the three parts with hyphens. The invariant culture keeps the numbers free of
        /// culture-specific formatting. Example: jobId "J42", embeddedProcessCount 0 and nodeId 7
        /// give "J42-0-7". A null jobId is treated as empty by string concatenation, which gives
        /// "-0-7".
        /// </summary>
        public static string Build(string jobId, short embeddedProcessCount, short nodeId)
        {
            return jobId + "-" + embeddedProcessCount.ToString(CultureInfo.InvariantCulture) + "-" +
                   nodeId.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The next activity taken from the work queue.
    /// </summary>
    [DataContract(Name = "NextActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NextActivity
    {
        [DataMember]
        public bool FoundActivity { get; set; }

        [DataMember]
        public string JobActivityId { get; set; }

        [DataMember]
        public string AssociatedFile { get; set; }
    }

    /// <summary>
    /// Input and output variables of a job activity.
    /// </summary>
    [DataContract(Name = "InputOutputVariables", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class InputOutputVariables
    {
        /// <summary>
        /// Both collections start empty rather than null, so a new instance serializes empty lists.
        /// DataContractSerializer does not run constructors when reading, so a message that lacks
        /// either member leaves it null.
        /// </summary>
        public InputOutputVariables()
        {
            this.InputVariables = new JobVariableCollection();
            this.OutputVariables = new JobVariableCollection();
        }

        [DataMember]
        public JobVariableCollection InputVariables { get; set; }

        [DataMember]
        public JobVariableCollection OutputVariables { get; set; }
    }

    /// <summary>
    /// A job activity as the REST layer shows it.
    /// </summary>
    [DataContract(Name = "JobActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivity
    {
        [DataMember]
        public string JobActivityId { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public string ParentProcessName { get; set; }

        [DataMember]
        public ActivityType ActivityType { get; set; }

        [DataMember]
        public NodeType NodeType { get; set; }

        [DataMember]
        public string AssociatedFile { get; set; }

        [DataMember]
        public string AssociatedCaseId { get; set; }

        [DataMember]
        public string CustomData { get; set; }

        [DataMember]
        public DateTime DueDate { get; set; }

        [DataMember]
        public int ExpectedDurationInSeconds { get; set; }

        [DataMember]
        public short Priority { get; set; }

        [DataMember]
        public string HelpText { get; set; }

        /// <summary>
        /// No constructor creates this member, so unlike the collections inside
        /// InputOutputVariables it stays null until assigned.
        /// </summary>
        [DataMember]
        public InputOutputVariables InputOutputVariables { get; set; }
    }

    /// <summary>
    /// The result of completing an activity and progressing its job.
    /// </summary>
    [DataContract(Name = "ActivityProgressOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityProgressOutput
    {
        /// <summary>
        /// JobId starts as the empty string rather than null. ManualPendingActivities gets no such
        /// default and stays null until set.
        /// </summary>
        public ActivityProgressOutput()
        {
            this.JobId = string.Empty;
        }

        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public JobStatus JobStatus { get; set; }

        [DataMember]
        public JobManualActivityCollection ManualPendingActivities { get; set; }
    }

    /// <summary>
    /// The number of activities found.
    /// </summary>
    [DataContract(Name = "ActivitiesCount", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivitiesCount
    {
        [DataMember]
        public int Count { get; set; }
    }

    /// <summary>
    /// A summary of one activity in a query result or work queue.
    /// </summary>
    [DataContract(Name = "ActivitySummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivitySummary
    {
        [DataMember]
        public string JobActivityId { get; set; }

        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public string ActivityName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string AssociatedFile { get; set; }

        [DataMember]
        public short Priority { get; set; }

        [DataMember]
        public DateTime DueDate { get; set; }

        [DataMember]
        public string ResourceId { get; set; }

        [DataMember]
        public string ResourceName { get; set; }

        [DataMember]
        public bool MultipleResources { get; set; }

        /// <summary>
        /// Copies an SDK summary member by member. The only derived value is JobActivityId, built
        /// from JobId, EmbeddedProcessCount and NodeId, and NodeName becomes ActivityName. A null
        /// argument fails the validator before any member is written.
        /// </summary>
        public void PopulateRestActivitySummaryClass(Agility.Sdk.Model.Activities.JobActivitySummary sdkSummary)
        {
            ArgumentValidator.ValidateForNotNull("sdkSummary", sdkSummary);
            this.JobActivityId = RestActivityId.Build(sdkSummary.JobId, sdkSummary.EmbeddedProcessCount, sdkSummary.NodeId);
            this.JobId = sdkSummary.JobId;
            this.ActivityName = sdkSummary.NodeName;
            this.Description = sdkSummary.Description;
            this.ProcessId = sdkSummary.ProcessId;
            this.ProcessName = sdkSummary.ProcessName;
            this.Version = sdkSummary.Version;
            this.AssociatedFile = sdkSummary.AssociatedFile;
            this.Priority = sdkSummary.Priority;
            this.DueDate = sdkSummary.DueDate;
            this.ResourceId = sdkSummary.ResourceId;
            this.ResourceName = sdkSummary.ResourceName;
            this.MultipleResources = sdkSummary.MultipleResources;
        }
    }

    [CollectionDataContract(Name = "ActivitySummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivitySummaryCollection : BaseCollection<ActivitySummary>
    {
        /// <summary>
        /// Appends to the current contents rather than replacing them, so a second call adds the
        /// entries again. A null source adds nothing. The foreach casts each element to
        /// JobActivitySummary, so an element of another type throws InvalidCastException. A null
        /// element fails the argument check in PopulateRestActivitySummaryClass. In both cases,
        /// entries added before the failing element stay in the collection.
        /// </summary>
        public void PopulateRestActivitySummaryCollection(System.Collections.IEnumerable sdkSummaries)
        {
            if (sdkSummaries != null)
            {
                foreach (Agility.Sdk.Model.Activities.JobActivitySummary sdkSummary in sdkSummaries)
                {
                    var summary = new ActivitySummary();
                    summary.PopulateRestActivitySummaryClass(sdkSummary);
                    this.Add(summary);
                }
            }
        }
    }

    /// <summary>
    /// The activities an activity query returns.
    /// </summary>
    [DataContract(Name = "ActivityQueryResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityQueryResult
    {
        /// <summary>
        /// Activities is created here so PopulateRestActivityQueryResultClass can append to it
        /// directly.
        /// </summary>
        public ActivityQueryResult()
        {
            this.Activities = new ActivitySummaryCollection();
        }

        [DataMember]
        public ActivitySummaryCollection Activities { get; set; }

        [DataMember]
        public int ActivityCount { get; set; }

        [DataMember]
        public TimePeriod Workload { get; set; }

        /// <summary>
        /// A null source changes nothing. ActivityCount is copied from the source, not counted from
        /// the list, so it need not equal Activities.Count. Workload is built only when the source
        /// has one; otherwise it keeps its current value, which is null on a new instance.
        /// </summary>
        public void PopulateRestActivityQueryResultClass(Agility.Sdk.Model.Queries.ActivityQueryResult2 sdkActivityQueryResult)
        {
            if (sdkActivityQueryResult != null)
            {
                this.Activities.PopulateRestActivitySummaryCollection(sdkActivityQueryResult.Activities);
                this.ActivityCount = sdkActivityQueryResult.ActivityCount;
                if (sdkActivityQueryResult.Workload != null)
                {
                    this.Workload = new TimePeriod();
                    this.Workload.PopulateRestTimePeriodClass(sdkActivityQueryResult.Workload);
                }
            }
        }
    }

    /// <summary>
    /// The activities a work queue query returns.
    /// </summary>
    [DataContract(Name = "WorkQueueQueryResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueQueryResult
    {
        /// <summary>
        /// As in ActivityQueryResult, Activities is created here so the populate method can append
        /// without a null check.
        /// </summary>
        public WorkQueueQueryResult()
        {
            this.Activities = new ActivitySummaryCollection();
        }

        [DataMember]
        public ActivitySummaryCollection Activities { get; set; }

        [DataMember]
        public int NumberOfActivitiesObtained { get; set; }

        [DataMember]
        public DateTime? FirstDueDate { get; set; }

        [DataMember]
        public DateTime? LastDueDate { get; set; }

        [DataMember]
        public int FirstPriority { get; set; }

        [DataMember]
        public int LastPriority { get; set; }

        [DataMember]
        public DateTime FirstPendingTime { get; set; }

        [DataMember]
        public DateTime LastPendingTime { get; set; }

        /// <summary>
        /// A null source leaves every member untouched. The summaries come from
        /// JobActivitySummaryCollection, and the count, due-date, priority and pending-time bounds
        /// are copied exactly as given, without checking them against the list.
        /// </summary>
        public void PopulateRestWorkQueueQueryResultClass(Agility.Sdk.Model.Queries.WorkQueueQueryResult2 sdkWorkQueue)
        {
            if (sdkWorkQueue != null)
            {
                this.Activities.PopulateRestActivitySummaryCollection(sdkWorkQueue.JobActivitySummaryCollection);
                this.NumberOfActivitiesObtained = sdkWorkQueue.NumberOfActivitiesObtained;
                this.FirstDueDate = sdkWorkQueue.FirstDueDate;
                this.LastDueDate = sdkWorkQueue.LastDueDate;
                this.FirstPriority = sdkWorkQueue.FirstPriority;
                this.LastPriority = sdkWorkQueue.LastPriority;
                this.FirstPendingTime = sdkWorkQueue.FirstPendingTime;
                this.LastPendingTime = sdkWorkQueue.LastPendingTime;
            }
        }
    }

    /// <summary>
    /// The output data saved on an activity.
    /// </summary>
    [DataContract(Name = "SavedActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SavedActivity
    {
        [DataMember]
        public InputVariableCollection OutputVariables { get; set; }

        [DataMember]
        public double? Cost { get; set; }

        [DataMember]
        public string LoggingData { get; set; }

        /// <summary>
        /// Creates a fresh SDK output and fills it through PopulateOutput. CompletedActivity reuses
        /// the same helper for its own output class.
        /// </summary>
        public Agility.Sdk.Model.Activities.JobActivityOutput PopulateSdkJobActivityOutputClass()
        {
            var output = new Agility.Sdk.Model.Activities.JobActivityOutput();
            this.PopulateOutput(output);
            return output;
        }

        /// <summary>
        /// Always assigns a new OutputVariableCollection, so the output gets an empty list rather
        /// than null when no variables were posted. Each posted InputVariable is rebuilt as an
        /// OutputVariable that carries only its Id and Value. Cost and LoggingData pass through as
        /// they are, including null.
        /// </summary>
        protected void PopulateOutput(Agility.Sdk.Model.Activities.JobActivityOutput output)
        {
            output.OutputVariables = new Agility.Sdk.Model.Variables.OutputVariableCollection();
            if (this.OutputVariables != null)
            {
                foreach (InputVariable variable in this.OutputVariables)
                {
                    output.OutputVariables.Add(new Agility.Sdk.Model.Variables.OutputVariable { Id = variable.Id, Value = variable.Value });
                }
            }
            output.Cost = this.Cost;
            output.LoggingData = this.LoggingData;
        }
    }

    /// <summary>
    /// The output data and documents with which an activity is completed.
    /// </summary>
    [DataContract(Name = "CompletedActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CompletedActivity : SavedActivity
    {
        [DataMember]
        public NewDocumentCollection Documents { get; set; }

        /// <summary>
        /// The shared members are filled through PopulateOutput first. Documents are converted only
        /// when some were sent; otherwise the output's Documents is not assigned here.
        /// </summary>
        public Agility.Sdk.Model.Activities.JobActivityWithDocumentsOutput PopulateSdkJobActivityWithDocumentsOutputClass()
        {
            var output = new Agility.Sdk.Model.Activities.JobActivityWithDocumentsOutput();
            this.PopulateOutput(output);
            if (this.Documents != null)
            {
                output.Documents = this.Documents.Convert();
            }
            return output;
        }
    }

    /// <summary>
    /// Moves one activity from an old resource to a new one, each given by id or by name.
    /// </summary>
    [DataContract(Name = "ReassignedActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReassignedActivity
    {
        [DataMember]
        public string OldResourceId { get; set; }

        [DataMember]
        public string OldResourceName { get; set; }

        [DataMember]
        public string NewResourceId { get; set; }

        [DataMember]
        public string NewResourceName { get; set; }
    }

    /// <summary>
    /// Moves several activities from an old resource to a new one.
    /// </summary>
    [DataContract(Name = "ReassignedActivities", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReassignedActivities : ReassignedActivity
    {
        /// <summary>
        /// Adds a list of activity ids to the single old and new resource pair inherited from
        /// ReassignedActivity, so every listed id shares that one pair.
        /// </summary>
        [DataMember]
        public Agility.Sdk.Model.Server.StringCollection JobActivityIds { get; set; }
    }
}
