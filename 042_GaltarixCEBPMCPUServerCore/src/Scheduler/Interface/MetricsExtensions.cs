using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// The measurements of one task travel with it as a list: the server starts the list when it
    /// creates the task, the extraction process records into its task metrics, and the server stops
    /// it when the task comes back, which gives the whole time the task spent away.
    /// </summary>
    public static class MetricsExtensions
    {
        public static List<IMetrics> StartNew()
        {
            return new List<IMetrics> { new TaskMetrics { StartedAt = DateTime.Now } };
        }

        public static void Stop(this IList<IMetrics> metrics)
        {
            foreach (TaskMetrics taskMetrics in metrics.OfType<TaskMetrics>())
            {
                taskMetrics.TimeInScheduler = DateTime.Now - taskMetrics.StartedAt;
            }
        }

        public static void SetUsedExtractionProcess(this IList<IMetrics> metrics, int processId)
        {
            GetTaskMetrics(metrics).SetUsedExtractionProcess(processId);
        }

        public static void StartExtractionProcess(this IList<IMetrics> metrics)
        {
            GetTaskMetrics(metrics).StartExtractionProcess();
        }

        public static void EndExtractionProcess(this IList<IMetrics> metrics)
        {
            GetTaskMetrics(metrics).EndExtractionProcess();
        }

        public static void AddDocumentMetrics(this IList<IMetrics> metrics)
        {
            GetTaskMetrics(metrics).AddDocumentMetrics();
        }

        /// <summary>
        /// The task metrics of the list; a list without one gets one.
        /// </summary>
        private static TaskMetrics GetTaskMetrics(IList<IMetrics> metrics)
        {
            TaskMetrics taskMetrics = metrics.OfType<TaskMetrics>().FirstOrDefault();
            if (taskMetrics == null)
            {
                taskMetrics = new TaskMetrics { StartedAt = DateTime.Now };
                metrics.Add(taskMetrics);
            }
            return taskMetrics;
        }
    }
}
