/*
 * Represents a queued unit of background work as a data contract, holding its type, timing, retry
 * and tenant details and a payload stored as XML. Assigning TaskType also recomputes SystemLevel
 * and the taken timeout, so both constructors and Initialize pass the type through that setter.
 * The first constructor derives the due time from a base time plus a wait and keeps only the hour
 * and minute of an optional daily operating window. UpdateDueDateForOperatingTime later moves the
 * due time into that window. LogWorkerTasks writes a one-line debug summary of a task collection,
 * keyed by the calling method's name.
 */
namespace DalsaTix.Core.Model.Server
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Tenants;

    /// <summary>
    ///     Data contract for worker tasks
    /// </summary>
    [DataContract]
    public class WorkerTask
    {
        private WorkerTaskType taskType;
        /// <summary>
        /// When set by the constructor, this carries only a time of day, with the date fixed at
        /// 1900-01-01 and seconds dropped.
        /// </summary>
        private DateTime? operatingStartTime;
        private DateTime? operatingEndTime;

        public WorkerTask()
        {
            Initialize();
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Endtime", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        public WorkerTask(WorkerTaskType taskType, TimeSpan waitTime = new TimeSpan(), DateTime? currentTime = null, DateTime? operatingStartTime = null, DateTime? operatingEndtime = null)
        {
            this.Identity = new WorkerTaskIdentity();
            this.Status = WorkerTaskStatus.Active;
            this.TaskType = taskType;
            if (!currentTime.HasValue)
            {
                currentTime = DateTime.Now;
            }
            // For example, a base time of 10:00:00 and a wait of 90 seconds give a due time of
            // 10:01:30 and an interval of 90. The cast truncates fractional seconds, so a wait of
            // 90.7 seconds still records an interval of 90.
            this.DueDateTime = currentTime.Value + waitTime;
            this.CreatedDateTime = currentTime.Value;
            this.IntervalPeriodInSeconds = (int)waitTime.TotalSeconds;
            this.TakenTimeoutPeriodInSeconds = this.GetTimeoutPeriod();
            this.StartDateTime = null;
            this.Active = true;
            if (operatingStartTime != null)
            {
                // Both window bounds are normalized to the same date, so later comparisons between
                // them depend only on the hour and minute.
                this.OperatingStartTime = new DateTime(1900, 1, 1, operatingStartTime.Value.Hour, operatingStartTime.Value.Minute, 0);
            }
            if (operatingEndtime != null)
            {
                this.OperatingEndTime = new DateTime(1900, 1, 1, operatingEndtime.Value.Hour, operatingEndtime.Value.Minute, 0);
            }
            this.ExecutionStartedTime = null;
        }

        /// <summary>
        /// Builds a task that is due at once and does not repeat, with the payload serialized to
        /// XML so it can travel inside the contract.
        /// </summary>
        public WorkerTask(WorkerTaskType taskType, object data)
        {
            this.Identity = new WorkerTaskIdentity();
            this.Status = WorkerTaskStatus.Active;
            this.TaskType = taskType;
            this.DueDateTime = DateTime.Now;
            this.CreatedDateTime = DateTime.Now;
            this.DataXML = XmlConverter.ConvertToXml(data);
            this.TakenTimeoutPeriodInSeconds = this.GetTimeoutPeriod();
            this.IntervalPeriodInSeconds = 0;
            this.StartDateTime = null;
            this.Active = true;
            this.ExecutionStartedTime = null;
        }

        [DataMember]
        public WorkerTaskIdentity Identity { get; set; }

        [DataMember]
        public bool IsInMemoryTask { get; set; }

        [DataMember]
        public WorkerTaskType TaskType
        {
            get
            {
                return this.taskType;
            }

            set
            {
                // Setting the type first lets SetSystemLevel classify the new value; the timeout
                // is then refreshed to the fixed 300 seconds.
                this.taskType = value;
                this.SetSystemLevel();
                this.TakenTimeoutPeriodInSeconds = this.GetTimeoutPeriod();
            }
        }

        [DataMember]
        public DateTime? OperatingStartTime
        {
            get
            {
                return this.operatingStartTime;
            }

            set
            {
                this.operatingStartTime = value;
            }
        }

        [DataMember]
        public DateTime? OperatingEndTime
        {
            get { return this.operatingEndTime; }
            set { this.operatingEndTime = value; }
        }

        [DataMember]
        public WorkerTaskStatus Status { get; set; }

        [DataMember]
        public bool SystemLevel { get; set; }

        [DataMember]
        public int TakenTimeoutPeriodInSeconds { get; set; }

        [DataMember]
        public TenantIdentity TenantIdentity { get; set; }

        [DataMember]
        public DeploymentType DeploymentType { get; set; }

        [DataMember]
        public string Deployment { get; set; }

        [DataMember]
        public string DataXML { get; set; }

        [DataMember]
        public DateTime CreatedDateTime { get; set; }

        [DataMember]
        public DateTime DueDateTime { get; set; }

        [DataMember]
        public DateTime? TakenDateTime { get; set; }

        [DataMember]
        public int IntervalPeriodInSeconds { get; set; }

        [DataMember]
        public DateTime? StartDateTime { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public string EnvironmentName { get; set; }

        [DataMember]
        public short RetryCount { get; set; }

        [DataMember]
        public bool FromIntegrationServer { get; set; }

        [DataMember]
        public DateTime? ExecutionStartedTime { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public DateTime? FailedDateTime { get; set; }

        /// <summary>
        /// Rebuilds the payload from DataXML; the type passed in must match the type the payload
        /// was built from in the constructor.
        /// </summary>
        public object GetDataAsObject(Type dataType)
        {
            return XmlConverter.ConvertFromXml(this.DataXML, dataType);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        public static void LogWorkerTasks(WorkerTaskCollection workerTasks, string additionalMethodTag)
        {
            if (Logger.IsLogConfigured)
            {
                if (workerTasks != null)
                {
                    if (workerTasks.Count > 0)
                    {
                        // Frame 0 is this method, so frame 1 is its caller. If the caller is
                        // Worker.Poll and the tag is T, the log line begins "Worker.Poll_T:".
                        StackTrace st = new StackTrace();
                        var sf = st.GetFrame(1);
                        MethodBase mb = sf.GetMethod();
                        var key = mb.ReflectedType.Name + "." + mb.Name + "_" + additionalMethodTag;
                        string log = string.Empty;
                        // Each task adds "tenantCode-" when a tenant is present, then "type,id,";
                        // the line therefore ends with a trailing comma.
                        foreach (var item in workerTasks)
                        {
                            if (item.TenantIdentity != null)
                            {
                                log += item.TenantIdentity.Code + "-";
                            }
                            log += item.TaskType.ToString() + "," + item.Identity.Id + ",";
                        }
                        Logger.LogMessage(key + ":" + log, LogCategory.Debug);
                    }
                }
            }
        }

        /// <summary>
        /// Does not read the instance. This list matches the one in SetSystemLevel.
        /// </summary>
        public bool IsSystemLevelTask(WorkerTaskType workerTaskType)
        {
            bool systemLevelTask = true;

            switch (workerTaskType)
            {
                case WorkerTaskType.CreateExceptionTask:
                case WorkerTaskType.CreateJobTask:
                case WorkerTaskType.ProcessActivityTask:
                case WorkerTaskType.ArchiveJobTask:
                case WorkerTaskType.ProcessStateActionTask:
                case WorkerTaskType.CreateJobExceptionTask:
                case WorkerTaskType.CaptureBatchTask:
                case WorkerTaskType.EvaluateJobTask:
                case WorkerTaskType.ActivateSuspendedJobsTask:
                case WorkerTaskType.DeleteCaptureBinaryTask:
                case WorkerTaskType.DirectIngestTask:
                case WorkerTaskType.DeArchiveJobTask:
                case WorkerTaskType.GenerativeAIItemTask:
                    systemLevelTask = false;
                    break;
                default:
                    systemLevelTask = true;
                    break;
            }
            return systemLevelTask;
        }

        /// <summary>
        /// Has no effect unless both window bounds are set.
        /// </summary>
        public void UpdateDueDateForOperatingTime()
        {
            if (this.OperatingStartTime.HasValue)
            {
                if (this.OperatingEndTime.HasValue)
                {
                    // This branch handles a window within one day, such as 08:00 to 18:00. Because
                    // the constructor gives both bounds the same date, this comparison is by time
                    // of day.
                    if (this.OperatingStartTime.Value < this.OperatingEndTime.Value)
                    {
                        if (this.DueDateTime.TimeOfDay > this.OperatingEndTime.Value.TimeOfDay || this.DueDateTime.TimeOfDay < this.OperatingStartTime.Value.TimeOfDay)
                        {
                            // A due time of 06:00 moves to 08:00 on the same day, while a due time
                            // of 19:30 is after the window and moves to 08:00 on the next day. The
                            // seconds are cleared in both cases.
                            if (this.DueDateTime.TimeOfDay <= this.OperatingStartTime.Value.TimeOfDay)
                            {
                                this.DueDateTime = new DateTime(this.DueDateTime.Year, this.DueDateTime.Month, this.DueDateTime.Day, this.OperatingStartTime.Value.Hour, this.OperatingStartTime.Value.Minute, 0, 0);
                            }
                            else
                            {
                                this.DueDateTime = this.DueDateTime.AddDays(1);
                                this.DueDateTime = new DateTime(this.DueDateTime.Year, this.DueDateTime.Month, this.DueDateTime.Day, this.OperatingStartTime.Value.Hour, this.OperatingStartTime.Value.Minute, 0, 0);
                            }
                        }
                    }
                    else if (this.DueDateTime.TimeOfDay < this.OperatingStartTime.Value.TimeOfDay && this.DueDateTime.TimeOfDay > this.OperatingEndTime.Value.TimeOfDay)
                    {
                        this.DueDateTime = new DateTime(this.DueDateTime.Year, this.DueDateTime.Month, this.DueDateTime.Day, this.OperatingStartTime.Value.Hour, this.OperatingStartTime.Value.Minute, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for the terminate, archive, de-archive and evaluate job task types,
        /// and false for all others.
        /// </summary>
        public bool CheckForDuplicateTasks()
        {
            if (taskType == WorkerTaskType.TerminateJobTask || taskType == WorkerTaskType.ArchiveJobTask || taskType == WorkerTaskType.DeArchiveJobTask || taskType == WorkerTaskType.EvaluateJobTask)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Shared by the parameterless constructor and deserialization. The default type is not in
        /// the SetSystemLevel list, so a default task is system-level.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new WorkerTaskIdentity();
            this.Status = WorkerTaskStatus.Active;
            this.DueDateTime = DateTime.Now;
            this.CreatedDateTime = DateTime.Now;
            this.TaskType = WorkerTaskType.ArchiveJobsSystemTask;
            this.TakenTimeoutPeriodInSeconds = this.GetTimeoutPeriod();
            this.IntervalPeriodInSeconds = 0;
            this.StartDateTime = null;
            this.Active = true;
            this.IsInMemoryTask = false;
            this.RetryCount = 0;
            this.ExecutionStartedTime = null;
        }

        /// <summary>
        /// The serializer skips constructors, so this sets defaults for any member absent from the
        /// incoming data before the stored values are applied.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// This list must stay identical to the one in IsSystemLevelTask; otherwise the stored flag
        /// and the static check would disagree for the same type.
        /// </summary>
        private void SetSystemLevel()
        {
            switch (this.TaskType)
            {
                case WorkerTaskType.CreateExceptionTask:
                case WorkerTaskType.CreateJobTask:
                case WorkerTaskType.ProcessActivityTask:
                case WorkerTaskType.ArchiveJobTask:
                case WorkerTaskType.ProcessStateActionTask:
                case WorkerTaskType.CreateJobExceptionTask:
                case WorkerTaskType.CaptureBatchTask:
                case WorkerTaskType.EvaluateJobTask:
                case WorkerTaskType.ActivateSuspendedJobsTask:
                case WorkerTaskType.DeleteCaptureBinaryTask:
                case WorkerTaskType.DirectIngestTask:
                case WorkerTaskType.DeArchiveJobTask:
                case WorkerTaskType.GenerativeAIItemTask:
                    this.SystemLevel = false;
                    break;
                default:
                    this.SystemLevel = true;
                    break;
            }
        }

        /// <summary>
        /// Returns a constant 300 seconds, independent of the task type.
        /// </summary>
        private int GetTimeoutPeriod()
        {
            return 300;
        }
    }
}
