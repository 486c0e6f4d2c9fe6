namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// This enum is to represent the type of the Rule.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is Ok")]
    public enum RuleEditorType
    {
        /// <summary>
        /// Represents decision/branching rule type
        /// </summary>
        [EnumMember]
        Decision = 0,

        /// <summary>
        /// Represents Precondition rule type
        /// </summary>
        [EnumMember]
        Precondition = 1,

        /// <summary>
        /// Represents Exitcondition rule type
        /// </summary>
        [EnumMember]
        ExitCondition = 2,

        /// <summary>
        /// Represents Branching rule type
        /// </summary>
        [EnumMember]
        BranchingRule = 3,

        /// <summary>
        /// Represents Skin condition rule type
        /// </summary>
        [EnumMember]
        Skin = 4,

        /// <summary>
        /// Represents expression rule type
        /// </summary>
        [EnumMember]
        Expression = 5,

        /// <summary>
        /// Represents Digital Signature rule type
        /// </summary>
        [EnumMember]
        SignDoc = 6,

        /// <summary>
        /// Represents email ootification rule type
        /// </summary>
        [EnumMember]
        Email = 7,

        /// <summary>
        /// Represents supporting information rule type
        /// </summary>
        [EnumMember]
        SupportingInfo = 8,

        /// <summary>
        /// Represents a Case Management Integration service Rule
        /// </summary>
        [EnumMember]
        Cmis = 9,

        /// <summary>
        /// Represents a Rest Service Rule
        /// </summary>
        [EnumMember]
        RestService = 10,

        /// <summary>
        /// Represents being condition action
        /// </summary>
        [EnumMember]
        BeingConditionAction = 11,

        /// <summary>
        /// Represents data update action
        /// </summary>
        [EnumMember]
        CalculationRuleAction = 12,

        /// <summary>
        /// Represents display rule action
        /// </summary>
        [EnumMember]
        DisplayRuleAction = 13,

        /// <summary>
        /// Represents rest service action
        /// </summary>
        [EnumMember]
        RestServiceAction = 14,

        /// <summary>
        /// Represents predictive model rule type
        /// </summary>
        [EnumMember]
        PredictiveModel = 15,

        /// <summary>
        /// Priority(lowest value) set as action/Don't check against others
        /// </summary>
        [EnumMember]
        FormActionRules = 16,

        /// <summary>
        /// the same as SIR && DIR
        /// </summary>
        [EnumMember]
        SamePageActionExpression = 21,

        /// <summary>
        /// Represents Digital assistant rule
        /// </summary>
        [EnumMember]
        DigitalAssistantRule = 23,

        /// <summary>
        /// Represents email notification settings rule
        /// </summary>
        [EnumMember]
        EmailNotificationSettings = 24,

        /// <summary>
        /// Represents Generative AI input rule
        /// </summary>
        [EnumMember]
        GenerativeAIInputRule = 25,

        /// <summary>
        /// Represents Generative AI welcome message rule
        /// </summary>
        [EnumMember]
        GenerativeAIWelcomeMessage = 27,
        [EnumMember]
        Condition = Decision,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Activity = 29,
        [EnumMember]
        AdvanceEditor = 30,
        [EnumMember]
        Approval = 31,
        [EnumMember]
        AutomatedStep = 32,
        [EnumMember]
        Branching = BranchingRule,
        [EnumMember]
        BusinessProcessScoringScript = 34,
        [EnumMember]
        CalculationNode = Expression,
        [EnumMember]
        CmisToAgilityActivity = 36,
        [EnumMember]
        Constraint = 37,
        [EnumMember]
        CssSetting = 38,
        [EnumMember]
        CustomActivity = Expression,
        [EnumMember]
        DecisionActivity = Decision,
        [EnumMember]
        DecisionNode = 41,
        [EnumMember]
        DecisionRules = 42,
        [EnumMember]
        DigitalAssistant = 43,
        [EnumMember]
        DocumentNameScript = 44,
        [EnumMember]
        DotNetActivity = 45,
        [EnumMember]
        ExecuteCalcuationNodeSetting = 46,
        [EnumMember]
        ExecuteRestfulWebService = 47,
        [EnumMember]
        ExecuteScriptActivity = 48,
        [EnumMember]
        ExitActivityNode = 49,
        [EnumMember]
        ExitConditionRule = 50,
        [EnumMember]
        Message = 51,
        [EnumMember]
        NodeConnector = 52,
        [EnumMember]
        Notification = SkinRule,
        [EnumMember]
        PreConditionRule = 55,
        [EnumMember]
        ProcessScoreRules = 56,
        [EnumMember]
        ProcessSkinRule = 57,
        [EnumMember]
        ScoreRuleEditor = Score,
        [EnumMember]
        ScoringNode = Score,
        [EnumMember]
        ScriptTaskActivity = 60,
        [EnumMember]
        ScriptTaskActivityCode = 61,
        [EnumMember]
        ScriptTaskInitialScript = 62,
        [EnumMember]
        ScriptTaskInitialScriptCode = 63,
        [EnumMember]
        SendEmail = 64,
        [EnumMember]
        SendEmailActivity = 65,
        [EnumMember]
        SkinRule = 66,
        [EnumMember]
        StarterActivity = Precondition,
        [EnumMember]
        SubFlowPreConditionScript = 68,
        [EnumMember]
        TaskEventsSetting = 69,
        [EnumMember]
        UpdateJobCustomerDataActivity = 70,
        [EnumMember]
        WebServiceActivity = 71,
        [EnumMember]
        ActivityCompletionRule = 72,
        [EnumMember]
        ActivityStartRule = 73,
        [EnumMember]
        Brms = 74,
        [EnumMember]
        CaseMilestoneRule = 75,
        [EnumMember]
        CollectionModifierActivityRule = 76,
        [EnumMember]
        DecisionRule = Decision,
        [EnumMember]
        General = 78,
        [EnumMember]
        AdvanceWorkflowRuleEditor = 79,
        [EnumMember]
        Advanced = 80,
        [EnumMember]
        BranchingRuleEditor = 81,
        [EnumMember]
        CSharpScriptEditor = 82,
        [EnumMember]
        Calculation = Expression,
        [EnumMember]
        Case = 84,
        [EnumMember]
        CommonCodeAndDestination = BranchingRule,
        [EnumMember]
        ContentManagement = SkinRule,
        [EnumMember]
        DecisionPointEditor = 88,
        [EnumMember]
        DependentAction = 89,
        [EnumMember]
        ExecutionRule = 90,
        [EnumMember]
        ExpressionNode = 91,
        [EnumMember]
        ExpressionRule = 92,
        [EnumMember]
        FieldInteraction = 93,
        [EnumMember]
        FormsRule = 94,
        [EnumMember]
        FullfledgedRuleEditor = 95,
        [EnumMember]
        If = 96,
        [EnumMember]
        ImportMessageData = 97,
        [EnumMember]
        IntegrationQueryRule = 98,
        [EnumMember]
        IntegrationRestServiceRule = 99,
        [EnumMember]
        JobLockApprovalScript = 100,
        [EnumMember]
        JobLockCategorizationApprovalScript = 101,
        [EnumMember]
        OnDependentAction = 102,
        [EnumMember]
        PrecondEventActionCondition = 103,
        [EnumMember]
        PreconditionRule = PreConditionRule,
        [EnumMember]
        PredictiveModelRule = 104,
        [EnumMember]
        QueryRule = 105,
        [EnumMember]
        QueueDocProcessorCase = 106,
        [EnumMember]
        QueueDocProcessorIf = 107,
        [EnumMember]
        RulePropertiesPage = 108,
        [EnumMember]
        Rules = 109,
        [EnumMember]
        Score = 110,
        [EnumMember]
        ScoreAction = 111,
        [EnumMember]
        Scores = Score,
        [EnumMember]
        Script = 113,
        [EnumMember]
        SignDocumentsActivityUpdateRule = 114,
        [EnumMember]
        Simple = 115,
        [EnumMember]
        SkinCondition = Precondition,
        [EnumMember]
        SkinDetermination = SkinRule,
        [EnumMember]
        SourceEmailAttributesRule = 118,
        [EnumMember]
        SupportingInfoRule = 119,
        [EnumMember]
        TaskRule = 120,
        [EnumMember]
        Format = 121,
    }
}
