namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Not marked DataContract, unlike the test enums beside it. Execute is 0 and is the default.
    /// </summary>
    public enum TestActivityExecutionMode
    {
        /// <summary>
        /// Default mode. Control will be in the hands of automatic activity in order to "Run To" a task.
        /// </summary>
        Execute = 0,

        /// <summary>
        /// Skip executing task. Pause automatic activity execution after current node execution.
        /// </summary>
        SkipExecution = 1,
        RunActivity = 2,
        RunAutomation = Execute,
    }
}
