/*
 * Classifies a job as a normal job, case instance, associated job, sub-job or business rule, with
 * display descriptions for these first five. Later names either add new numbered kinds or are
 * aliases of the first five, so one job kind can appear under several names.
 */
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
        /// NormalJob is 0 and the default. Normal, Standard, Primary and UserJob are aliases of it.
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
        [EnumMember]
        BOJob = 5,
        [EnumMember]
        BUSINESSPROCESS = 6,
        [EnumMember]
        BusinessException = 7,
        [EnumMember]
        BusinessRuleJob = BusinessRule,
        /// <summary>
        /// CASE is 9 and Case is 1. The names differ only in letter case, so only a case-sensitive
        /// name match tells them apart.
        /// </summary>
        [EnumMember]
        CASE = 9,
        [EnumMember]
        Case = CaseInstance,
        [EnumMember]
        CaseJob = CaseInstance,
        [EnumMember]
        Child = 12,
        [EnumMember]
        ChildOfEmbeddedProcess = 13,
        [EnumMember]
        CustomActivity = 14,
        [EnumMember]
        Escalation = 15,
        [EnumMember]
        FailOverride = 16,
        /// <summary>
        /// Fragment and CaseFragment equal AssociatedJob, 2.
        /// </summary>
        [EnumMember]
        Fragment = AssociatedJob,
        [EnumMember]
        Helper = 18,
        [EnumMember]
        Job = 19,
        [EnumMember]
        Live = 20,
        [EnumMember]
        ManualJob = 21,
        [EnumMember]
        Map = 22,
        [EnumMember]
        Model = CaseInstance,
        [EnumMember]
        Normal = NormalJob,
        [EnumMember]
        Parallel = 25,
        [EnumMember]
        Parent = 26,
        [EnumMember]
        Phantom = 27,
        [EnumMember]
        Special = 28,
        [EnumMember]
        Stage = 29,
        [EnumMember]
        Standard = NormalJob,
        /// <summary>
        /// Subprocess equals SubJob, 3.
        /// </summary>
        [EnumMember]
        Subprocess = SubJob,
        [EnumMember]
        TestCase = 33,
        [EnumMember]
        XPath = 34,
        [EnumMember]
        Advanced = 35,
        /// <summary>
        /// Associated equals CaseInstance, 1, as do Case, CaseJob and Model. It does not equal
        /// AssociatedJob, which is 2.
        /// </summary>
        [EnumMember]
        Associated = CaseInstance,
        [EnumMember]
        AutomaticJob = 37,
        [EnumMember]
        CaseFragment = AssociatedJob,
        [EnumMember]
        CaseProcess = 39,
        [EnumMember]
        Embedded = 40,
        [EnumMember]
        EmbeddedProcess = 41,
        [EnumMember]
        Primary = NormalJob,
        [EnumMember]
        PrimaryProcess = 43,
        [EnumMember]
        PseudoStage = 44,
        /// <summary>
        /// StandardJob is 45, a separate value from Standard, which is 0.
        /// </summary>
        [EnumMember]
        StandardJob = 45,
        [EnumMember]
        UserJob = NormalJob,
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
