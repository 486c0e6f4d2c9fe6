/*
 * Enumerates the kinds of process components, as a data-contract enum. BusinessProcess through Job
 * (0 to 10) carry their own documented meanings. Each member after them either takes a new number
 * or aliases an earlier member; for example, Process, Normal, Maps and Parent all equal
 * BusinessProcess (0). So default(ProcessType) is BusinessProcess, not None, which is 49.
 */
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
        /// <summary>
        /// Job takes 10, the last value in the documented block. It is distinct from CaseJob (75),
        /// EmbeddedJob (121) and JobInCase (127).
        /// </summary>
        [EnumMember]
        Job = 10,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Activity = 11,
        [EnumMember]
        ActivityInitialized = 12,
        [EnumMember]
        Associated = 13,
        [EnumMember]
        Async = 14,
        [EnumMember]
        AutoAuto = 15,
        [EnumMember]
        AutoHuman = 16,
        [EnumMember]
        BPM_DA_RULE = 17,
        [EnumMember]
        BPM_DT_PROCESS = 18,
        [EnumMember]
        BPM_DT_RULE = 19,
        [EnumMember]
        BPM_FLOW_RULE = 20,
        [EnumMember]
        BpmDecisionTree = 21,
        /// <summary>
        /// Case and CaseMap both equal CaseDefinition (1). ToString on a value of 1 may therefore
        /// return any of the three names, and a switch can label only one of them.
        /// </summary>
        [EnumMember]
        Case = CaseDefinition,
        [EnumMember]
        CaseEscalation = 23,
        [EnumMember]
        CaseMap = CaseDefinition,
        [EnumMember]
        CaseProcess = 25,
        [EnumMember]
        CaseSynchronous = 26,
        [EnumMember]
        CreateNewJob = 27,
        [EnumMember]
        DT = 28,
        [EnumMember]
        DTBusinessRule = 29,
        [EnumMember]
        DatabaseRule = 30,
        [EnumMember]
        Decision = 31,
        [EnumMember]
        DecisionFlow = 32,
        /// <summary>
        /// DecisionMatrix and DecisionTableRule equal DecisionTable (8). ExecutableDecisionTable
        /// (35) and BusinessRuleDecisionTable (71) are separate values and never compare equal to
        /// DecisionTable.
        /// </summary>
        [EnumMember]
        DecisionMatrix = DecisionTable,
        [EnumMember]
        DecisionTableRule = DecisionTable,
        [EnumMember]
        ExecutableDecisionTable = 35,
        [EnumMember]
        Floater = 36,
        [EnumMember]
        Form = 37,
        [EnumMember]
        Generic = 38,
        [EnumMember]
        GlobalProcedure = 39,
        [EnumMember]
        GlobalProcess = 40,
        [EnumMember]
        HumanAuto = 41,
        [EnumMember]
        InitialProcess = 42,
        [EnumMember]
        Library = 43,
        [EnumMember]
        LocalProcedure = 44,
        /// <summary>
        /// MainProcess (45), Main (84) and Primary (88) are three distinct values, and none of them
        /// equals BusinessProcess.
        /// </summary>
        [EnumMember]
        MainProcess = 45,
        [EnumMember]
        MultiEntry = 46,
        [EnumMember]
        NestedCaseDefinition = 47,
        [EnumMember]
        NoProcess = 48,
        /// <summary>
        /// None is 49, not 0, so an unset ProcessType field holds BusinessProcess. A test for None
        /// only matches where None was assigned explicitly.
        /// </summary>
        [EnumMember]
        None = 49,
        [EnumMember]
        Normal = BusinessProcess,
        [EnumMember]
        Object = 51,
        [EnumMember]
        ObjectSynchronous = 52,
        [EnumMember]
        Partial = 53,
        [EnumMember]
        Procedure = 54,
        /// <summary>
        /// Process equals BusinessProcess (0). PROCESS below aliases Process, so it also resolves
        /// to 0.
        /// </summary>
        [EnumMember]
        Process = BusinessProcess,
        [EnumMember]
        Regular = 56,
        [EnumMember]
        ReintiatedProcess = 57,
        [EnumMember]
        Rule = 58,
        [EnumMember]
        SLA = 59,
        [EnumMember]
        SampleCase = 60,
        [EnumMember]
        Service = 61,
        [EnumMember]
        ServiceProcess = 62,
        [EnumMember]
        Standard = 63,
        [EnumMember]
        Template = 64,
        [EnumMember]
        Test = 65,
        [EnumMember]
        TransitionRule = 66,
        [EnumMember]
        UserInterfaceView = 67,
        [EnumMember]
        Utility = 68,
        [EnumMember]
        AdaptiveCaseMangement = 69,
        [EnumMember]
        Ancestor = 70,
        [EnumMember]
        BusinessRuleDecisionTable = 71,
        /// <summary>
        /// CUSTOM_SERVICE equals CustomService (6), and Calculation below equals BusinessRule (5).
        /// </summary>
        [EnumMember]
        CUSTOM_SERVICE = CustomService,
        [EnumMember]
        Calculation = BusinessRule,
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
        /// <summary>
        /// IntelligentAutomationAiRuleEditor equals DigitalAssistant (9), as does
        /// DigitalAssistantRule further down, so all three compare equal.
        /// </summary>
        [EnumMember]
        IntelligentAutomationAiRuleEditor = DigitalAssistant,
        [EnumMember]
        Invoice = 83,
        [EnumMember]
        Main = 84,
        [EnumMember]
        Maps = BusinessProcess,
        [EnumMember]
        New = 86,
        [EnumMember]
        PROCESS = Process,
        [EnumMember]
        Parent = BusinessProcess,
        [EnumMember]
        Primary = 88,
        [EnumMember]
        Production = 89,
        [EnumMember]
        QuickCapture = 90,
        /// <summary>
        /// RULE aliases Rule (58), a value of its own that does not equal BusinessRule (5).
        /// </summary>
        [EnumMember]
        RULE = Rule,
        [EnumMember]
        Reference = 91,
        [EnumMember]
        ReviewAndAdjustment = 92,
        [EnumMember]
        RoutingRule = 93,
        [EnumMember]
        SharedInstance = 94,
        /// <summary>
        /// SubProcess (95) and Subprocess (96) differ only in case but hold different values. Names
        /// must be matched with exact casing, since a case-insensitive parse cannot be relied on to
        /// pick the intended member.
        /// </summary>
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
        DigitalAssistantRule = DigitalAssistant,
        [EnumMember]
        ExternalDataRetrieval = 108,
        /// <summary>
        /// Map (109) is distinct from Maps, which aliases BusinessProcess (0), and from MapProcess
        /// (101).
        /// </summary>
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
        /// <summary>
        /// JobInCase takes 127, the highest value. A new member needs a number not already used, or
        /// it silently becomes an alias of the member that holds that number.
        /// </summary>
        [EnumMember]
        JobInCase = 127,
    }
}
