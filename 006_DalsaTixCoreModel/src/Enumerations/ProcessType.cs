using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the type of process. 
    /// </summary>
    [DataContract]
    public enum ProcessType
    {
        /// <summary>
        /// Represents process
        /// </summary>
        [EnumMember]
        BusinessProcess = 0,

        /// <summary>
        /// Represents case type
        /// </summary>
        [EnumMember]
        CaseDefinition = 1,

        /// <summary>
        /// Represents case fragment type
        /// </summary>
        [EnumMember]
        CaseFragment = 2,

        /// <summary>
        /// Represents straight through map type
        /// </summary>
        [EnumMember]
        StraightThroughMap = 3,

        /// <summary>
        /// To support retrieval of all type of process components
        /// </summary>
        [EnumMember]
        All = 4,

        /// <summary>
        /// To support business rule process component
        /// </summary>
        [EnumMember]
        BusinessRule = 5,

        /// <summary>
        /// To support custom services 
        /// </summary>
        [EnumMember]
        CustomService = 6,

        /// <summary>
        /// To Support decision tree
        /// </summary>
        [EnumMember]
        DecisionTree = 7,

        /// <summary>
        /// To Support decision table
        /// </summary>
        [EnumMember]
        DecisionTable = 8,

        /// <summary>
        /// To Support digital assistant
        /// </summary>
        [EnumMember]
        DigitalAssistant = 9,
        [EnumMember]
        Job = 10,
        // Members the repositories (017, 037, 054) name.
        Activity = 11,
        ActivityInitialized = 12,
        Associated = 13,
        Async = 14,
        AutoAuto = 15,
        AutoHuman = 16,
        BPM_DA_RULE = 17,
        BPM_DT_PROCESS = 18,
        BPM_DT_RULE = 19,
        BPM_FLOW_RULE = 20,
        BpmDecisionTree = 21,
        Case = CaseDefinition,
        CaseEscalation = 23,
        CaseMap = 24,
        CaseProcess = 25,
        CaseSynchronous = 26,
        CreateNewJob = 27,
        DT = 28,
        DTBusinessRule = 29,
        DatabaseRule = 30,
        Decision = 31,
        DecisionFlow = 32,
        DecisionMatrix = 33,
        DecisionTableRule = 34,
        ExecutableDecisionTable = 35,
        Floater = 36,
        Form = 37,
        Generic = 38,
        GlobalProcedure = 39,
        GlobalProcess = 40,
        HumanAuto = 41,
        InitialProcess = 42,
        Library = 43,
        LocalProcedure = 44,
        MainProcess = 45,
        MultiEntry = 46,
        NestedCaseDefinition = 47,
        NoProcess = 48,
        None = 49,
        Normal = 50,
        Object = 51,
        ObjectSynchronous = 52,
        Partial = 53,
        Procedure = 54,
        Process = BusinessProcess,
        Regular = 56,
        ReintiatedProcess = 57,
        Rule = 58,
        SLA = 59,
        SampleCase = 60,
        Service = 61,
        ServiceProcess = 62,
        Standard = 63,
        Template = 64,
        Test = 65,
        TransitionRule = 66,
        UserInterfaceView = 67,
        Utility = 68,
        [EnumMember]
        AdaptiveCaseMangement = 69,
        [EnumMember]
        Ancestor = 70,
        [EnumMember]
        BusinessRuleDecisionTable = 71,
        CUSTOM_SERVICE = CustomService,
        [EnumMember]
        Calculation = 72,
        [EnumMember]
        CaseAssessment = 73,
        [EnumMember]
        CaseInstance = 74,
        [EnumMember]
        CaseJob = 75,
        [EnumMember]
        CasePrototype = 76,
        [EnumMember]
        Default = 77,
        [EnumMember]
        Embedded = 78,
        [EnumMember]
        Fragment = 79,
        [EnumMember]
        GenericScan = 80,
        [EnumMember]
        GenericUpload = 81,
        [EnumMember]
        IntelligentAutomationAiRuleEditor = 82,
        [EnumMember]
        Invoice = 83,
        [EnumMember]
        Main = 84,
        [EnumMember]
        Maps = 85,
        [EnumMember]
        New = 86,
        PROCESS = Process,
        [EnumMember]
        Parent = 87,
        [EnumMember]
        Primary = 88,
        [EnumMember]
        Production = 89,
        [EnumMember]
        QuickCapture = 90,
        RULE = Rule,
        [EnumMember]
        Reference = 91,
        [EnumMember]
        ReviewAndAdjustment = 92,
        [EnumMember]
        RoutingRule = 93,
        [EnumMember]
        SharedInstance = 94,
        [EnumMember]
        SubProcess = 95,
        [EnumMember]
        Subprocess = 96,
        [EnumMember]
        System = 97,
        [EnumMember]
        Unknown = 98,
        [EnumMember]
        WoflowBusinessRuleDecisionTable = 99,
        [EnumMember]
        Workflow = 100,
        // Member 007's LinkedServerService names.
        [EnumMember]
        MapProcess = 101,
        [EnumMember]
        BusinessCase = 102,
        [EnumMember]
        BusinessRuleProcess = 103,
        [EnumMember]
        CaseLifeCycle = 104,
        [EnumMember]
        CaseworkerMap = 105,
        [EnumMember]
        DecisionTableProcess = 106,
        [EnumMember]
        DigitalAssistantRule = 107,
        [EnumMember]
        ExternalDataRetrieval = 108,
        [EnumMember]
        Map = 109,
        [EnumMember]
        Skin = 110,
        [EnumMember]
        Static = 111,
        [EnumMember]
        SystemEvent = 112,
        [EnumMember]
        BPMProcess = 113,
        [EnumMember]
        Page = 114,
        [EnumMember]
        Script = 115,
        [EnumMember]
        Interface = 116,
        [EnumMember]
        Function = 117,
        [EnumMember]
        Human = 118,
        [EnumMember]
        ReusedEntity = 119,
        [EnumMember]
        ReusedHumanService = 120,
        [EnumMember]
        EmbeddedJob = 121,
        [EnumMember]
        TaskProcess = 122,
        [EnumMember]
        CompositeTaskProcess = 123,
        [EnumMember]
        TaskProcessRef = 124,
        [EnumMember]
        RuleCalendar = 125,
        [EnumMember]
        Sinhtml = 126,
        [EnumMember]
        JobInCase = 127,
    }
}
