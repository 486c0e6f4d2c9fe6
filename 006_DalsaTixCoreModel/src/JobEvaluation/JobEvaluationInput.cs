/*
 * Carries the inputs of one job evaluation and converts them to and from an XML worker-task
 * string. Serialize writes the object with SharpSerializer in binary form, Base64-encodes the
 * bytes and stores them as the TaskData of a JobEvaluationWorkerTask, which XmlSerializer then
 * turns into XML. Deserialize reverses that path on an existing instance. When the XML root is not
 * a worker task, it reads the XML as a plain JobEvaluationInput instead. Both routes end in a
 * SetEvaluationData overload that copies values into this instance, while Initialize fills null
 * references with empty objects.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using Polenter.Serialization;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.JobEvaluation
{
    /// <summary>
    /// Envelope whose TaskData holds the Base64 text of a SharpSerializer payload; the
    /// parameterless constructor lets XmlSerializer create it when reading the envelope back.
    /// </summary>
    [Serializable]
    [DataContract]
    public class JobEvaluationWorkerTask
    {
        #region Member Definitions

        private string taskData;
        #endregion Member Definitions

        #region Constructor Logic

        public JobEvaluationWorkerTask()
        {
        }

        /// <summary>
        /// The argument is stored as is; Serialize passes its Base64 text here.
        /// </summary>
        public JobEvaluationWorkerTask(string stream)
        {
            this.taskData = stream;
        }

        #endregion Constructor Logic

        #region Public Properties

        [DataMember]
        public string TaskData
        {
            get { return this.taskData; }
            set { this.taskData = value; }
        }
        #endregion Public Properties
    }

    /// <summary>
    /// Deserialize moves values in only through SetEvaluationData, so a new public property must
    /// also be copied there or it is lost on the worker-task route.
    /// </summary>
    [DataContract]
    public class JobEvaluationInput
    {
        #region Member Definitions

        private Job job = null;

        /// <summary>
        /// Unlike the other references this starts non-null, so even an instance whose constructor
        /// skips Initialize has a Process unless null is assigned.
        /// </summary>
        private ProcessIdentity process = new ProcessIdentity();

        private JobActivityIdentity lastExecutedActivity = null;

        private ResourceIdentity resource = null;

        private bool newJob = false;

        private bool lockActivitiesByDefault = false;

        private short useAdvancedWorkflowRules;

        private ActivityEvaluationData activityEvaluationData;

        private bool evaluateAfterProcessingActivity = false;

        private int retryCount = 0;

        /// <summary>
        /// Neither constructor sets the two status fields; they are filled only through their
        /// properties or by deserialization.
        /// </summary>
        private JobStatus previousJobStatus;

        private JobStatus newJobStatus;

        #endregion Member Definitions

        #region Contructor

        public JobEvaluationInput()
        {
            Initialize();
        }

        /// <summary>
        /// Assigns every argument through its property and then calls Initialize, so null Job,
        /// Resource, ActivityEvaluationData or Process arguments become empty objects while a null
        /// activity stays null; Initialize also forces ReevaluationMode to false.
        /// </summary>
        public JobEvaluationInput(Job jobData, ProcessIdentity processIdentity, JobActivityIdentity activity, ResourceIdentity performingResource, bool createNewJob, bool lockActivities, short advancedWorkflowRulesSetting, ActivityEvaluationData evaluationInput, bool evaluationAfterProcessingActivity, int maxRetryCount)
        {
            this.Job = jobData;
            this.LastExecutedActivity = activity;
            this.Resource = performingResource;
            this.NewJob = createNewJob;
            this.LockActivitiesByDefault = lockActivities;
            this.UseAdvancedWorkflowRules = advancedWorkflowRulesSetting;
            this.ActivityEvaluationData = evaluationInput;
            this.Process = processIdentity;
            this.EvaluateAfterProcessingActivity = evaluationAfterProcessingActivity;
            this.RetryCount = maxRetryCount;
            this.Initialize();
        }

        /// <summary>
        /// Does not call Initialize: null arguments stay null, RetryCount stays 0 and
        /// EvaluateAfterProcessingActivity stays false, and only JobTestDebugInput is given a fresh
        /// object here.
        /// </summary>
        public JobEvaluationInput(Job jobData, ProcessIdentity processIdentity, JobActivityIdentity activity, ResourceIdentity performingResource, bool createNewJob, bool lockActivities, short advancedWorkflowRulesSetting, ActivityEvaluationData evaluationInput, bool syncNode = false)
        {
            this.Job = jobData;
            this.LastExecutedActivity = activity;
            this.Resource = performingResource;
            this.NewJob = createNewJob;
            this.LockActivitiesByDefault = lockActivities;
            this.UseAdvancedWorkflowRules = advancedWorkflowRulesSetting;
            this.ActivityEvaluationData = evaluationInput;
            this.Process = processIdentity;
            this.JobTestDebugInput = new JobTestDebugInput();
            this.SyncNode = syncNode;
        }

        #endregion

        #region Comman Public Properties

        [DataMember]
        public Job Job
        {
            get { return job; }
            set { job = value; }
        }

        [DataMember]
        public JobActivityIdentity LastExecutedActivity
        {
            get { return lastExecutedActivity; }
            set { lastExecutedActivity = value; }
        }

        [DataMember]
        public ResourceIdentity Resource
        {
            get { return resource; }
            set { resource = value; }
        }

        [DataMember]
        public bool NewJob
        {
            get { return newJob; }
            set { newJob = value; }
        }

        [DataMember]
        public bool LockActivitiesByDefault
        {
            get { return lockActivitiesByDefault; }
            set { lockActivitiesByDefault = value; }
        }

        [DataMember]
        public short UseAdvancedWorkflowRules
        {
            get { return useAdvancedWorkflowRules; }
            set { useAdvancedWorkflowRules = value; }
        }

        [DataMember]
        public ActivityEvaluationData ActivityEvaluationData
        {
            get { return activityEvaluationData; }
            set { activityEvaluationData = value; }
        }

        [DataMember]
        public ProcessIdentity Process
        {
            get { return process; }
            set { process = value; }
        }

        [DataMember]
        public bool EvaluateAfterProcessingActivity
        {
            get { return evaluateAfterProcessingActivity; }
            set { evaluateAfterProcessingActivity = value; }
        }

        [DataMember]
        public int RetryCount
        {
            get { return retryCount; }
            set { retryCount = value; }
        }
        [DataMember]
        public JobStatus PreviousJobStatus
        {
            get { return previousJobStatus; }
            set { previousJobStatus = value; }
        }

        [DataMember]
        public JobStatus NewJobStatus
        {
            get { return newJobStatus; }
            set { newJobStatus = value; }
        }

        /// <summary>
        /// Initialize sets this to false, so it is true only when assigned afterwards or copied in
        /// by SetEvaluationData.
        /// </summary>
        [DataMember]
        public bool ReevaluationMode
        {
            get;
            set;
        }

        [DataMember]
        public JobTestDebugInput JobTestDebugInput
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the evaluation follows a synchronous node.
        /// </summary>
        [DataMember]
        public bool SyncNode
        {
            get;
            set;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Serializes Evaluation Data into Worker Task.
        /// </summary>
        public string Serialize()
        {
            string TaskData = string.Empty;
            string messageBase64String = string.Empty;

            // Serialize this object into a base64 string.
            SharpSerializer serializer = new SharpSerializer(true);
            // SharpSerializer created with true writes binary output, and the stream's bytes are
            // Base64-encoded so the payload can sit in an XML text element.
            using (MemoryStream messageStream = new MemoryStream())
            {
                messageStream.Seek(0, SeekOrigin.Begin);
                serializer.Serialize(this, messageStream);
                messageBase64String = Convert.ToBase64String(messageStream.ToArray());
            }

            JobEvaluationWorkerTask workerTask = new JobEvaluationWorkerTask(messageBase64String);

            //Finally Serialize to XML the WorkerTask 
            using (StringWriter writer = new StringWriter(new StringBuilder(), global::System.Globalization.CultureInfo.InvariantCulture))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(JobEvaluationWorkerTask));
                // Because a StringWriter reports UTF-16, the XML declaration in the result names
                // utf-16 as its encoding.
                xmlSerializer.Serialize(writer, workerTask);
                TaskData = writer.ToString();
            }

            // Deserialize expects exactly this envelope shape: a JobEvaluationWorkerTask root
            // whose TaskData is Base64.
            return TaskData;
        }

        /// <summary>
        /// Deserializes Evaluation Data for Worker Task.
        /// </summary>
        public void Deserialize(string xml)
        {
            // Null or empty input leaves this instance unchanged.
            if (!String.IsNullOrEmpty(xml))
            {
                using (StringReader stringReader = new StringReader(xml))
                {
                    XmlTextReader xmlFormattedText = new XmlTextReader(stringReader);
                    xmlFormattedText.WhitespaceHandling = WhitespaceHandling.All;
                    // A null XmlResolver stops the reader from resolving external entities or DTD
                    // references.
                    xmlFormattedText.XmlResolver = null;

                    XmlSerializer serializer = new XmlSerializer(typeof(JobEvaluationWorkerTask));

                    // CanDeserialize checks whether the root element matches the
                    // JobEvaluationWorkerTask contract; any other root, such as a
                    // JobEvaluationInput written directly as XML, goes to
                    // DeserializeFromOldFormat.
                    if (serializer.CanDeserialize(xmlFormattedText))
                    {
                        string messageBase64String = string.Empty;

                        JobEvaluationWorkerTask evaluationWorkerTaskData = (JobEvaluationWorkerTask)serializer.Deserialize(xmlFormattedText);

                        if (evaluationWorkerTaskData != null)
                        {
                            messageBase64String = evaluationWorkerTaskData.TaskData;
                        }

                        // If the envelope is null or its TaskData is empty, an empty string
                        // reaches PerformBinaryDeserialization and this instance keeps its values.
                        PerformBinaryDeserialization(messageBase64String);
                    }
                    else
                    {
                        // The original string is handed over, and a new reader is built from it
                        // there.
                        DeserializeFromOldFormat(xml);
                    }
                }
            }
        }

        /// <summary>
        /// Method for providing backward compatibility of TaskData format with earlier versions.
        /// </summary>
        /// <param name="xmlData"></param>
        private void DeserializeFromOldFormat(string xmlData)
        {
            // XmlSerializer reads the whole document as a separate JobEvaluationInput built
            // through the parameterless constructor, and its values are then copied into this
            // instance.
            if (!String.IsNullOrEmpty(xmlData))
            {
                using (StringReader stringReader = new StringReader(xmlData))
                {
                    XmlTextReader xmlFormattedText = new XmlTextReader(stringReader);
                    xmlFormattedText.WhitespaceHandling = WhitespaceHandling.All;
                    xmlFormattedText.XmlResolver = null;

                    XmlSerializer serializer = new XmlSerializer(typeof(JobEvaluationInput));

                    JobEvaluationInput evaluationWorkerTaskData = (JobEvaluationInput)serializer.Deserialize(xmlFormattedText);

                    this.SetEvaluationData(evaluationWorkerTaskData);
                }
            }
        }

        private void PerformBinaryDeserialization(string binaryData)
        {
            // A non-empty value must be valid Base64, otherwise Convert.FromBase64String throws
            // FormatException.
            if (!String.IsNullOrEmpty(binaryData))
            {
                SharpSerializer serializer = new SharpSerializer(true);
                byte[] stateBuffer = Convert.FromBase64String(binaryData);
                using (MemoryStream messageStream = new MemoryStream(stateBuffer, 0, stateBuffer.Length))
                {
                    messageStream.Write(stateBuffer, 0, stateBuffer.Length);
                    // Writing the decoded bytes into the stream leaves Position at the end, so it
                    // is reset to 0 before reading.
                    messageStream.Position = 0;
                    // Because input is dynamic, the SetEvaluationData overload is chosen at run
                    // time from the payload's actual type: a JobEvaluationInputMin reaches the
                    // reduced overload, a JobEvaluationInput the full one, and any other type
                    // fails with a runtime binder exception.
                    dynamic input = serializer.Deserialize(messageStream);
                    this.SetEvaluationData(input);
                }
            }
        }

        /// <summary>
        /// Sets the evaluation data to the different evaluation inputs.
        /// </summary>
        private void SetEvaluationData(JobEvaluationInput evaluationWorkerTaskData)
        {
            // Values go straight into the backing fields, bypassing the property setters.
            this.job = evaluationWorkerTaskData.Job;
            this.lastExecutedActivity = evaluationWorkerTaskData.LastExecutedActivity;
            this.lockActivitiesByDefault = evaluationWorkerTaskData.LockActivitiesByDefault;
            this.newJob = evaluationWorkerTaskData.NewJob;
            this.resource = evaluationWorkerTaskData.Resource;
            this.useAdvancedWorkflowRules = evaluationWorkerTaskData.UseAdvancedWorkflowRules;
            this.activityEvaluationData = evaluationWorkerTaskData.ActivityEvaluationData;
            this.process = evaluationWorkerTaskData.Process;
            this.evaluateAfterProcessingActivity = evaluationWorkerTaskData.EvaluateAfterProcessingActivity;
            this.retryCount = evaluationWorkerTaskData.RetryCount;
            this.previousJobStatus = evaluationWorkerTaskData.PreviousJobStatus;
            this.newJobStatus = evaluationWorkerTaskData.NewJobStatus;
            this.ReevaluationMode = evaluationWorkerTaskData.ReevaluationMode;
            this.JobTestDebugInput = evaluationWorkerTaskData.JobTestDebugInput;

            // EvaluateAfterProcessingActivity already holds the copied value here; when it is
            // false the activity data and last executed activity are dropped, so a source with
            // activity data but the flag false yields both as null.
            if (!EvaluateAfterProcessingActivity)
            {
                this.activityEvaluationData = null;
                this.lastExecutedActivity = null;
            }
        }

        /// <summary>
        /// Sets the evaluation data to the different evaluation inputs.
        /// </summary>
        private void SetEvaluationData(JobEvaluationInputMin evaluationWorkerTaskData)
        {
            // Builds a Job holding only the Id from JobIdentity, with Creator and ResourceIdentity
            // both made from the one ResourceIdentity; a null JobIdentity or ResourceIdentity
            // throws NullReferenceException.
            this.job = new Job()
            {
                Id = evaluationWorkerTaskData.JobIdentity.Id,
                Creator = new ResourceIdentity()
                {
                    Id = evaluationWorkerTaskData.ResourceIdentity.Id,
                    Name = evaluationWorkerTaskData.ResourceIdentity.Name
                },
                ResourceIdentity = new ResourceIdentity()
                {
                    Id = evaluationWorkerTaskData.ResourceIdentity.Id,
                    Name = evaluationWorkerTaskData.ResourceIdentity.Name
                }
            };
            // Members the reduced input lacks, such as LockActivitiesByDefault, Process, both job
            // statuses and EvaluateAfterProcessingActivity, keep this instance's current values,
            // and activity data is not cleared here.
            this.lastExecutedActivity = evaluationWorkerTaskData.LastExecutedActivity;
            this.newJob = evaluationWorkerTaskData.NewJob;
            this.resource = new ResourceIdentity()
            {
                Id = evaluationWorkerTaskData.ResourceIdentity.Id,
                Name = evaluationWorkerTaskData.ResourceIdentity.Name
            };
            this.useAdvancedWorkflowRules = evaluationWorkerTaskData.UseAdvancedWorkflowRules;
            this.activityEvaluationData = evaluationWorkerTaskData.ActivityEvaluationData;
            this.retryCount = evaluationWorkerTaskData.RetryCount;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the objects.
        /// </summary>
        private void Initialize()
        {
            // Only null references are replaced, so values set by the calling constructor survive.
            if (this.job == null)
            {
                job = new Job();
            }

            // A missing last executed activity stays null: the evaluator reads null as no activity
            // (a new job starts at its own process's start node).
            if (this.resource == null)
            {
                resource = new ResourceIdentity();
            }

            if (this.activityEvaluationData == null)
            {
                activityEvaluationData = new ActivityEvaluationData();
            }

            if (this.Process == null)
            {
                this.Process = new ProcessIdentity();
            }

            if (this.JobTestDebugInput == null)
            {
                this.JobTestDebugInput = new JobTestDebugInput();
            }
            // Reset on every call, including the call made just before data-contract
            // deserialization assigns members.
            this.ReevaluationMode = false;
        }

        /// <summary>
        /// DataContractSerializer creates the object without running a constructor, so this hook
        /// gives null references empty defaults before serialized members are assigned; members
        /// absent from the data keep those defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }

    /// <summary>
    /// Data contract for an activity's evaluation settings; SetEvaluationData discards it when
    /// EvaluateAfterProcessingActivity is false.
    /// </summary>
    [DataContract]
    public class ActivityEvaluationData
    {
        [DataMember]
        public string ProcessID { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public bool ReevaluatePrecondition { get; set; }

        [DataMember]
        public string SkinId { get; set; }

        [DataMember]
        public short DefaultBranchingRuleNodeId { get; set; }

        [DataMember]
        public short NodeRuntimeSettings { get; set; }

        [DataMember]
        public bool EventRaised { get; set; }

        [DataMember]
        public JobStatus JobPreviousStatus { get; set; }

        [DataMember]
        public WorkerTaskIdentity EvaluationTaskId { get; set; }
    }

    /// <summary>
    /// Data contract grouping the inputs of a job restart evaluation, with simulation values
    /// alongside the process, status and branching settings.
    /// </summary>
    [DataContract]
    public class JobRestartEvaluateInput
    {
        [DataMember]
        public string PrimaryProcessId { get; set; }

        [DataMember]
        public Enumerations.LiveActivityStatus ActivityStatus { get; set; }

        [DataMember]
        public JobStatus JobPreviousStatus { get; set; }

        [DataMember]
        public Enumerations.AdvancedWorkflowRuleSettings AdvancedWorkflowRuleSettings { get; set; }

        [DataMember]
        public string SimulationId { get; set; }

        [DataMember]
        public string SkinId { get; set; }

        [DataMember]
        public bool SimulationUseBusinessCalendar { get; set; }

        [DataMember]
        public DateTime SimulationTime { get; set; }

        [DataMember]
        public short BranchingDefaultNodeId { get; set; }
    }


    /// <summary>
    /// Data contract for the result of a restart evaluation: activities to make pending or remove,
    /// the job's type and status, and values for closing the associated case.
    /// </summary>
    [DataContract]
    public class JobRestartEvaluateOutputInfo
    {
        [DataMember]
        public DateTime PreviousActivityCompletionTime { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Activities.LiveActivityCollection LiveActivitiesToBecomePending { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Activities.JobActivitySummaryCollection ActivitiesToRemove { get; set; }

        [DataMember]
        public JobType JobType { get; set; }

        [DataMember]
        public JobStatus JobStatus { get; set; }

        [DataMember]
        public bool CaseShouldBeCompleted { get; set; }

        [DataMember]
        public bool CreateCloseCaseEvent { get; set; }

        [DataMember]
        public string CloseCaseEventId { get; set; }

        [DataMember]
        public string AssociatedCaseId { get; set; }
        [DataMember]
        public bool ReevaluatePrecondition { get; set; }
    }
}
