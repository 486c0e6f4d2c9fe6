using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// Times of one task in the extraction process.
    /// </summary>
    [DataContract]
    public class TaskMetrics
    {
        private Stopwatch _extractionProcessWatch;

        /// <summary>ID of the extraction process that ran the task.</summary>
        [DataMember]
        public int UsedExtractionProcess { get; set; }

        [DataMember]
        public TimeSpan TimeInExtractionProcess { get; set; }

        /// <summary>Number of documents the task ran on.</summary>
        [DataMember]
        public int DocumentCount { get; set; }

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
            if (_extractionProcessWatch == null)
                return;

            _extractionProcessWatch.Stop();
            TimeInExtractionProcess += _extractionProcessWatch.Elapsed;
            _extractionProcessWatch = null;
        }

        public void AddDocumentMetrics()
        {
            DocumentCount++;
        }
    }
}
