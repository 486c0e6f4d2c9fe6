namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Set of standard activity properties.
    /// </summary>
    [DataContract]
    public enum ActivityStandardField
    {
        /// <summary>
        /// (0) Standard field not used.
        /// </summary>
        [EnumMember]
        ActivityFieldNotUsed,

        /// <summary>
        /// The status field of an activity
        /// </summary>
        [EnumMember]
        ActivityStatusField,

        /// <summary>
        /// The assigned to field of an activity
        /// </summary>
        [EnumMember]
        ActivityAssignedToField,

        /// <summary>
        /// The process name of an activity
        /// </summary>
        [EnumMember]
        ActivityProcessNameField,

        /// <summary>
        /// The process version of an activity
        /// </summary>
        [EnumMember]
        ActivityProcessVersionField,

        /// <summary>
        /// The name of an activity
        /// </summary>
        [EnumMember]
        ActivityNameField,

        /// <summary>
        /// The due date of an activity
        /// </summary>
        [EnumMember]
        ActivityDueDateField,

        /// <summary>
        /// The priority of an activity
        /// </summary>
        [EnumMember]
        ActivityPriorityField,

        /// <summary>
        /// The sla of an activity
        /// </summary>
        [EnumMember]
        ActivitySlaField,

        /// <summary>
        /// The job sla of an activity
        /// </summary>
        [EnumMember]
        JobSlaField,

        /// <summary>
        /// The job state field of an activity.
        /// </summary>
        [EnumMember]
        JobStateField,

        /// <summary>
        /// The case reference of an activity
        /// </summary>
        [EnumMember]
        CaseReference,

        /// <summary>
        /// The activity type of an activity
        /// </summary>
        [EnumMember]
        ActivityType,

        /// <summary>
        /// The work type of an activity
        /// </summary>
        [EnumMember]
        WorkType,

        /// <summary>
        /// The pending time of an activity
        /// </summary>
        [EnumMember]
        PendingTime,

        /// <summary>
        /// The design activity type of an activity
        /// </summary>
        [EnumMember]
        DesignActivityType,

        /// <summary>
        /// The work type fields of an activity
        /// </summary>
        [EnumMember]
        WorkTypeFields,

        /// <summary>
        /// The job id field of an activity.
        /// </summary>
        [EnumMember]
        JobId,

        /// <summary>
        /// The custom data field of an activity.
        /// </summary>
        [EnumMember]
        CustomData,

        /// <summary>
        /// The help text field of an activity.
        /// </summary>
        [EnumMember]
        HelpText,

        /// <summary>
        /// The 'completed by' field of an activity.
        /// </summary>
        [EnumMember]
        CompletedBy,

        /// <summary>
        /// The 'completed date' field of an activity.
        /// </summary>
        [EnumMember]
        CompletedDate,

        /// <summary>
        /// The job priority field of an activity.
        /// </summary>
        [EnumMember]
        JobPriorityField,

        /// <summary>
        /// The machine field of an activity.
        /// </summary>
        [EnumMember]
        Machine,

        /// <summary>
        /// The suspend reason field of an activity.
        /// </summary>
        [EnumMember]
        SuspendReason,

        /// <summary>
        /// The time pending field of an activity.
        /// </summary>
        [EnumMember]
        TimePending,

        /// <summary>
        /// The time spent field of an activity.
        /// </summary>
        [EnumMember]
        TimeSpent,

        /// <summary>
        /// The digital assistant field of an activity.
        /// </summary>
        [EnumMember]
        DigitalAssistant,

        /// <summary>
        /// The target duration of an activity
        /// </summary>
        [EnumMember]
        TargetDuration,

        /// <summary>
        /// The time saved of an activity
        /// </summary>
        [EnumMember]
        TimeSaved,

        /// <summary>
        /// The document count of an activity.
        /// </summary>
        [EnumMember]
        DocumentCount,

        /// <summary>
        /// The page count of an activity.
        /// </summary>
        [EnumMember]
        PageCount,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Activity,
        [EnumMember]
        ActivityHealth,
        [EnumMember]
        ActivityPendingTime,
        [EnumMember]
        ActivityStatus,
        [EnumMember]
        ActivityVersion,
        [EnumMember]
        AssignedTo,
        [EnumMember]
        AssignedUserName,
        [EnumMember]
        AssignmentAge,
        [EnumMember]
        CaseName,
        [EnumMember]
        Category,
        [EnumMember]
        CompletedUserName,
        [EnumMember]
        DesignTimeType,
        [EnumMember]
        DueDate,
        [EnumMember]
        FormattedDate,
        [EnumMember]
        JobCustomData,
        [EnumMember]
        JobHealth,
        [EnumMember]
        JobPriority,
        [EnumMember]
        JobServiceLevelStatus,
        [EnumMember]
        JobState,
        [EnumMember]
        MachineName,
        [EnumMember]
        MetadataField,
        [EnumMember]
        NoGrouping,
        [EnumMember]
        None,
        [EnumMember]
        Other,
        [EnumMember]
        PendingDuration,
        [EnumMember]
        Priority,
        [EnumMember]
        Process,
        [EnumMember]
        ProcessName,
        [EnumMember]
        ServiceLevelStatus,
        [EnumMember]
        SortablePendingTime,
        [EnumMember]
        Status,
        [EnumMember]
        TimeRemainingToDueDate,
        [EnumMember]
        Version,
        [EnumMember]
        WaitTime,
        [EnumMember]
        WaitTimeInWorkingDays,
        [EnumMember]
        WorkQueue,
        [EnumMember]
        WorkQueueDefinition,
        [EnumMember]
        WorkingTime,
        [EnumMember]
        WorkingTimeInWorkingDays,
        [EnumMember]
        ActivityName,
        [EnumMember]
        ActivitySla,
        [EnumMember]
        EscalatedPriority,
        [EnumMember]
        EstimatedTimeSpent,
        [EnumMember]
        EstimatedTimeSpentPlusBreach,
        [EnumMember]
        JobSla,
        [EnumMember]
        ProcessId,
        [EnumMember]
        ResourceId,
        [EnumMember]
        TargetResource,
        [EnumMember]
        Type,
        [EnumMember]
        Undefined,
        [EnumMember]
        WorkTypeDataFields,
        [EnumMember]
        WorkTypeField,
        [EnumMember]
        ActivityCreated,
        [EnumMember]
        ActivitySlaStatus,
        [EnumMember]
        Assigned,
        [EnumMember]
        AverageProcessingTime,
        [EnumMember]
        AverageWaitTime,
        [EnumMember]
        CaseStatus,
        [EnumMember]
        JobSlaStatus,
        [EnumMember]
        LastProcessingTime,
        [EnumMember]
        Name,
        [EnumMember]
        NodeName,
        [EnumMember]
        NominalProcessingTime,
        [EnumMember]
        Paused,
        [EnumMember]
        ProcessStage,
        [EnumMember]
        ProcessVersion,
        [EnumMember]
        Processing,
        [EnumMember]
        Ready,
        [EnumMember]
        Rejected,
        [EnumMember]
        ResourceName,
        [EnumMember]
        Resumed,
        [EnumMember]
        RoutedForExport,
        [EnumMember]
        RoutedForViewing,
        [EnumMember]
        Selected,
        [EnumMember]
        SlaStatus,
        [EnumMember]
        Suspended,
        [EnumMember]
        TimeToComplete,
        [EnumMember]
        Unassigned,
        [EnumMember]
        Waiting,
        [EnumMember]
        WarningThresholdTime,
        [EnumMember]
        WorkflowExecutionTime,
        [EnumMember]
        WorkflowState,
        [EnumMember]
        CustomServiceTypeName,
        [EnumMember]
        DefaultCustomServiceName,
    }
}
