namespace DalsaTix.Core.Model.States
{
    /// <summary>
    /// Automation states of a process.
    /// </summary>
    public static class AutomationState
    {
        /// <summary>
        /// Scope of a state (State.Scope): states of a global process are process scoped, the others case scoped.
        /// </summary>
        public enum StateScope
        {
            Process = 0,
            Case = 1,
        }
    }
}
