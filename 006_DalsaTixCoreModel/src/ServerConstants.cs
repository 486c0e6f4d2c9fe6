namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Constants of the server model: the data contract namespace of form templates and the
    /// columns a new job list or work queue query shows by default (the columns that
    /// QueryData.BuildQueryColumns gives widths for).
    /// </summary>
    public static class ServerConstants
    {
        public const string TemplateNamespace = CoreNamespace.CoreDataContractNamespace;

        public static readonly string[] JobListQueryDefaultColumns =
        {
            "JobSLA", "ProcessName", "ExpectedDuration", "Creator", "Priority", "Status", "Version", "Actions", "JobID",
            "CreationTime", "State", "SuportingInfo", "Owner", "CompletionTime", "CaseReference", "StatePercentage", "Type",
            "Score", "StartDate", "SuspendReason"
        };

        public static readonly string[] WorkQueueQueryDefaultColumns =
        {
            "ActivitySlaStatus", "NodeName", "JobId", "ProcessName", "Version", "Priority", "DueDate", "ResourceName",
            "JobSlaStatus", "JobState", "CustomData", "HelpText", "CaseReference", "Actions", "PendingTime"
        };

        /// <summary>The columns of a quick app's job list query.</summary>
        public static readonly string[] JobListQuickAppQueryDefaultColumns = { "JobSLA", "ProcessName", "ExpectedDuration", "Status" };

        /// <summary>The columns of a quick app's work queue query.</summary>
        public static readonly string[] WorkQueueQuickAppQueryDefaultColumns = { "ActivitySlaStatus", "NodeName", "ProcessName", "DueDate", "ResourceName" };
    }
}
