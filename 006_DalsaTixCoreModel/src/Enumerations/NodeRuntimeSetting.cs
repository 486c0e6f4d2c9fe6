namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The bits of a node's runtime settings (a short) that the activity processor and the job
    /// evaluator test. The first bits are those of NodeRuntimeSettings.
    /// </summary>
    [System.Flags]
    public enum NodeRuntimeSetting : short
    {
        None = 0,
        HasStateOrigins = (short)NodeRuntimeSettings.HasStateOrigins,
        RaiseBusinessEvent = (short)NodeRuntimeSettings.HasEventMappings,
        EvaluateScore = (short)NodeRuntimeSettings.EvaluateScoreWhenActivityIsCompleted,
        BranchingRuleXorType = (short)NodeRuntimeSettings.BranchingRuleXorType,
        OnlyApplyAWROnSavedActivities = 32,
        OnlyApplyBranchingRuleOnSavedActivities = 64,
    }
}
