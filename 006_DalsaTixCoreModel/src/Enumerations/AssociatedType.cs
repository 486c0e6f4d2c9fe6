namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AssociatedType.
    /// </summary>
    [DataContract]
    public enum AssociatedType
    {
        /// <summary>
        /// Embedded.
        /// </summary>
        [EnumMember]
        Embedded,

        /// <summary>
        /// Exception.
        /// </summary>
        [EnumMember]
        Exception,

        /// <summary>
        /// CreateNewJob.
        /// </summary>
        [EnumMember]
        CreateNewJob,

        /// <summary>
        /// JobVariableNode.
        /// </summary>
        [EnumMember]
        JobVariableNode,

        /// <summary>
        /// Completion.
        /// </summary>
        [EnumMember]
        Completion,

        /// <summary>
        /// Case.
        /// </summary>
        [EnumMember]
        Case,

        /// <summary>
        /// StateCreateNewJob.
        /// </summary>
        [EnumMember]
        StateCreateNewJob,

        /// <summary>
        /// MilestoneTrigger.
        /// </summary>
        [EnumMember]
        MilestoneTrigger,

        /// <summary>
        /// Activity DueDate Trigger.
        /// </summary>
        [EnumMember]
        ActivityDueDateTrigger,

        /// <summary>
        /// BusinessProcessTrigger.
        /// </summary>
        [EnumMember]
        BusinessProcessTrigger,

        /// <summary>
        /// BusinessRule.
        /// </summary>
        [EnumMember]
        BusinessRule,

        /// <summary>
        /// Custom Service.
        /// </summary>
        [EnumMember]
        CustomService,

        /// <summary>
        /// Release or Approval.
        /// </summary>
        [EnumMember]
        ReleaseApproval,

        /// <summary>
        /// CaseFragment.
        /// </summary>
        [EnumMember]
        CaseFragment,

        /// <summary>
        /// DecisionTree.
        /// </summary>
        [EnumMember]
        DecisionTree,

        /// <summary>
        /// DecisionTable.
        /// </summary>
        [EnumMember]
        DecisionTable,

        /// <summary>
        /// Digital Assistant Rule.
        /// </summary>
        [EnumMember]
        DigitalAssistantRule,

        /// <summary>
        /// Subjob.
        /// </summary>
        [EnumMember]
        CreateSubJob,

        /// <summary>
        /// KB Fields.
        /// </summary>
        [EnumMember]
        KBFieldProcess,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Activity,
        [EnumMember]
        ActivityDueDateEscalation,
        [EnumMember]
        ActivityEscalationProcess,
        [EnumMember]
        AsCaseCompletionMap,
        [EnumMember]
        AsDuedateEscalationException,
        [EnumMember]
        AsMilestoneEscalationException,
        [EnumMember]
        AsTargetEscalationException,
        [EnumMember]
        BpEscalation,
        [EnumMember]
        BpEscalationProcess,
        [EnumMember]
        EscalationProcess,
        [EnumMember]
        ExceptionError,
        [EnumMember]
        ExceptionProcess,
        [EnumMember]
        ExpresssionRule_ActivityInitialized,
        [EnumMember]
        KBIndexFieldLink,
        [EnumMember]
        MilestoneEscalation,
        [EnumMember]
        NodeProperty,
        [EnumMember]
        NotDefined,
        [EnumMember]
        ReferencedDigitalAssistantRule,
        [EnumMember]
        State,
        [EnumMember]
        Timeout,
        [EnumMember]
        ofCase,
        [EnumMember]
        ofCompletion,
        [EnumMember]
        ofEmbedded,
        [EnumMember]
        ToProcess,
    }
}
