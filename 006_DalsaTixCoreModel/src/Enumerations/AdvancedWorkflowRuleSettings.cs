namespace DalsaTix.Core.Model.Enumerations
{
    using System;
    using System.Runtime.Serialization;


    /// <summary>
    /// Enum of <see cref="AdvancedWorkflowRuleSettings"/>
    /// </summary>
    [DataContract]
    [Flags]
    public enum AdvancedWorkflowRuleSettings
    {
        /// <summary>Calculation engine defaults used</summary>
        [EnumMember]
        None = 0,

        /// <summary>Node properties such as allocation bias applied to jobs in addition to first-found allocation policy.</summary>
        [EnumMember]
        UseResourceSettings = 1 << 0,

        /// <summary>Exit condition is respected.</summary>
        [EnumMember]
        UseExitCondition = 1 << 1,

        /// <summary>Sets user field of event queue for other nodes to avoid.</summary>
        [EnumMember]
        UseExcludedResources = 1 << 2,

        /// <summary>Set, by default, that a sequential node allocates its PEP.</summary>
        [EnumMember]
        SeqActivityAssignment = 1 << 3,

        /// <summary>Causes the concurrent node allocation engine to barge.</summary>
        [EnumMember]
        ConcurActivityAccess = 1 << 4,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        LiveActivityAssignedAllResourceId = UseExcludedResources,
    }
}
