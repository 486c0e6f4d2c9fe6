/*
 * Holds one live activity of a job as a serializable data contract and works out its due,
 * monitoring and SLA dates. One constructor copies an activity type and a process identity into a
 * new instance; another builds the pending activity from a design-time node, deriving its status,
 * live activity type, durations in seconds and pool. The parameterless constructor and the
 * deserialization hook both run Initialize, so those instances start with non-null collections and
 * default reset and time-out settings. SetDueDate loads the shared business calendar when the
 * global setting asks for it, then takes a static path, which measures from now or from the
 * due-date milestone, or a dynamic path, which measures from a supplied date. SetSlaDates places
 * four SLA dates back from a finish time. SubNodeId reads and writes through Identity, so Identity
 * must exist before it is touched.
 */
namespace DalsaTix.Core.Model.Activities
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.BusinessCalendars;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Triggers;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Only members marked DataMember are serialized, and because none gives an Order they are read
    /// in alphabetical order, which puts Identity ahead of SubNodeId. Constructors do not run on
    /// deserialization; the OnDeserializing hook supplies the starting state.
    /// </summary>
    [DataContract]
    public class LiveActivity
    {
        #region Private Variables

        /// <summary>
        /// Backing store for StraightThroughNode; it travels through the property, and Initialize
        /// resets it to false.
        /// </summary>
        private bool straightThroughNode;
        #endregion
        #region Constructors

        /// <summary>
        /// Gives the same starting state that deserialization begins from: empty collections, fresh
        /// identities, SLA status, reset count 0, reset limit -1 and Retry on time-out.
        /// </summary>
        public LiveActivity()
        {
            this.Initialize();
        }

        /// <summary>
        /// When any of the three reference arguments is null the whole body is skipped and every
        /// member keeps its CLR default, Identity included, so SubNodeId cannot be read or written
        /// on such an instance. Initialize is not called here, so ExcludedResources,
        /// ActivityTriggers and the resource identities stay null on this path.
        /// </summary>
        public LiveActivity(ActivityOfType activityOfType, short maxNodeId, ProcessIdentity processIdentity, ActivityResourceCollection usableResources)
        {
            if (activityOfType != null && processIdentity != null && usableResources != null)
            {
                this.Identity = new JobActivityIdentity();
                // The caller's maxNodeId becomes the node id exactly as passed; nothing is added
                // to it here.
                this.Identity.NodeId = maxNodeId;
                // The job identity Id also serves as DataOwnerId and TaldeRoId in this
                // constructor.
                this.Identity.JobId = activityOfType.JobIdentity.Id;

                ActivityResources = usableResources;
                ActivityType = activityOfType.LiveActivityType;
                HelpText = activityOfType.HelpText;
                NodeName = activityOfType.NodeName;
                ProcessId = processIdentity.Id;
                ProcessName = processIdentity.Name;
                Version = processIdentity.Version;
                DataOwnerId = activityOfType.JobIdentity.Id;
                DueDate = activityOfType.DueDate;
                Priority = activityOfType.Priority;
                AssociatedFile = activityOfType.AssociatedFile;
                TaldeRoId = activityOfType.JobIdentity.Id;
                DataProcessId = processIdentity.Id;
                // PendingTime, like the other timestamps set in this class, is local time from
                // DateTime.Now.
                PendingTime = DateTime.Now;
                this.Security = 10;
                Skill = 10;
                MachineId = GlobalSettings.MachineId;

                //Set the Design time type
                if (ActivityType == LiveActivityType.ManualAdhoc)
                {
                    // Only ManualAdhoc and AlertTask get a design-time type here; every other live
                    // type leaves DesignTimeType at 0.
                    DesignTimeType = 142;

                }

                if (ActivityType == LiveActivityType.AlertTask)
                {
                    DesignTimeType = 143;
                }

                // These repeat Initialize's reset and time-out defaults because this constructor
                // does not call Initialize.
                ResetCount = 0;
                ResetLimit = -1;
                ActivityTimedOutAction = ActivityTimedOutAction.Retry;

            }
        }

        /// <summary>
        /// Node and job are checked for null, but dataOwnerId is not and is stored in TaldeRoId.
        /// The node's Resources and Process are dereferenced without checks, so both must be set.
        /// The ordering below matters: Identity is created before SubNodeId is assigned, ProcessId
        /// before DataProcessId, and SetupActivityType runs before the Create Subjob override.
        /// </summary>
        public LiveActivity(ActivityNode activityNodeToBecomePending, string dataOwnerId, Job job)
        {
            ArgumentValidator.ValidateForNotNull("activityNodeToBecomePending", activityNodeToBecomePending);
            ArgumentValidator.ValidateForNotNull("job", job);

            this.Identity = new JobActivityIdentity();
            this.Identity.NodeId = activityNodeToBecomePending.Identity.Id;
            this.Identity.JobId = job.Id;
            // The embedded process count becomes part of the identity key alongside node and job.
            this.Identity.EmbeddedProcessCount = activityNodeToBecomePending.EmbeddedProcessCount;

            ActivityResources = activityNodeToBecomePending.Resources.UsableResources;

            if (activityNodeToBecomePending.HasDueDateTriggers)
            {
                ActivityTriggers = activityNodeToBecomePending.DueDateTriggers;
            }
            else
            {
                // With no due-date triggers an empty collection is assigned, so ActivityTriggers
                // is not null after this constructor.
                ActivityTriggers = new TriggerCollection();
            }

            Priority = activityNodeToBecomePending.Priority;
            // The node's design-time type, which the lock reads as the activity's node type and the take hands the worker.
            DesignTimeType = activityNodeToBecomePending.DesignTimeType;
            // DueDate starts at the current time; SetDueDate overwrites it from durations, a
            // milestone or a dynamic date.
            DueDate = DateTime.Now;

            // Allocate takes precedence over a precondition: a node with Allocate true and
            // PreconditionText "x" becomes AwaitingAllocation. A null or empty precondition with
            // Allocate off gives Pending.
            if (activityNodeToBecomePending.Allocate == true)
            {
                ActivityStatus = LiveActivityStatus.AwaitingAllocation;
            }
            else if(!string.IsNullOrEmpty(activityNodeToBecomePending.PreconditionText))
            {
                ActivityStatus = LiveActivityStatus.AwaitingEvent;
            }
            else
            {
                ActivityStatus = LiveActivityStatus.Pending;
            }

            ProcessId = activityNodeToBecomePending.Process.Identity.Id;
            Version = activityNodeToBecomePending.Process.Identity.Version;
            NodeName = activityNodeToBecomePending.Identity.Name;
            HelpText = activityNodeToBecomePending.HelpText;
            Skill = activityNodeToBecomePending.SkillLevel;
            Security = activityNodeToBecomePending.SecurityLevel;

            // A null TargetDuration leaves ExpectedDurationInSeconds at 0; if the lag is also 0,
            // SetStaticDueDate gives MonitoringDueDate its fixed date instead of the due date.
            if (activityNodeToBecomePending.TargetDuration != null)
            {
                ExpectedDurationInSeconds = Duration.ConvertIntoSeconds(activityNodeToBecomePending.TargetDuration);
            }

            // Derives ActivityType from the node type and the node's own Automatic, MobileFriendly
            // and advanced-rule flags, so it sees the node's Automatic value before the Create
            // Subjob override further down.
            SetupActivityType(activityNodeToBecomePending);
            
            MonitoringDueDate = DateTime.Now;
            Library = false;
            ProcessName = activityNodeToBecomePending.Process.Identity.Name;
            MachineId = GlobalSettings.MachineId;
            AssociatedFile = activityNodeToBecomePending.AssociatedFile;
            UseAdvancedWorkflowRules = 0;
            // SubNodeId writes into Identity.SubNodeId, so this line depends on Identity having
            // been created at the top of the constructor.
            SubNodeId = 0;
            PendingTime = DateTime.Now;
            Delegated = 0;
            TaldeRoId = dataOwnerId;
            // Copies the ProcessId assigned earlier from the node's process, so it must stay after
            // that assignment.
            DataProcessId = ProcessId;
            // All four SLA dates start at the current time; SetSlaDates replaces them with dates
            // measured back from a finish time.
            SlaStatus2Date = DateTime.Now;
            SlaStatus3Date = DateTime.Now;
            SlaStatus4Date = DateTime.Now;
            SlaStatus5Date = DateTime.Now;
            FixedCost = activityNodeToBecomePending.FixedCost;
            ExpectedCost = activityNodeToBecomePending.ExpectedCost;
            ResetLimit = activityNodeToBecomePending.ResetLimit;
            // ResetLimit comes from the node, while the count of resets starts fresh at 0.
            ResetCount = 0;
            ActivityTimedOutAction = activityNodeToBecomePending.ActivityTimedOutAction;
            if (activityNodeToBecomePending.LagDuration != null)
            {
                // Lag and pending delay stay at 0 seconds when the node has no duration for them.
                LagDurationInSeconds = Duration.ConvertIntoSeconds(activityNodeToBecomePending.LagDuration);
            }
            if (activityNodeToBecomePending.PendingDelayDuration != null)
            {
                PendingDelayDurationInSeconds = Duration.ConvertIntoSeconds(activityNodeToBecomePending.PendingDelayDuration);
            }

            // UniqueId starts as an empty string, not null.
            UniqueId = string.Empty;
            Automatic = activityNodeToBecomePending.Automatic;

            if (activityNodeToBecomePending.ThreadPool != null)
            {
                PoolId = activityNodeToBecomePending.ThreadPool.Id;
            }
            else
            {
                // A node without a thread pool gets pool id 0.
                PoolId = 0;
            }

            //In certain cases, Create Subjob activity becomes Manual instead of Auto because node is of Create Subjob type
            //but Activity type is assigned value Manual 
            if (activityNodeToBecomePending.NodeType == NodeType.CreateSubJobActivity
                && activityNodeToBecomePending.Resources != null
                && activityNodeToBecomePending.Resources.AdvanceWorkflowRules != null
                && activityNodeToBecomePending.Resources.AdvanceWorkflowRules.UseResourceSettings)
            {
                // ActivityType was already derived from the node's Automatic flag in
                // SetupActivityType, so this override changes only the Automatic property, not
                // ActivityType.
                Automatic = false;
            }
            
            MFPReady = activityNodeToBecomePending.MFPReady;
        }


#endregion

        #region Data Members

        /// <summary>
        /// Key of the activity: node id, job id, embedded process count and sub-node id; SubNodeId
        /// has no storage of its own and lives inside this object.
        /// </summary>
        [DataMember]
        public JobActivityIdentity Identity { get; set; }

        [DataMember]
        public ActivityResourceCollection ActivityResources { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        public MFPReady MFPReady { get; set; }

        [DataMember]
        public ActivityResourceCollection ExcludedResources { get; set; }

        [DataMember]
        public TriggerCollection ActivityTriggers { get; set; }

        [DataMember]
        public string UniqueId { get; set; }

        [DataMember]
        public bool Automatic { get; set; }

        [DataMember]
        public short Priority { get; set; }

        [DataMember]
        public DateTime DueDate { get; set; }

        [DataMember]
        public LiveActivityStatus ActivityStatus { get; set; }

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string NodeName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string HelpText { get; set; }

        [DataMember]
        public short Skill { get; set; }

        [DataMember]
        public short Security { get; set; }

        [DataMember]
        public int ExpectedDurationInSeconds { get; set; }

        [DataMember]
        public int LagDurationInSeconds { get; set; }

        [DataMember]
        public LiveActivityType ActivityType { get; set; }

        [DataMember]
        public DateTime MonitoringDueDate { get; set; }

        [DataMember]
        public bool Library { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public short MachineId { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string AssociatedFile { get; set; }

        [DataMember]
        public string DataOwnerId { get; set; }

        [DataMember]
        public short UseAdvancedWorkflowRules { get; set; }

        [DataMember]
        public string SavedVariables { get; set; }

        /// <summary>
        /// Forwards to Identity, so both accessors throw NullReferenceException while Identity is
        /// null. On deserialization Initialize creates an Identity first, and the alphabetical
        /// member order reads Identity before SubNodeId, so the value lands in the final Identity
        /// object.
        /// </summary>
        [DataMember]
        public short SubNodeId 
        { 
            get
            {
                return this.Identity.SubNodeId;
            }
            set
            {
                this.Identity.SubNodeId = value;
            }
        }

        [DataMember]
        public DateTime PendingTime { get; set; }

        [DataMember]
        public short Delegated { get; set; }

        [DataMember]
        public string TaldeRoId { get; set; }

        [DataMember]
        public string DataProcessId { get; set; }

        [DataMember]
        public DateTime SlaStatus2Date { get; set; }

        [DataMember]
        public DateTime SlaStatus3Date { get; set; }

        [DataMember]
        public DateTime SlaStatus4Date { get; set; }

        [DataMember]
        public DateTime SlaStatus5Date { get; set; }

        [DataMember]
        public double FixedCost { get; set; }

        [DataMember]
        public double ExpectedCost { get; set; }

        [DataMember]
        public DateTime? TakenTime { get; set; }

        [DataMember]
        public DateTime? SuspendedDateTime { get; set; }

        [DataMember]
        public DateTime? OfferedTime { get; set; }

        [DataMember]
        public ResourceIdentity PerformingResource { get; set; }

        [DataMember]
        public ResourceIdentity OfferedResource { get; set; }        

        [DataMember]
        public bool IsLibrary { get; set; }

        [DataMember]
        public short PoolId { get; set; }

        [DataMember]
        public JobMilestone MilestoneAvailable { get; set; }

        /// <summary>
        /// When set with a non-empty Name, SetStaticDueDate dates from this milestone's
        /// TargetFinishTime instead of the current time; in that case Name must not be null and
        /// TargetFinishTime must have a value.
        /// </summary>
        [DataMember]
        public JobMilestone DueDateMilestone { get; set; }

        [DataMember]
        public bool UseSameAsPrevious { get; set; }
        
        [DataMember]
        public bool StraightThroughNode
        {
            get
            {
                return straightThroughNode;
            }
            set
            {
                straightThroughNode = value;
            }
        }

        [DataMember]
        public bool ExportActivity { get; set; }

        [DataMember]
        public short DesignTimeType { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "ok")]
        public SLAStatus ActivitySLAStatus { get; set; }

        [DataMember]
        public ResourceIdentityCollection UsableResources { get; set; }

        /// <summary>
        /// Initialize and the activity-type constructor set -1; the node constructor copies the
        /// node's value.
        /// </summary>
        [DataMember]
        public short ResetLimit { get; set; }
        
        [DataMember]
        public short ResetCount { get; set; }

        [DataMember]
        public ActivityTimedOutAction ActivityTimedOutAction { get; set; }

        [DataMember]
        public string SettingsXml { get; set; }

        [DataMember]
        public int DocumentCount { get; set; }

        [DataMember]
        public int PageCount { get; set; }

        [DataMember]
        public DateTime JobExpectedFinishTime { get; set; }

        [DataMember]
        public int PendingDelayDurationInSeconds { get; set; }

        [DataMember]
        public ProcessActivityIdentity OldProcessActivity { get; set; }

        [DataMember]
        public LiveActivityStatus PreviousActivityStatus { get; set; }

        /// <summary>
        /// Not a data member, so it is never serialized; a deserialized instance holds Normal from
        /// Initialize.
        /// </summary>
        public TestDebugMode TestDebugMode { get; set; }

        [DataMember]
        public bool TimedOutActivity { get; set; }

        [DataMember]
        public bool IsPendingDateTimeNull { get; set; }
#endregion

        #region Custom Methods

        /// <summary>
        /// Turns the stored second counts into TimeSpans, which normalise the seconds: 5400 seconds
        /// gives Hours 1 and Minutes 30. The shared calendar is read only when the global setting
        /// is on. lagTimeIsNegative decides whether the lag is added or subtracted. When
        /// useDynamicDueDate is true, dynamicDueDate must have a value, or reading .Value throws
        /// InvalidOperationException.
        /// </summary>
        public void SetDueDate(bool useDynamicDueDate, DateTime? dynamicDueDate, bool lagTimeIsNegative)
        {
            BusinessCalendar businessCalendar = new BusinessCalendar();
            TimeSpan expectedDuration = new TimeSpan(0, 0, 0, this.ExpectedDurationInSeconds);
            TimeSpan lagDuration = new TimeSpan(0, 0, 0, this.LagDurationInSeconds);

            bool useBusinessCalendar = GlobalSettings.UseBusinessCalendar;
            // Captured once so every static branch measures from the same instant; the dynamic
            // path does not use it.
            DateTime currentTime = DateTime.Now;
           
            if (useBusinessCalendar)
            {
                businessCalendar.ReadFromSharedProperties();
            }

            if (!useDynamicDueDate)
            {
                SetStaticDueDate(businessCalendar, expectedDuration, lagDuration, lagTimeIsNegative, currentTime, useBusinessCalendar);
            }
            else
            {
                SetDynamicDueDate(businessCalendar, dynamicDueDate, lagDuration, lagTimeIsNegative, useBusinessCalendar);
            }
        }

        /// <summary>
        /// Each of the four thresholds is converted to seconds and placed back from finishTime, by
        /// working time when the calendar is on and by plain subtraction otherwise. status is
        /// null-checked; finishTime is a value type and needs no check.
        /// </summary>
        public void SetSlaDates(DateTime finishTime, RagStatus status)
        {
            ArgumentValidator.ValidateForNotNull("sla Status", status);

            BusinessCalendar businessCalendar = new BusinessCalendar();
            bool useBusinessCalendar = GlobalSettings.UseBusinessCalendar;
            //For lesser or greator comparisions businessCalendar is beign set to false;
            // Businesscalendar compares only time while finshedAtDateTime and dynamicDue are date time

            bool nonBusinessCalendar = true;
            
            if (useBusinessCalendar)
            {
                businessCalendar.ReadFromSharedProperties();
                nonBusinessCalendar = false;
            }
            
            // The TimeSpan constructor normalises large second counts: 90000 seconds becomes 1 day
            // and 1 hour.
            TimeSpan slaStatus2Duration = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds(status.SlaStatus2Threshold, nonBusinessCalendar));
            TimeSpan slaStatus3Duration = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds(status.SlaStatus3Threshold, nonBusinessCalendar));
            TimeSpan slaStatus4Duration = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds(status.SlaStatus4Threshold, nonBusinessCalendar));
            TimeSpan slaStatus5Duration = new TimeSpan(0, 0, 0, Duration.ConvertIntoSeconds(status.SlaStatus5Threshold, nonBusinessCalendar));

            if (useBusinessCalendar)
            {
                businessCalendar.ReadFromSharedProperties();
                 
                // With the calendar, each threshold's Negative flag is handed to CalculateSlaDate
                // along with its duration.
                SlaStatus2Date = businessCalendar.CalculateSlaDate(finishTime, slaStatus2Duration, status.SlaStatus2Threshold.Negative);
                SlaStatus3Date = businessCalendar.CalculateSlaDate(finishTime, slaStatus3Duration, status.SlaStatus3Threshold.Negative);
                SlaStatus4Date = businessCalendar.CalculateSlaDate(finishTime, slaStatus4Duration, status.SlaStatus4Threshold.Negative);
                SlaStatus5Date = businessCalendar.CalculateSlaDate(finishTime, slaStatus5Duration, status.SlaStatus5Threshold.Negative);
            }
            else
            {
                // Plain subtraction puts larger thresholds earlier: with finishTime 17:00,
                // thresholds of 1 and 3 hours give 16:00 and 14:00.
                SlaStatus2Date = finishTime - slaStatus2Duration;
                SlaStatus3Date = finishTime - slaStatus3Duration;
                SlaStatus4Date = finishTime - slaStatus4Duration;
                SlaStatus5Date = finishTime - slaStatus5Duration;
            }
        }

        /// <summary>
        /// Maps the node type to an activity type, then combines it with flags into a
        /// LiveActivityType. Custom fields, sub-job process and previous outcomes are passed as
        /// false on every call, and Resources is dereferenced without a check, so it must be set.
        /// </summary>
        private void SetupActivityType(ActivityNode activityNodeToBecomePending) 
        {
            bool automatic = activityNodeToBecomePending.Automatic;
            bool mobileFriendly = activityNodeToBecomePending.MobileFriendly;
            bool customFields = false;
            bool useAdvanceWorFlowRules = false;
            bool concurrentActivityAccess = false;
            bool sequentialActivityAssignment = false;
            bool isSubJobProcess = false; 
            bool canHavePreviousOutcomes = false;

            // Determine activity type
            Model.Enumerations.ActivityType activityType = Model.Enumerations.Enums.GetActivityTypeFromNodeType((short)activityNodeToBecomePending.NodeType);
            
            // The three advanced-rule flags are copied only when the rules exist and
            // UseAdvanceWorkflowRules is on; otherwise all three stay false even if the rules set
            // concurrent access or sequential assignment.
            if (activityNodeToBecomePending.Resources.AdvanceWorkflowRules != null
                && activityNodeToBecomePending.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules)
            {
                useAdvanceWorFlowRules = activityNodeToBecomePending.Resources.AdvanceWorkflowRules.UseAdvanceWorkflowRules;
                concurrentActivityAccess = activityNodeToBecomePending.Resources.AdvanceWorkflowRules.ConcurrentActivityAccess;
                sequentialActivityAssignment = activityNodeToBecomePending.Resources.AdvanceWorkflowRules.SequentialActivityAssignment;
            }
        
            ActivityType = Model.Enumerations.Enums.GetLiveActivityTypeFromActivityType(activityType,
              automatic,
              mobileFriendly,
              customFields,
              useAdvanceWorFlowRules,
              concurrentActivityAccess,
              sequentialActivityAssignment,
              isSubJobProcess,
              canHavePreviousOutcomes);
        }

        
        /// <summary>
        /// Without a named milestone, the due date is measured from currentTime using expected
        /// duration and lag. With one, it is measured from the milestone's target finish time and
        /// only the lag applies. MonitoringDueDate is set at the end from the result.
        /// </summary>
        private void SetStaticDueDate(BusinessCalendar businessCalendar, TimeSpan expectedDuration, TimeSpan lagDuration, bool lagTimeIsNegative, DateTime currentTime, bool useBusinessCalendar)
        {
            
            if (DueDateMilestone == null || DueDateMilestone.Name.Length == 0)
            {
                if (useBusinessCalendar)
                {
                    if (lagTimeIsNegative == false)
                    {
                        // Components are added one by one without carrying: an expected 1h30m plus
                        // a 45-minute lag passes hours 1 and minutes 75.
                        DueDate = businessCalendar.GetFutureDateUsingWorkingTime(currentTime, 
                            expectedDuration.Days + lagDuration.Days, expectedDuration.Hours + lagDuration.Hours, 
                            expectedDuration.Minutes + lagDuration.Minutes, expectedDuration.Seconds + lagDuration.Seconds);
                    }
                    else
                    {
                        // With a negative lag the net span is expected minus lag. Expected 3h with
                        // a lag of 1h moves 2h forward; expected 1h with a lag of 3h gives -2h,
                        // which is negated and moved 2 hours of working time back from now.
                        TimeSpan duration = expectedDuration - lagDuration;

                        if (duration.TotalSeconds < 0)
                        {
                            duration = duration.Negate();
                            DueDate = businessCalendar.GetPastDateUsingWorkingTime(currentTime, duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
                        }
                        else
                        {
                            DueDate = businessCalendar.GetFutureDateUsingWorkingTime(currentTime, duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
                        }
                    }
                }
                else
                {
                    if (lagTimeIsNegative)
                    {
                        // Without the calendar, this is plain clock arithmetic: now 09:00,
                        // expected 2h, negative lag 30m gives 10:30.
                        DueDate = currentTime + expectedDuration - lagDuration;
                    }
                    else
                    {
                        DueDate = currentTime + expectedDuration + lagDuration;
                    }            
                }
            }
            else 
            {                     
                if (useBusinessCalendar)
                {
                    // Lag time applies to the start milestone(pending time), not to the finish milestone
                    if (lagTimeIsNegative)
                    {
                        // Expected duration plays no part once a milestone is set; reading
                        // TargetFinishTime.Value throws InvalidOperationException if the milestone
                        // has no target finish time.
                        DueDate = businessCalendar.GetPastDateUsingWorkingTime(DueDateMilestone.TargetFinishTime.Value, lagDuration.Days, lagDuration.Hours, lagDuration.Minutes, lagDuration.Seconds);
                    }
                    else
                    {
                        DueDate = businessCalendar.GetFutureDateUsingWorkingTime(DueDateMilestone.TargetFinishTime.Value, lagDuration.Days, lagDuration.Hours, lagDuration.Minutes, lagDuration.Seconds);
                    }
                }
                else
                {
                    // Lag time applies to the start milestone(pending time), not to the finish milestone
                    TimeSpan lagDurationToAdd = new TimeSpan();

                    // The zero span takes the sign of the lag: a negative 30-minute lag with a
                    // target finish of 12:00 gives a due date of 11:30.
                    if (lagTimeIsNegative)
                    {
                        lagDurationToAdd -= lagDuration;
                    }
                    else
                    {
                        lagDurationToAdd += lagDuration;
                    }

                    DueDate = DueDateMilestone.TargetFinishTime.Value + lagDurationToAdd;
                }
            }

            // When ETD and lag time are both 00:00:00 (D:H:M:S),
            // Monitoring duedate is set to some dummy date (fixed value 1/1/1900 12:00:00 PM).
            if (ExpectedDurationInSeconds == 0 && LagDurationInSeconds == 0)
            {
                MonitoringDueDate = new DateTime(1900, 1, 1, 12, 0, 0, 0);
            }            
            else
            {
                MonitoringDueDate = DueDate;
            }
        }

        /// <summary>
        /// Starts from the supplied date and shifts it only by the lag; expected duration is
        /// ignored. Unlike the static path, MonitoringDueDate follows DueDate even when expected
        /// duration and lag are both zero.
        /// </summary>
        private void SetDynamicDueDate(
            BusinessCalendar businessCalendar,
            DateTime? dynamicDueDate,
            TimeSpan lagDuration,
            bool lagTimeIsNegative,
            bool useBusinessCalendar)
        {
            if (useBusinessCalendar)
            {
                if (lagTimeIsNegative)
                {
                    DueDate = businessCalendar.GetPastDateUsingWorkingTime(
                            dynamicDueDate.Value, lagDuration.Days, lagDuration.Hours, lagDuration.Minutes, lagDuration.Seconds);
                }
                else
                {
                    DueDate = businessCalendar.GetFutureDateUsingWorkingTime(
                        dynamicDueDate.Value, lagDuration.Days, lagDuration.Hours, lagDuration.Minutes, lagDuration.Seconds);
                }
            }
            else
            {
                if (lagTimeIsNegative)
                {
                    // A dynamic date of 10:00 with a negative 15-minute lag gives 09:45; the
                    // calendar branch above moves by working time instead.
                    DueDate = dynamicDueDate.Value - lagDuration;
                }
                else
                {
                    DueDate = dynamicDueDate.Value + lagDuration;
                }
            }
            
            MonitoringDueDate = DueDate;
        }

        /// <summary>
        /// Runs from the parameterless constructor and from OnDeserializing, giving non-null
        /// identities, resource collections, triggers and SLA status before any member values
        /// arrive.
        /// </summary>
        private void Initialize()
        {
            this.straightThroughNode = false;
            this.Identity = new JobActivityIdentity();
            PerformingResource = new ResourceIdentity();
            OfferedResource = new ResourceIdentity();
            ActivityTriggers = new TriggerCollection();

            // On deserialization this value is replaced by the MachineId in the payload when one
            // is present.
            MachineId = GlobalSettings.MachineId;
           
            ActivityResources = new ActivityResourceCollection();
            ExcludedResources = new ActivityResourceCollection();
            UsableResources = new ResourceIdentityCollection();

            ActivitySLAStatus = new SLAStatus();
            ResetCount = 0;
            ResetLimit = -1;
            ActivityTimedOutAction = ActivityTimedOutAction.Retry;
            TestDebugMode = TestDebugMode.Normal; 
        }

        /// <summary>
        /// The serializer creates the instance without running a constructor, so this hook runs
        /// Initialize before members are read; members missing from the payload keep these
        /// defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
