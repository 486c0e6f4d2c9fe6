namespace DalsaTix.Core.Model.EmbeddedProcesses
{
    /// <summary>
    /// Actions an ended embedded process is marked with (EmbeddedProcessInfo.Action).
    /// </summary>
    public static class EmbeddedProcessAction
    {
        /// <summary>
        /// The embedded process still has active activities: remove them.
        /// </summary>
        public const short Remove = (short)Enumerations.EmbeddedProcessStatus.EmbeddedProcessPendingCompletion;

        /// <summary>
        /// The embedded process has no active activities: delete it.
        /// </summary>
        public const short Delete = (short)Enumerations.EmbeddedProcessStatus.EmbeddedProcessRemoved;
    }
}
