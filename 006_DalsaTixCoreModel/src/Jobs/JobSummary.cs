using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Variables;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Queries;
using JobSortOrder = DalsaTix.Core.Model.Enumerations.SortOrder;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Defines the <see cref="JobSummary"/> class.
    /// </summary>
        [DataContract]
        [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
        public class JobSummary : IComparable<JobSummary>
        {
            /// <summary>
            /// The string fields start empty rather than null so comparisons and display need no
            /// null checks.
            /// </summary>
            private string id = string.Empty;
            private string processId = string.Empty;
            private Double processVersion = 0;
            private JobStatus jobStatus = new JobStatus();
            private string parentProcessId = string.Empty;
            private double parentProcessVersion = 0;
            private short archiveFinishedJob = 0;
            private string workQueueDefinitionId = string.Empty;
            private string associatedCaseId = string.Empty;
            private string customData = string.Empty;
            private string skinId = string.Empty;
            private string processName = string.Empty;
            private string subJobId = string.Empty;
            private ResourceIdentity creator;
            private DateTime creationTime;
            private DateTime? finishTime;
            private string serverName = string.Empty;
            private short priority = 0;
            private bool returnRagStatus;
            /// <summary>
            /// Serialised as SlaStatus and ragStatusImage as SlaStatusImage; the field names differ
            /// from the member names.
            /// </summary>
            private SLAStatus ragStatus;
            private string ragStatusImage = string.Empty;
            private string jobState = string.Empty;
            private short statePercentage = 0;
            private WorkQueueDefinitions.WorkQueueDefinitionFieldCollection workqueueDefinitionField;
            private JobType jobType = new JobType();
            private string caseRef = string.Empty;
            private DateTime dueDate;
            /// <summary>
            /// The position in SortOptions currently being compared; CompareTo moves it forward for
            /// ties and always puts it back to zero before returning.
            /// </summary>
            private short currentSortIndex = 0;
            private bool includeInAnalytics;

            /// <summary>
            /// Gets or sets the category id.
            /// </summary>
            /// <value>The category id.</value>
            [DataMember]
            public string CategoryId { get; set; }

            /// <summary>
            /// Gets or sets the id.
            /// </summary>
            /// <value>The id.</value>
            [DataMember]
            public string Id { get { return id; } set { id = value; } }

            /// <summary>
            /// Gets or sets the process id.
            /// </summary>
            /// <value>The process id.</value>
            [DataMember]
            public string ProcessId { get { return processId; } set { processId = value; } }

            /// <summary>
            /// Gets or sets the process version.
            /// </summary>
            /// <value>The process version.</value>
            [DataMember]
            public Double ProcessVersion { get { return processVersion; } set { processVersion = value; } }

            /// <summary>
            /// Gets or sets the job status.
            /// </summary>
            /// <value>The job status.</value>
            [DataMember]
            public JobStatus JobStatus { get { return jobStatus; } set { jobStatus = value; } }

            /// <summary>
            /// Gets or sets the parent process id.
            /// </summary>
            /// <value>The parent process id.</value>
            [DataMember]
            public string ParentProcessId { get { return parentProcessId; } set { parentProcessId = value; } }

            /// <summary>
            /// Gets or sets the name of the parent process.
            /// </summary>
            /// <value>The name of the parent process.</value>
            [DataMember]
            public string ParentProcessName { get; set; }

            /// <summary>
            /// Gets or sets the parent process version.
            /// </summary>
            /// <value>The parent process version.</value>
            [DataMember]
            public double ParentProcessVersion { get { return parentProcessVersion; } set { parentProcessVersion = value; } }

            /// <summary>
            /// Gets or sets the archive finished job.
            /// </summary>
            /// <value>The archive finished job.</value>
            [DataMember]
            public short ArchiveFinishedJob { get { return archiveFinishedJob; } set { archiveFinishedJob = value; } }

            /// <summary>
            /// Gets or sets the work queue definition id.
            /// </summary>
            /// <value>The work queue definition id.</value>
            [DataMember]
            public string WorkQueueDefinitionId { get { return workQueueDefinitionId; } set { workQueueDefinitionId = value; } }

            /// <summary>
            /// Gets or sets the associated case id.
            /// </summary>
            /// <value>The associated case id.</value>
            [DataMember]
            public string AssociatedCaseId { get { return associatedCaseId; } set { associatedCaseId = value; } }

            /// <summary>
            /// Gets or sets the custom data.
            /// </summary>
            /// <value>The custom data.</value>
            [DataMember]
            public string CustomData { get { return customData; } set { customData = value; } }

            /// <summary>
            /// Gets or sets the skin id.
            /// </summary>
            /// <value>The skin id.</value>
            [DataMember]
            public string SkinId { get { return skinId; } set { skinId = value; } }

            /// <summary>
            /// Gets or sets the name of the process.
            /// </summary>
            /// <value>The name of the process.</value>
            [DataMember]
            public string ProcessName { get { return processName; } set { processName = value; } }

            /// <summary>
            /// Gets or sets the sub job id.
            /// </summary>
            /// <value>The sub job id.</value>
            [DataMember]
            public string SubJobId { get { return subJobId; } set { subJobId = value; } }

            /// <summary>
            /// Gets or sets the creator.
            /// </summary>
            /// <value>The creator.</value>
            [DataMember]
            public ResourceIdentity Creator { get { return creator; } set { creator = value; } }

            /// <summary>
            /// Gets or sets the creation time.
            /// </summary>
            /// <value>The creation time.</value>
            [DataMember]
            public DateTime CreationTime { get { return creationTime; } set { creationTime = value; } }

            /// <summary>
            /// Gets or sets the finish time.
            /// </summary>
            /// <value>The finish time.</value>
            [DataMember]
            public DateTime? FinishTime { get { return finishTime; } set { finishTime = value; } }            

            /// <summary>
            /// Gets or sets the name of the server.
            /// </summary>
            /// <value>The name of the server.</value>
            [DataMember]
            public string ServerName { get { return serverName; } set { serverName = value; } }

            /// <summary>
            /// Gets or sets the priority.
            /// </summary>
            /// <value>The priority.</value>
            [DataMember]
            public short Priority { get { return priority; } set { priority = value; } }


            /// <summary>
            /// Gets or sets the SLA status.
            /// </summary>
            /// <value>The SLA status.</value>
            [DataMember]
            public SLAStatus SlaStatus { get { return ragStatus; } set { ragStatus = value; } }

            /// <summary>
            /// Gets or sets the SLA status image.
            /// </summary>
            /// <value>The SLA status image.</value>
            [DataMember]
            public string SlaStatusImage { get { return ragStatusImage; } set { ragStatusImage = value; } }

            /// <summary>
            /// Gets or sets a value indicating whether [return rag status].
            /// </summary>
            /// <value><c>true</c> if [return rag status]; otherwise, <c>false</c>.</value>
            [DataMember]
            public bool ReturnRagStatus { get { return returnRagStatus; } set { returnRagStatus = value; } }

            /// <summary>
            /// Gets or sets the state/activity of the job.
            /// </summary>
            /// <value>The job state.</value>
            [DataMember]
            public string JobState { get { return jobState; } set { jobState = value; } }

            /// <summary>
            /// Gets or sets percentage complete indicator for the current state.
            /// </summary>
            /// <value>The percentage complete.</value>
            [DataMember]
            public short StatePercentage { get { return statePercentage; } set { statePercentage = value; } }

            /// <summary>
            /// Gets or sets the field for queue
            /// </summary>
            /// <value>The work queue definition field.</value>
            [DataMember]
            public WorkQueueDefinitions.WorkQueueDefinitionFieldCollection WorkQueueDefinitionField
            {
                get { return workqueueDefinitionField; }
                set { workqueueDefinitionField = value; }
            }

            /// <summary>
            /// Gets or sets the type of the job.
            /// </summary>
            /// <value>The type of the job.</value>
            [DataMember]
            public JobType JobType
            {
                get { return jobType; }
                set { jobType = value; }
            }

            /// <summary>
            /// Gets or sets the case ref.
            /// </summary>
            /// <value>The case ref.</value>
            [DataMember]
            public string CaseRef
            {
                get { return caseRef; }
                set { caseRef = value; }
            }

            [DataMember]
            public DateTime DueDate
            {
                get { return dueDate; }
                set { dueDate = value; }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is live.
            /// </summary>
            /// <value><c>true</c> if this instance is live; otherwise, <c>false</c>.</value>
            [DataMember]
            public bool IsLive
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the embedded process count.
            /// </summary>
            /// <value>The embedded process count.</value>
            [DataMember]
            public short EmbeddedProcessCount
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the start time.
            /// </summary>
            /// <value>The start time.</value>
            [DataMember]
            public DateTime StartTime
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the exp finish time.
            /// </summary>
            /// <value>The exp finish time.</value>
            [DataMember]
            public DateTime ExpFinishTime
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the owner.
            /// </summary>
            /// <value>The owner.</value>
            [DataMember]
            public ResourceIdentity Owner
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the score.
            /// </summary>
            /// <value>The score.</value>
            [DataMember]
            public short Score
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the language.
            /// </summary>
            /// <value>The language.</value>
            [DataMember]
            public string Language
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the budget.
            /// </summary>
            /// <value>The budget.</value>
            [DataMember]
            public double Budget
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the expected cost.
            /// </summary>
            /// <value>The expected cost.</value>
            [DataMember]
            public double ExpectedCost
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the spend.
            /// </summary>
            /// <value>The spend.</value>
            [DataMember]
            public double Spend
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the root job id.
            /// </summary>
            /// <value>The root job id.</value>
            [DataMember]
            public string RootJobId
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the sort options.
            /// </summary>
            /// <value>The sort options.</value>
            [DataMember]
            public JobSortOptionsCollection SortOptions
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the suspend reason.
            /// </summary>
            /// <value>The suspend reason.</value>
            [DataMember]
            public string SuspendReason
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether [include in analytics].
            /// </summary>
            /// <value><c>true</c> if [include in analytics]; otherwise, <c>false</c>.</value>
            [DataMember]
            public bool IncludeInAnalytics
            {
                get { return includeInAnalytics; }
                set { includeInAnalytics = value; }
            }

            /// <summary>
            /// Gets or sets the default test mode.
            /// </summary>
            /// <value>The default test mode.</value>
            [DataMember]
            public TestDebugMode TestDebugMode
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the name of the owner profile picture.
            /// </summary>
            /// <value>The name of the owner profile picture.</value>
            [DataMember]
            public string OwnerProfilePictureName
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the name of the creator profile picture.
            /// </summary>
            /// <value>The name of the creator profile picture.</value>
            [DataMember]
            public string CreatorProfilePictureName
            {
                get;
                set;
            }
            /// <summary>
            /// Not marked as a data member, so this value is lost when the summary is serialised.
            /// </summary>
            public short CostOverrun
            {
                get;
                set;
            }
            /// <summary>
            /// Not marked as a data member, so this value is lost when the summary is serialised.
            /// </summary>
            public short DurationOverrun
            {
                get;
                set;
            }

            [DataMember]
            public ProcessType ProcessType { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [archiving copy completed].
            /// </summary>
            /// <value><c>true</c> if [archiving copy completed]; otherwise, <c>false</c>.</value>
            [DataMember]
            public bool ArchivingCopyCompleted { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="JobSummary"/> class.
            /// </summary>
            public JobSummary()
            {
                // Sets empty strings, new Creator, Owner and SortOptions, and a zero sort index.
                this.Initialize();
            }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
            [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
            public int CompareTo(JobSummary other)
            {
                // Compares with the chain of sort options held by this instance; other's options
                // are never read.
                ArgumentValidator.ValidateForNotNull("other", other);

                int result = 0;
                // SortOptions must hold at least one entry, otherwise this index is out of range.
                JobSortOptions sortOption = this.SortOptions[(int)currentSortIndex];
                switch (sortOption.JobField?.FieldType)
                {
                    case JobStandardField.JobProcessNameField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = string.Compare(this.ProcessName, other.ProcessName, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            result = string.Compare(other.ProcessName, this.ProcessName, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case JobStandardField.ExpectedFinishTime:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            // The expected finish time field sorts by DueDate, not by
                            // ExpFinishTime.
                            result = this.DueDate.CompareTo(other.DueDate);
                        }
                        else
                        {
                            result = other.DueDate.CompareTo(this.DueDate);
                        }
                        break;
                    case JobStandardField.JobCreatorField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            // Depends on both creators being set; Initialize supplies one, but a
                            // later null assignment would fail here.
                            result = string.Compare(this.Creator.Name, other.Creator.Name, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            result = string.Compare(other.Creator.Name, this.Creator.Name, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case JobStandardField.JobPriorityField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = this.Priority.CompareTo(other.Priority);
                        }
                        else
                        {
                            result = other.Priority.CompareTo(this.Priority);
                        }
                        break;
                    case JobStandardField.JobStatusField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = this.JobStatus.CompareTo(other.JobStatus);
                        }
                        else
                        {
                            result = other.JobStatus.CompareTo(this.JobStatus);
                        }
                        break;
                    case JobStandardField.JobIDField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = string.Compare(this.Id, other.Id, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            result = string.Compare(other.Id, this.Id, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case JobStandardField.JobProcessVersionField:
                         if (sortOption.SortOrder == JobSortOrder.Ascending)
                            {
                                result = this.ProcessVersion.CompareTo(other.ProcessVersion);
                            }
                            else
                            {
                                result = other.ProcessVersion.CompareTo(this.ProcessVersion);
                            }
                            break;
                    case JobStandardField.JobCreationTimeField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = this.CreationTime.CompareTo(other.CreationTime);
                        }
                        else
                        {
                            result = other.CreationTime.CompareTo(this.CreationTime);
                        }
                        break;
                    case JobStandardField.StateField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = string.Compare(this.JobState, other.JobState, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            result = string.Compare(other.JobState, this.JobState, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case JobStandardField.SupportingInfo:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = string.Compare(this.CustomData, other.CustomData, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            result = string.Compare(other.CustomData, this.CustomData, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case JobStandardField.JobOwnerField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            // Depends on both owners being set; Initialize supplies one, but a
                            // later null assignment would fail here.
                            result = string.Compare(this.Owner.Name, other.Owner.Name, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            result = string.Compare(other.Owner.Name, this.Owner.Name, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case JobStandardField.JobFinishTimeField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            // A null finish time sorts before any set one; when both are null the
                            // result stays 0, so the tie goes on to the next sort option.
                            if (this.FinishTime != null && this.FinishTime.HasValue && other.FinishTime != null && other.FinishTime.HasValue)
                            {
                                result = this.FinishTime.Value.CompareTo(other.FinishTime.Value);
                            }
                            else
                            {
                                result = Nullable.Compare(this.FinishTime, other.FinishTime);
                            }
                        }
                        else
                        {
                            if (this.FinishTime != null && this.FinishTime.HasValue && other.FinishTime != null && other.FinishTime.HasValue)
                            {
                                result = other.FinishTime.Value.CompareTo(this.FinishTime.Value);
                            }
                            else
                            {
                                result = Nullable.Compare(other.FinishTime, this.FinishTime);
                            }
                        }
                        break;
                    case JobStandardField.CaseRefField:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = string.Compare(this.CaseRef, other.CaseRef, StringComparison.OrdinalIgnoreCase);
                        }
                        else
                        {
                            result = string.Compare(other.CaseRef, this.CaseRef, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    case JobStandardField.StatePercentage:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = this.StatePercentage.CompareTo(other.StatePercentage);
                        }
                        else
                        {
                            result = other.StatePercentage.CompareTo(this.StatePercentage);
                        }
                        break;
                    case JobStandardField.JobType:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = this.JobType.CompareTo(other.JobType);
                        }
                        else
                        {
                            result = other.JobType.CompareTo(this.JobType);
                        }
                        break;
                    case JobStandardField.Score:
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            result = this.Score.CompareTo(other.Score);
                        }
                        else
                        {
                            result = other.Score.CompareTo(this.Score);
                        }
                        break;
                    case JobStandardField.WorkTypeField:
                        // Finds the custom field whose name matches the sort option in each
                        // summary; the field type is taken from this summary only.
                        WorkQueueDefinitions.WorkQueueDefinitionField workType1 = this.WorkQueueDefinitionField.Find(x => x.Name == sortOption.JobField.MetaDataFieldName);
                        WorkQueueDefinitions.WorkQueueDefinitionField workType2 = other.WorkQueueDefinitionField.Find(x => x.Name == sortOption.JobField.MetaDataFieldName);
                        if (sortOption.SortOrder == JobSortOrder.Ascending)
                        {
                            // Numeric field values are parsed with the invariant culture, so "1.5"
                            // compares as one and a half whatever the server locale.
                            if (VariableValidator.IsNumericType(workType1.FieldType))
                            {
                                Double thisAmount = Convert.ToDouble(workType1.Value, System.Globalization.CultureInfo.InvariantCulture);
                                result = thisAmount.CompareTo(Convert.ToDouble(workType2.Value, System.Globalization.CultureInfo.InvariantCulture));
                            }
                            else if (workType1.FieldType == VariableType.Date || workType1.FieldType == VariableType.NullableDate)
                            {
                                // If either date is null the result stays 0 and the next sort
                                // option decides.
                                if (workType1.Value != null && workType2.Value != null)
                                {
                                    DateTime thisAmount = Convert.ToDateTime(workType1.Value, System.Globalization.CultureInfo.InvariantCulture);
                                    DateTime thisAmount2 = Convert.ToDateTime(workType2.Value, System.Globalization.CultureInfo.InvariantCulture);
                                    result = DateTime.Compare(thisAmount, thisAmount2);
                                }
                            }
                            else
                            {
                                // Values that are not numbers or dates compare as text, ignoring
                                // case.
                                result = string.Compare(Convert.ToString(workType1.Value, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(workType2.Value, System.Globalization.CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
                            }
                        }
                        else
                        {
                            if (VariableValidator.IsNumericType(workType1.FieldType))
                            {
                                Double thisAmount = Convert.ToDouble(workType1.Value, System.Globalization.CultureInfo.InvariantCulture);
                                Double thisAmount2 = Convert.ToDouble(workType2.Value, System.Globalization.CultureInfo.InvariantCulture);
                                // Descending order swaps the operands instead of negating the
                                // result.
                                result = thisAmount2.CompareTo(thisAmount);
                            }
                            else if (workType1.FieldType == VariableType.Date || workType1.FieldType == VariableType.NullableDate)
                            {
                                if (workType1.Value != null && workType2.Value != null)
                                {
                                    DateTime thisAmount = Convert.ToDateTime(workType1.Value, System.Globalization.CultureInfo.InvariantCulture);
                                    result = DateTime.Compare(Convert.ToDateTime(workType2.Value, System.Globalization.CultureInfo.InvariantCulture), thisAmount);
                                }
                            }
                            else
                            {
                                result = string.Compare(Convert.ToString(workType2.Value, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(workType1.Value, System.Globalization.CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
                            }
                        }
                        break;
                }

                // if they are same, go to next level sorting
                if (result == 0)
                {
                    // A tie moves to the next sort option by recursing with a higher index; the
                    // last option ends the chain.
                    if (this.currentSortIndex < this.SortOptions.Count - 1)
                    {
                        this.currentSortIndex++;
                        result = this.CompareTo(other);
                        // Resetting after the recursive call leaves this instance ready for the
                        // next comparison, as the sort reuses it against other summaries.
                        this.currentSortIndex = 0;
                    }
                    else
                    {
                        // A tie on the last option still resets the index so the next comparison
                        // starts from the first option.
                        this.currentSortIndex = 0;
                    }
                }

                return result;
            }

            /// <summary>
            /// Initializes this instance.
            /// </summary>
            private void Initialize()
            {
                this.id = string.Empty;
                this.processId = string.Empty;
                this.processVersion = 0;
                this.parentProcessId = string.Empty;
                this.workQueueDefinitionId = string.Empty;
                this.associatedCaseId = string.Empty;
                this.customData = string.Empty;
                this.skinId = string.Empty;
                this.processName = string.Empty;
                this.subJobId = string.Empty;
                this.serverName = string.Empty;
                this.ragStatusImage = string.Empty;
                this.jobState = string.Empty;
                this.caseRef = string.Empty;
                this.Creator = new ResourceIdentity();
                this.Owner = new ResourceIdentity();
                // Starts with an empty collection, so options must be added before sorting or
                // CompareTo will fail on the first index.
                this.SortOptions = new JobSortOptionsCollection();
                this.currentSortIndex = 0;
            }

            /// <summary>
            /// Called when the object is being deserialized.
            /// </summary>
            /// <param name="context">The context.</param>
            [OnDeserializing]
            void OnDeserializing(StreamingContext context)
            {
                // The data contract serializer skips constructors, so this runs Initialize to give
                // strings, identities and SortOptions their defaults before members are read.
                this.Initialize();
            }
        }
    }
