namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represent the Job type of the Live Job
    /// </summary>
    [DataContract]
    public enum JobType
    {
        /// <summary>
        /// NormalJob is 0, so an unset JobType reads as NormalJob.
        /// </summary>
        [EnumMember]
        [Description("Normal Job")]
        NormalJob = 0,
        [EnumMember]
        [Description("Case Instance")]
        CaseInstance = 1,
        [EnumMember]
        [Description("Associated Job")]
        AssociatedJob = 2,
        [EnumMember]
        [Description("Sub Job")]
        SubJob = 3,
        [EnumMember]
        [Description("Business Rule")]
        BusinessRule = 4,
        // Members the repositories (017, 037, 054) name.
        BOJob = 5,
        BUSINESSPROCESS = 6,
        BusinessException = 7,
        BusinessRuleJob = 8,
        CASE = 9,
        Case = CaseInstance,
        CaseJob = CaseInstance,
        Child = 12,
        ChildOfEmbeddedProcess = 13,
        CustomActivity = 14,
        Escalation = 15,
        FailOverride = 16,
        Fragment = 17,
        Helper = 18,
        Job = 19,
        Live = 20,
        ManualJob = 21,
        Map = 22,
        Model = 23,
        Normal = 24,
        Parallel = 25,
        Parent = 26,
        Phantom = 27,
        Special = 28,
        Stage = 29,
        Standard = 30,
        Subprocess = 32,
        TestCase = 33,
        XPath = 34,
        [EnumMember]
        Advanced = 35,
        [EnumMember]
        Associated = 36,
        [EnumMember]
        AutomaticJob = 37,
        [EnumMember]
        CaseFragment = 38,
        [EnumMember]
        CaseProcess = 39,
        [EnumMember]
        Embedded = 40,
        [EnumMember]
        EmbeddedProcess = 41,
        [EnumMember]
        Primary = 42,
        [EnumMember]
        PrimaryProcess = 43,
        [EnumMember]
        PseudoStage = 44,
        [EnumMember]
        StandardJob = 45,
        [EnumMember]
        UserJob = 46,
        [EnumMember]
        WorkflowJobInCaseProcess = 47,
        [EnumMember]
        Workitem = 48,
        [EnumMember]
        RESOURCE = 49,
        // Members 007's LinkedServerService names: how received documents start jobs.
        [EnumMember]
        SingleJob = 50,
        [EnumMember]
        NewCase = 51,
        [EnumMember]
        MultipleJobs = 52,
        [EnumMember]
        ServerJob = 53,
        [EnumMember]
        TRIGGER_JOB = 54,
    }
}
