/*
 * Collects the timings and counts of one task. MetricsExtensions finds this object in a task's
 * Metrics list and calls its methods, and the data members travel with the task back to the
 * server. Time in the extraction process is measured with a stopwatch started and ended in pairs.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// Times of one task in the extraction process.
    /// </summary>
    [DataContract]
    public class TaskMetrics : IMetrics
    {
        /// <summary>
        /// Not a data member, so a running measurement does not travel: start and end must be
        /// called on the same object; null between pairs.
        /// </summary>
        private Stopwatch _extractionProcessWatch;

        /// <summary>ID of the extraction process that ran the task.</summary>
        [DataMember]
        public int UsedExtractionProcess { get; set; }

        [DataMember]
        public TimeSpan TimeInExtractionProcess { get; set; }

        /// <summary>Number of documents the task ran on.</summary>
        [DataMember]
        public int DocumentCount { get; set; }

        [DataMember]
        public DateTime StartedAt { get; set; }

        [DataMember]
        public TimeSpan ProjectLoadingTime { get; set; }

        [DataMember]
        public bool ProjectReloaded { get; set; }

        [DataMember]
        public int UsedPartition { get; set; }

        [DataMember]
        public TimeSpan TimeInScheduler { get; set; }

        [DataMember]
        public TimeSpan TimeInSeparation { get; set; }

        [DataMember]
        public TimeSpan TimeInClassification { get; set; }

        [DataMember]
        public TimeSpan TimeInExtraction { get; set; }

        [DataMember]
        public TimeSpan TimeInOcr { get; set; }

        [DataMember]
        public TimeSpan TimeInPdfGeneration { get; set; }

        public void SetUsedExtractionProcess(int processId)
        {
            UsedExtractionProcess = processId;
        }

        public void StartExtractionProcess()
        {
            _extractionProcessWatch = Stopwatch.StartNew();
        }

        public void EndExtractionProcess()
        {
            // An end without a matching start leaves the total unchanged.
            if (_extractionProcessWatch == null)
                return;

            _extractionProcessWatch.Stop();
            // Adds rather than replaces, so several runs sum: 2 s and then 3 s give 5 s.
            TimeInExtractionProcess += _extractionProcessWatch.Elapsed;
            _extractionProcessWatch = null;
        }

        public void AddDocumentMetrics()
        {
            DocumentCount++;
        }
    }
}
