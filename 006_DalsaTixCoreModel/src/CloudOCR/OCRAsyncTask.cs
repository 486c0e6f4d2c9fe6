using System;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// Holds the last run times of the OCR async tasks.
    /// </summary>
    public class OCRAsyncTask
    {
        /// <summary>
        /// Last run date time for Reset Task.
        /// </summary>
        public DateTime OcrAsyncProcessingResetLastRun { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Last run date time for DeleteResult Task.
        /// </summary>
        public DateTime OcrAsyncResultsDeleteTasksIntervalLastRun { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Last run date time for MetricRecord Task.
        /// </summary>
        public DateTime RecordOutstandingTasksIntervalLastRun { get; set; } = DateTime.MinValue;
    }
}
