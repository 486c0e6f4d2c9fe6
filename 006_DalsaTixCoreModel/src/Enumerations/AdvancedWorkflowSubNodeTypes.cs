namespace DalsaTix.Core.Model.Enumerations
{
    using System;

    /// <summary>
    /// Bits of a live activity's UseAdvancedWorkflowRules value.
    /// </summary>
    [Flags]
    public enum AdvancedWorkflowSubNodeTypes
    {
        None = 0,

        /// <summary>
        /// The activity runs job simulation content (bit 16, as JobBreakpointCollection tests it).
        /// </summary>
        JobSimulationContent = 16,
    }
}
