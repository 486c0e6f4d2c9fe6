using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The usage of an item.
    /// </summary>
    [DataContract]
    public enum Usage
    {
        /// <summary>
        /// The Map Expected Duration string value .
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Map Expected Duration")]
        MapExpectedDuration,

        /// <summary>
        /// The Notification subject string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Notification Subject")]
        NotificationSubject,

        /// <summary>
        /// The Notification Content string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Notification Content")]
        NotificationContent,

        /// <summary>
        /// The Notification Url string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Notification Url")]
        NotificationUrl,

        /// <summary>
        /// The Initialization Parameter string value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", Justification = "need out parameters")]
        [EnumMember]
        [System.ComponentModel.Description("Initilization Parameter")]
        InitializationParameter,

        /// <summary>
        /// The Complex Variable string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Complex Variable")]
        ComplexVariable,

        /// <summary>
        /// The Xml Expression string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Xml Expression")]
        XmlExpression,

        /// <summary>
        /// The Xml Expression Xml string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Xml Expression Xml")]
        XmlExpressionXml,

        /// <summary>
        /// The Xml Expression Schema string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Xml Expression Schema")]
        XmlExpressionSchema,

        /// <summary>
        /// The Relative Milestone string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Relative Milestone")]
        RelativeMilestone,

        /// <summary>
        /// The Node Expected Duration string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Node Expected Duration")]
        NodeExpectedDuration,

        /// <summary>
        /// Input
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Input")]
        Input,

        /// <summary>
        /// Output
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("OutPut")]
        Output,

        /// <summary>
        /// The Excluded Resource string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Excluded Resource")]
        ExcludedResource,

        /// <summary>
        /// The Dynamic Resource string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Dynamic Resource")]
        DynamicResource,


        /// <summary>
        /// The Resource Exit Condition string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Resource Exit Condition")]
        ResourceExitCondition,

        /// <summary>
        /// The usable resource required string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Usable Resource Required")]
        UsableResourceRequired,


        /// <summary>
        /// Mapped initilization parameter.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Mapped Initialization Parameter")]
        MappedInitializationParameter,


        /// <summary>
        /// Mapped output parameter.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Mapped Output Parameter")]
        MappedOutputParameter,


        /// <summary>
        /// The Xml Activity Xml string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Xml Activity Xml")]
        XmlActivityXml,

        /// <summary>
        /// The Xml Node Key string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Xml Activity Node")]
        XmlActivityNode,

        /// <summary>
        /// The Xml Value Key string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Xml Activity Value")]
        XmlActivityValue,

        /// <summary>
        /// The Xml Value String string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Xml Activity String")]
        XmlActivityString,

        /// <summary>
        /// The Decision string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Decision")]
        Decision,

        /// <summary>
        /// The Not Available string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Not Available")]
        NotAvailable,

        /// <summary>
        /// The Available Fire Event string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Available Fire Event")]
        AvailableFireEvent,

        /// <summary>
        /// The Completed Fire Event string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Completed Fire Event")]
        CompletedFireEvent,

        /// <summary>
        /// The Precondition string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Precondition")]
        Precondition,

        /// <summary>
        /// The Available Milestone string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Available Milestone")]
        AvailableMilestone,

        /// <summary>
        /// The Completed Milestone string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Completed Milestone")]
        CompletedMilestone,

        /// <summary>
        /// The Process Outputs string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Process Outputs")]
        ProcessOutputs,

        /// <summary>
        /// The Job Owner string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Job Owner")]
        JobOwner,

        /// <summary>
        /// The Business Events string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Business Events")]
        BusinessEvents,

        /// <summary>
        /// The State Identifier string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("State Identifier")]
        StateIdentifier,

        /// <summary>
        /// The Dynamic Due Date string value.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Dynamic Due Date")]
        DynamicDueDate,

        /// <summary>
        /// N/A
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("N/A")]
        NotApplicable,

        /// <summary>
        /// The Advanced Workflow Rules included Resources string.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Adv Workflow Rules - No of Usable Resources")]
        AdvancedWorkflowResources,

        /// <summary>
        /// The Advanced Workflow Rules Excluded Resources string.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Adv Workflow Rules - Excluded Resources")]
        AdvancedWorkflowRuleExcludedResource,

        /// <summary>
        /// The Create New Job or Create Sub Job Initialisation Parameter.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Mapped Initialisation Parameter")]
        CreateNewJobCreateSubJobInitParam,

        /// <summary>
        /// The Create New Job or Create Sub Job Output Parameter.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Mapped Output Parameter")]
        CreateNewJobCreateSubJobOutputParam,

        /// <summary>
        /// The Activity precondition.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Activity Precondition")]
        ActivityPrecondition,

        /// <summary>
        /// Event Used in Precondition.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Used in Precondition")]
        EventUsedInPrecondition,

        /// <summary>
        /// Activity Pending Event.
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Fired when activity is pending")]
        ActivityPendingEvent,

        /// <summary>
        /// Activity Completed Event.
        /// </summary>    
        [EnumMember]
        [System.ComponentModel.Description("Fired when activity is completed")]
        ActivityCompletedEvent,

        /// <summary>
        /// Dynamic budget
        /// </summary>    
        [EnumMember]
        [System.ComponentModel.Description("Dynamic budget")]
        DynamicBudget,

        /// <summary>
        /// State Dynamic Job Action
        /// </summary>    
        [EnumMember]
        [System.ComponentModel.Description("State job action configuration")]
        StateJobActionConfiguration,

        /// <summary>
        /// State Dynamic Event Action
        /// </summary>    
        [EnumMember]
        [System.ComponentModel.Description("State event action configuration")]
        StateEventActionConfiguration,

        /// <summary>
        /// Milestone Configuration
        /// </summary>    
        [EnumMember]
        [System.ComponentModel.Description("Milestone Configuration")]
        MilestoneConfiguration,

        /// <summary>
        /// Milestone Escalations
        /// </summary>    
        [EnumMember]
        [System.ComponentModel.Description("Milestone Escalations")]
        MilestoneEscalations,

        /// <summary>
        /// Predictive model
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Predictive model")]
        PredictiveModel,

        /// <summary>
        /// Trigger Escalations
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Trigger Escalations")]
        TriggerEscalations,

        /// <summary>
        /// Document set
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Document set")]
        DocumentSet,

        /// <summary>
        /// Target Time
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Target time")]
        TargetTime,

        /// <summary>
        /// Job owner activity
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Job owner activity")]
        JobOwnerActivity,

        /// <summary>
        /// Resource info activity
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Resource info activity")]
        ResourceInfoActivity,

        /// <summary>
        /// Job variable info activity
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Job variable info activity")]
        JobVariableActivity,
        /// <summary>
        /// Branching Rule
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Braching Rule")]
        BranchingRule,
        /// <summary>
        /// Json expression
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Json expression")]
        JsonExpression,
        /// <summary>
        /// Work queue automation rule
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Work queue automation rule")]
        DigitalAssistantRule,
        /// <summary>
        /// Create new job or create sub job process updation
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Create new job or create sub job override process")]
        CreateJobOrSubJobDynamicProcess,
        /// <summary>
        /// Cases
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Case identifier")]
        CreateNewJobCaseIdentifier,
        /// <summary>
        /// override process id
        /// </summary>
        [EnumMember]
        [System.ComponentModel.Description("Embedded override process")]
        EmbeddedDynamicProcess,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ASSOCIATED_CASE_EVENTS,
        [EnumMember]
        ActivityDynamicResourceExclusionServerVariable,
        [EnumMember]
        ActivityInputSource,
        [EnumMember]
        ActivityNotificationEmailContents,
        [EnumMember]
        ActivityNotificationEmailSubject,
        [EnumMember]
        ActivityNotificationFilterContent,
        [EnumMember]
        ActivityNotificationFilterSubject,
        [EnumMember]
        ActivityNotificationFilterTaskOpenUrl,
        [EnumMember]
        ActivityNotificationUrl,
        [EnumMember]
        ActivityNotification_Content,
        [EnumMember]
        ActivityNotification_Subject,
        [EnumMember]
        ActivityNotification_Url,
        [EnumMember]
        ActivityOutputSource,
        [EnumMember]
        ActivityRule,
        [EnumMember]
        ActivityServerVariableInit,
        [EnumMember]
        ActivityServerVariableInput,
        [EnumMember]
        ActivityServerVariableMappedOutput,
        [EnumMember]
        ActivityServerVariableOutput,
        [EnumMember]
        AdvancedWorkflowRule,
        [EnumMember]
        AdvancedWorkflowRuleExcluded,
        [EnumMember]
        AdvancedWorkflowRuleNoOfUsableResUsed,
        [EnumMember]
        AdvancedWorkflowRule_ExcludedRes,
        [EnumMember]
        AdvancedWorkflowRule_NoOfUsableResources,
        [EnumMember]
        AutoCaptureProfile,
        [EnumMember]
        AutomatedActivityStepRule,
        [EnumMember]
        BusinessEventDetailInputSource,
        [EnumMember]
        BusinessEventStateIdInputSource,
        [EnumMember]
        CSJClientCaseIdentifier,
        [EnumMember]
        ComplexVariableMember,
        [EnumMember]
        ConditionalActivityRule,
        [EnumMember]
        CustomCodeActivityInput,
        [EnumMember]
        CustomCodeActivityOutput,
        [EnumMember]
        DATA_MAPPING_XMLEXPRESSIONCONDITION,
        [EnumMember]
        DEFINE_EP_PROCESS_ID,
        [EnumMember]
        DEFINE_PROCESS_ID,
        [EnumMember]
        DEFINE_PROCESS_NAME,
        [EnumMember]
        DSJDynamicCSJClientProcessDefinitionID,
        [EnumMember]
        DecisionServerVariableInput,
        [EnumMember]
        DecisionVariable,
        [EnumMember]
        DependencyFromRelativeMilestoneMaps,
        [EnumMember]
        DependencyFromTargetDueDate,
        [EnumMember]
        DynamicAssignmentRule,
        [EnumMember]
        Email,
        [EnumMember]
        EmailContent,
        [EnumMember]
        EmailContents,
        [EnumMember]
        EmailSubject,
        [EnumMember]
        EmailUrl,
        [EnumMember]
        EventActivityOnCompleteVariableAssociationMatchesEventCompleteVarId,
        [EnumMember]
        EventActivityOnPendVariableAssociationMatchesEventPendingVarId,
        [EnumMember]
        Exclude,
        [EnumMember]
        ExpectedDuration,
        [EnumMember]
        FinishTime,
        [EnumMember]
        Include,
        [EnumMember]
        InputOutput,
        [EnumMember]
        InputOutputTrigger,
        [EnumMember]
        LineActivity,
        [EnumMember]
        MAPPED_INPUT_VARIABLE,
        [EnumMember]
        MAPPED_OUTPUT_VARIABLE,
        [EnumMember]
        MAPPED_XML,
        [EnumMember]
        MAPPED_XML_SCHEMA,
        [EnumMember]
        MAPPED_XML_VALUES,
        [EnumMember]
        MailBody,
        [EnumMember]
        MailSubject,
        [EnumMember]
        MailUrl,
        [EnumMember]
        MapFinishDateVariable,
        [EnumMember]
        MapInitialization,
        [EnumMember]
        MapNotificationContent,
        [EnumMember]
        MapNotificationSubject,
        [EnumMember]
        MapNotificationURL,
        [EnumMember]
        MapTotalDynamicBudget,
        [EnumMember]
        MemberVariable,
        [EnumMember]
        MessageRule,
        [EnumMember]
        MilestoneNodeAvaliable,
        [EnumMember]
        MinimumSkilledResourceForSLA,
        [EnumMember]
        NewJob_CaseIdentifier,
        [EnumMember]
        NewJob_MappedInput,
        [EnumMember]
        NewJob_ProcessName,
        [EnumMember]
        New_Job_AutomaticOutput,
        [EnumMember]
        NodeDynamicDueDate,
        [EnumMember]
        NodeDynamicResource,
        [EnumMember]
        OUTBOUND_EVENTS,
        [EnumMember]
        OrgActivityAssignmentVariable,
        [EnumMember]
        Ouput,
        [EnumMember]
        ProcessCancelTimelimit,
        [EnumMember]
        ProcessDoneTimeMapInput,
        [EnumMember]
        RuleInput,
        [EnumMember]
        ScoreRule,
        [EnumMember]
        ScoreRuleInput,
        [EnumMember]
        Subject,
        [EnumMember]
        SuspendReasonExpressionVariable,
        [EnumMember]
        TaskEventsSettings,
        [EnumMember]
        Url,
        [EnumMember]
        VARIABLE_DEFAULTVALUE,
        [EnumMember]
        XMLActivityExpressionVariable,
        [EnumMember]
        XMLActivityNodeVariable,
        [EnumMember]
        XMLActivityVariableAssociationMatchesSchemaVarId,
        [EnumMember]
        XMLActivityVariableAssociationMatchesValueVarId,
        [EnumMember]
        XMLActivityVariableAssociationMatchesXMLVarId,
        [EnumMember]
        XMLActivityXMLVariable,
        [EnumMember]
        XMLActivityXSDVariable,
        [EnumMember]
        XMLDocSource,
        [EnumMember]
        XMLExpressionSchemaVariable,
        [EnumMember]
        XMLExpressionVariableInLineActivity,
        [EnumMember]
        XMLSchemaSource,
        [EnumMember]
        XMLValueDocSource,
        [EnumMember]
        XMLValueNodeSource,
        [EnumMember]
        XMLValueSource,
        [EnumMember]
        XmlExpressionMemberVar,
        [EnumMember]
        XmlExpressionSchemaVar,
        [EnumMember]
        XmlExpressionVariable,
        [EnumMember]
        XmlExpressionXSD,
        [EnumMember]
        XmlScriptSchemaVariable,
        [EnumMember]
        XmlScriptVariable,
        [EnumMember]
        ofCompletingNode,
        [EnumMember]
        ofDecisionNode,
        [EnumMember]
        Reference,
    }
}
