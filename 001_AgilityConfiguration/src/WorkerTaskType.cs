namespace Agility.Configuration
{
    /// <summary>
    /// Specifies the task type of the worker enumeration(task should be sorted according to hierarchy)
    /// </summary>
    public enum WorkerTaskType
    {
        /// <summary>
        /// Specifies the archive job task type of the worker enumeration
        /// </summary>
        ArchiveJobTask = 0,

        /// <summary>
        /// Specifies the evaluate job task type of the worker enumeration
        /// </summary>
        EvaluateJobTask = 1,

        /// <summary>
        /// Specifies the create exception task type of the worker enumeration
        /// </summary>
        CreateExceptionTask = 2,

        /// <summary>
        /// Specifies the create job task type of the worker enumeration
        /// </summary>
        CreateJobTask = 3,

        /// <summary>
        /// Specifies the ingest system task type of the worker enumeration
        /// </summary>
        IngestSystemTask = 4,

        /// <summary>
        /// Specifies the process state action task type of the worker enumeration
        /// </summary>
        ProcessStateActionTask = 5,

        /// <summary>
        /// Specifies the caputure batch task type of the worker enumeration
        /// </summary>
        CaptureBatchTask = 6,

        /// <summary>
        /// Specifies the Delete Item of the worker enumeration
        /// </summary>
        DeleteItemTask = 7
    }
}
